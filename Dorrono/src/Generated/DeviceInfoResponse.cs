/*
 * Describes the reply to the device_info service: a success flag, a message string and a nested
 * DeviceInfo, each optional and flagged in DeviceInfoResponseValidity. Serialization emits only
 * present fields and nests Info as its own dictionary. FromJson rebuilds Info through
 * DeviceInfo.FromJson, so the nested fields keep their own presence flags.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;

namespace Dorrono.Generated;


public sealed class DeviceInfoResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; } = false;
    [JsonPropertyName("message")]
    public bool Message { get; internal set; } = false;
    [JsonPropertyName("info")]
    public bool Info { get; internal set; } = false;
}

/// <summary>
/// Carries no static routing metadata; DeviceInfoRequestService supplies the service name and scope
/// for the exchange.
/// </summary>
public sealed class DeviceInfoResponse : IDorronoJsonPayload<DeviceInfoResponse>, IDorronoPayload<DeviceInfoResponse>
{
    private bool? _Success;
    private string? _Message;
    private DeviceInfo? _Info;


    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
                throw new InvalidOperationException("DeviceInfoResponse.Success is not present in this payload");
            return _Success;
        }

        set
        {
            _Success = value;
            // Any assigned bool counts as present, including false. Only null clears it, after
            // which the getter throws.
            IsValid.Success = value.HasValue;
        }
    }

    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
                throw new InvalidOperationException("DeviceInfoResponse.Message is not present in this payload");
            return _Message!;
        }

        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }

    [JsonPropertyName("info")]
    public DeviceInfo Info
    {
        get
        {
            if (!IsValid.Info)
                throw new InvalidOperationException("DeviceInfoResponse.Info is not present in this payload");
            return _Info!;
        }

        set
        {
            _Info = value;
            IsValid.Info = value != null;
        }
    }


    [JsonPropertyName("is_valid")]
    public DeviceInfoResponseValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var ret = new Dictionary<string, object?>();
        if (IsValid.Success)
            ret["success"] = Success;
        if (IsValid.Message)
            ret["message"] = Message;
        // The flag is tested first, so Info's throwing getter is not reached when the field is
        // absent. The nested DeviceInfo contributes only its own present fields.
        if ((IsValid.Info) && (Info is not null))
            ret["info"] = Info.ToDictionary();
        return ret;
    }

    public string ToJson() =>
        JsonSerializer.Serialize(ToDictionary());

    public static DeviceInfoResponse? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
            return null;

        var ret = new DeviceInfoResponse();
        if (root.TryGetProperty("success", out var raw_field_success))
        {
            try
            {
                // Only JSON true or false is read. A string such as "true" or a number throws
                // JsonException and leaves Success absent.
                var field_success = JsonSerializer.Deserialize<bool>(raw_field_success.GetRawText());
                ret.Success = field_success;
                ret.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("message", out var raw_field_message))
        {
            try
            {
                var field_message = JsonSerializer.Deserialize<string>(raw_field_message.GetRawText());
                if (field_message is not null)
                {
                    ret.Message = field_message;
                    ret.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("info", out var raw_field_info))
        {
            // The nested object is re-parsed from its raw text. "info": null or an array makes
            // DeviceInfo.FromJson return null and leaves Info absent, while errors from its own
            // nested parsing are not caught here.
            var field_info = DeviceInfo.FromJson(raw_field_info.GetRawText());
            if (field_info is not null)
            {
                ret.Info = field_info;
                ret.IsValid.Info = true;
            }
        }

        return ret;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// DeviceInfoRequestService.Call uses this on the reply payload and turns a null result into an
    /// InvalidOperationException.
    /// </summary>
    public static DeviceInfoResponse? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

}
