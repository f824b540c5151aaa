/*
 * Models the get_log_list reply with five optional fields and converts it to and from UTF-8 JSON
 * payload bytes. Every property pairs a private backing field with a flag in IsValid: a non-null
 * assignment marks the field present, null marks it absent, and reading an absent field throws
 * InvalidOperationException. ToDictionary drives ToJson and writes only present fields. FromJson
 * fills each field on its own and leaves it absent when its JSON value is missing, null or of the
 * wrong type.
 */
namespace Dorrono.Generated;

#nullable enable

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Dorrono.GatewayRos;

/// <summary>
/// The getters and ToDictionary read these flags to decide whether each field exists. ToDictionary
/// never writes the flags themselves into the payload.
/// </summary>
public sealed class GetLogListResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("base_path")]
    public bool Base_path { get; internal set; }
    [JsonPropertyName("directory_names")]
    public bool Directory_names { get; internal set; }
    [JsonPropertyName("last_modified_ns")]
    public bool Last_modified_ns { get; internal set; }
}

public sealed class GetLogListResponse : IDorronoJsonPayload<GetLogListResponse>, IDorronoPayload<GetLogListResponse>
{
    /// <summary>
    /// Backing storage. A value here is reported only when the matching IsValid flag is true.
    /// </summary>
    private bool? _Success;
    private string? _Message;
    private string? _Base_path;
    private List<string>? _Directory_names;
    private List<long>? _Last_modified_ns;

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            // Reading before any assignment, or after assigning null, throws, so callers should
            // test IsValid.Success first.
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("GetLogListResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            // This keeps every present field non-null. For example, setting Success to null after
            // true makes ToDictionary drop the success key.
            IsValid.Success = value is not null;
        }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("GetLogListResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }

    [JsonPropertyName("base_path")]
    public string? Base_path
    {
        get
        {
            if (!IsValid.Base_path)
            {
                throw new InvalidOperationException("GetLogListResponse.Base_path is not present in this payload");
            }
            return _Base_path;
        }
        set
        {
            _Base_path = value;
            IsValid.Base_path = value is not null;
        }
    }

    [JsonPropertyName("directory_names")]
    public List<string>? Directory_names
    {
        get
        {
            if (!IsValid.Directory_names)
            {
                throw new InvalidOperationException("GetLogListResponse.Directory_names is not present in this payload");
            }
            return _Directory_names;
        }
        set
        {
            _Directory_names = value;
            IsValid.Directory_names = value is not null;
        }
    }

    /// <summary>
    /// Kept as a separate list of longs; nothing here checks that its length matches
    /// Directory_names.
    /// </summary>
    [JsonPropertyName("last_modified_ns")]
    public List<long>? Last_modified_ns
    {
        get
        {
            if (!IsValid.Last_modified_ns)
            {
                throw new InvalidOperationException("GetLogListResponse.Last_modified_ns is not present in this payload");
            }
            return _Last_modified_ns;
        }
        set
        {
            _Last_modified_ns = value;
            IsValid.Last_modified_ns = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public GetLogListResponseValidity IsValid { get; } = new GetLogListResponseValidity();

    /// <summary>
    /// Keys are added in declaration order and only for present fields, so a fresh instance
    /// serializes to {}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        Dictionary<string, object?> payload = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            payload["success"] = Success;
        }
        if (IsValid.Message)
        {
            payload["message"] = Message;
        }
        if (IsValid.Base_path)
        {
            payload["base_path"] = Base_path;
        }
        if (IsValid.Directory_names)
        {
            payload["directory_names"] = Directory_names;
        }
        if (IsValid.Last_modified_ns)
        {
            payload["last_modified_ns"] = Last_modified_ns;
        }
        return payload;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Unknown keys are ignored, and each known key is parsed independently inside its own try, so
    /// a bad value drops only that field.
    /// </summary>
    public static GetLogListResponse? FromJson(string json)
    {
        using JsonDocument document = JsonDocument.Parse(json);
        JsonElement root = document.RootElement;
        // A root that is an array or scalar returns null. Malformed text throws from
        // JsonDocument.Parse before this check is reached.
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        GetLogListResponse message = new GetLogListResponse();
        if (root.TryGetProperty("success", out JsonElement SuccessElement))
        {
            try
            {
                // Deserialize<bool> rejects strings, numbers and null with JsonException, so only
                // true or false make Success present.
                bool _Success = JsonSerializer.Deserialize<bool>(SuccessElement.GetRawText());
                message.Success = _Success;
                message.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("message", out JsonElement MessageElement))
        {
            try
            {
                // JSON null gives a null string here and is skipped, leaving Message absent.
                string? _Message = JsonSerializer.Deserialize<string>(MessageElement.GetRawText());
                if (_Message is not null)
                {
                    message.Message = _Message;
                    message.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("base_path", out JsonElement Base_pathElement))
        {
            try
            {
                string? _Base_path = JsonSerializer.Deserialize<string>(Base_pathElement.GetRawText());
                if (_Base_path is not null)
                {
                    message.Base_path = _Base_path;
                    message.IsValid.Base_path = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("directory_names", out JsonElement Directory_namesElement))
        {
            try
            {
                // An empty array is accepted and marks the field present with zero entries.
                List<string>? _Directory_names = JsonSerializer.Deserialize<List<string>>(Directory_namesElement.GetRawText());
                if (_Directory_names is not null)
                {
                    message.Directory_names = _Directory_names;
                    message.IsValid.Directory_names = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("last_modified_ns", out JsonElement Last_modified_nsElement))
        {
            try
            {
                // Each element must be an integer that fits in a long. A value like 1.5, or one
                // beyond the long range, throws JsonException and leaves the whole list absent.
                List<long>? _Last_modified_ns = JsonSerializer.Deserialize<List<long>>(Last_modified_nsElement.GetRawText());
                if (_Last_modified_ns is not null)
                {
                    message.Last_modified_ns = _Last_modified_ns;
                    message.IsValid.Last_modified_ns = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // UTF-8 JSON is the payload format for this type, mirrored by FromDorronoPayloadBytes.
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static GetLogListResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}
