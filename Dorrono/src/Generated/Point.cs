using System;
using System.Collections.Generic;
using Google.Protobuf;
using ProtobufByteString = Google.Protobuf.ByteString;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono.GatewayRos;

namespace Dorrono.Generated;

[Serializable]
public sealed class Point : IDorronoJsonPayload<Point>, IDorronoPayload<Point>
{
    /// <summary>
    /// These presence flags are checked by each getter and serializer. The property is get-only, so
    /// the same object lives as long as the Point.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public PointValidity IsValid { get; } = new PointValidity();

    private double? _X;
    private double? _Y;
    private double? _Z;
    /// <summary>
    /// Typed field `X` for Dorrono.GatewayRos.Point.
    /// </summary>
    [JsonPropertyName("x")]
    public double? X
    {
        get
        {
            // Reading an absent coordinate throws, which is why ToDictionary and ToProtobufMessage
            // test IsValid before each read.
            if (!IsValid.X)
            {
                throw new InvalidOperationException("Point.X is not present in this payload");
            }

            return _X;
        }

        set
        {
            _X = value;
            // Assigning null clears presence, so after X = null, reading X throws rather than
            // returning null.
            IsValid.X = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Y` for Dorrono.GatewayRos.Point.
    /// </summary>
    [JsonPropertyName("y")]
    public double? Y
    {
        get
        {
            if (!IsValid.Y)
            {
                throw new InvalidOperationException("Point.Y is not present in this payload");
            }

            return _Y;
        }

        set
        {
            _Y = value;
            IsValid.Y = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Z` for Dorrono.GatewayRos.Point.
    /// </summary>
    [JsonPropertyName("z")]
    public double? Z
    {
        get
        {
            if (!IsValid.Z)
            {
                throw new InvalidOperationException("Point.Z is not present in this payload");
            }

            return _Z;
        }

        set
        {
            _Z = value;
            IsValid.Z = value.HasValue;
        }
    }

    /// <summary>
    /// Only present coordinates become entries: a Point with just Y = 2 yields a single entry, y =
    /// 2.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();

        if (IsValid.X)
        {
            result["x"] = X;
        }
        if (IsValid.Y)
        {
            result["y"] = Y;
        }
        if (IsValid.Z)
        {
            result["z"] = Z;
        }
        return result;
    }
    public string ToJson()
    {
        // The JSON is built from the dictionary, so it holds only present coordinates and no
        // is_valid object; an untouched Point gives {}.
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Malformed JSON makes JsonDocument.Parse throw, and that exception is not caught here. A root
    /// that is not an object, such as [1,2,3], returns null.
    /// </summary>
    public static Point? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var message = new Point();
        if (root.TryGetProperty("x", out var p_x))
        {
            try
            {
                // A value that is not a JSON number, such as null or "1.5", throws JsonException.
                // The exception is swallowed, so x stays absent while y and z are still read.
                var v = JsonSerializer.Deserialize<double>(p_x.GetRawText());
                message.X = v;
                message.IsValid.X = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("y", out var p_y))
        {
            try
            {
                var v = JsonSerializer.Deserialize<double>(p_y.GetRawText());
                message.Y = v;
                message.IsValid.Y = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("z", out var p_z))
        {
            try
            {
                var v = JsonSerializer.Deserialize<double>(p_z.GetRawText());
                message.Z = v;
                message.IsValid.Z = true;
            }
            catch (JsonException)
            {
            }
        }
        return message;
    }

    public GatewayRos.Point ToProtobufMessage()
    {
        var pb = new GatewayRos.Point();
        // An absent coordinate leaves the protobuf field at its default.
        if (IsValid.X)
        {
            if (X.HasValue)
            {
                pb.X = X.Value;
            }
        }
        if (IsValid.Y)
        {
            if (Y.HasValue)
            {
                pb.Y = Y.Value;
            }
        }
        if (IsValid.Z)
        {
            if (Z.HasValue)
            {
                pb.Z = Z.Value;
            }
        }
        return pb;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    /// <summary>
    /// Protobuf scalars carry no presence bit, so every coordinate is read back as present,
    /// including one of exactly 0: (0, 2, 0) decodes with X, Y and Z present.
    /// </summary>
    public static Point? FromProtobufMessage(GatewayRos.Point pb)
    {
        var message = new Point();
        message.X = pb.X;
        message.IsValid.X = true;
        message.Y = pb.Y;
        message.IsValid.Y = true;
        message.Z = pb.Z;
        message.IsValid.Z = true;
        return message;
    }

    public static Point? FromProtobufBytes(byte[] payload)
    {
        try
        {
            // Bytes that fail to parse make this return null instead of throwing.
            var pb = GatewayRos.Point.Parser.ParseFrom(payload);
            return FromProtobufMessage(pb);
        }
        catch (InvalidProtocolBufferException)
        {
            return null;
        }
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The framework payload is the protobuf encoding itself, so this and ToProtobufBytes give
        // the same bytes.
        return ToProtobufBytes();
    }

    public static Point? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromProtobufBytes(payload);
    }
}

/// <summary>
/// Tracks which fields were explicitly assigned by user code and therefore
/// should be emitted on the wire. Defaulted fields stay unset so omitted
/// protobuf values are not reintroduced during re-serialization.
/// </summary>
[Serializable]
public sealed class PointValidity
{
    [JsonPropertyName("x")]
    public bool X { get; internal set; }
    [JsonPropertyName("y")]
    public bool Y { get; internal set; }
    [JsonPropertyName("z")]
    public bool Z { get; internal set; }
}
