/*
 * Describes one module's version record with six optional strings (module, version, build time,
 * commit hash, hardware version and loader version) and converts it to and from JSON payload
 * bytes. Each field's presence lives in the validity object. Setters mark a field present for
 * non-null values, getters throw when it is absent, ToDictionary and ToJson emit only present
 * fields, and FromJson sets only the fields that decode as strings. Besides serving as elements of
 * GetVersionInfoResponse.Versions, it carries topic metadata (global route scope, JSON encoding,
 * QoS 0, no retain) for publishing on its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Flags that report which fields of a ModuleVersionInfo hold values. The setters are internal, so
/// callers outside the assembly can only read them.
/// </summary>
public sealed class ModuleVersionInfoValidity
{
    [JsonPropertyName("module")]
    public bool Module { get; internal set; }
    [JsonPropertyName("version")]
    public bool Version { get; internal set; }
    [JsonPropertyName("build_time")]
    public bool Build_time { get; internal set; }
    [JsonPropertyName("commit_hash")]
    public bool Commit_hash { get; internal set; }
    [JsonPropertyName("hardware_version")]
    public bool Hardware_version { get; internal set; }
    [JsonPropertyName("loader_version")]
    public bool Loader_version { get; internal set; }
}

public sealed class ModuleVersionInfo : IDorronoJsonPayload<ModuleVersionInfo>, IDorronoPayload<ModuleVersionInfo>, IDorronoTopicMessage<ModuleVersionInfo>
{
    [JsonPropertyName("is_valid")]
    public ModuleVersionInfoValidity IsValid { get; } = new();

    private string _Module;

    [JsonPropertyName("module")]
    public string Module {
        // Throws for an absent field, so code reading optional data should test IsValid.Module
        // first. The same pattern holds for the other five fields.
        get {
            if (!IsValid.Module) {
                throw new InvalidOperationException("ModuleVersionInfo.Module is not present in this payload");
            }
            return _Module;
        }
        set {
            _Module = value;
            // An empty string is a value and marks the field present; only null clears it.
            IsValid.Module = value != null;
        }
    }

    private string _Version;

    [JsonPropertyName("version")]
    public string Version {
        get {
            if (!IsValid.Version) {
                throw new InvalidOperationException("ModuleVersionInfo.Version is not present in this payload");
            }
            return _Version;
        }
        set {
            _Version = value;
            IsValid.Version = value != null;
        }
    }

    private string _Build_time;

    [JsonPropertyName("build_time")]
    public string Build_time {
        get {
            if (!IsValid.Build_time) {
                throw new InvalidOperationException("ModuleVersionInfo.Build_time is not present in this payload");
            }
            return _Build_time;
        }
        set {
            _Build_time = value;
            IsValid.Build_time = value != null;
        }
    }

    private string _Commit_hash;

    [JsonPropertyName("commit_hash")]
    public string Commit_hash {
        get {
            if (!IsValid.Commit_hash) {
                throw new InvalidOperationException("ModuleVersionInfo.Commit_hash is not present in this payload");
            }
            return _Commit_hash;
        }
        set {
            _Commit_hash = value;
            IsValid.Commit_hash = value != null;
        }
    }

    private string _Hardware_version;

    [JsonPropertyName("hardware_version")]
    public string Hardware_version {
        get {
            if (!IsValid.Hardware_version) {
                throw new InvalidOperationException("ModuleVersionInfo.Hardware_version is not present in this payload");
            }
            return _Hardware_version;
        }
        set {
            _Hardware_version = value;
            IsValid.Hardware_version = value != null;
        }
    }

    private string _Loader_version;

    [JsonPropertyName("loader_version")]
    public string Loader_version {
        get {
            if (!IsValid.Loader_version) {
                throw new InvalidOperationException("ModuleVersionInfo.Loader_version is not present in this payload");
            }
            return _Loader_version;
        }
        set {
            _Loader_version = value;
            IsValid.Loader_version = value != null;
        }
    }

    /// <summary>
    /// Builds only the keys whose flags are set, so a record with just module "a" serializes as
    /// {"module":"a"}. GetVersionInfoResponse nests these dictionaries for its versions list.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Module) {
            dict["module"] = Module;
        }
        if (IsValid.Version) {
            dict["version"] = Version;
        }
        if (IsValid.Build_time) {
            dict["build_time"] = Build_time;
        }
        if (IsValid.Commit_hash) {
            dict["commit_hash"] = Commit_hash;
        }
        if (IsValid.Hardware_version) {
            dict["hardware_version"] = Hardware_version;
        }
        if (IsValid.Loader_version) {
            dict["loader_version"] = Loader_version;
        }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static ModuleVersionInfo FromJson(string json)
    {
        // Malformed text throws JsonException from Parse, and it is not caught here, unlike the
        // per-field failures below.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        // A root that is an array, string, number or null yields null; GetVersionInfoResponse
        // relies on this to reject a whole versions list.
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var value = new ModuleVersionInfo();
        // Each field is decoded on its own. A missing key, JSON null or a non-string value (for
        // example "module": 5) leaves only that field absent, while the rest still load.
        if (root.TryGetProperty("module", out var module_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(module_element.GetRawText());
                // Deserializing JSON null as a string returns null rather than throwing, so this
                // check is what keeps null from counting as present.
                if (decoded != null) {
                    value.Module = decoded;
                    value.IsValid.Module = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("version", out var version_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(version_element.GetRawText());
                if (decoded != null) {
                    value.Version = decoded;
                    value.IsValid.Version = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("build_time", out var build_time_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(build_time_element.GetRawText());
                if (decoded != null) {
                    value.Build_time = decoded;
                    value.IsValid.Build_time = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("commit_hash", out var commit_hash_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(commit_hash_element.GetRawText());
                if (decoded != null) {
                    value.Commit_hash = decoded;
                    value.IsValid.Commit_hash = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("hardware_version", out var hardware_version_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(hardware_version_element.GetRawText());
                if (decoded != null) {
                    value.Hardware_version = decoded;
                    value.IsValid.Hardware_version = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("loader_version", out var loader_version_element)) {
            try {
                var decoded = JsonSerializer.Deserialize<string>(loader_version_element.GetRawText());
                if (decoded != null) {
                    value.Loader_version = decoded;
                    value.IsValid.Loader_version = true;
                }
            } catch (JsonException) {
            }
        }
        return value;
    }

    /// <summary>
    /// Encodes the ToJson text as UTF-8. FromDorronoPayloadBytes decodes UTF-8 and goes through
    /// FromJson, so a round trip keeps exactly the present fields.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
    public static ModuleVersionInfo FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
    /// <summary>
    /// Topic metadata read through the message interface. ModuleVersionInfoPubSub uses the same
    /// name and global scope when publishing and subscribing.
    /// </summary>
    public static string DorronoMessageName => "module_version_info";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "";
    /// <summary>
    /// QoS is fixed at 0 and retain is off; ModuleVersionInfoPubSub likewise falls back to QoS 0
    /// when none is given.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}
