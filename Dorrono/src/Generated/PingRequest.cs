/*
 * Defines the request half of the device-scope "ping" service: a message with an optional
 * timestamp and an optional list of strings, plus PingRequestService for calling and serving it.
 * Presence of each field is tracked in a PingRequestValidity object. Properties throw when read
 * while absent, ToJson writes only present fields, and FromJson loads whichever fields parse. Call
 * serializes a request, sends it through a Session and decodes a PingResponse. Register wraps a
 * typed handler so that raw request bytes are decoded, passed to it, and its reply re-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Dorrono.Generated;

public sealed class PingRequestValidity
{
    [JsonPropertyName("timestamp")]
    public bool Timestamp { get; internal set; }

    [JsonPropertyName("strings")]
    public bool Strings { get; internal set; }
}

public sealed class PingRequest : IDorronoJsonPayload<PingRequest>, IDorronoServiceRequest<PingRequest, PingResponse>
{
    private RosTime _Timestamp;
    /// <summary>
    /// The Strings setter stores the list reference itself, so later changes to the caller's list
    /// show up in this request and in its next ToJson.
    /// </summary>
    private List<string> _Strings;

    [JsonPropertyName("timestamp")]
    public RosTime Timestamp
    {
        get
        {
            if (!IsValid.Timestamp)
            {
                throw new InvalidOperationException("PingRequest.Timestamp is not present in this payload");
            }
            return _Timestamp;
        }
        set
        {
            _Timestamp = value;
            IsValid.Timestamp = value != null;
        }
    }

    [JsonPropertyName("strings")]
    public List<string> Strings
    {
        get
        {
            if (!IsValid.Strings)
            {
                throw new InvalidOperationException("PingRequest.Strings is not present in this payload");
            }
            return _Strings;
        }
        set
        {
            _Strings = value;
            // A null list makes Strings absent, while an empty list is present and serializes as
            // [].
            IsValid.Strings = value != null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        if (IsValid.Timestamp && Timestamp != null)
        {
            result["timestamp"] = Timestamp.ToDictionary();
        }
        if (IsValid.Strings)
        {
            result["strings"] = Strings!;
        }
        return result;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static PingRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var result = new PingRequest();

        if (root.TryGetProperty("timestamp", out var timestampElement))
        {
            // A timestamp that RosTime.FromJson returns as null leaves the field absent without
            // failing the whole request.
            var timestamp = RosTime.FromJson(timestampElement.GetRawText());
            if (timestamp != null)
            {
                result.Timestamp = timestamp;
                result.IsValid.Timestamp = true;
            }
        }

        if (root.TryGetProperty("strings", out var stringsElement))
        {
            try
            {
                // A JSON null gives a null list and leaves Strings absent. A value that is not an
                // array, such as a string, throws JsonException, which the empty catch swallows.
                var strings = JsonSerializer.Deserialize<List<string>>(stringsElement.GetRawText());
                if (strings != null)
                {
                    result.Strings = strings;
                    result.IsValid.Strings = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static PingRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    [JsonPropertyName("is_valid")]
    public PingRequestValidity IsValid { get; } = new PingRequestValidity();

    public static string DorronoServiceName => "ping";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}

/// <summary>
/// Typed client and server for the "ping" service at device scope. Name must equal
/// PingRequest.DorronoServiceName.
/// </summary>
public static class PingRequestService
{
    public const string Name = "ping";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes the request, passes it with the timeout (1000 ms unless given) to CallRawServiceName
    /// under Name at device scope, and decodes response.Payload as a PingResponse.
    /// </summary>
    public static PingResponse Call(
        Session client,
        PingRequest request,
        UInt32 timeoutMs = 1000U)
    {
        var payload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, PingRequest.DorronoEncoding, timeoutMs);
        var decoded = PingResponse.FromDorronoPayloadBytes(response.Payload);
        // A reply whose root is not a JSON object decodes to null and is turned into an exception,
        // so Call never returns null.
        if (decoded == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return decoded;
    }

    public static ServiceRegistration Register(
        Session client,
        Func<PingRequest, PingResponse> handler)
    {
        // The handler is checked before registering, so a null handler fails at registration
        // rather than on the first request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The whole requestPayload array is decoded as UTF-8 JSON. A non-object root throws
            // from inside this callback instead of reaching the handler.
            var decodedRequest = PingRequest.FromDorronoPayloadBytes(requestPayload);
            if (decodedRequest == null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(decodedRequest).ToDorronoPayloadBytes();
        },
        null);
    }
}
