/*
 * Request for the get_wifi_scan_result service carrying one optional unsigned request_id, with
 * presence tracking and JSON and UTF-8 payload conversion. It also holds the static metadata
 * (service name, device route scope, JSON encoding, request direction) used by the generic service
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class GetWifiScanResultRequestValidity
{
    [JsonPropertyName("request_id")]
    public bool Request_id { get; internal set; }
}

public sealed class GetWifiScanResultRequest : IDorronoJsonPayload<GetWifiScanResultRequest>, IDorronoPayload<GetWifiScanResultRequest>, IDorronoServiceRequest<GetWifiScanResultRequest, GetWifiScanResultResponse>
{
    [JsonPropertyName("is_valid")]
    public GetWifiScanResultRequestValidity IsValid { get; } = new();

    private uint? _Request_id;

    [JsonPropertyName("request_id")]
    public uint? Request_id {
        get {
            if (!IsValid.Request_id) {
                throw new InvalidOperationException("GetWifiScanResultRequest.Request_id is not present in this payload");
            }
            return _Request_id;
        }
        set {
            _Request_id = value;
            IsValid.Request_id = value.HasValue;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Request_id) {
            // The uint is boxed and stored as object; JsonSerializer serializes by runtime type,
            // so 7 is written as the number 7.
            dict["request_id"] = Request_id;
        }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetWifiScanResultRequest FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var value = new GetWifiScanResultRequest();
        if (root.TryGetProperty("request_id", out var request_id_element)) {
            try {
                // A value that fails to deserialize as uint, such as a string or JSON null, throws
                // JsonException. That exception is caught, so request_id simply stays absent.
                var decoded = JsonSerializer.Deserialize<uint>(request_id_element.GetRawText());
                value.Request_id = decoded;
                value.IsValid.Request_id = true;
            } catch (JsonException) {
            }
        }
        return value;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
    /// <summary>
    /// Returns null only when the payload's JSON root is not an object; the service wrappers turn
    /// that into an exception.
    /// </summary>
    public static GetWifiScanResultRequest FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
    public static string DorronoServiceName => "get_wifi_scan_result";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}
