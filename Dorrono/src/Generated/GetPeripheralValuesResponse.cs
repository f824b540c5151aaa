using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// All flags start false, so each field stays absent until it is assigned or read from JSON.
/// </summary>
public sealed class GetPeripheralValuesResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("statuses_json")]
    public bool Statuses_json { get; internal set; }
}

public sealed class GetPeripheralValuesResponse : IDorronoJsonPayload<GetPeripheralValuesResponse>, IDorronoPayload<GetPeripheralValuesResponse>
{
    private bool? _Success;
    private string? _Message;
    /// <summary>
    /// The statuses are held as a single string; this class stores and copies that text but never
    /// parses it.
    /// </summary>
    private string? _Statuses_json;

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success) { throw new InvalidOperationException("GetPeripheralValuesResponse.Success is not present in this payload"); }
            return _Success;
        }
        set { _Success = value; IsValid.Success = value is not null; }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message) { throw new InvalidOperationException("GetPeripheralValuesResponse.Message is not present in this payload"); }
            return _Message;
        }
        set { _Message = value; IsValid.Message = value is not null; }
    }

    [JsonPropertyName("statuses_json")]
    public string? Statuses_json
    {
        get
        {
            if (!IsValid.Statuses_json) { throw new InvalidOperationException("GetPeripheralValuesResponse.Statuses_json is not present in this payload"); }
            return _Statuses_json;
        }
        set { _Statuses_json = value; IsValid.Statuses_json = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public GetPeripheralValuesResponseValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        // Absent fields are left out of the dictionary; for example, only Success = false gives
        // {"success": false}.
        if (IsValid.Success)
        {
            result["success"] = Success;
        }
        if (IsValid.Message)
        {
            result["message"] = Message;
        }
        if (IsValid.Statuses_json)
        {
            // Written as a JSON string, so any JSON text it holds is escaped; {"a":1} becomes
            // "{\"a\":1}" rather than a nested object.
            result["statuses_json"] = Statuses_json;
        }

        return result;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetPeripheralValuesResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var payload = new GetPeripheralValuesResponse();
        if (root.TryGetProperty("success", out var successElement))
        {
            try
            {
                // A number such as 1 or 0 is not accepted as a bool, so Deserialize throws and
                // success stays absent.
                var success = JsonSerializer.Deserialize<bool>(successElement.GetRawText());
                payload.Success = success;
                payload.IsValid.Success = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var message = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (message is not null)
                {
                    payload.Message = message;
                    payload.IsValid.Message = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("statuses_json", out var statuses_jsonElement))
        {
            try
            {
                // Only a JSON string is accepted here; an object or array in this field makes
                // Deserialize<string> throw, and statuses_json stays absent.
                var statuses_json = JsonSerializer.Deserialize<string>(statuses_jsonElement.GetRawText());
                if (statuses_json is not null)
                {
                    payload.Statuses_json = statuses_json;
                    payload.IsValid.Statuses_json = true;
                }
            }
            catch (JsonException) { }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Invalid UTF-8 bytes become replacement characters before parsing; malformed JSON throws
    /// rather than returning null.
    /// </summary>
    public static GetPeripheralValuesResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
