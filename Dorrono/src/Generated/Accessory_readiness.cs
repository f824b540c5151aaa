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
/// Holds one presence flag per AccessoryReadiness field. The setters are internal, so code outside
/// the assembly changes these flags only through the message's own property setters or through
/// FromJson.
/// </summary>
public sealed class AccessoryReadinessValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("overall_state")]
    public bool Overall_state { get; internal set; }
    [JsonPropertyName("ready")]
    public bool Ready { get; internal set; }
    [JsonPropertyName("matched")]
    public bool Matched { get; internal set; }
    [JsonPropertyName("accessories")]
    public bool Accessories { get; internal set; }
    [JsonPropertyName("status_message")]
    public bool Status_message { get; internal set; }
    [JsonPropertyName("source")]
    public bool Source { get; internal set; }
}

/// <summary>
/// A readiness message in which every field may be absent. The private fields hold the values and
/// IsValid records which of them are present, so an absent field stays distinct from one set to
/// false or 0. Only present fields reach ToDictionary, and so only they reach the JSON sent by
/// AccessoryReadinessPubSub.
/// </summary>
public sealed class AccessoryReadiness : IDorronoJsonPayload<AccessoryReadiness>, IDorronoPayload<AccessoryReadiness>, IDorronoTopicMessage<AccessoryReadiness>
{
    private RosHeader _Header;
    private uint? _Overall_state;
    private bool? _Ready;
    private bool? _Matched;
    private List<AccessoryStatus> _Accessories;
    private string _Status_message;
    private string _Source;
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get {
            // Reading an absent field throws instead of returning null, so callers that may see
            // partial payloads test IsValid.Header first.
            if (!IsValid.Header) {
                throw new InvalidOperationException("AccessoryReadiness.Header is not present in this payload");
            }
            return _Header;
        }
        set {
            // Assigning null clears the flag, so Header = null drops the key from the next
            // ToDictionary output rather than writing a JSON null.
            _Header = value;
            IsValid.Header = value != null;
        }
    }
    [JsonPropertyName("overall_state")]
    public uint? Overall_state
    {
        get {
            if (!IsValid.Overall_state) {
                throw new InvalidOperationException("AccessoryReadiness.Overall_state is not present in this payload");
            }
            return _Overall_state;
        }
        set {
            _Overall_state = value;
            // For nullable value types, presence follows HasValue: Overall_state = 0 marks the
            // field present, while Overall_state = null marks it absent.
            IsValid.Overall_state = value.HasValue;
        }
    }
    [JsonPropertyName("ready")]
    public bool? Ready
    {
        get {
            if (!IsValid.Ready) {
                throw new InvalidOperationException("AccessoryReadiness.Ready is not present in this payload");
            }
            return _Ready;
        }
        set {
            _Ready = value;
            IsValid.Ready = value.HasValue;
        }
    }
    [JsonPropertyName("matched")]
    public bool? Matched
    {
        get {
            if (!IsValid.Matched) {
                throw new InvalidOperationException("AccessoryReadiness.Matched is not present in this payload");
            }
            return _Matched;
        }
        set {
            _Matched = value;
            IsValid.Matched = value.HasValue;
        }
    }
    [JsonPropertyName("accessories")]
    public List<AccessoryStatus> Accessories
    {
        get {
            if (!IsValid.Accessories) {
                throw new InvalidOperationException("AccessoryReadiness.Accessories is not present in this payload");
            }
            return _Accessories;
        }
        set {
            // The setter keeps the caller's list reference, so items added to that list later also
            // appear when the message is serialised.
            _Accessories = value;
            IsValid.Accessories = value != null;
        }
    }
    [JsonPropertyName("status_message")]
    public string Status_message
    {
        get {
            if (!IsValid.Status_message) {
                throw new InvalidOperationException("AccessoryReadiness.Status_message is not present in this payload");
            }
            return _Status_message;
        }
        set {
            _Status_message = value;
            IsValid.Status_message = value != null;
        }
    }
    [JsonPropertyName("source")]
    public string Source
    {
        get {
            if (!IsValid.Source) {
                throw new InvalidOperationException("AccessoryReadiness.Source is not present in this payload");
            }
            return _Source;
        }
        set {
            _Source = value;
            IsValid.Source = value != null;
        }
    }

    /// <summary>
    /// Builds the wire form from present fields only, and absent keys are omitted rather than
    /// written as null. The header and each accessory are expanded through their own ToDictionary,
    /// so the result holds only dictionaries, lists and primitives that JsonSerializer writes by
    /// their runtime type.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var data = new Dictionary<string, object>();
        if (IsValid.Header && Header != null) {
            data["header"] = Header.ToDictionary();
        }
        if (IsValid.Overall_state) {
            // The ! only silences a nullable warning. A uint? that has a value boxes as a plain
            // uint, so it serialises as a JSON number.
            data["overall_state"] = Overall_state!;
        }
        if (IsValid.Ready) {
            data["ready"] = Ready!;
        }
        if (IsValid.Matched) {
            data["matched"] = Matched!;
        }
        if (IsValid.Accessories && Accessories != null) {
            // Builds a new list of per-item dictionaries in the original order, so the message's
            // own list is not altered.
            var _accessories = new List<object>();
            foreach (var _item in Accessories)
            {
                _accessories.Add(_item.ToDictionary());
            }
            data["accessories"] = _accessories;
        }
        if (IsValid.Status_message) {
            data["status_message"] = Status_message!;
        }
        if (IsValid.Source) {
            data["source"] = Source!;
        }
        return data;
    }

    /// <summary>
    /// This name is the topic string that AccessoryReadinessPubSub passes as a literal, so the two
    /// must be kept equal.
    /// </summary>
    public static string DorronoMessageName
    {
        get { return "accessory_readiness"; }
    }

    /// <summary>
    /// Despite its JSON name, IsValid never appears on the wire, because ToJson serialises the
    /// ToDictionary output and not the object itself.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public AccessoryReadinessValidity IsValid { get; } = new AccessoryReadinessValidity();

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Reads each known field on its own. A field that is missing, has the wrong JSON type or is
    /// out of range is left absent, while the other fields are still read. A partly bad payload
    /// therefore gives a partial message rather than null. Unknown properties are ignored.
    /// </summary>
    public static AccessoryReadiness? FromJson(string json)
    {
        // Text that is not JSON at all makes JsonDocument.Parse throw JsonException, which this
        // method does not catch. Each GetRawText call copies an element's text out before the
        // using declaration disposes the document.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // Only a root that is not an object, such as an array or a number, returns null.
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var message = new AccessoryReadiness();
        if (root.TryGetProperty("header", out var fieldHeader)) {
            // When the header does not decode to a non-null RosHeader, it is dropped and Header
            // stays absent.
            var v = RosHeader.FromJson(fieldHeader.GetRawText());
            if (v != null) {
                message.Header = v;
                message.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("overall_state", out var fieldOverall_state)) {
            try {
                // Deserialize<uint> throws JsonException for negative numbers, fractions and
                // quoted numbers, so {"overall_state": -1} and {"overall_state": "2"} both leave
                // the field absent.
                var v = JsonSerializer.Deserialize<uint>(fieldOverall_state.GetRawText());
                message.Overall_state = v;
                message.IsValid.Overall_state = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("ready", out var fieldReady)) {
            try {
                // Only a JSON true or false is accepted here. A quoted "true" or the number 1
                // throws and is skipped.
                var v = JsonSerializer.Deserialize<bool>(fieldReady.GetRawText());
                message.Ready = v;
                message.IsValid.Ready = true;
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
        // A value that is not an array, including JSON null or an object, leaves Accessories
        // absent.
        if (root.TryGetProperty("accessories", out var fieldAccessories) && fieldAccessories.ValueKind == JsonValueKind.Array) {
            var values = new List<AccessoryStatus>();
            // The list is all-or-nothing. For [{"accessory_id":"a"}, 5], the second element is not
            // an object, AccessoryStatus.FromJson returns null, the loop stops, and Accessories
            // stays absent. An empty array counts as complete and gives a present, empty list.
            var complete = true;
            foreach (var element in fieldAccessories.EnumerateArray())
            {
                var item = AccessoryStatus.FromJson(element.GetRawText());
                if (item == null) {
                    complete = false;
                    break;
                }
                values.Add(item);
            }
            if (complete) {
                message.Accessories = values;
                message.IsValid.Accessories = true;
            }
        }
        if (root.TryGetProperty("status_message", out var fieldStatus_message)) {
            try {
                var v = JsonSerializer.Deserialize<string>(fieldStatus_message.GetRawText());
                // A JSON null deserialises to a null string and is treated as absent, which keeps
                // the rule that a present string is never null.
                if (v != null) {
                    message.Status_message = v;
                    message.IsValid.Status_message = true;
                }
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("source", out var fieldSource)) {
            try {
                var v = JsonSerializer.Deserialize<string>(fieldSource.GetRawText());
                if (v != null) {
                    message.Source = v;
                    message.IsValid.Source = true;
                }
            }
            catch (JsonException) {
            }
        }
        return message;
    }

    /// <summary>
    /// These bytes are exactly what Publish sends, and FromDorronoPayloadBytes reverses them, so
    /// the two must change together.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static AccessoryReadiness? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Readiness uses device scope, while the nested AccessoryStatus type declares global scope.
    /// The pub/sub helpers pass the device constant directly instead of reading this property.
    /// </summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope
    {
        get { return dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE; }
    }

    public static dorrono_encoding_t DorronoEncoding
    {
        get { return dorrono_encoding_t.DORRONO_ENCODING_JSON; }
    }

    public static string DorronoDirection
    {
        get { return "publish"; }
    }

    /// <summary>
    /// Publish falls back to a literal 0 that matches this value but does not read it.
    /// </summary>
    public static uint DorronoQos
    {
        get { return 0; }
    }

    public static bool DorronoRetain
    {
        get { return false; }
    }

}

/// <summary>
/// Typed wrappers that turn AccessoryReadiness into raw payload bytes and back, on a fixed topic
/// name and device scope.
/// </summary>
public static class AccessoryReadinessPubSub
{
    /// <summary>
    /// Returns 0 on both paths. Nothing is caught here, so any exception thrown by the client or by
    /// serialisation reaches the caller.
    /// </summary>
    public static int Publish(IRawMessageClient client, AccessoryReadiness message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session gets the reliable publish call, which takes no QoS argument, so qos only has
        // an effect for other clients.
        if (client is Session sessionForReliableRaw) {
            sessionForReliableRaw.PublishReliableRawName("accessory_readiness", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, AccessoryReadiness.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("accessory_readiness", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, AccessoryReadiness.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<AccessoryReadiness> callback)
    {
        // The raw handler receives a buffer together with a length. Only the first payloadSize
        // bytes are decoded, so any bytes past that length never reach the JSON parser.
        return client.SubscribeRawName("accessory_readiness", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            var message = AccessoryReadiness.FromDorronoPayloadBytes(System.Linq.Enumerable.Take(payload, (int)payloadSize).ToArray());
            // A payload whose root is not a JSON object decodes to null and is dropped without
            // calling the callback.
            if (message == null) {
                return;
            }
            callback(message);
        });
    }

}
