/*
 * Represents a device-scoped cooling status published as UTF-8 JSON under the topic
 * cooling_status. It holds a nested RosHeader plus seven optional scalar and text fields, each
 * with a presence flag in CoolingStatusValidity. Setters keep the flags in step with null versus
 * non-null values, and getters throw when a field is absent. ToDictionary writes the present
 * fields and hands the header to RosHeader.ToDictionary so it nests as a JSON object; ToJson
 * serializes that dictionary. FromJson reverses the process, giving the header's raw text to
 * RosHeader.FromJson and converting the remaining keys one by one.
 */
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// The flags follow the field order. A new field needs a flag here, a backing field, a property, a
/// ToDictionary line and a FromJson block.
/// </summary>
public sealed class CoolingStatusValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }

    [JsonPropertyName("cooling_type")]
    public bool Cooling_type { get; internal set; }

    [JsonPropertyName("state")]
    public bool State { get; internal set; }

    [JsonPropertyName("working")]
    public bool Working { get; internal set; }

    [JsonPropertyName("ready")]
    public bool Ready { get; internal set; }

    [JsonPropertyName("status_message")]
    public bool Status_message { get; internal set; }

    [JsonPropertyName("source")]
    public bool Source { get; internal set; }

    [JsonPropertyName("strength_percent_x10000")]
    public bool Strength_percent_x10000 { get; internal set; }

}

/// <summary>
/// Scalar fields are stored exactly as received: cooling type and state are raw uint codes, and
/// strength is a uint with no scaling applied in this class.
/// </summary>
public sealed class CoolingStatus : IDorronoJsonPayload<CoolingStatus>, IDorronoPayload<CoolingStatus>, IDorronoTopicMessage<CoolingStatus>
{
    /// <summary>
    /// The header is held by reference, so changes made to that object after assignment appear in
    /// later serialization.
    /// </summary>
    private RosHeader? _Header;
    private uint? _Cooling_type;
    private uint? _State;
    private bool? _Working;
    private bool? _Ready;
    private string? _Status_message;
    private string? _Source;
    private uint? _Strength_percent_x10000;

    [JsonPropertyName("is_valid")]
    public CoolingStatusValidity IsValid { get; } = new();

    [JsonPropertyName("header")]
    public RosHeader? Header
    {
        get
        {
            // A status decoded from JSON with no header key, or with one that RosHeader.FromJson
            // turns into null, throws here.
            if (!IsValid.Header) throw new InvalidOperationException("CoolingStatus.Header is not present in this payload");
            return _Header;
        }
        set
        {
            _Header = value;
            IsValid.Header = value != null;
        }
    }
    [JsonPropertyName("cooling_type")]
    public uint? Cooling_type
    {
        get
        {
            if (!IsValid.Cooling_type) throw new InvalidOperationException("CoolingStatus.Cooling_type is not present in this payload");
            return _Cooling_type;
        }
        set
        {
            _Cooling_type = value;
            IsValid.Cooling_type = value.HasValue;
        }
    }
    [JsonPropertyName("state")]
    public uint? State
    {
        get
        {
            if (!IsValid.State) throw new InvalidOperationException("CoolingStatus.State is not present in this payload");
            return _State;
        }
        set
        {
            _State = value;
            IsValid.State = value.HasValue;
        }
    }
    [JsonPropertyName("working")]
    public bool? Working
    {
        get
        {
            if (!IsValid.Working) throw new InvalidOperationException("CoolingStatus.Working is not present in this payload");
            return _Working;
        }
        set
        {
            _Working = value;
            IsValid.Working = value.HasValue;
        }
    }
    [JsonPropertyName("ready")]
    public bool? Ready
    {
        get
        {
            if (!IsValid.Ready) throw new InvalidOperationException("CoolingStatus.Ready is not present in this payload");
            return _Ready;
        }
        set
        {
            _Ready = value;
            IsValid.Ready = value.HasValue;
        }
    }
    [JsonPropertyName("status_message")]
    public string? Status_message
    {
        get
        {
            if (!IsValid.Status_message) throw new InvalidOperationException("CoolingStatus.Status_message is not present in this payload");
            return _Status_message;
        }
        set
        {
            _Status_message = value;
            // An empty string is non-null, so "status_message":"" is present and is written back
            // as an empty string.
            IsValid.Status_message = value != null;
        }
    }
    [JsonPropertyName("source")]
    public string? Source
    {
        get
        {
            if (!IsValid.Source) throw new InvalidOperationException("CoolingStatus.Source is not present in this payload");
            return _Source;
        }
        set
        {
            _Source = value;
            IsValid.Source = value != null;
        }
    }
    [JsonPropertyName("strength_percent_x10000")]
    public uint? Strength_percent_x10000
    {
        get
        {
            if (!IsValid.Strength_percent_x10000) throw new InvalidOperationException("CoolingStatus.Strength_percent_x10000 is not present in this payload");
            return _Strength_percent_x10000;
        }
        set
        {
            _Strength_percent_x10000 = value;
            IsValid.Strength_percent_x10000 = value.HasValue;
        }
    }
    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        // Going through RosHeader.ToDictionary makes the header nest as a JSON object of its own
        // fields inside this dictionary.
        if (IsValid.Header && Header != null) dict["header"] = Header.ToDictionary();
        if (IsValid.Cooling_type) dict["cooling_type"] = Cooling_type!;
        if (IsValid.State) dict["state"] = State!;
        if (IsValid.Working) dict["working"] = Working!;
        if (IsValid.Ready) dict["ready"] = Ready!;
        if (IsValid.Status_message) dict["status_message"] = Status_message!;
        if (IsValid.Source) dict["source"] = Source!;
        // The strength value is written exactly as stored; no unit conversion happens on the way
        // out.
        if (IsValid.Strength_percent_x10000) dict["strength_percent_x10000"] = Strength_percent_x10000!;
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static CoolingStatus? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        // Every field starts absent, so keys missing from the JSON stay absent and their getters
        // throw.
        var message = new CoolingStatus();
        if (root.TryGetProperty("header", out var jsonHeader))
        {
            // This call sits outside any try block, so an exception from RosHeader.FromJson
            // reaches the caller instead of leaving only Header absent. A null result leaves
            // Header absent.
            var value = RosHeader.FromJson(jsonHeader.GetRawText());
            if (value != null)
            {
                message.Header = value;
                message.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("cooling_type", out var jsonCooling_type))
        {
            try
            {
                // "cooling_type":-1 or a string value fails the uint conversion and leaves
                // Cooling_type absent.
                var value = JsonSerializer.Deserialize<uint>(jsonCooling_type.GetRawText());
                message.Cooling_type = value;
                message.IsValid.Cooling_type = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("state", out var jsonState))
        {
            try
            {
                var value = JsonSerializer.Deserialize<uint>(jsonState.GetRawText());
                message.State = value;
                message.IsValid.State = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("working", out var jsonWorking))
        {
            try
            {
                // Booleans have to be JSON true or false; 0, 1 or "true" fail the conversion and
                // leave Working absent.
                var value = JsonSerializer.Deserialize<bool>(jsonWorking.GetRawText());
                message.Working = value;
                message.IsValid.Working = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("ready", out var jsonReady))
        {
            try
            {
                var value = JsonSerializer.Deserialize<bool>(jsonReady.GetRawText());
                message.Ready = value;
                message.IsValid.Ready = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("status_message", out var jsonStatus_message))
        {
            try
            {
                // A JSON null returns a null string and is skipped, so "status_message":null reads
                // as absent.
                var value = JsonSerializer.Deserialize<string>(jsonStatus_message.GetRawText());
                if (value != null)
                {
                    message.Status_message = value;
                    message.IsValid.Status_message = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("source", out var jsonSource))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(jsonSource.GetRawText());
                if (value != null)
                {
                    message.Source = value;
                    message.IsValid.Source = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("strength_percent_x10000", out var jsonStrength_percent_x10000))
        {
            try
            {
                // Any whole number from 0 to 4294967295 is accepted without a range check; 1.5 or
                // -1 leaves the field absent.
                var value = JsonSerializer.Deserialize<uint>(jsonStrength_percent_x10000.GetRawText());
                message.Strength_percent_x10000 = value;
                message.IsValid.Strength_percent_x10000 = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        return message;
    }

    /// <summary>
    /// The encoded bytes are the UTF-8 form of ToJson, so only present fields and the nested header
    /// are sent.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Invalid JSON throws, and a root that is not an object gives null.
    /// </summary>
    public static CoolingStatus? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// These topic descriptors are exposed through the topic-message interface: device route scope,
    /// JSON encoding, qos 0 and no retain.
    /// </summary>
    public static string DorronoMessageName => "cooling_status";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}
