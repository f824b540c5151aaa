using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated {
/// <summary>
/// One flag per request property; a true flag means that property holds a non-null value. The
/// setters are internal, so only code in this assembly can change a flag directly.
/// </summary>
public sealed class GetRtspUrlRequestValidity {
    [JsonPropertyName("camera_id")]
    public bool Camera_id { get; internal set; }
    [JsonPropertyName("client_host")]
    public bool Client_host { get; internal set; }
}
}

namespace Dorrono.Generated {
/// <summary>
/// Each field may be absent; IsValid, not a null check, is how callers test for presence before
/// reading.
/// </summary>
public sealed class GetRtspUrlRequest : IDorronoJsonPayload<GetRtspUrlRequest>, IDorronoPayload<GetRtspUrlRequest>, IDorronoServiceRequest<GetRtspUrlRequest, GetRtspUrlResponse> {
    private string _Camera_id;
    private string _Client_host;

    [JsonPropertyName("camera_id")]
    public string Camera_id {
        get {
            // Reading an unset field throws rather than returning null, so test IsValid.Camera_id
            // first.
            if (!IsValid.Camera_id)
            {
                throw new InvalidOperationException("GetRtspUrlRequest.Camera_id is not present in this payload");
            }
            return _Camera_id;
        }
        set {
            _Camera_id = value;
            // Assigning null clears the flag, so afterwards the getter throws and the key is left
            // out of ToDictionary.
            IsValid.Camera_id = value != null;
        }
    }
    [JsonPropertyName("client_host")]
    public string Client_host {
        get {
            if (!IsValid.Client_host)
            {
                throw new InvalidOperationException("GetRtspUrlRequest.Client_host is not present in this payload");
            }
            return _Client_host;
        }
        set {
            _Client_host = value;
            IsValid.Client_host = value != null;
        }
    }

    /// <summary>
    /// Only flagged fields become keys, so a request with nothing set encodes as "{}".
    /// </summary>
    public Dictionary<string, object> ToDictionary() {
        var obj = new Dictionary<string, object>();
        if (IsValid.Camera_id)
        {
            obj["camera_id"] = Camera_id;
        }
        if (IsValid.Client_host)
        {
            obj["client_host"] = Client_host;
        }
        return obj;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Malformed JSON makes JsonDocument.Parse throw JsonException out of this method; only a
    /// well-formed non-object root returns null.
    /// </summary>
    public static GetRtspUrlRequest FromJson(string json) {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var result = new GetRtspUrlRequest();
        if (root.TryGetProperty("camera_id", out var prop_camera_id))
        {
            try
            {
                // A JSON null deserializes to null and is skipped, and a value of the wrong kind
                // throws JsonException, which is swallowed; either way the field stays absent.
                var parsed = JsonSerializer.Deserialize<string>(prop_camera_id.GetRawText());
                if (parsed != null)
                {
                    result.Camera_id = parsed;
                    result.IsValid.Camera_id = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("client_host", out var prop_client_host))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<string>(prop_client_host.GetRawText());
                if (parsed != null)
                {
                    result.Client_host = parsed;
                    result.IsValid.Client_host = true;
                }
            }
            catch (JsonException) {}
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static GetRtspUrlRequest FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "get_rtsp_url";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
    [JsonPropertyName("is_valid")]
    public GetRtspUrlRequestValidity IsValid { get; } = new GetRtspUrlRequestValidity();
}

public static class GetRtspUrlRequestService {
    public const string Name = "get_rtsp_url";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes the request, waits up to timeoutMs (1000 by default) for the raw reply, and decodes
    /// it as GetRtspUrlResponse.
    /// </summary>
    public static GetRtspUrlResponse Call(Session client, GetRtspUrlRequest request, uint timeoutMs = 1000) {
        var requestBytes = request.ToDorronoPayloadBytes();
        var rawResponse = client.CallRawServiceName(GetRtspUrlRequest.DorronoServiceName, GetRtspUrlRequest.DorronoRouteScope, requestBytes, GetRtspUrlRequest.DorronoEncoding, timeoutMs);
        var response = GetRtspUrlResponse.FromDorronoPayloadBytes(rawResponse.Payload);
        // A reply whose JSON root is not an object decodes to null, and that is reported as an
        // exception rather than returned.
        if (response == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return response;
    }

    public static ServiceRegistration Register(Session client, Func<GetRtspUrlRequest, GetRtspUrlResponse> handler) {
        // Checked here, so a null handler fails at registration instead of on the first incoming
        // request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(GetRtspUrlRequest.DorronoServiceName, GetRtspUrlRequest.DorronoRouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The lambda decodes each incoming request, runs the handler, and returns the
            // handler's response encoded as bytes; a request that does not decode to an object
            // throws instead of reaching the handler.
            var requestObj = GetRtspUrlRequest.FromDorronoPayloadBytes(requestPayload);
            if (requestObj == null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(requestObj).ToDorronoPayloadBytes();
        }, null);
    }
}
}
