// AUTO-GENERATED FILE.
// Generated bindings: C#

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Holds one presence flag per AccessoryStatus field. The setters are internal, so code outside the
/// assembly changes the flags only through the status's property setters or through FromJson.
/// </summary>
public sealed class AccessoryStatusValidity
{
    [JsonPropertyName("accessory_id")]
    public bool Accessory_id { get; internal set; }
    [JsonPropertyName("display_name")]
    public bool Display_name { get; internal set; }
    [JsonPropertyName("required")]
    public bool Required { get; internal set; }
    [JsonPropertyName("installed")]
    public bool Installed { get; internal set; }
    [JsonPropertyName("connected")]
    public bool Connected { get; internal set; }
    [JsonPropertyName("matched")]
    public bool Matched { get; internal set; }
    [JsonPropertyName("ready")]
    public bool Ready { get; internal set; }
    [JsonPropertyName("status_message")]
    public bool Status_message { get; internal set; }
}

/// <summary>
/// A per-accessory status entry. It travels as an element of AccessoryReadiness.Accessories and
/// also as its own global-scope message. Every field may be absent, and reading an absent field
/// throws, so a missing value is never mistaken for false or an empty string.
/// </summary>
public sealed class AccessoryStatus : IDorronoJsonPayload<AccessoryStatus>, IDorronoPayload<AccessoryStatus>, IDorronoTopicMessage<AccessoryStatus>
{
    private string _Accessory_id;
    private string _Display_name;
    private bool? _Required;
    private bool? _Installed;
    private bool? _Connected;
    private bool? _Matched;
    private bool? _Ready;
    private string _Status_message;
    [JsonPropertyName("accessory_id")]
    public string Accessory_id
    {
        get {
            // Callers reading a status that may be partial check IsValid.Accessory_id first,
            // because this getter throws when the field is absent.
            if (!IsValid.Accessory_id) {
                throw new InvalidOperationException("AccessoryStatus.Accessory_id is not present in this payload");
            }
            return _Accessory_id;
        }
        set {
            _Accessory_id = value;
            // Setting null removes the field from the output, while an empty string still counts
            // as present.
            IsValid.Accessory_id = value != null;
        }
    }
    [JsonPropertyName("display_name")]
    public string Display_name
    {
        get {
            if (!IsValid.Display_name) {
                throw new InvalidOperationException("AccessoryStatus.Display_name is not present in this payload");
            }
            return _Display_name;
        }
        set {
            _Display_name = value;
            IsValid.Display_name = value != null;
        }
    }
    /// <summary>
    /// Each boolean has three states here: present and true, present and false, or absent. For
    /// example, Required = false still marks the field present, and it serialises as false.
    /// </summary>
    [JsonPropertyName("required")]
    public bool? Required
    {
        get {
            if (!IsValid.Required) {
                throw new InvalidOperationException("AccessoryStatus.Required is not present in this payload");
            }
            return _Required;
        }
        set {
            _Required = value;
            // Presence follows HasValue, so assigning null is the only way to clear this flag
            // through the property.
            IsValid.Required = value.HasValue;
        }
    }
    [JsonPropertyName("installed")]
    public bool? Installed
    {
        get {
            if (!IsValid.Installed) {
                throw new InvalidOperationException("AccessoryStatus.Installed is not present in this payload");
            }
            return _Installed;
        }
        set {
            _Installed = value;
            IsValid.Installed = value.HasValue;
        }
    }
    [JsonPropertyName("connected")]
    public bool? Connected
    {
        get {
            if (!IsValid.Connected) {
                throw new InvalidOperationException("AccessoryStatus.Connected is not present in this payload");
            }
            return _Connected;
        }
        set {
            _Connected = value;
            IsValid.Connected = value.HasValue;
        }
    }
    [JsonPropertyName("matched")]
    public bool? Matched
    {
        get {
            if (!IsValid.Matched) {
                throw new InvalidOperationException("AccessoryStatus.Matched is not present in this payload");
            }
            return _Matched;
        }
        set {
            _Matched = value;
            IsValid.Matched = value.HasValue;
        }
    }
    [JsonPropertyName("ready")]
    public bool? Ready
    {
        get {
            if (!IsValid.Ready) {
                throw new InvalidOperationException("AccessoryStatus.Ready is not present in this payload");
            }
            return _Ready;
        }
        set {
            _Ready = value;
            IsValid.Ready = value.HasValue;
        }
    }
    [JsonPropertyName("status_message")]
    public string Status_message
    {
        get {
            if (!IsValid.Status_message) {
                throw new InvalidOperationException("AccessoryStatus.Status_message is not present in this payload");
            }
            return _Status_message;
        }
        set {
            _Status_message = value;
            IsValid.Status_message = value != null;
        }
    }

    /// <summary>
    /// Writes present fields only. AccessoryReadiness.ToDictionary calls this for each nested
    /// entry, so renaming a key here changes both the standalone message and the readiness message.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var data = new Dictionary<string, object>();
        if (IsValid.Accessory_id) {
            data["accessory_id"] = Accessory_id!;
        }
        if (IsValid.Display_name) {
            data["display_name"] = Display_name!;
        }
        if (IsValid.Required) {
            // A bool? that has a value boxes as a plain bool, so it is written as JSON true or
            // false.
            data["required"] = Required!;
        }
        if (IsValid.Installed) {
            data["installed"] = Installed!;
        }
        if (IsValid.Connected) {
            data["connected"] = Connected!;
        }
        if (IsValid.Matched) {
            data["matched"] = Matched!;
        }
        if (IsValid.Ready) {
            data["ready"] = Ready!;
        }
        if (IsValid.Status_message) {
            data["status_message"] = Status_message!;
        }
        return data;
    }

    /// <summary>
    /// This name must match the "accessory_status" literal in AccessoryStatusPubSub, because those
    /// helpers use the literal rather than this property.
    /// </summary>
    public static string DorronoMessageName
    {
        get { return "accessory_status"; }
    }

    /// <summary>
    /// Not part of the wire JSON, because ToJson serialises the ToDictionary result instead of the
    /// object itself.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public AccessoryStatusValidity IsValid { get; } = new AccessoryStatusValidity();

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Reads each known field independently and ignores unknown ones. Bad fields stay absent
    /// instead of failing the whole parse. AccessoryReadiness.FromJson calls this for each array
    /// element, and one null result there discards the whole accessories list.
    /// </summary>
    public static AccessoryStatus? FromJson(string json)
    {
        // Text that is not JSON throws JsonException from Parse. When this is called from
        // AccessoryReadiness, the element text is always valid JSON, so only the root kind check
        // below can reject it.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // A non-object root, such as a bare string or a number, returns null instead of an empty
        // status.
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var message = new AccessoryStatus();
        if (root.TryGetProperty("accessory_id", out var fieldAccessory_id)) {
            try {
                // A string is required here: {"accessory_id": 7} throws JsonException during
                // deserialisation, so Accessory_id is left absent.
                var v = JsonSerializer.Deserialize<string>(fieldAccessory_id.GetRawText());
                // A JSON null yields a null string, which is treated as absent, so a present
                // Accessory_id is never null.
                if (v != null) {
                    message.Accessory_id = v;
                    message.IsValid.Accessory_id = true;
                }
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("display_name", out var fieldDisplay_name)) {
            try {
                var v = JsonSerializer.Deserialize<string>(fieldDisplay_name.GetRawText());
                if (v != null) {
                    message.Display_name = v;
                    message.IsValid.Display_name = true;
                }
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("required", out var fieldRequired)) {
            try {
                // Only a JSON true or false is accepted. For example, {"required": "yes"} or
                // {"required": 0} throws, and Required stays absent while later fields are still
                // read.
                var v = JsonSerializer.Deserialize<bool>(fieldRequired.GetRawText());
                message.Required = v;
                message.IsValid.Required = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("installed", out var fieldInstalled)) {
            try {
                var v = JsonSerializer.Deserialize<bool>(fieldInstalled.GetRawText());
                message.Installed = v;
                message.IsValid.Installed = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("connected", out var fieldConnected)) {
            try {
                var v = JsonSerializer.Deserialize<bool>(fieldConnected.GetRawText());
                message.Connected = v;
                message.IsValid.Connected = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("matched", out var fieldMatched)) {
            try {
                var v = JsonSerializer.Deserialize<bool>(fieldMatched.GetRawText());
                message.Matched = v;
                message.IsValid.Matched = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("ready", out var fieldReady)) {
            try {
                var v = JsonSerializer.Deserialize<bool>(fieldReady.GetRawText());
                message.Ready = v;
                message.IsValid.Ready = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("status_message", out var fieldStatus_message)) {
            try {
                var v = JsonSerializer.Deserialize<string>(fieldStatus_message.GetRawText());
                if (v != null) {
                    message.Status_message = v;
                    message.IsValid.Status_message = true;
                }
            }
            catch (JsonException) {
            }
        }
        // The returned status may have no fields present at all, for example from {}. Callers must
        // therefore check IsValid before reading any field.
        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The wire payload is the UTF-8 JSON text, to match DorronoEncoding.
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static AccessoryStatus? FromDorronoPayloadBytes(byte[] payload)
    {
        // Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing, so
        // malformed bytes reach the JSON parser as text.
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    public static dorrono_topic_route_scope_t DorronoRouteScope
    {
        // Global scope, unlike the device-scoped readiness message. AccessoryStatusPubSub repeats
        // this constant directly, so the two must stay equal.
        get { return dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL; }
    }

    public static dorrono_encoding_t DorronoEncoding
    {
        get { return dorrono_encoding_t.DORRONO_ENCODING_JSON; }
    }

    public static string DorronoDirection
    {
        get { return ""; }
    }

    public static uint DorronoQos
    {
        // Publish's fallback QoS is a literal 0 that equals this value but does not read it.
        get { return 0; }
    }

    public static bool DorronoRetain
    {
        get { return false; }
    }

}

/// <summary>
/// Typed publish and subscribe wrappers for AccessoryStatus, on the fixed "accessory_status" topic
/// and global scope.
/// </summary>
public static class AccessoryStatusPubSub
{
    /// <summary>
    /// Returns 0 whichever path is taken. Exceptions from serialisation or from the client are not
    /// caught and reach the caller.
    /// </summary>
    public static int Publish(IRawMessageClient client, AccessoryStatus message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session uses the reliable publish call, which takes no QoS argument, so the qos
        // parameter only affects clients that are not a Session.
        if (client is Session sessionForReliableRaw) {
            sessionForReliableRaw.PublishReliableRawName("accessory_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, AccessoryStatus.DorronoEncoding);
            return 0;
        }
        // With no qos argument, QoS 0 is requested.
        client.PublishRawName("accessory_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, AccessoryStatus.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<AccessoryStatus> callback)
    {
        return client.SubscribeRawName("accessory_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes of the buffer are decoded. The cast to int assumes
            // the reported size fits in an int.
            var message = AccessoryStatus.FromDorronoPayloadBytes(System.Linq.Enumerable.Take(payload, (int)payloadSize).ToArray());
            // Messages that decode to null because their root is not an object are silently
            // dropped, and the callback is not called for them.
            if (message == null) {
                return;
            }
            callback(message);
        });
    }

}
