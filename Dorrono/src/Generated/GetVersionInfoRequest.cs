/*
 * Request message for the get_version_info service, carrying an optional list of module names,
 * with its JSON and UTF-8 payload conversion. It also holds the static service metadata (name,
 * device route scope, JSON encoding, request direction) that the generic service interface reads.
 * Presence of the list is tracked in a validity object: setting Modules to null marks it absent,
 * reading it while absent throws, and ToJson writes only present fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class GetVersionInfoRequestValidity
{
    [JsonPropertyName("modules")]
    public bool Modules { get; internal set; }
}

public sealed class GetVersionInfoRequest : IDorronoJsonPayload<GetVersionInfoRequest>, IDorronoPayload<GetVersionInfoRequest>, IDorronoServiceRequest<GetVersionInfoRequest, GetVersionInfoResponse>
{
    [JsonPropertyName("is_valid")]
    public GetVersionInfoRequestValidity IsValid { get; } = new();

    private List<string> _Modules;

    [JsonPropertyName("modules")]
    public List<string> Modules {
        get {
            if (!IsValid.Modules) {
                throw new InvalidOperationException("GetVersionInfoRequest.Modules is not present in this payload");
            }
            return _Modules;
        }
        set {
            _Modules = value;
            // Presence follows the reference, so an empty list still counts as present and is sent
            // as [].
            IsValid.Modules = value != null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Modules) {
            dict["modules"] = Modules;
        }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetVersionInfoRequest FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var value = new GetVersionInfoRequest();
        // A missing key, JSON null, or a value that is not an array of strings (for example ["a",
        // 1]) leaves Modules absent. Only a non-object root makes FromJson return null.
        if (root.TryGetProperty("modules", out var modules_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<List<string>>(modules_element.GetRawText());
                if (decoded != null) {
                    value.Modules = decoded;
                    value.IsValid.Modules = true;
                }
            } catch (JsonException) {
            }
        }
        return value;
    }

    /// <summary>
    /// Payload bytes are the UTF-8 text of ToJson, so a request with no fields set encodes as {}.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
    public static GetVersionInfoRequest FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
    public static string DorronoServiceName => "get_version_info";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}
