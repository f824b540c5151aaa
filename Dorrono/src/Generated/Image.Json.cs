using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Dorrono.Generated;

#nullable enable

namespace Dorrono.Generated;

using Google.Protobuf;
using System.Text.Json.Serialization;

public sealed class Image : IDorronoJsonPayload<Image>
{
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        // Each getter guards on its own flag, so reading any single absent field throws even when
        // others are present.
        get
        {
            if (!IsValid.Header)
                throw new InvalidOperationException("Image.Header is not present in this payload");
            return _Header;
        }
        set
        {
            _Header = value;
            IsValid.Header = value != null;
        }
    }

    private RosHeader _Header;

    /// <summary>
    /// The property is nullable so that assigning null can mark it absent. Once the flag is set,
    /// the value returned is never null through this setter.
    /// </summary>
    [JsonPropertyName("height")]
    public uint? Height
    {
        get
        {
            if (!IsValid.Height)
                throw new InvalidOperationException("Image.Height is not present in this payload");
            return _Height;
        }
        // Any non-null number, including 0, marks Height as present here.
        set
        {
            _Height = value;
            IsValid.Height = value != null;
        }
    }

    private uint? _Height;

    [JsonPropertyName("width")]
    public uint? Width
    {
        get
        {
            if (!IsValid.Width)
                throw new InvalidOperationException("Image.Width is not present in this payload");
            return _Width;
        }
        set
        {
            _Width = value;
            IsValid.Width = value != null;
        }
    }

    private uint? _Width;

    [JsonPropertyName("encoding")]
    public string Encoding
    {
        get
        {
            if (!IsValid.Encoding)
                throw new InvalidOperationException("Image.Encoding is not present in this payload");
            return _Encoding;
        }
        set
        {
            _Encoding = value;
            IsValid.Encoding = value != null;
        }
    }

    private string _Encoding;

    [JsonPropertyName("is_bigendian")]
    public uint? Is_bigendian
    {
        get
        {
            if (!IsValid.Is_bigendian)
                throw new InvalidOperationException("Image.Is_bigendian is not present in this payload");
            return _Is_bigendian;
        }
        set
        {
            _Is_bigendian = value;
            IsValid.Is_bigendian = value != null;
        }
    }

    private uint? _Is_bigendian;

    [JsonPropertyName("step")]
    public uint? Step
    {
        get
        {
            if (!IsValid.Step)
                throw new InvalidOperationException("Image.Step is not present in this payload");
            return _Step;
        }
        set
        {
            _Step = value;
            IsValid.Step = value != null;
        }
    }

    private uint? _Step;

    /// <summary>
    /// Raw image bytes are stored by reference and not copied in or out.
    /// </summary>
    [JsonPropertyName("data")]
    public byte[] Data
    {
        get
        {
            if (!IsValid.Data)
                throw new InvalidOperationException("Image.Data is not present in this payload");
            return _Data;
        }
        set
        {
            _Data = value;
            IsValid.Data = value != null;
        }
    }

    private byte[] _Data;

    [JsonPropertyName("is_valid")]
    public ImageValidity IsValid { get; } = new ImageValidity();

    /// <summary>
    /// Builds the JSON form of the present fields. Numbers are boxed as uint? values, and Data is a
    /// byte[], which System.Text.Json writes as a base64 string.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Header && Header != null)
        {
            result["header"] = Header.ToDictionary();
        }
        if (IsValid.Height)
        {
            result["height"] = Height;
        }
        if (IsValid.Width)
        {
            result["width"] = Width;
        }
        if (IsValid.Encoding)
        {
            result["encoding"] = Encoding;
        }
        if (IsValid.Is_bigendian)
        {
            result["is_bigendian"] = Is_bigendian;
        }
        if (IsValid.Step)
        {
            result["step"] = Step;
        }
        if (IsValid.Data)
        {
            result["data"] = Data;
        }
        return result;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses each member separately inside its own try/catch. A bad value such as "height": "10"
    /// or "height": -1 raises JsonException, which is swallowed, and leaves only that field absent.
    /// Text that is not valid JSON still throws from JsonDocument.Parse, and a non-object root
    /// returns null.
    /// </summary>
    public static Image? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new Image();
        if (root.TryGetProperty("header", out var headerElem))
        {
            var headerValue = RosHeader.FromJson(headerElem.GetRawText());
            if (headerValue != null)
            {
                result.Header = headerValue;
                result.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("height", out var heightElem))
        {
            try
            {
                // Deserializing into a non-nullable uint means a JSON null also fails here and
                // leaves Height absent.
                var heightValue = JsonSerializer.Deserialize<uint>(heightElem.GetRawText());
                result.Height = heightValue;
                result.IsValid.Height = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("width", out var widthElem))
        {
            try
            {
                var widthValue = JsonSerializer.Deserialize<uint>(widthElem.GetRawText());
                result.Width = widthValue;
                result.IsValid.Width = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("encoding", out var encodingElem))
        {
            try
            {
                var encodingValue = JsonSerializer.Deserialize<string>(encodingElem.GetRawText());
                // A JSON null deserializes to a null string and is treated as absent.
                if (encodingValue != null)
                {
                    result.Encoding = encodingValue;
                    result.IsValid.Encoding = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("is_bigendian", out var is_bigendianElem))
        {
            try
            {
                var is_bigendianValue = JsonSerializer.Deserialize<uint>(is_bigendianElem.GetRawText());
                result.Is_bigendian = is_bigendianValue;
                result.IsValid.Is_bigendian = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("step", out var stepElem))
        {
            try
            {
                var stepValue = JsonSerializer.Deserialize<uint>(stepElem.GetRawText());
                result.Step = stepValue;
                result.IsValid.Step = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("data", out var dataElem))
        {
            try
            {
                // System.Text.Json reads byte[] from a base64 string, so the data member must be
                // base64 text.
                var dataValue = JsonSerializer.Deserialize<byte[]>(dataElem.GetRawText());
                result.Data = dataValue;
                result.IsValid.Data = true;
            }
            catch (JsonException) {}
        }
        return result;
    }

    /// <summary>
    /// Copies only present fields into the protobuf message. Absent ones keep protobuf defaults (0,
    /// empty string, empty bytes), which cannot be told apart on the wire from a present value
    /// equal to that default.
    /// </summary>
    public Dorrono.GatewayRos.Image ToProtobufMessage()
    {
        // The fully qualified name is needed because inside this namespace "Image" resolves to
        // this class.
        var result = new Dorrono.GatewayRos.Image();
        if (IsValid.Header && Header != null)
        {
            result.Header = Header.ToProtobufMessage();
        }
        if (IsValid.Height)
        {
            if (Height != null)
            {
                result.Height = Height.Value;
            }
        }
        if (IsValid.Width)
        {
            if (Width != null)
            {
                result.Width = Width.Value;
            }
        }
        if (IsValid.Encoding && Encoding != null)
        {
            result.Encoding = Encoding;
        }
        if (IsValid.Is_bigendian)
        {
            if (Is_bigendian != null)
            {
                result.IsBigendian = Is_bigendian.Value;
            }
        }
        if (IsValid.Step)
        {
            if (Step != null)
            {
                result.Step = Step.Value;
            }
        }
        if (IsValid.Data && Data != null)
        {
            // ByteString.CopyFrom copies the array, so changing Data afterwards does not alter the
            // built message.
            result.Data = ByteString.CopyFrom(Data);
        }
        return result;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    /// <summary>
    /// Reads presence from the values, because proto3 scalars carry no presence. Zero, an empty
    /// string and empty bytes count as absent.
    /// </summary>
    public static Image? FromProtobufMessage(Dorrono.GatewayRos.Image pb)
    {
        var result = new Image();
        // An unset message field arrives as null in the C# protobuf runtime, so the header is
        // present only when the field was sent.
        if (pb.Header != null)
        {
            result.Header = RosHeader.FromProtobufMessage(pb.Header);
            result.IsValid.Header = true;
        }
        // The setter first marks Height present for any value, and the next line overwrites that
        // flag. For example, with pb.Height = 0 the backing field holds 0, but the flag ends false
        // and the getter throws. The same order applies to Width, Is_bigendian and Step.
        result.Height = pb.Height;
        result.IsValid.Height = pb.Height != 0;
        result.Width = pb.Width;
        result.IsValid.Width = pb.Width != 0;
        // An empty encoding string is treated the same as a missing one.
        if (!string.IsNullOrEmpty(pb.Encoding))
        {
            result.Encoding = pb.Encoding;
            result.IsValid.Encoding = true;
        }
        result.Is_bigendian = pb.IsBigendian;
        result.IsValid.Is_bigendian = pb.IsBigendian != 0;
        result.Step = pb.Step;
        result.IsValid.Step = pb.Step != 0;
        // Data is copied into a new array only when it has at least one byte. Otherwise it stays
        // absent.
        if (pb.Data.Length > 0)
        {
            result.Data = pb.Data.ToByteArray();
            result.IsValid.Data = true;
        }
        return result;
    }

    /// <summary>
    /// Only InvalidProtocolBufferException is turned into null. The subscriber then skips the
    /// message instead of invoking its callback.
    /// </summary>
    public static Image? FromProtobufBytes(byte[] payload)
    {
        try
        {
            return FromProtobufMessage(Dorrono.GatewayRos.Image.Parser.ParseFrom(payload));
        }
        catch (InvalidProtocolBufferException)
        {
            return null;
        }
    }

    /// <summary>
    /// The wire format for this type is protobuf, so ToJson output is never what Publish sends.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return ToProtobufBytes();
    }

    public static Image? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromProtobufBytes(payload);
    }

    /// <summary>
    /// The topic name does not follow the class name. Publish and Subscribe below repeat it as a
    /// literal.
    /// </summary>
    public static string DorronoMessageName => "ai_seg_mask";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Declares protobuf encoding, which Publish passes to the client along with the protobuf
    /// bytes.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_PROTOBUF;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class ImagePubSub
{
    /// <summary>
    /// A Session ignores qos and publishes reliably. Other clients receive qos, or 0 when it is
    /// null. The return value is always 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, Image message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("ai_seg_mask", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, Image.DorronoEncoding);
        }
        else
        {
            client.PublishRawName("ai_seg_mask", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, Image.DorronoEncoding, qos ?? 0);
        }
        return 0;
    }

    /// <summary>
    /// Trims the buffer to payloadSize, decodes it as protobuf, and calls back only for payloads
    /// that parse.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<Image> callback)
    {
        return client.SubscribeRawName("ai_seg_mask", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            var message = Image.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message != null)
            {
                callback(message);
            }
        });
    }
}

/// <summary>
/// One flag per image field. Each is set by the property setters or by the two From methods in this
/// assembly.
/// </summary>
public sealed class ImageValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("height")]
    public bool Height { get; internal set; }
    [JsonPropertyName("width")]
    public bool Width { get; internal set; }
    [JsonPropertyName("encoding")]
    public bool Encoding { get; internal set; }
    [JsonPropertyName("is_bigendian")]
    public bool Is_bigendian { get; internal set; }
    [JsonPropertyName("step")]
    public bool Step { get; internal set; }
    [JsonPropertyName("data")]
    public bool Data { get; internal set; }
}
