/*
 * Holds a backend reply made of an optional success flag, message text and a result string that
 * itself carries JSON text. Each field is gated by a presence flag in IsValid, which the setters
 * derive from nullness and the getters check. The reply converts to and from a JSON object of only
 * the present fields. Its gateway payload bytes are that JSON encoded as UTF-8, with no protobuf
 * path.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

public sealed class ExecutePeripheralActionResponseValidity
{
    [JsonPropertyName("success")] public bool Success { get; internal set; } = false;
    [JsonPropertyName("message")] public bool Message { get; internal set; } = false;
    [JsonPropertyName("result_json")] public bool Result_json { get; internal set; } = false;
}

public sealed class ExecutePeripheralActionResponse : IDorronoJsonPayload<ExecutePeripheralActionResponse>, IDorronoPayload<ExecutePeripheralActionResponse>
{
    private bool? _Success;
    private string? _Message;
    private string? _Result_json;

    /// <summary>
    /// Whether the backend executed the peripheral action successfully.
    /// </summary>
    [JsonPropertyName("success")]
    public bool? Success
    {
        get { if (!IsValid.Success) throw new InvalidOperationException("ExecutePeripheralActionResponse.Success is not present in this payload"); return _Success; }
        set { _Success = value; IsValid.Success = value != null; }
    }

    /// <summary>
    /// Human/debug text from the backend.
    /// </summary>
    [JsonPropertyName("message")]
    public string? Message
    {
        get { if (!IsValid.Message) throw new InvalidOperationException("ExecutePeripheralActionResponse.Message is not present in this payload"); return _Message; }
        set { _Message = value; IsValid.Message = value != null; }
    }

    /// <summary>
    /// Backend-defined JSON payload.
    /// </summary>
    [JsonPropertyName("result_json")]
    public string? Result_json
    {
        get { if (!IsValid.Result_json) throw new InvalidOperationException("ExecutePeripheralActionResponse.Result_json is not present in this payload"); return _Result_json; }
        set { _Result_json = value; IsValid.Result_json = value != null; }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Success) dict["success"] = Success;
        if (IsValid.Message) dict["message"] = Message;
        // Result_json is emitted as a JSON string value, so its content appears as escaped text
        // rather than as a nested object.
        if (IsValid.Result_json) dict["result_json"] = Result_json;
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static ExecutePeripheralActionResponse? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var obj = new ExecutePeripheralActionResponse();
        if (root.TryGetProperty("success", out var _successElement))
        {
            // Deserialize<bool> throws JsonException for null, for numbers or for a quoted "true".
            // The exception is swallowed and Success stays absent, so only a bare true or false
            // sets it.
            try { var _success = JsonSerializer.Deserialize<bool>(_successElement.GetRawText()); obj.Success = _success; obj.IsValid.Success = true; }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var _messageElement))
        {
            // A JSON null deserializes to a null string and leaves Message absent. Any non-string
            // value does the same through the caught exception.
            try { var _message = JsonSerializer.Deserialize<string>(_messageElement.GetRawText()); if (_message != null) { obj.Message = _message; obj.IsValid.Message = true; } }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("result_json", out var _result_jsonElement))
        {
            // The stored text is not parsed further, so any string is accepted whether or not it
            // holds valid JSON.
            try { var _result_json = JsonSerializer.Deserialize<string>(_result_jsonElement.GetRawText()); if (_result_json != null) { obj.Result_json = _result_json; obj.IsValid.Result_json = true; } }
            catch (JsonException) { }
        }
        return obj;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The bytes are the UTF-8 form of ToJson, so a reply with only Success = true becomes the
        // text {"success":true}.
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static ExecutePeripheralActionResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        // Encoding.UTF8 replaces invalid byte sequences rather than throwing. FromJson then throws
        // JsonException on malformed text, or returns null for a non-object root.
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    [JsonPropertyName("is_valid")]
    public ExecutePeripheralActionResponseValidity IsValid { get; } = new();
}
