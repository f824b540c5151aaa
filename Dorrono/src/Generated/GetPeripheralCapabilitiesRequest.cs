/*
 * Carries a peripheral-capabilities request made of one optional device id, and adds a static
 * helper that sends it through a Session or serves it. The getter throws while IsValid.Device_id
 * is false, and the setter sets that flag from non-null. Call turns the request into UTF-8 JSON
 * and hands it to CallRawServiceName under the service name and device route scope. It then
 * decodes the reply into GetPeripheralCapabilitiesResponse. Register wraps a typed handler in a
 * raw callback that does the same steps in reverse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// The flags can only be set from inside this assembly; outside code changes presence by assigning
/// Device_id, whose setter updates the flag. A new instance reports the field absent because bool
/// defaults to false.
/// </summary>
public sealed class GetPeripheralCapabilitiesRequestValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; }
}

/// <summary>
/// Travels as UTF-8 JSON; the static Dorrono members tie it to its service name, route scope and
/// encoding.
/// </summary>
public sealed class GetPeripheralCapabilitiesRequest : IDorronoJsonPayload<GetPeripheralCapabilitiesRequest>, IDorronoPayload<GetPeripheralCapabilitiesRequest>, IDorronoServiceRequest<GetPeripheralCapabilitiesRequest, GetPeripheralCapabilitiesResponse>
{
    private string? _Device_id;

    [JsonPropertyName("device_id")]
    public string? Device_id
    {
        get
        {
            if (!IsValid.Device_id) { throw new InvalidOperationException("GetPeripheralCapabilitiesRequest.Device_id is not present in this payload"); }
            return _Device_id;
        }
        set { _Device_id = value; IsValid.Device_id = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public GetPeripheralCapabilitiesRequestValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Device_id)
        {
            // A present device id is always non-null here, because the setter clears the flag on
            // null.
            result["device_id"] = Device_id;
        }

        return result;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetPeripheralCapabilitiesRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var payload = new GetPeripheralCapabilitiesRequest();
        // A non-string device_id such as 42, or a JSON null, leaves the field absent; an empty
        // string "" is accepted and marked present.
        if (root.TryGetProperty("device_id", out var device_idElement))
        {
            try
            {
                var device_id = JsonSerializer.Deserialize<string>(device_idElement.GetRawText());
                if (device_id is not null)
                {
                    payload.Device_id = device_id;
                    payload.IsValid.Device_id = true;
                }
            }
            catch (JsonException) { }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// The bytes must be UTF-8 JSON. Invalid UTF-8 sequences become replacement characters before
    /// parsing, and malformed JSON throws from JsonDocument.Parse.
    /// </summary>
    public static GetPeripheralCapabilitiesRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "get_peripheral_capabilities";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}

public static class GetPeripheralCapabilitiesRequestService
{
    /// <summary>
    /// Call and Register use this constant, not DorronoServiceName, so the two strings must be
    /// changed together.
    /// </summary>
    public const string Name = "get_peripheral_capabilities";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// The request goes out in the encoding named by the request type (JSON), and timeoutMs is
    /// passed to the session unchanged. A reply that is valid JSON but not an object throws
    /// InvalidOperationException. A reply that is not valid JSON throws from the parser instead.
    /// </summary>
    public static GetPeripheralCapabilitiesResponse Call(Session client, GetPeripheralCapabilitiesRequest request, uint timeoutMs = 1000)
    {
        var requestBytes = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, requestBytes, GetPeripheralCapabilitiesRequest.DorronoEncoding, timeoutMs);
        var typed = GetPeripheralCapabilitiesResponse.FromDorronoPayloadBytes(response.Payload);
        return typed ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static ServiceRegistration Register(Session client, Func<GetPeripheralCapabilitiesRequest, GetPeripheralCapabilitiesResponse> handler)
    {
        // Checking here makes a null handler fail at registration rather than when the first
        // request arrives.
        ArgumentNullException.ThrowIfNull(handler);
        // The callback decodes the whole requestPayload array and ignores requestPayloadSize,
        // encoding and the topic and service names; userData is registered as null.
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = GetPeripheralCapabilitiesRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null) { throw new InvalidOperationException("typed service request must decode from payload bytes"); }
            var response = handler(request);
            // The handler must return a non-null response, whose UTF-8 JSON becomes the reply
            // bytes.
            return response.ToDorronoPayloadBytes();
        }, null);
    }
}
