/*
 * Holds a one-frame reply with per-field presence flags and converts it to and from a dictionary,
 * JSON text, a protobuf message or protobuf bytes. The fields are a success flag, a message, an
 * image format name and image bytes. Every property getter checks its flag in IsValid and throws
 * when the field is absent, and every setter sets that flag to whether the new value is non-null,
 * so presence moves with the value. FromJson and ToDictionary are the JSON path. The Dorrono
 * payload methods go through the protobuf form instead.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

public sealed class GetOneFrameResponse : IDorronoJsonPayload<GetOneFrameResponse>, IDorronoPayload<GetOneFrameResponse>
{
    /// <summary>
    /// The shown code reads these backing fields only inside the getters, which gate each one on
    /// its IsValid flag.
    /// </summary>
    private bool? _Success;
    private string? _Message;
    private string? _Image_format;
    private byte[]? _Image_data;

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            // When the flag is false this throws instead of returning null, so callers that cannot
            // be sure a field arrived test IsValid.Success first.
            if (!IsValid.Success) { throw new InvalidOperationException("GetOneFrameResponse.Success is not present in this payload"); }
            return _Success;
        }
        // Assigning null clears the flag, so a later read throws rather than returning null.
        set { _Success = value; IsValid.Success = value is not null; }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message) { throw new InvalidOperationException("GetOneFrameResponse.Message is not present in this payload"); }
            return _Message;
        }
        set { _Message = value; IsValid.Message = value is not null; }
    }

    [JsonPropertyName("image_format")]
    public string? Image_format
    {
        get
        {
            if (!IsValid.Image_format) { throw new InvalidOperationException("GetOneFrameResponse.Image_format is not present in this payload"); }
            return _Image_format;
        }
        set { _Image_format = value; IsValid.Image_format = value is not null; }
    }

    [JsonPropertyName("image_data")]
    public byte[]? Image_data
    {
        get
        {
            if (!IsValid.Image_data) { throw new InvalidOperationException("GetOneFrameResponse.Image_data is not present in this payload"); }
            return _Image_data;
        }
        // The array reference is stored as given, so later changes to the caller's array show up
        // in ToJson output and in any protobuf message built afterwards.
        set { _Image_data = value; IsValid.Image_data = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public GetOneFrameResponseValidity IsValid { get; } = new();

    /// <summary>
    /// Only fields whose flag is set become keys, so an absent field is left out rather than
    /// written as null; a payload with only Success = true gives {"success": true}.
    /// </summary>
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
        if (IsValid.Image_format)
        {
            result["image_format"] = Image_format;
        }
        if (IsValid.Image_data)
        {
            // System.Text.Json writes a byte[] as a base64 string, so the image bytes appear
            // base64-encoded in the JSON text.
            result["image_data"] = Image_data;
        }

        return result;
    }

    /// <summary>
    /// Serializing the dictionary rather than this object avoids reading every public property,
    /// which would throw on the first absent field.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Malformed JSON makes JsonDocument.Parse throw, and that is not caught here. A non-object
    /// root such as [] or 5 returns null. A field of the wrong type is skipped and stays absent
    /// while the other fields still load. Property names match case-sensitively, so "Success" is
    /// not read.
    /// </summary>
    public static GetOneFrameResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var payload = new GetOneFrameResponse();
        if (root.TryGetProperty("success", out var successElement))
        {
            try
            {
                // A JSON null or a string such as "true" cannot become a bool, so Deserialize
                // throws JsonException and success stays absent.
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
        if (root.TryGetProperty("image_format", out var image_formatElement))
        {
            try
            {
                var image_format = JsonSerializer.Deserialize<string>(image_formatElement.GetRawText());
                if (image_format is not null)
                {
                    payload.Image_format = image_format;
                    payload.IsValid.Image_format = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("image_data", out var image_dataElement))
        {
            try
            {
                // Expects the base64 string form that ToJson writes for image_data.
                var image_data = JsonSerializer.Deserialize<byte[]>(image_dataElement.GetRawText());
                payload.Image_data = image_data;
                payload.IsValid.Image_data = true;
            }
            catch (JsonException) { }
        }
        return payload;
    }

    /// <summary>
    /// Copies only fields that are present and non-null; the rest keep the protobuf defaults
    /// (false, empty string, empty bytes), which FromProtobufMessage reads back as absent.
    /// </summary>
    public global::Dorrono.GatewayRos.GetOneFrameResponse ToProtobufMessage()
    {
        var message = new global::Dorrono.GatewayRos.GetOneFrameResponse();
        if (IsValid.Success)
        {
            if (Success.HasValue) { message.Success = Success.Value; }
        }
        if (IsValid.Message)
        {
            if (Message is not null) { message.Message = Message; }
        }
        if (IsValid.Image_format)
        {
            if (Image_format is not null) { message.ImageFormat = Image_format; }
        }
        if (IsValid.Image_data)
        {
            // ByteString.CopyFrom copies the array, so changing Image_data afterwards does not
            // alter this message.
            if (Image_data is not null) { message.ImageData = ByteString.CopyFrom(Image_data); }
        }
        return message;
    }

    public byte[] ToProtobufBytes() => ToProtobufMessage().ToByteArray();

    /// <summary>
    /// Presence is inferred from protobuf defaults: false success, empty message or format strings
    /// and zero-length image bytes all come back absent. For example, a reply with Success = false
    /// and Message = "busy" comes back with Message present and Success absent, so reading Success
    /// then throws. This method never returns null.
    /// </summary>
    public static GetOneFrameResponse? FromProtobufMessage(global::Dorrono.GatewayRos.GetOneFrameResponse pb)
    {
        var payload = new GetOneFrameResponse();
        // The setter marks Success present; the next statement clears that flag again whenever
        // pb.Success is false.
        payload.Success = pb.Success;
        payload.IsValid.Success = pb.Success;
        if (!string.IsNullOrEmpty(pb.Message))
        {
            payload.Message = pb.Message;
            payload.IsValid.Message = true;
        }
        if (!string.IsNullOrEmpty(pb.ImageFormat))
        {
            payload.Image_format = pb.ImageFormat;
            payload.IsValid.Image_format = true;
        }
        if (pb.ImageData.Length > 0)
        {
            // ToByteArray copies the bytes out of the ByteString, so the payload owns its own
            // array.
            payload.Image_data = pb.ImageData.ToByteArray();
            payload.IsValid.Image_data = true;
        }
        return payload;
    }

    /// <summary>
    /// Only protobuf decoding errors turn into null; other exceptions from ParseFrom, such as one
    /// for a null array, pass through.
    /// </summary>
    public static GetOneFrameResponse? FromProtobufBytes(byte[] payload)
    {
        try { return FromProtobufMessage(global::Dorrono.GatewayRos.GetOneFrameResponse.Parser.ParseFrom(payload)); }
        catch (InvalidProtocolBufferException) { return null; }
    }

    /// <summary>
    /// This type's Dorrono wire form is protobuf bytes, unlike the UTF-8 JSON used by the request
    /// and response types that follow.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => ToProtobufBytes();

    public static GetOneFrameResponse? FromDorronoPayloadBytes(byte[] payload) => FromProtobufBytes(payload);
}
