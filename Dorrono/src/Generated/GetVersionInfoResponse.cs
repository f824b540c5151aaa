/*
 * Reply to get_version_info: an optional success flag, an optional message and an optional list of
 * per-module version records, each with a presence flag in the validity object. The setters mark a
 * field present when given a non-null value, and the getters throw for absent fields. ToDictionary
 * emits only present fields and expands each ModuleVersionInfo through its own ToDictionary.
 * FromJson reverses this, handing each array element to ModuleVersionInfo.FromJson.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class GetVersionInfoResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("versions")]
    public bool Versions { get; internal set; }
}

public sealed class GetVersionInfoResponse : IDorronoJsonPayload<GetVersionInfoResponse>, IDorronoPayload<GetVersionInfoResponse>
{
    [JsonPropertyName("is_valid")]
    public GetVersionInfoResponseValidity IsValid { get; } = new();

    private bool? _Success;

    [JsonPropertyName("success")]
    public bool? Success {
        get {
            if (!IsValid.Success) {
                throw new InvalidOperationException("GetVersionInfoResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }

    private string _Message;

    [JsonPropertyName("message")]
    public string Message {
        get {
            if (!IsValid.Message) {
                throw new InvalidOperationException("GetVersionInfoResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set {
            _Message = value;
            IsValid.Message = value != null;
        }
    }

    private List<ModuleVersionInfo> _Versions;

    [JsonPropertyName("versions")]
    public List<ModuleVersionInfo> Versions {
        get {
            if (!IsValid.Versions) {
                throw new InvalidOperationException("GetVersionInfoResponse.Versions is not present in this payload");
            }
            return _Versions;
        }
        set {
            _Versions = value;
            IsValid.Versions = value != null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Success) {
            dict["success"] = Success;
        }
        if (IsValid.Message) {
            dict["message"] = Message;
        }
        if (IsValid.Versions) {
            // Serializes the list as plain dictionaries so nested records also omit their absent
            // fields. An empty list still produces "versions": [].
            if (Versions != null) {
                var items = new List<object>();
                foreach (var item in Versions) {
                    items.Add(item.ToDictionary());
                }
                dict["versions"] = items;
            }
        }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetVersionInfoResponse FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var value = new GetVersionInfoResponse();
        if (root.TryGetProperty("success", out var success_element)) {
            try {
                // Deserializing into non-nullable bool means JSON null, a string or a number
                // throws JsonException, which leaves Success absent.
                var decoded = JsonSerializer.Deserialize<bool>(success_element.GetRawText());
                value.Success = decoded;
                value.IsValid.Success = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("message", out var message_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(message_element.GetRawText());
                if (decoded != null) {
                    value.Message = decoded;
                    value.IsValid.Message = true;
                }
            } catch (JsonException) {
            }
        }
        // A versions value that is not an array is ignored, leaving the field absent.
        if (root.TryGetProperty("versions", out var versions_element) && versions_element.ValueKind == JsonValueKind.Array) {
            var items = new List<ModuleVersionInfo>();
            // All or nothing: if any element's root is not an object, the partly built list is
            // dropped. So [{"module":"a"}, 3] leaves Versions absent, while [] gives an empty list
            // that counts as present.
            var valid = true;
            foreach (var item_element in versions_element.EnumerateArray()) {
                var item = ModuleVersionInfo.FromJson(item_element.GetRawText());
                if (item == null) {
                    valid = false;
                    break;
                }
                items.Add(item);
            }
            if (valid) {
                value.Versions = items;
                value.IsValid.Versions = true;
            }
        }
        return value;
    }

    /// <summary>
    /// Payload bytes are the UTF-8 text of ToJson. Decoding goes back through FromJson, so
    /// malformed JSON text surfaces as the JsonException thrown by JsonDocument.Parse.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
    public static GetVersionInfoResponse FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
