/*
 * Represents the set_system_time reply: an optional success flag and an optional message, each
 * recorded in SetSystemTimeResponseValidity. A setter marks its field present when given a
 * non-null value, and a getter throws for an unmarked field. ToJson writes only marked fields,
 * while FromJson rebuilds marked fields from whichever keys parse. UTF-8 byte conversion sits on
 * top of both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Presence flags for the reply, changeable only inside this assembly.
/// </summary>
public sealed class SetSystemTimeResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
}

public sealed class SetSystemTimeResponse : IDorronoJsonPayload<SetSystemTimeResponse>, IDorronoPayload<SetSystemTimeResponse>
{
    private bool? _Success;
    private string _Message;
    [JsonPropertyName("is_valid")]
    public SetSystemTimeResponseValidity IsValid { get; } = new();
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("SetSystemTimeResponse.Success is not present in this payload");
            }

            return _Success;
        }

        // Both true and false mark success present; only null marks it absent.
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("SetSystemTimeResponse.Message is not present in this payload");
            }

            return _Message;
        }

        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        // Each key is added only when its flag is raised, so an empty response serializes to {}.
        if (IsValid.Success)
        {
            dict["success"] = Success;
        }
        if (IsValid.Message)
        {
            dict["message"] = Message;
        }
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize<Dictionary<string, object?>>(ToDictionary());
    }

    public static SetSystemTimeResponse? FromJson(string json)
    {
        // Unreadable JSON throws here; a well-formed non-object root such as [] returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new SetSystemTimeResponse();

        if (root.TryGetProperty("success", out var successVal))
        {
            try
            {
                // A number or a string in place of a boolean throws JsonException and leaves
                // success absent, while the message can still be read.
                var v = JsonSerializer.Deserialize<bool>(successVal.GetRawText());
                result.Success = v;
                result.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("message", out var messageVal))
        {
            try
            {
                var v = JsonSerializer.Deserialize<string>(messageVal.GetRawText());
                // An explicit JSON null leaves the message absent instead of present and null.
                if (v != null)
                {
                    result.Message = v;
                    result.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The bytes are the UTF-8 form of ToJson, so an absent field is also absent on the wire.
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static SetSystemTimeResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return SetSystemTimeResponse.FromJson(Encoding.UTF8.GetString(payload));
    }
}
