/*
 * Holds the measuring-control reply as an optional success flag and message, with a companion
 * validity object recording which of the two is present. Setters mark presence and getters throw
 * on an absent field, so callers must check IsValid before reading. ToDictionary and ToJson emit
 * only present fields, leaving absent ones out instead of writing null. On the wire the payload is
 * UTF-8 JSON, and FromJson reads each known field on its own, skipping any with the wrong JSON
 * type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated {
/// <summary>
/// One flag per response field, true only while that field holds a value; the setters are internal,
/// so outside code can only read them.
/// </summary>
public sealed class MeasuringControlResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }

    [JsonPropertyName("message")]
    public bool Message { get; internal set; }

}

public sealed class MeasuringControlResponse : IDorronoJsonPayload<MeasuringControlResponse>, IDorronoPayload<MeasuringControlResponse>
{
    [JsonPropertyName("is_valid")]
    public MeasuringControlResponseValidity IsValid { get; } = new MeasuringControlResponseValidity();

    private bool? _Success;

    [JsonPropertyName("success")]
    public bool? Success
    {
        // Assigning null clears the flag, so after Success = null this getter throws just as it
        // does when the field was never set.
        get => IsValid.Success ? _Success : throw new InvalidOperationException("MeasuringControlResponse.Success is not present in this payload");
        set { _Success = value; IsValid.Success = value.HasValue; }
    }
    private string _Message;

    [JsonPropertyName("message")]
    public string Message
    {
        get => IsValid.Message ? _Message : throw new InvalidOperationException("MeasuringControlResponse.Message is not present in this payload");
        set { _Message = value; IsValid.Message = value != null; }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var obj = new Dictionary<string, object>();
        // Keys match the JSON property names; with only Success = true set the result is
        // {"success": true}, and with nothing set it is empty.
        if (IsValid.Success) { obj["success"] = Success; }
        if (IsValid.Message) { obj["message"] = Message; }
        return obj;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static MeasuringControlResponse FromJson(string json)
    {
        // Malformed JSON makes Parse throw a JsonException that is not caught here; only per-field
        // errors below are swallowed.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        // An array, string or other non-object root yields null, which callers treat as a failed
        // decode.
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var obj = new MeasuringControlResponse();
        if (root.TryGetProperty("success", out var field_success))
        {
            try
            {
                // A non-boolean token such as "yes" or null makes Deserialize throw; the catch
                // leaves Success absent instead of failing the whole decode.
                var value = JsonSerializer.Deserialize<bool>(field_success.GetRawText());
                obj.Success = value;
                obj.IsValid.Success = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var field_message))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(field_message.GetRawText());
                // A JSON null deserializes to a null string and leaves Message absent; a number
                // such as 5 throws and is skipped.
                if (value != null) { obj.Message = value; obj.IsValid.Message = true; }
            }
            catch (JsonException) { }
        }
        return obj;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static MeasuringControlResponse FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

}

}
