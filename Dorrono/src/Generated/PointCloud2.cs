/*
 * Holds a point cloud message: a header, height and width, a list of PointField entries, two
 * boolean flags, two step sizes and raw data bytes. Each member is optional, with its presence
 * kept in PointCloud2Validity. Static members give the topic name, route scope, encoding,
 * direction, QoS and retain hint that PointCloud2PubSub reads when publishing or subscribing.
 * Nested RosHeader and PointField values are converted through their own ToDictionary, FromJson,
 * ToProtobufMessage and FromProtobufMessage, so conversions recurse through them. Protobuf
 * decoding infers presence from non-default values, so zeros, false flags, an empty list and empty
 * data all come back absent.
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
public sealed class PointCloud2 : IDorronoJsonPayload<PointCloud2>, IDorronoPayload<PointCloud2>, IDorronoTopicMessage<PointCloud2>
{
    /// <summary>
    /// Every getter here checks its flag and every setter rewrites it, so a member's presence
    /// follows its last assignment.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public PointCloud2Validity IsValid { get; } = new PointCloud2Validity();

    /// <summary>
    /// Topic name used for typed publish, subscribe, request, and handler registration.
    /// </summary>
    public static string DorronoMessageName => "tsdf_point_cloud";

    /// <summary>
    /// Route scope of the topic.
    /// </summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Payload encoding used on the wire.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_PROTOBUF;

    /// <summary>
    /// Direction of the topic.
    /// </summary>
    public static string DorronoDirection => "publish";

    /// <summary>
    /// QoS of the topic.
    /// </summary>
    public static uint DorronoQos => 0;

    /// <summary>
    /// Retain hint of the topic.
    /// </summary>
    public static bool DorronoRetain => false;

    /// <summary>
    /// There is one backing field per property. The header, fields and data track presence by being
    /// non-null; the value-typed members track it by HasValue.
    /// </summary>
    private RosHeader? _Header;
    private uint? _Height;
    private uint? _Width;
    private List<PointField>? _Fields;
    private bool? _Is_bigendian;
    private uint? _Point_step;
    private uint? _Row_step;
    private byte[]? _Data;
    private bool? _Is_dense;
    /// <summary>
    /// Typed field `Header` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("header")]
    public RosHeader? Header
    {
        get
        {
            // The header getter throws when the header is absent, like every other property here.
            // ToDictionary and ToProtobufMessage test the flag before reading.
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("PointCloud2.Header is not present in this payload");
            }

            return _Header;
        }

        set
        {
            _Header = value;
            // Setting null marks the header absent, so the next read throws.
            IsValid.Header = value is not null;
        }
    }

    /// <summary>
    /// Typed field `Height` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("height")]
    public uint? Height
    {
        get
        {
            if (!IsValid.Height)
            {
                throw new InvalidOperationException("PointCloud2.Height is not present in this payload");
            }

            return _Height;
        }

        set
        {
            _Height = value;
            IsValid.Height = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Width` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("width")]
    public uint? Width
    {
        get
        {
            if (!IsValid.Width)
            {
                throw new InvalidOperationException("PointCloud2.Width is not present in this payload");
            }

            return _Width;
        }

        set
        {
            _Width = value;
            IsValid.Width = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Fields` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("fields")]
    public List<PointField>? Fields
    {
        get
        {
            if (!IsValid.Fields)
            {
                throw new InvalidOperationException("PointCloud2.Fields is not present in this payload");
            }

            // This returns the stored list itself, not a copy. Adding or removing items through it
            // changes what this message later serializes.
            return _Fields;
        }

        set
        {
            _Fields = value;
            // An empty list counts as present here, unlike after a protobuf decode.
            IsValid.Fields = value is not null;
        }
    }

    /// <summary>
    /// Typed field `Is_bigendian` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("is_bigendian")]
    public bool? Is_bigendian
    {
        get
        {
            if (!IsValid.Is_bigendian)
            {
                throw new InvalidOperationException("PointCloud2.Is_bigendian is not present in this payload");
            }

            return _Is_bigendian;
        }

        set
        {
            _Is_bigendian = value;
            IsValid.Is_bigendian = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Point_step` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("point_step")]
    public uint? Point_step
    {
        get
        {
            if (!IsValid.Point_step)
            {
                throw new InvalidOperationException("PointCloud2.Point_step is not present in this payload");
            }

            return _Point_step;
        }

        set
        {
            _Point_step = value;
            IsValid.Point_step = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Row_step` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("row_step")]
    public uint? Row_step
    {
        get
        {
            if (!IsValid.Row_step)
            {
                throw new InvalidOperationException("PointCloud2.Row_step is not present in this payload");
            }

            return _Row_step;
        }

        set
        {
            _Row_step = value;
            IsValid.Row_step = value.HasValue;
        }
    }

    /// <summary>
    /// Typed field `Data` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("data")]
    public byte[]? Data
    {
        get
        {
            if (!IsValid.Data)
            {
                throw new InvalidOperationException("PointCloud2.Data is not present in this payload");
            }

            // This returns the stored array, not a copy, so edits to its bytes show up in later
            // serialization.
            return _Data;
        }

        set
        {
            _Data = value;
            IsValid.Data = value is not null;
        }
    }

    /// <summary>
    /// Typed field `Is_dense` for Dorrono.GatewayRos.PointCloud2.
    /// </summary>
    [JsonPropertyName("is_dense")]
    public bool? Is_dense
    {
        get
        {
            if (!IsValid.Is_dense)
            {
                throw new InvalidOperationException("PointCloud2.Is_dense is not present in this payload");
            }

            return _Is_dense;
        }

        set
        {
            _Is_dense = value;
            IsValid.Is_dense = value.HasValue;
        }
    }

    /// <summary>
    /// The header and each field entry are turned into nested dictionaries, so the whole tree
    /// serializes as plain JSON objects and arrays.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();

        if (IsValid.Header && Header is not null)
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
        if (IsValid.Fields && Fields is not null)
        {
            // Each PointField becomes its own dictionary that keeps only that entry's present
            // members.
            var list = new List<object?>();
            foreach (var item in Fields)
            {
                list.Add(item.ToDictionary());
            }
            result["fields"] = list;
        }
        if (IsValid.Is_bigendian)
        {
            result["is_bigendian"] = Is_bigendian;
        }
        if (IsValid.Point_step)
        {
            result["point_step"] = Point_step;
        }
        if (IsValid.Row_step)
        {
            result["row_step"] = Row_step;
        }
        if (IsValid.Data)
        {
            // The raw array is stored as is. System.Text.Json writes a byte array as a Base64
            // string, so bytes 1, 2, 3 appear as "AQID".
            result["data"] = Data;
        }
        if (IsValid.Is_dense)
        {
            result["is_dense"] = Is_dense;
        }
        return result;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Each key is read independently. A missing or unparseable key leaves only that member absent,
    /// and unknown keys are ignored. Malformed JSON throws from JsonDocument.Parse, while a root
    /// that is not an object returns null.
    /// </summary>
    public static PointCloud2? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var message = new PointCloud2();
        if (root.TryGetProperty("header", out var p_header))
        {
            // The header's raw text is handed to RosHeader.FromJson; a null result leaves the
            // header absent.
            var v = RosHeader.FromJson(p_header.GetRawText());
            if (v is not null)
            {
                message.Header = v;
                message.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("height", out var p_height))
        {
            try
            {
                // Only unsigned whole numbers fit. Height -1 or 2.5 throws JsonException, which is
                // swallowed, so height stays absent.
                var v = JsonSerializer.Deserialize<uint>(p_height.GetRawText());
                message.Height = v;
                message.IsValid.Height = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("width", out var p_width))
        {
            try
            {
                var v = JsonSerializer.Deserialize<uint>(p_width.GetRawText());
                message.Width = v;
                message.IsValid.Width = true;
            }
            catch (JsonException)
            {
            }
        }
        // A fields value that is not an array is ignored outright.
        if (root.TryGetProperty("fields", out var p_fields) && p_fields.ValueKind == JsonValueKind.Array)
        {
            var list = new List<PointField>();
            var ok = true;
            foreach (var item in p_fields.EnumerateArray())
            {
                // PointField.FromJson returns null for an element that is not an object. An array
                // such as [{...}, 5] therefore stops at the 5, and the whole list is dropped
                // rather than kept partially.
                var v = PointField.FromJson(item.GetRawText());
                if (v is null)
                {
                    ok = false;
                    break;
                }
                list.Add(v);
            }
            // An empty array leaves ok true, so [] gives a present, empty list.
            if (ok)
            {
                message.Fields = list;
                message.IsValid.Fields = true;
            }
        }
        if (root.TryGetProperty("is_bigendian", out var p_is_bigendian))
        {
            try
            {
                var v = JsonSerializer.Deserialize<bool>(p_is_bigendian.GetRawText());
                message.Is_bigendian = v;
                message.IsValid.Is_bigendian = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("point_step", out var p_point_step))
        {
            try
            {
                var v = JsonSerializer.Deserialize<uint>(p_point_step.GetRawText());
                message.Point_step = v;
                message.IsValid.Point_step = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("row_step", out var p_row_step))
        {
            try
            {
                var v = JsonSerializer.Deserialize<uint>(p_row_step.GetRawText());
                message.Row_step = v;
                message.IsValid.Row_step = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("data", out var p_data))
        {
            try
            {
                // The value must be a Base64 string, the form ToJson writes. A number array such
                // as [1,2,3] throws, so data stays absent.
                var v = JsonSerializer.Deserialize<byte[]>(p_data.GetRawText());
                message.Data = v;
                message.IsValid.Data = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("is_dense", out var p_is_dense))
        {
            try
            {
                var v = JsonSerializer.Deserialize<bool>(p_is_dense.GetRawText());
                message.Is_dense = v;
                message.IsValid.Is_dense = true;
            }
            catch (JsonException)
            {
            }
        }
        return message;
    }

    /// <summary>
    /// Present members are copied onto a fresh protobuf message. Absent ones keep the protobuf
    /// defaults, which FromProtobufMessage in turn reads as absent.
    /// </summary>
    public GatewayRos.PointCloud2 ToProtobufMessage()
    {
        var pb = new GatewayRos.PointCloud2();
        if (IsValid.Header && Header is not null)
        {
            // The header is converted by RosHeader's own ToProtobufMessage.
            pb.Header = Header.ToProtobufMessage();
        }
        if (IsValid.Height)
        {
            if (Height.HasValue)
            {
                pb.Height = Height.Value;
            }
        }
        if (IsValid.Width)
        {
            if (Width.HasValue)
            {
                pb.Width = Width.Value;
            }
        }
        if (IsValid.Fields && Fields is not null)
        {
            foreach (var item in Fields)
            {
                // Each entry is converted and appended to the repeated field. An empty list adds
                // nothing, so after a protobuf round trip it cannot be told apart from no list.
                pb.Fields.Add(item.ToProtobufMessage());
            }
        }
        if (IsValid.Is_bigendian)
        {
            if (Is_bigendian.HasValue)
            {
                pb.IsBigendian = Is_bigendian.Value;
            }
        }
        if (IsValid.Point_step)
        {
            if (Point_step.HasValue)
            {
                pb.PointStep = Point_step.Value;
            }
        }
        if (IsValid.Row_step)
        {
            if (Row_step.HasValue)
            {
                pb.RowStep = Row_step.Value;
            }
        }
        if (IsValid.Data && Data is not null)
        {
            // CopyFrom copies the array, so later edits to Data do not reach this protobuf
            // message.
            pb.Data = ProtobufByteString.CopyFrom(Data);
        }
        if (IsValid.Is_dense)
        {
            if (Is_dense.HasValue)
            {
                pb.IsDense = Is_dense.Value;
            }
        }
        return pb;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    /// <summary>
    /// Presence is inferred from values: a zero number, a false flag, an empty field list or empty
    /// data decodes as absent. For example, a cloud sent with Height 0 and Is_dense false comes
    /// back with both flags cleared, and reading either property throws.
    /// </summary>
    public static PointCloud2? FromProtobufMessage(GatewayRos.PointCloud2 pb)
    {
        var message = new PointCloud2();
        // The message-typed header carries presence of its own, so a null check decides it rather
        // than a default comparison.
        if (pb.Header != null)
        {
            message.Header = RosHeader.FromProtobufMessage(pb.Header);
            message.IsValid.Header = true;
        }
        // The setter first marks height present, and the next line overrides that with a non-zero
        // test. Height 1 therefore stays present, and Height 0 becomes absent.
        message.Height = pb.Height;
        message.IsValid.Height = pb.Height != default;
        message.Width = pb.Width;
        message.IsValid.Width = pb.Width != default;
        if (pb.Fields.Count > 0)
        {
            // Each entry goes through PointField.FromProtobufMessage, which applies its own
            // presence rules.
            message.Fields = pb.Fields.Select(item => PointField.FromProtobufMessage(item)).ToList();
            message.IsValid.Fields = true;
        }
        message.Is_bigendian = pb.IsBigendian;
        // The flag value doubles as its presence bit: true is present, and false reads as absent.
        message.IsValid.Is_bigendian = pb.IsBigendian;
        message.Point_step = pb.PointStep;
        message.IsValid.Point_step = pb.PointStep != default;
        message.Row_step = pb.RowStep;
        message.IsValid.Row_step = pb.RowStep != default;
        if (pb.Data.Length > 0)
        {
            // ToByteArray makes a new array, so the message keeps no memory shared with the
            // protobuf object.
            message.Data = pb.Data.ToByteArray();
            message.IsValid.Data = true;
        }
        message.Is_dense = pb.IsDense;
        message.IsValid.Is_dense = pb.IsDense;
        return message;
    }

    public static PointCloud2? FromProtobufBytes(byte[] payload)
    {
        try
        {
            // Parse failures become null; any other exception propagates.
            var pb = GatewayRos.PointCloud2.Parser.ParseFrom(payload);
            return FromProtobufMessage(pb);
        }
        catch (InvalidProtocolBufferException)
        {
            return null;
        }
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // Topic payloads use the protobuf encoding, which matches DorronoEncoding.
        return ToProtobufBytes();
    }

    public static PointCloud2? FromDorronoPayloadBytes(byte[] payload)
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
public sealed class PointCloud2Validity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("height")]
    public bool Height { get; internal set; }
    [JsonPropertyName("width")]
    public bool Width { get; internal set; }
    [JsonPropertyName("fields")]
    public bool Fields { get; internal set; }
    [JsonPropertyName("is_bigendian")]
    public bool Is_bigendian { get; internal set; }
    [JsonPropertyName("point_step")]
    public bool Point_step { get; internal set; }
    [JsonPropertyName("row_step")]
    public bool Row_step { get; internal set; }
    [JsonPropertyName("data")]
    public bool Data { get; internal set; }
    [JsonPropertyName("is_dense")]
    public bool Is_dense { get; internal set; }
}
