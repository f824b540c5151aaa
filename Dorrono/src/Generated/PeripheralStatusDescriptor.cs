using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Dorrono.Generated;

public sealed class PeripheralStatusDescriptor : IDorronoJsonPayload<PeripheralStatusDescriptor>
{
    private string? _Status_id;
    [JsonPropertyName("status_id")]
    public string Status_id
    {
        get
        {
            // Absence is reported by throwing instead of returning null, so code that may meet a
            // missing field checks IsValid.Status_id before reading.
            if (!IsValid.Status_id) throw new InvalidOperationException("PeripheralStatusDescriptor.Status_id is not present in this payload");
            return _Status_id!;
        }
        set
        {
            _Status_id = value;
            // Assigning null lowers the flag, so a later read throws rather than returning null.
            IsValid.Status_id = value != null;
        }
    }

    private string? _Display_name;
    [JsonPropertyName("display_name")]
    public string Display_name
    {
        get
        {
            if (!IsValid.Display_name) throw new InvalidOperationException("PeripheralStatusDescriptor.Display_name is not present in this payload");
            return _Display_name!;
        }
        set
        {
            _Display_name = value;
            IsValid.Display_name = value != null;
        }
    }

    /// <summary>
    /// Value_type is nullable, yet its getter still throws while the flag is down, and assigning
    /// null lowers the flag.
    /// </summary>
    private uint? _Value_type;
    [JsonPropertyName("value_type")]
    public uint? Value_type
    {
        get
        {
            if (!IsValid.Value_type) throw new InvalidOperationException("PeripheralStatusDescriptor.Value_type is not present in this payload");
            return _Value_type;
        }
        set
        {
            _Value_type = value;
            IsValid.Value_type = value != null;
        }
    }

    private string? _Unit;
    [JsonPropertyName("unit")]
    public string Unit
    {
        get
        {
            if (!IsValid.Unit) throw new InvalidOperationException("PeripheralStatusDescriptor.Unit is not present in this payload");
            return _Unit!;
        }
        set
        {
            _Unit = value;
            IsValid.Unit = value != null;
        }
    }

    private bool? _Event_driven;
    [JsonPropertyName("event_driven")]
    public bool? Event_driven
    {
        get
        {
            if (!IsValid.Event_driven) throw new InvalidOperationException("PeripheralStatusDescriptor.Event_driven is not present in this payload");
            return _Event_driven;
        }
        set
        {
            _Event_driven = value;
            IsValid.Event_driven = value != null;
        }
    }

    private string? _Description;
    [JsonPropertyName("description")]
    public string Description
    {
        get
        {
            if (!IsValid.Description) throw new InvalidOperationException("PeripheralStatusDescriptor.Description is not present in this payload");
            return _Description!;
        }
        set
        {
            _Description = value;
            IsValid.Description = value != null;
        }
    }

    [JsonPropertyName("is_valid")]
    public PeripheralStatusDescriptorValidity IsValid { get; } = new();

    /// <summary>
    /// Builds a map keyed by the JSON names that holds only present fields, leaving absent ones out
    /// rather than storing null; each flag is tested before its getter runs, so nothing here
    /// throws.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Status_id) dict["status_id"] = Status_id;
        if (IsValid.Display_name) dict["display_name"] = Display_name;
        if (IsValid.Value_type) dict["value_type"] = Value_type;
        if (IsValid.Unit) dict["unit"] = Unit;
        if (IsValid.Event_driven) dict["event_driven"] = Event_driven;
        if (IsValid.Description) dict["description"] = Description;
        return dict;
    }

    /// <summary>
    /// The dictionary is serialized, not this object, so absent fields and is_valid are not
    /// written; with only Status_id set to "fan" the result is {"status_id":"fan"}.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static PeripheralStatusDescriptor? FromJson(string json)
    {
        // Malformed JSON makes Parse throw JsonException, which is not caught here; valid JSON
        // whose root is not an object, such as an array, yields null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var msg = new PeripheralStatusDescriptor();
        // Lookup is case-sensitive and unknown properties are ignored; a JSON null leaves
        // Status_id absent through the null check, and a non-string value does the same through
        // the swallowed JsonException.
        if (root.TryGetProperty("status_id", out var v_Status_id))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(v_Status_id.GetRawText());
                if (decoded != null)
                {
                    msg.Status_id = decoded!;
                    msg.IsValid.Status_id = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("display_name", out var v_Display_name))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(v_Display_name.GetRawText());
                if (decoded != null)
                {
                    msg.Display_name = decoded!;
                    msg.IsValid.Display_name = true;
                }
            }
            catch (JsonException) { }
        }
        // A negative number, a fraction, a quoted number or null does not fit uint and throws
        // JsonException, so value_type stays absent while the other fields still load; for example
        // -1 is dropped and 3 is kept.
        if (root.TryGetProperty("value_type", out var v_Value_type))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(v_Value_type.GetRawText());
                msg.Value_type = decoded;
                msg.IsValid.Value_type = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("unit", out var v_Unit))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(v_Unit.GetRawText());
                if (decoded != null)
                {
                    msg.Unit = decoded!;
                    msg.IsValid.Unit = true;
                }
            }
            catch (JsonException) { }
        }
        // Only JSON true or false is accepted; a string such as "true" throws and leaves
        // Event_driven absent.
        if (root.TryGetProperty("event_driven", out var v_Event_driven))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(v_Event_driven.GetRawText());
                msg.Event_driven = decoded;
                msg.IsValid.Event_driven = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("description", out var v_Description))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(v_Description.GetRawText());
                if (decoded != null)
                {
                    msg.Description = decoded!;
                    msg.IsValid.Description = true;
                }
            }
            catch (JsonException) { }
        }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// An empty payload decodes to an empty string, on which JsonDocument.Parse throws
    /// JsonException rather than this method returning null.
    /// </summary>
    public static PeripheralStatusDescriptor? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));
}
