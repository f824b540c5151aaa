/*
 * Models the sensor control reply as three optional fields (header, success and message), each
 * tracked by a flag in SensorControlResponseValidity. Setters raise the flag for a non-null value
 * and lower it for null. Getters throw while the flag is down. ToDictionary keeps only flagged
 * fields, and ToJson serializes that dictionary, so absent fields are left out instead of being
 * written as null. The payload-byte methods are UTF-8 wrappers around ToJson and FromJson.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Presence flags for the reply; the internal setters let outside code read them but not change
/// them.
/// </summary>
public sealed class SensorControlResponseValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
}

public sealed class SensorControlResponse : IDorronoJsonPayload<SensorControlResponse>, IDorronoPayload<SensorControlResponse>
{
    private RosHeader _Header;
    private bool? _Success;
    private string _Message;
    [JsonPropertyName("is_valid")]
    public SensorControlResponseValidity IsValid { get; } = new();
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("SensorControlResponse.Header is not present in this payload");
            }

            return _Header;
        }

        // Assigning null stores it and lowers the flag, so a later read throws; this is how a
        // field is made absent again.
        set
        {
            _Header = value;
            IsValid.Header = value != null;
        }
    }
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("SensorControlResponse.Success is not present in this payload");
            }

            return _Success;
        }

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
                throw new InvalidOperationException("SensorControlResponse.Message is not present in this payload");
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
        // Testing the flag first keeps the throwing getter from running on an absent header; a
        // present header is written as a nested dictionary.
        if (IsValid.Header && Header != null)
        {
            dict["header"] = Header.ToDictionary();
        }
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

    /// <summary>
    /// Example: with only Success set to false the result is {"success":false}. IsValid itself
    /// never appears, because serialization goes through the dictionary.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize<Dictionary<string, object?>>(ToDictionary());
    }

    public static SensorControlResponse? FromJson(string json)
    {
        // Text that is not well-formed JSON throws from JsonDocument.Parse. Only a well-formed
        // root that is not an object, such as an array or a number, returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        // Keys other than the three are ignored, and a missing key leaves its field absent.
        var result = new SensorControlResponse();

        if (root.TryGetProperty("header", out var headerVal))
        {
            // A header that RosHeader.FromJson rejects leaves the header absent instead of failing
            // the whole parse.
            var nestedTyped = RosHeader.FromJson(headerVal.GetRawText());
            if (nestedTyped != null)
            {
                result.Header = nestedTyped;
                result.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("success", out var successVal))
        {
            try
            {
                // A value of the wrong JSON kind, such as 1 or "true", throws JsonException here
                // and leaves success absent.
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
                // A JSON null for message deserializes to null and is treated as absent.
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

    public static SensorControlResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return SensorControlResponse.FromJson(Encoding.UTF8.GetString(payload));
    }
}
