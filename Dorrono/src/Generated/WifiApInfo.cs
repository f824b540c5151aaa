/*
 * Holds an entry with an optional Ssid (string), Encryption_method (uint) and Rssi (int), and
 * converts it to and from JSON text and UTF-8 payload bytes. Each value is paired with a flag in
 * IsValid that setters raise for non-null values and that getters require, throwing
 * InvalidOperationException otherwise. ToDictionary and ToJson emit only flagged fields. FromJson
 * fills fields one at a time, so a bad value drops only that field. The payload methods wrap
 * ToJson and FromJson with UTF-8 encoding.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Dorrono.Generated;

/// <summary>
/// Internal setters keep these flags read-only outside this assembly; WifiApInfo's property setters
/// and FromJson update them.
/// </summary>
public sealed class WifiApInfoValidity
{
    [JsonPropertyName("ssid")]
    public bool Ssid { get; internal set; }

    [JsonPropertyName("encryption_method")]
    public bool Encryption_method { get; internal set; }

    [JsonPropertyName("rssi")]
    public bool Rssi { get; internal set; }
}

public sealed class WifiApInfo : IDorronoJsonPayload<WifiApInfo>
{
    private string? _Ssid;
    [JsonPropertyName("ssid")]
    public string Ssid
    {
        get
        {
            if (!IsValid.Ssid) throw new InvalidOperationException("WifiApInfo.Ssid is not present in this payload");
            return _Ssid!;
        }
        set
        {
            _Ssid = value;
            // Null lowers the flag, so assigning null makes the getter throw instead of returning
            // null.
            IsValid.Ssid = value != null;
        }
    }

    private uint? _Encryption_method;
    [JsonPropertyName("encryption_method")]
    public uint? Encryption_method
    {
        get
        {
            if (!IsValid.Encryption_method) throw new InvalidOperationException("WifiApInfo.Encryption_method is not present in this payload");
            return _Encryption_method;
        }
        set
        {
            _Encryption_method = value;
            IsValid.Encryption_method = value != null;
        }
    }

    private int? _Rssi;
    [JsonPropertyName("rssi")]
    public int? Rssi
    {
        get
        {
            if (!IsValid.Rssi) throw new InvalidOperationException("WifiApInfo.Rssi is not present in this payload");
            return _Rssi;
        }
        set
        {
            _Rssi = value;
            IsValid.Rssi = value != null;
        }
    }

    [JsonPropertyName("is_valid")]
    public WifiApInfoValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Ssid) dict["ssid"] = Ssid;
        if (IsValid.Encryption_method) dict["encryption_method"] = Encryption_method;
        if (IsValid.Rssi) dict["rssi"] = Rssi;
        return dict;
    }

    /// <summary>
    /// With Encryption_method absent, this writes for example {"ssid":"lab","rssi":-70}; no
    /// is_valid key appears because the dictionary, not this object, is serialized.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static WifiApInfo? FromJson(string json)
    {
        // Malformed text throws JsonException from Parse; a non-object root returns null, and a
        // missing key leaves its field absent.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var msg = new WifiApInfo();
        if (root.TryGetProperty("ssid", out var v_Ssid))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(v_Ssid.GetRawText());
                if (decoded != null)
                {
                    msg.Ssid = decoded!;
                    msg.IsValid.Ssid = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("encryption_method", out var v_Encryption_method))
        {
            try
            {
                // Encryption_method must be a non-negative integer in uint range; "3" in quotes or
                // -1 throws JsonException and leaves this field absent while Ssid and Rssi still
                // load.
                var decoded = JsonSerializer.Deserialize<uint>(v_Encryption_method.GetRawText());
                msg.Encryption_method = decoded;
                msg.IsValid.Encryption_method = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("rssi", out var v_Rssi))
        {
            try
            {
                // Rssi is signed, so -70 is accepted; a fraction, a quoted number or null throws
                // JsonException and leaves it absent.
                var decoded = JsonSerializer.Deserialize<int>(v_Rssi.GetRawText());
                msg.Rssi = decoded;
                msg.IsValid.Rssi = true;
            }
            catch (JsonException) { }
        }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// This is the inverse of ToDorronoPayloadBytes. Invalid UTF-8 is replaced instead of rejected.
    /// </summary>
    public static WifiApInfo? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));
}
