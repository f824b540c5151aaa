using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

public sealed class ControlPowerDomainResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }

    [JsonPropertyName("message")]
    public bool Message { get; internal set; }

    [JsonPropertyName("enabled")]
    public bool Enabled { get; internal set; }

}

/// <summary>
/// The type has no service or topic descriptors of its own; it is routed under the request's
/// service name and scope.
/// </summary>
public sealed class ControlPowerDomainResponse : IDorronoJsonPayload<ControlPowerDomainResponse>, IDorronoPayload<ControlPowerDomainResponse>
{
    private bool? _Success;
    private string? _Message;
    private bool? _Enabled;

    [JsonPropertyName("is_valid")]
    public ControlPowerDomainResponseValidity IsValid { get; } = new();

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            // A reply of {} decodes without error, yet every getter on it throws, so callers check
            // IsValid before reading.
            if (!IsValid.Success) throw new InvalidOperationException("ControlPowerDomainResponse.Success is not present in this payload");
            return _Success;
        }
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message) throw new InvalidOperationException("ControlPowerDomainResponse.Message is not present in this payload");
            return _Message;
        }
        set
        {
            _Message = value;
            // An empty string is non-null and so counts as present; only null clears the flag.
            IsValid.Message = value != null;
        }
    }
    [JsonPropertyName("enabled")]
    public bool? Enabled
    {
        get
        {
            if (!IsValid.Enabled) throw new InvalidOperationException("ControlPowerDomainResponse.Enabled is not present in this payload");
            return _Enabled;
        }
        set
        {
            _Enabled = value;
            IsValid.Enabled = value.HasValue;
        }
    }
    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Success) dict["success"] = Success!;
        if (IsValid.Message) dict["message"] = Message!;
        // Enabled false is present and is written as false; only an unset field is left out.
        if (IsValid.Enabled) dict["enabled"] = Enabled!;
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static ControlPowerDomainResponse? FromJson(string json)
    {
        // Invalid JSON throws JsonException here, and Call does not catch it, so it reaches Call's
        // caller.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var message = new ControlPowerDomainResponse();
        if (root.TryGetProperty("success", out var jsonSuccess))
        {
            try
            {
                // "success":null or "success":1 fails the bool conversion and leaves Success
                // absent, while the other fields still load.
                var value = JsonSerializer.Deserialize<bool>(jsonSuccess.GetRawText());
                message.Success = value;
                message.IsValid.Success = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("message", out var jsonMessage))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(jsonMessage.GetRawText());
                if (value != null)
                {
                    message.Message = value;
                    message.IsValid.Message = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("enabled", out var jsonEnabled))
        {
            try
            {
                var value = JsonSerializer.Deserialize<bool>(jsonEnabled.GetRawText());
                message.Enabled = value;
                message.IsValid.Enabled = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        return message;
    }

    /// <summary>
    /// A handler registered through Register has its response turned into these bytes before they
    /// go back to the caller.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// A non-object root gives null, which Call turns into an InvalidOperationException.
    /// </summary>
    public static ControlPowerDomainResponse? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));
}
