/*
 * Holds one entry of PointCloud2's fields list: a name plus unsigned offset, datatype and count
 * values. Each member is optional, with presence in PointFieldValidity that the setters write and
 * the getters check. PointCloud2 builds and reads lists of these through ToDictionary, FromJson,
 * ToProtobufMessage and FromProtobufMessage, and the same methods also work on their own. Protobuf
 * decoding infers presence per member: an empty name and a zero datatype or count read as absent,
 * while offset stays present even at 0.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using ProtobufByteString = Google.Protobuf.ByteString;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono.GatewayRos;

namespace Dorrono.Generated;

[Serializable]
public sealed class PointField : IDorronoJsonPayload<PointField>, IDorronoPayload<PointField>
{
    [JsonPropertyName("is_valid")]
    public PointFieldValidity IsValid { get; } = new PointFieldValidity();

    private string? _Name;
    private uint? _Offset;
    private uint? _Datatype;
    private uint? _Count;
    /// <summary>
    /// Typed field `Name` for Dorrono.GatewayRos.PointField.
    /// </summary>
    [JsonPropertyName("name")]
    public string? Name
    {
        get
        {
            // Reading an absent member throws, so test IsValid.Name first when a payload may be
            // partial.
            if (!IsValid.Name)
            {
                throw new InvalidOperationException("PointField.Name is not present in this payload");
            }

            return _Name;
        }

        set
        {
            _Name = value;
            // Null clears presence. An empty string still counts as present here, though protobuf
            // decoding treats it as absent.
            IsValid.Name = value is not null;
        }
    }

    /// <summary>
    /// Typed field `Offset` for Dorrono.GatewayRos.PointField.
    /// </summary>
    [JsonPropertyName("offset")]
    public uint? Offset
    {
        get
        {
            if (!IsValid.Offset)
            {
                throw new InvalidOperationException("PointField.Offset is not present in this payload");
            }

            return _Offset;
        }

        set
        {
            _Offset = value;
            IsValid.Offset = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Datatype` for Dorrono.GatewayRos.PointField.
    /// </summary>
    [JsonPropertyName("datatype")]
    public uint? Datatype
    {
        get
        {
            if (!IsValid.Datatype)
            {
                throw new InvalidOperationException("PointField.Datatype is not present in this payload");
            }

            return _Datatype;
        }

        set
        {
            _Datatype = value;
            IsValid.Datatype = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Count` for Dorrono.GatewayRos.PointField.
    /// </summary>
    [JsonPropertyName("count")]
    public uint? Count
    {
        get
        {
            if (!IsValid.Count)
            {
                throw new InvalidOperationException("PointField.Count is not present in this payload");
            }

            return _Count;
        }

        set
        {
            _Count = value;
            IsValid.Count = value.HasValue;
        }
    }

    /// <summary>
    /// Only present members become entries: a field with Name x and Offset 0 gives entries name = x
    /// and offset = 0, and nothing for datatype or count.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();

        if (IsValid.Name)
        {
            result["name"] = Name;
        }
        if (IsValid.Offset)
        {
            result["offset"] = Offset;
        }
        if (IsValid.Datatype)
        {
            result["datatype"] = Datatype;
        }
        if (IsValid.Count)
        {
            result["count"] = Count;
        }
        return result;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static PointField? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var message = new PointField();
        if (root.TryGetProperty("name", out var p_name))
        {
            try
            {
                // A JSON null name deserializes to null and is skipped. A non-string such as 5
                // throws and is swallowed. Either way the name stays absent.
                var v = JsonSerializer.Deserialize<string>(p_name.GetRawText());
                if (v is not null)
                {
                    message.Name = v;
                    message.IsValid.Name = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("offset", out var p_offset))
        {
            try
            {
                // The offset must fit a uint. Negatives, fractions and non-numbers throw, and
                // because the exception is swallowed, the offset stays absent.
                var v = JsonSerializer.Deserialize<uint>(p_offset.GetRawText());
                message.Offset = v;
                message.IsValid.Offset = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("datatype", out var p_datatype))
        {
            try
            {
                var v = JsonSerializer.Deserialize<uint>(p_datatype.GetRawText());
                message.Datatype = v;
                message.IsValid.Datatype = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("count", out var p_count))
        {
            try
            {
                var v = JsonSerializer.Deserialize<uint>(p_count.GetRawText());
                message.Count = v;
                message.IsValid.Count = true;
            }
            catch (JsonException)
            {
            }
        }
        // Any input that passed the object check yields a message, possibly one with no members
        // present.
        return message;
    }

    public GatewayRos.PointField ToProtobufMessage()
    {
        var pb = new GatewayRos.PointField();
        // A null or absent name leaves the protobuf name empty, which decodes back as absent.
        if (IsValid.Name && Name is not null)
        {
            pb.Name = Name;
        }
        if (IsValid.Offset)
        {
            if (Offset.HasValue)
            {
                pb.Offset = Offset.Value;
            }
        }
        if (IsValid.Datatype)
        {
            if (Datatype.HasValue)
            {
                pb.Datatype = Datatype.Value;
            }
        }
        if (IsValid.Count)
        {
            if (Count.HasValue)
            {
                pb.Count = Count.Value;
            }
        }
        return pb;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    /// <summary>
    /// Each member follows its own presence rule here. For example, name x, offset 0, datatype 0
    /// and count 1 decode with name, offset and count present and datatype absent.
    /// </summary>
    public static PointField? FromProtobufMessage(GatewayRos.PointField pb)
    {
        var message = new PointField();
        if (!string.IsNullOrEmpty(pb.Name))
        {
            message.Name = pb.Name;
            message.IsValid.Name = true;
        }
        message.Offset = pb.Offset;
        // An offset of 0, which a first field would normally have, is a valid offset and stays
        // present.
        message.IsValid.Offset = true;
        message.Datatype = pb.Datatype;
        // A zero datatype is read as not sent, so reading Datatype afterward throws.
        message.IsValid.Datatype = pb.Datatype != default;
        message.Count = pb.Count;
        message.IsValid.Count = pb.Count != default;
        return message;
    }

    public static PointField? FromProtobufBytes(byte[] payload)
    {
        try
        {
            // Bytes that fail to parse return null from the catch below.
            var pb = GatewayRos.PointField.Parser.ParseFrom(payload);
            return FromProtobufMessage(pb);
        }
        catch (InvalidProtocolBufferException)
        {
            return null;
        }
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The framework payload is the protobuf encoding itself.
        return ToProtobufBytes();
    }

    public static PointField? FromDorronoPayloadBytes(byte[] payload)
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
public sealed class PointFieldValidity
{
    [JsonPropertyName("name")]
    public bool Name { get; internal set; }
    [JsonPropertyName("offset")]
    public bool Offset { get; internal set; }
    [JsonPropertyName("datatype")]
    public bool Datatype { get; internal set; }
    [JsonPropertyName("count")]
    public bool Count { get; internal set; }
}
