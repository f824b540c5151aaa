using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

public sealed class StartProbeRingCalibrationResponseValidity
{
    [JsonPropertyName("accepted")]
    public bool Accepted { get; internal set; } = false;
    [JsonPropertyName("message")]
    public bool Message { get; internal set; } = false;
}

public sealed class StartProbeRingCalibrationResponse : IDorronoJsonPayload<StartProbeRingCalibrationResponse>, IDorronoPayload<StartProbeRingCalibrationResponse>
{
    [JsonPropertyName("is_valid")]
    public StartProbeRingCalibrationResponseValidity IsValid { get; } = new();

    private bool? _Accepted;
    [JsonPropertyName("accepted")]
    public bool? Accepted
    {
        get
        {
            // Reading an absent flag throws, so a missing "accepted" key is not the same as false.
            if (!IsValid.Accepted) throw new InvalidOperationException("StartProbeRingCalibrationResponse.Accepted is not present in this payload");
            return _Accepted;
        }
        set
        {
            _Accepted = value;
            IsValid.Accepted = value.HasValue;
        }
    }

    private string? _Message;
    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message) throw new InvalidOperationException("StartProbeRingCalibrationResponse.Message is not present in this payload");
            return _Message;
        }
        set
        {
            _Message = value;
            // Presence follows nullness only, so an empty string counts as present but null does
            // not.
            IsValid.Message = value is not null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        // Absent fields are left out, so a response with neither field set serializes to {}.
        if (IsValid.Accepted) dict["accepted"] = Accepted;
        if (IsValid.Message) dict["message"] = Message;
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static StartProbeRingCalibrationResponse? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var payload = new StartProbeRingCalibrationResponse();
        if (root.TryGetProperty("accepted", out var _scalar_raw_accepted))
        {
            try
            {
                // A JSON null or a string such as "true" throws JsonException here and is skipped,
                // which leaves Accepted absent.
                bool _scalar_value_accepted = JsonSerializer.Deserialize<bool>(_scalar_raw_accepted.GetRawText());
                payload.Accepted = _scalar_value_accepted;
                payload.IsValid.Accepted = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var _scalar_raw_message))
        {
            try
            {
                string _scalar_value_message = JsonSerializer.Deserialize<string>(_scalar_raw_message.GetRawText())!;
                // Deserialize<string> returns null for a JSON null without throwing, so this check
                // keeps the message absent; a number such as 5 throws instead and is caught.
                if (_scalar_value_message != null)
                {
                    payload.Message = _scalar_value_message;
                    payload.IsValid.Message = true;
                }
            }
            catch (JsonException) { }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static StartProbeRingCalibrationResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
