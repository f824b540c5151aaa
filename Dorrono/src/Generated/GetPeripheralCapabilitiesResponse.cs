/*
 * Models the reply to a peripheral-capabilities request: a success flag, a message and a nested
 * PeripheralDeviceDescriptor. Each field has a presence flag in
 * GetPeripheralCapabilitiesResponseValidity; getters throw when their flag is false, and setters
 * set it from non-null. The JSON form nests the device as an object built from the descriptor's
 * own ToDictionary, and FromJson rebuilds it through PeripheralDeviceDescriptor.FromJson. The
 * Dorrono payload bytes are that JSON in UTF-8. GetPeripheralCapabilitiesRequestService.Call
 * decodes replies with FromDorronoPayloadBytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// All three flags start false, so a new response reports every field absent until a value is
/// assigned.
/// </summary>
public sealed class GetPeripheralCapabilitiesResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("device")]
    public bool Device { get; internal set; }
}

public sealed class GetPeripheralCapabilitiesResponse : IDorronoJsonPayload<GetPeripheralCapabilitiesResponse>, IDorronoPayload<GetPeripheralCapabilitiesResponse>
{
    private bool? _Success;
    private string? _Message;
    private PeripheralDeviceDescriptor? _Device;

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success) { throw new InvalidOperationException("GetPeripheralCapabilitiesResponse.Success is not present in this payload"); }
            return _Success;
        }
        set { _Success = value; IsValid.Success = value is not null; }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message) { throw new InvalidOperationException("GetPeripheralCapabilitiesResponse.Message is not present in this payload"); }
            return _Message;
        }
        set { _Message = value; IsValid.Message = value is not null; }
    }

    [JsonPropertyName("device")]
    public PeripheralDeviceDescriptor? Device
    {
        get
        {
            if (!IsValid.Device) { throw new InvalidOperationException("GetPeripheralCapabilitiesResponse.Device is not present in this payload"); }
            return _Device;
        }
        // The descriptor is kept by reference, and ToDictionary reads it at call time, so changes
        // made to it later show in later JSON.
        set { _Device = value; IsValid.Device = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public GetPeripheralCapabilitiesResponseValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            result["success"] = Success;
        }
        if (IsValid.Message)
        {
            result["message"] = Message;
        }
        if (IsValid.Device)
        {
            // Skips the key when the flag is set but the value is null, so "device": null is never
            // written.
            if (Device is not null)
            {
                // Nesting the descriptor's own dictionary makes "device" a JSON object inside the
                // reply rather than a string.
                result["device"] = Device.ToDictionary();
            }
        }

        return result;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetPeripheralCapabilitiesResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var payload = new GetPeripheralCapabilitiesResponse();
        if (root.TryGetProperty("success", out var successElement))
        {
            try
            {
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
                // A JSON null message deserializes to null and stays absent; a number or object
                // throws and is skipped.
                var message = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (message is not null)
                {
                    payload.Message = message;
                    payload.IsValid.Message = true;
                }
            }
            catch (JsonException) { }
        }
        // Unlike the other fields there is no try/catch here, so an exception from
        // PeripheralDeviceDescriptor.FromJson leaves this method. A null result leaves Device
        // absent.
        if (root.TryGetProperty("device", out var deviceElement))
        {
            var device = PeripheralDeviceDescriptor.FromJson(deviceElement.GetRawText());
            if (device is not null)
            {
                payload.Device = device;
                payload.IsValid.Device = true;
            }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Decodes with FromJson, so a reply that is not a JSON object returns null; the service helper
    /// turns that null into an exception.
    /// </summary>
    public static GetPeripheralCapabilitiesResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
