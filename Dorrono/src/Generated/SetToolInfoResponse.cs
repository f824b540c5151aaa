/*
 * Holds the set_tool_info reply: an optional success value and an optional message, each flagged
 * in SetToolInfoResponseValidity. Setters flag non-null values and unflag nulls, and getters
 * refuse unflagged fields by throwing. Serialization writes a dictionary of flagged fields only,
 * and parsing fills each field only when its key holds a value of the right JSON kind. UTF-8 byte
 * conversion wraps both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Presence flags for the reply; only this assembly can set them.
/// </summary>
public sealed class SetToolInfoResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
}

public sealed class SetToolInfoResponse : IDorronoJsonPayload<SetToolInfoResponse>, IDorronoPayload<SetToolInfoResponse>
{
    private bool? _Success;
    private string _Message;
    [JsonPropertyName("is_valid")]
    public SetToolInfoResponseValidity IsValid { get; } = new();
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("SetToolInfoResponse.Success is not present in this payload");
            }

            return _Success;
        }

        // Assigning null unmarks success; assigning true or false marks it.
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
                throw new InvalidOperationException("SetToolInfoResponse.Message is not present in this payload");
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
        // Each key is written only when present. Example: a message "ok" with no success value
        // gives {"message":"ok"}.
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

    public static SetToolInfoResponse? FromJson(string json)
    {
        // Malformed JSON throws from Parse; a non-object root returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new SetToolInfoResponse();

        if (root.TryGetProperty("success", out var successVal))
        {
            try
            {
                // A value that is not a JSON boolean throws JsonException and leaves success
                // absent.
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
                // JSON null is treated as absent, so the flag stays down.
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
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static SetToolInfoResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return SetToolInfoResponse.FromJson(Encoding.UTF8.GetString(payload));
    }
}
