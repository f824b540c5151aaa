/*
 * Carries an image payload of up to three optional parts: a header, format text and raw bytes.
 * Each part has a presence flag in IsValid. The setters keep that flag in step with nullness, and
 * the getters throw InvalidOperationException while it is off. The object converts to a JSON
 * object holding only the present fields, and to a protobuf message and back. Its gateway payload
 * bytes are the protobuf encoding.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Dorrono.GatewayRos;

namespace Dorrono.Generated;

public sealed class CompressedImageValidity
{
    [JsonPropertyName("header")] public bool Header { get; internal set; } = false;
    [JsonPropertyName("format")] public bool Format { get; internal set; } = false;
    [JsonPropertyName("data")] public bool Data { get; internal set; } = false;
}

public sealed class CompressedImage : IDorronoJsonPayload<CompressedImage>, IDorronoPayload<CompressedImage>
{
    private RosHeader? _Header;
    private string? _Format;
    private byte[]? _Data;

    /// <summary>
    /// Optional ROS-style frame/time metadata.
    /// </summary>
    [JsonPropertyName("header")]
    public RosHeader? Header
    {
        get { if (!IsValid.Header) throw new InvalidOperationException("CompressedImage.Header is not present in this payload"); return _Header; }
        // Assigning null clears the flag, so a later read throws instead of returning null.
        set { _Header = value; IsValid.Header = value != null; }
    }

    /// <summary>
    /// Image format string.
    /// </summary>
    [JsonPropertyName("format")]
    public string? Format
    {
        get { if (!IsValid.Format) throw new InvalidOperationException("CompressedImage.Format is not present in this payload"); return _Format; }
        set { _Format = value; IsValid.Format = value != null; }
    }

    /// <summary>
    /// Image bytes.
    /// </summary>
    [JsonPropertyName("data")]
    public byte[]? Data
    {
        get { if (!IsValid.Data) throw new InvalidOperationException("CompressedImage.Data is not present in this payload"); return _Data; }
        set { _Data = value; IsValid.Data = value != null; }
    }

    /// <summary>
    /// Absent fields are left out, so an image with only Format = "jpeg" serializes as
    /// {"format":"jpeg"}. Header is nested as its own dictionary.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Header && Header != null) dict["header"] = Header.ToDictionary();
        if (IsValid.Format) dict["format"] = Format;
        // System.Text.Json writes byte arrays as Base64 text, so bytes 1, 2, 3 become "AQID", and
        // FromJson reads them back the same way.
        if (IsValid.Data) dict["data"] = Data;
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static CompressedImage? FromJson(string json)
    {
        // Malformed text throws JsonException here, since only the per-field decoding is guarded.
        // A root that is not an object yields null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var obj = new CompressedImage();
        if (root.TryGetProperty("header", out var _headerElement))
        {
            var _header = RosHeader.FromJson(_headerElement.GetRawText());
            if (_header != null) { obj.Header = _header; obj.IsValid.Header = true; }
        }
        if (root.TryGetProperty("format", out var _formatElement))
        {
            // A non-string value makes Deserialize throw JsonException, which is swallowed. Format
            // is left absent instead of the whole decode failing.
            try { var _format = JsonSerializer.Deserialize<string>(_formatElement.GetRawText()); if (_format != null) { obj.Format = _format; obj.IsValid.Format = true; } }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("data", out var _dataElement))
        {
            try { var _data = JsonSerializer.Deserialize<byte[]>(_dataElement.GetRawText()); obj.Data = _data; obj.IsValid.Data = true; }
            catch (JsonException) { }
        }
        return obj;
    }

    public GatewayRos.CompressedImage ToProtobufMessage()
    {
        var pb = new GatewayRos.CompressedImage();
        if (IsValid.Header && Header != null)
            pb.Header = Header.ToProtobufMessage();
        if (IsValid.Format && Format != null)
            pb.Format = Format;
        // ByteString.CopyFrom copies the array, so later edits to Data do not reach the built
        // message.
        if (IsValid.Data && Data != null)
            pb.Data = ByteString.CopyFrom(Data);
        return pb;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    public static CompressedImage? FromProtobufMessage(GatewayRos.CompressedImage pb)
    {
        var obj = new CompressedImage();
        // The generated protobuf class reads an unset submessage as null, so Header is marked
        // present only when the message carried one.
        if (pb.Header != null)
        {
            obj.Header = RosHeader.FromProtobufMessage(pb.Header);
            obj.IsValid.Header = true;
        }
        // An empty Format string is treated as absent, the same as an unset field.
        if (!string.IsNullOrEmpty(pb.Format))
        {
            obj.Format = pb.Format;
            obj.IsValid.Format = true;
        }
        // Empty Data also comes back absent, so a zero-length image does not round-trip as
        // present.
        if (pb.Data.Length > 0)
        {
            obj.Data = pb.Data.ToByteArray();
            obj.IsValid.Data = true;
        }
        return obj;
    }

    public static CompressedImage? FromProtobufBytes(byte[] payload)
    {
        // Bytes that fail to parse give null instead of an exception.
        try { return FromProtobufMessage(GatewayRos.CompressedImage.Parser.ParseFrom(payload)); }
        catch (InvalidProtocolBufferException) { return null; }
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return ToProtobufBytes();
    }

    public static CompressedImage? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromProtobufBytes(payload);
    }

    /// <summary>
    /// ToJson builds its output from ToDictionary, so these flags are not written into the JSON it
    /// produces.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public CompressedImageValidity IsValid { get; } = new();
}
