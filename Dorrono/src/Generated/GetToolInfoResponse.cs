/*
 * Holds the get_tool_info reply, which is a single optional string, and converts it to and from
 * UTF-8 JSON payload bytes. A companion validity object records whether the field is present. The
 * property setter keeps that flag in step, and the getter refuses to read an absent field. ToJson
 * writes only present fields through a dictionary, so the is_valid flags never reach the wire.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class GetToolInfoResponseValidity
{
    [JsonPropertyName("info")]
    public bool Info { get; internal set; }
}

public sealed class GetToolInfoResponse : IDorronoJsonPayload<GetToolInfoResponse>, IDorronoPayload<GetToolInfoResponse>
{
    [JsonPropertyName("is_valid")]
    public GetToolInfoResponseValidity IsValid { get; } = new();

    private string _Info;

    [JsonPropertyName("info")]
    public string Info {
        get {
            // Throws rather than returning null, so an absent field is not mistaken for a value;
            // test IsValid.Info first.
            if (!IsValid.Info) {
                throw new InvalidOperationException("GetToolInfoResponse.Info is not present in this payload");
            }
            return _Info;
        }
        set {
            _Info = value;
            IsValid.Info = value != null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Info) {
            dict["info"] = Info;
        }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetToolInfoResponse FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var value = new GetToolInfoResponse();
        if (root.TryGetProperty("info", out var info_element)) {
            try {
                // Re-parses the element's raw text as a string. JSON null yields null and leaves
                // the field absent, while a number or object throws JsonException, which is
                // swallowed with the same result.
                var decoded = JsonSerializer.Deserialize<string>(info_element.GetRawText());
                if (decoded != null) {
                    value.Info = decoded;
                    value.IsValid.Info = true;
                }
            } catch (JsonException) {
            }
        }
        return value;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
    public static GetToolInfoResponse FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
