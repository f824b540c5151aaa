/*
 * Models the reply to write_probe_ring_calibration_result: optional accepted and message fields
 * whose presence IsValid tracks. Getters throw for absent fields, and setters set or clear
 * presence from whether the value is null. FromJson fills each field independently, so one
 * unreadable value does not discard the other. The byte methods wrap the same JSON in UTF-8.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

public sealed class WriteProbeRingCalibrationResultResponseValidity
{
    [JsonPropertyName("accepted")]
    public bool Accepted { get; internal set; } = false;
    [JsonPropertyName("message")]
    public bool Message { get; internal set; } = false;
}

public sealed class WriteProbeRingCalibrationResultResponse : IDorronoJsonPayload<WriteProbeRingCalibrationResultResponse>, IDorronoPayload<WriteProbeRingCalibrationResultResponse>
{
    [JsonPropertyName("is_valid")]
    public WriteProbeRingCalibrationResultResponseValidity IsValid { get; } = new();

    private bool? _Accepted;
    [JsonPropertyName("accepted")]
    public bool? Accepted
    {
        get
        {
            // Throws instead of returning null when the field is absent, so check IsValid.Accepted
            // before reading.
            if (!IsValid.Accepted) throw new InvalidOperationException("WriteProbeRingCalibrationResultResponse.Accepted is not present in this payload");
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
            if (!IsValid.Message) throw new InvalidOperationException("WriteProbeRingCalibrationResultResponse.Message is not present in this payload");
            return _Message;
        }
        set
        {
            _Message = value;
            // Presence follows nullness only, so "" counts as a present message.
            IsValid.Message = value is not null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        // For example, Accepted set to true with no message serializes to {"accepted":true}.
        if (IsValid.Accepted) dict["accepted"] = Accepted;
        if (IsValid.Message) dict["message"] = Message;
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static WriteProbeRingCalibrationResultResponse? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var payload = new WriteProbeRingCalibrationResultResponse();
        if (root.TryGetProperty("accepted", out var _scalar_raw_accepted))
        {
            try
            {
                // Non-boolean JSON, including null or 1, throws JsonException here and the field
                // stays absent.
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
                // A JSON null deserializes to a null string without throwing, so this guard is
                // what keeps the message absent.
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

    /// <summary>
    /// Malformed JSON here throws from Parse, while valid JSON that is not an object returns null.
    /// </summary>
    public static WriteProbeRingCalibrationResultResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
