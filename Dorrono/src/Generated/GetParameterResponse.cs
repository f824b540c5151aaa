/*
 * Models the get_parameter reply as JSON with four optional fields: a bool, two strings and a
 * nested ParameterEntry, each tracked by a presence flag in IsValid. Reading an unset field throws
 * InvalidOperationException. Serialization writes only present fields and turns the nested entry
 * into its own dictionary, so the output is a single JSON object tree. Decoding works field by
 * field: a null or wrongly typed value leaves that field absent instead of failing, and the nested
 * entry is handed to ParameterEntry.FromJson.
 */
namespace Dorrono.Generated;

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


public sealed class GetParameterResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }

    [JsonPropertyName("message")]
    public bool Message { get; internal set; }

    [JsonPropertyName("node_name")]
    public bool Node_name { get; internal set; }

    [JsonPropertyName("parameter")]
    public bool Parameter { get; internal set; }
}

public sealed class GetParameterResponse : IDorronoJsonPayload<GetParameterResponse>, IDorronoPayload<GetParameterResponse>
{
    private bool? _Success;
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
                throw new InvalidOperationException("GetParameterResponse.Success is not present in this payload");
            return _Success;
        }
        set
        {
            _Success = value;
            // A bool? counts as present whenever it has a value, so false is a real answer and
            // only null clears the flag.
            IsValid.Success = value.HasValue;
        }
    }
    private string? _Message;
    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
                throw new InvalidOperationException("GetParameterResponse.Message is not present in this payload");
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }
    private string? _Node_name;
    [JsonPropertyName("node_name")]
    public string? Node_name
    {
        get
        {
            if (!IsValid.Node_name)
                throw new InvalidOperationException("GetParameterResponse.Node_name is not present in this payload");
            return _Node_name;
        }
        set
        {
            _Node_name = value;
            IsValid.Node_name = value is not null;
        }
    }
    private ParameterEntry? _Parameter;
    [JsonPropertyName("parameter")]
    public ParameterEntry? Parameter
    {
        get
        {
            if (!IsValid.Parameter)
                throw new InvalidOperationException("GetParameterResponse.Parameter is not present in this payload");
            return _Parameter;
        }
        set
        {
            _Parameter = value;
            IsValid.Parameter = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public GetParameterResponseValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Success)
            payload["success"] = Success;
        if (IsValid.Message)
            payload["message"] = Message;
        if (IsValid.Node_name)
            payload["node_name"] = Node_name;
        // Parameter becomes a nested dictionary through ParameterEntry.ToDictionary, so its unset
        // fields are omitted too. For example, an entry with only Name "gain" is written as
        // "parameter":{"name":"gain"}.
        if (IsValid.Parameter && Parameter is not null)
            payload["parameter"] = Parameter.ToDictionary();
        return payload;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetParameterResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        // A root such as [] or "ok" returns null rather than an empty model.
        // GetParameterRequestService.Call turns that null into InvalidOperationException.
        if (root.ValueKind != JsonValueKind.Object) return null;

        var model = new GetParameterResponse();
        if (root.TryGetProperty("success", out var successValue))
        {
            try
            {
                // Deserialize<bool> throws JsonException for a JSON null or for a non-boolean such
                // as "yes" or 1, and the catch leaves Success absent. "success":false still counts
                // as present.
                var decoded = JsonSerializer.Deserialize<bool>(successValue.GetRawText());
                model.Success = decoded;
                model.IsValid.Success = true;
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("message", out var messageValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(messageValue.GetRawText());
                if (decoded is not null)
                {
                    // The setter already sets the flag for this non-null string, so Message reads
                    // back as present.
                    model.Message = decoded;
                    model.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("node_name", out var node_nameValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(node_nameValue.GetRawText());
                if (decoded is not null)
                {
                    model.Node_name = decoded;
                    model.IsValid.Node_name = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("parameter", out var parameterValue))
        {
            // Not inside a try. ParameterEntry.FromJson returns null for a non-object value such
            // as a string or null, which leaves Parameter absent. The raw text of an already
            // parsed element is valid JSON.
            var decoded = ParameterEntry.FromJson(parameterValue.GetRawText());
            if (decoded is not null)
            {
                model.Parameter = decoded;
                model.IsValid.Parameter = true;
            }
        }
        return model;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static GetParameterResponse? FromDorronoPayloadBytes(byte[] payload)
        => FromJson(Encoding.UTF8.GetString(payload));
}
