/*
 * Models the get_gcode_list reply, whose four fields may each be present or absent, and converts
 * it to and from UTF-8 JSON payload bytes. Each property keeps a backing field plus a flag in
 * IsValid: setting a non-null value marks the field present, setting null marks it absent, and
 * reading an absent field throws. ToDictionary and ToJson emit only present fields. FromJson sets
 * only fields whose JSON value has the expected type, so round trips keep presence intact.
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
/// One flag per response field. The setters are internal, so code outside this assembly cannot
/// change presence directly.
/// </summary>
public sealed class GetGCodeListResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("base_path")]
    public bool Base_path { get; internal set; }
    [JsonPropertyName("file_names")]
    public bool File_names { get; internal set; }
}

public sealed class GetGCodeListResponse : IDorronoJsonPayload<GetGCodeListResponse>, IDorronoPayload<GetGCodeListResponse>
{
    private bool? _Success;
    private string? _Message;
    private string? _Base_path;
    private List<string>? _File_names;

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            // The setter marks the flag only for non-null values, so callers should test
            // IsValid.Success before reading instead of testing the value for null.
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("GetGCodeListResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            // Assigning null clears presence, so ToDictionary then omits the key instead of
            // writing a JSON null.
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
                throw new InvalidOperationException("GetGCodeListResponse.Message is not present in this payload");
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
                throw new InvalidOperationException("GetGCodeListResponse.Base_path is not present in this payload");
            }
            return _Base_path;
        }
        set
        {
            _Base_path = value;
            IsValid.Base_path = value is not null;
        }
    }

    [JsonPropertyName("file_names")]
    public List<string>? File_names
    {
        get
        {
            if (!IsValid.File_names)
            {
                throw new InvalidOperationException("GetGCodeListResponse.File_names is not present in this payload");
            }
            return _File_names;
        }
        set
        {
            _File_names = value;
            IsValid.File_names = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public GetGCodeListResponseValidity IsValid { get; } = new GetGCodeListResponseValidity();

    /// <summary>
    /// Example: with only Success set to true and File_names set to an empty list, the result holds
    /// success=true and file_names=[], while message and base_path are left out.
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
        if (IsValid.File_names)
        {
            payload["file_names"] = File_names;
        }
        return payload;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Each field is parsed in its own try block, so one malformed value leaves just that field
    /// absent while the rest still load. Unknown keys are ignored.
    /// </summary>
    public static GetGCodeListResponse? FromJson(string json)
    {
        using JsonDocument document = JsonDocument.Parse(json);
        JsonElement root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        GetGCodeListResponse message = new GetGCodeListResponse();
        if (root.TryGetProperty("success", out JsonElement SuccessElement))
        {
            try
            {
                // A non-boolean value such as the string "yes" makes Deserialize throw
                // JsonException, which is caught below and leaves Success absent.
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
                string? _Message = JsonSerializer.Deserialize<string>(MessageElement.GetRawText());
                // A JSON null deserializes to a null string, which is treated as absent rather
                // than as present with a null value.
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

        if (root.TryGetProperty("file_names", out JsonElement File_namesElement))
        {
            try
            {
                // A non-array value, or an array with a non-string element such as 3, throws
                // JsonException and leaves File_names absent. An empty array counts as present.
                List<string>? _File_names = JsonSerializer.Deserialize<List<string>>(File_namesElement.GetRawText());
                if (_File_names is not null)
                {
                    message.File_names = _File_names;
                    message.IsValid.File_names = true;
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
        // Payload bytes are the UTF-8 encoding of ToJson, the counterpart of
        // FromDorronoPayloadBytes below.
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static GetGCodeListResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}
