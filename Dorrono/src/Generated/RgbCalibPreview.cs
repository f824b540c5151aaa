/*
 * Holds one RGB calibration preview message and converts it between three forms: a JSON object, a
 * Google.Protobuf message (GatewayRos.RgbCalibPreview), and the raw byte payload sent on the
 * "rgb_calib_preview" topic. Every field has a presence flag in a RgbCalibPreviewValidity object
 * owned by the message. Property setters update that flag, getters throw when it is false, and the
 * converters read or write only fields whose flag is set. The wire payload is the protobuf form,
 * so the payload methods go through ToProtobufMessage and FromProtobufMessage.
 * RgbCalibPreviewPubSub encodes on publish and decodes on subscribe, and only successfully decoded
 * messages reach the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated {

/// <summary>
/// RGB calib preview message
/// </summary>
public sealed class RgbCalibPreview : IDorronoJsonPayload<RgbCalibPreview>, IDorronoPayload<RgbCalibPreview>, IDorronoTopicMessage<RgbCalibPreview>
{
    /// <summary>
    /// These fields hold the raw values, but the matching flag in IsValid decides whether a value
    /// counts as present, so outside code sees them only through the guarded properties below.
    /// </summary>
    private RosHeader _Header;
    private uint? _Pose_index;
    private uint? _Total_poses;
    private string _Current_pose_label;
    private CompressedImage _Annotated_image;
    private bool? _Detection_ok;
    private uint? _Detected_corner_count;
    private double? _Reproj_error_px;
    private List<double> _Cumulative_per_pose_reproj_error_px;
    private Pose _Camera_pose_in_world;
    private uint? _Stage;

    /// <summary>
    /// Every property below follows the same rule. Assigning a non-null value marks the field
    /// present, assigning null marks it absent, and reading an absent field throws
    /// InvalidOperationException instead of returning null. Callers that may see partial messages
    /// should check IsValid first.
    /// </summary>
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("RgbCalibPreview.Header is not present in this payload");
            }

            return _Header;
        }
        set
        {
            _Header = value;
            // Clearing the flag on null keeps the flag and the backing field in step, so a later
            // get throws instead of handing back a null Header.
            IsValid.Header = value != null;
        }
    }

    /// <summary>
    /// The nullable value type lets null act as the "absent" input: setting Pose_index = 3 marks it
    /// present, and setting it to null clears the flag again.
    /// </summary>
    [JsonPropertyName("pose_index")]
    public uint? Pose_index
    {
        get
        {
            if (!IsValid.Pose_index)
            {
                throw new InvalidOperationException("RgbCalibPreview.Pose_index is not present in this payload");
            }

            return _Pose_index;
        }
        set
        {
            _Pose_index = value;
            IsValid.Pose_index = value != null;
        }
    }

    [JsonPropertyName("total_poses")]
    public uint? Total_poses
    {
        get
        {
            if (!IsValid.Total_poses)
            {
                throw new InvalidOperationException("RgbCalibPreview.Total_poses is not present in this payload");
            }

            return _Total_poses;
        }
        set
        {
            _Total_poses = value;
            IsValid.Total_poses = value != null;
        }
    }

    [JsonPropertyName("current_pose_label")]
    public string Current_pose_label
    {
        get
        {
            if (!IsValid.Current_pose_label)
            {
                throw new InvalidOperationException("RgbCalibPreview.Current_pose_label is not present in this payload");
            }

            return _Current_pose_label;
        }
        set
        {
            _Current_pose_label = value;
            IsValid.Current_pose_label = value != null;
        }
    }

    [JsonPropertyName("annotated_image")]
    public CompressedImage Annotated_image
    {
        get
        {
            if (!IsValid.Annotated_image)
            {
                throw new InvalidOperationException("RgbCalibPreview.Annotated_image is not present in this payload");
            }

            return _Annotated_image;
        }
        set
        {
            _Annotated_image = value;
            IsValid.Annotated_image = value != null;
        }
    }

    [JsonPropertyName("detection_ok")]
    public bool? Detection_ok
    {
        get
        {
            if (!IsValid.Detection_ok)
            {
                throw new InvalidOperationException("RgbCalibPreview.Detection_ok is not present in this payload");
            }

            return _Detection_ok;
        }
        set
        {
            _Detection_ok = value;
            IsValid.Detection_ok = value != null;
        }
    }

    [JsonPropertyName("detected_corner_count")]
    public uint? Detected_corner_count
    {
        get
        {
            if (!IsValid.Detected_corner_count)
            {
                throw new InvalidOperationException("RgbCalibPreview.Detected_corner_count is not present in this payload");
            }

            return _Detected_corner_count;
        }
        set
        {
            _Detected_corner_count = value;
            IsValid.Detected_corner_count = value != null;
        }
    }

    [JsonPropertyName("reproj_error_px")]
    public double? Reproj_error_px
    {
        get
        {
            if (!IsValid.Reproj_error_px)
            {
                throw new InvalidOperationException("RgbCalibPreview.Reproj_error_px is not present in this payload");
            }

            return _Reproj_error_px;
        }
        set
        {
            _Reproj_error_px = value;
            IsValid.Reproj_error_px = value != null;
        }
    }

    /// <summary>
    /// The list is stored by reference, not copied. Changes the caller makes to that list after
    /// assignment therefore show up in this message and in every later conversion of it.
    /// </summary>
    [JsonPropertyName("cumulative_per_pose_reproj_error_px")]
    public List<double> Cumulative_per_pose_reproj_error_px
    {
        get
        {
            if (!IsValid.Cumulative_per_pose_reproj_error_px)
            {
                throw new InvalidOperationException("RgbCalibPreview.Cumulative_per_pose_reproj_error_px is not present in this payload");
            }

            return _Cumulative_per_pose_reproj_error_px;
        }
        set
        {
            _Cumulative_per_pose_reproj_error_px = value;
            IsValid.Cumulative_per_pose_reproj_error_px = value != null;
        }
    }

    [JsonPropertyName("camera_pose_in_world")]
    public Pose Camera_pose_in_world
    {
        get
        {
            if (!IsValid.Camera_pose_in_world)
            {
                throw new InvalidOperationException("RgbCalibPreview.Camera_pose_in_world is not present in this payload");
            }

            return _Camera_pose_in_world;
        }
        set
        {
            _Camera_pose_in_world = value;
            IsValid.Camera_pose_in_world = value != null;
        }
    }

    [JsonPropertyName("stage")]
    public uint? Stage
    {
        get
        {
            if (!IsValid.Stage)
            {
                throw new InvalidOperationException("RgbCalibPreview.Stage is not present in this payload");
            }

            return _Stage;
        }
        set
        {
            _Stage = value;
            IsValid.Stage = value != null;
        }
    }

    /// <summary>
    /// Builds one map entry per present field, keyed by its snake_case wire name, and leaves absent
    /// fields out entirely instead of writing them as null. Nested messages become their own
    /// dictionaries, while the list goes into the map as the same List object.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var data = new Dictionary<string, object>();
        // The flag is tested first on purpose. The && short-circuits, so the Header getter, which
        // throws when the field is absent, is never reached.
        if (IsValid.Header && Header != null)
        {
            data["header"] = Header.ToDictionary();
        }
        if (IsValid.Pose_index)
        {
            // The boxed uint? goes into the map as is; with Pose_index = 2 the JSON output
            // contains "pose_index":2.
            data["pose_index"] = Pose_index;
        }
        if (IsValid.Total_poses)
        {
            data["total_poses"] = Total_poses;
        }
        if (IsValid.Current_pose_label)
        {
            data["current_pose_label"] = Current_pose_label;
        }
        if (IsValid.Annotated_image && Annotated_image != null)
        {
            data["annotated_image"] = Annotated_image.ToDictionary();
        }
        if (IsValid.Detection_ok)
        {
            data["detection_ok"] = Detection_ok;
        }
        if (IsValid.Detected_corner_count)
        {
            data["detected_corner_count"] = Detected_corner_count;
        }
        if (IsValid.Reproj_error_px)
        {
            data["reproj_error_px"] = Reproj_error_px;
        }
        if (IsValid.Cumulative_per_pose_reproj_error_px)
        {
            data["cumulative_per_pose_reproj_error_px"] = Cumulative_per_pose_reproj_error_px;
        }
        if (IsValid.Camera_pose_in_world && Camera_pose_in_world != null)
        {
            data["camera_pose_in_world"] = Camera_pose_in_world.ToDictionary();
        }
        if (IsValid.Stage)
        {
            data["stage"] = Stage;
        }
        return data;
    }

    /// <summary>
    /// Serializes the dictionary, so the JSON holds only present fields and never contains the
    /// is_valid object. This output is the shape FromJson reads back.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Rebuilds a message from a JSON object, reading each known key on its own so that one bad
    /// value does not spoil the rest. A root that is not an object yields null. Malformed JSON text
    /// is not caught here, so the exception from JsonDocument.Parse reaches the caller. Unknown
    /// keys are ignored, and missing keys leave their flags false.
    /// </summary>
    public static RgbCalibPreview FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // For example, the inputs "[1,2]" or "42" parse as JSON but return null here.
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var msg = new RgbCalibPreview();
        if (root.TryGetProperty("header", out var headerProp))
        {
            // The nested object is parsed again from its raw text by RosHeader's own FromJson. If
            // that returns null, the header stays absent.
            var headerValue = RosHeader.FromJson(headerProp.GetRawText());
            if (headerValue != null)
            {
                msg.Header = headerValue;
                msg.IsValid.Header = true;
            }

        }
        if (root.TryGetProperty("pose_index", out var poseIndexProp))
        {
            try
            {
                // A value that does not fit uint, such as -1, 4294967296, 1.5, a quoted string or
                // null, makes the deserializer throw JsonException. The empty catch swallows it,
                // so the field simply stays absent.
                var poseIndexValue = JsonSerializer.Deserialize<uint>(poseIndexProp.GetRawText());
                msg.Pose_index = poseIndexValue;
                msg.IsValid.Pose_index = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("total_poses", out var totalPosesProp))
        {
            try
            {
                var totalPosesValue = JsonSerializer.Deserialize<uint>(totalPosesProp.GetRawText());
                msg.Total_poses = totalPosesValue;
                msg.IsValid.Total_poses = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("current_pose_label", out var currentPoseLabelProp))
        {
            try
            {
                // A JSON null deserializes to a null string without throwing, so the explicit null
                // check is what keeps the label absent in that case.
                var currentPoseLabelValue = JsonSerializer.Deserialize<string>(currentPoseLabelProp.GetRawText());
                if (currentPoseLabelValue != null)
                {
                    msg.Current_pose_label = currentPoseLabelValue;
                    msg.IsValid.Current_pose_label = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("annotated_image", out var annotatedImageProp))
        {
            var annotatedImageValue = CompressedImage.FromJson(annotatedImageProp.GetRawText());
            if (annotatedImageValue != null)
            {
                msg.Annotated_image = annotatedImageValue;
                msg.IsValid.Annotated_image = true;
            }

        }
        if (root.TryGetProperty("detection_ok", out var detectionOkProp))
        {
            try
            {
                // Only the JSON literals true and false are accepted. A quoted "true" or the
                // number 1 throws, and the flag stays false.
                var detectionOkValue = JsonSerializer.Deserialize<bool>(detectionOkProp.GetRawText());
                msg.Detection_ok = detectionOkValue;
                msg.IsValid.Detection_ok = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("detected_corner_count", out var detectedCornerCountProp))
        {
            try
            {
                var detectedCornerCountValue = JsonSerializer.Deserialize<uint>(detectedCornerCountProp.GetRawText());
                msg.Detected_corner_count = detectedCornerCountValue;
                msg.IsValid.Detected_corner_count = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("reproj_error_px", out var reprojErrorPxProp))
        {
            try
            {
                // Any JSON number that fits a double is accepted, including 0, which stays present
                // on this path.
                var reprojErrorPxValue = JsonSerializer.Deserialize<double>(reprojErrorPxProp.GetRawText());
                msg.Reproj_error_px = reprojErrorPxValue;
                msg.IsValid.Reproj_error_px = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("cumulative_per_pose_reproj_error_px", out var cumulativePerPoseReprojErrorPxProp))
        {
            try
            {
                // A JSON null gives a null list, which the check below keeps absent. An empty
                // array [] gives an empty list that is marked present. A non-number element such
                // as "x" throws and leaves the whole list absent.
                var cumulativePerPoseReprojErrorPxValue = JsonSerializer.Deserialize<List<double>>(cumulativePerPoseReprojErrorPxProp.GetRawText());
                if (cumulativePerPoseReprojErrorPxValue != null)
                {
                    msg.Cumulative_per_pose_reproj_error_px = cumulativePerPoseReprojErrorPxValue;
                    msg.IsValid.Cumulative_per_pose_reproj_error_px = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("camera_pose_in_world", out var cameraPoseInWorldProp))
        {
            var cameraPoseInWorldValue = Pose.FromJson(cameraPoseInWorldProp.GetRawText());
            if (cameraPoseInWorldValue != null)
            {
                msg.Camera_pose_in_world = cameraPoseInWorldValue;
                msg.IsValid.Camera_pose_in_world = true;
            }

        }
        if (root.TryGetProperty("stage", out var stageProp))
        {
            // Only JsonException is caught in these blocks; any other exception type raised during
            // deserialization propagates out of FromJson.
            try
            {
                var stageValue = JsonSerializer.Deserialize<uint>(stageProp.GetRawText());
                msg.Stage = stageValue;
                msg.IsValid.Stage = true;
            }
            catch (JsonException)
            {
            }
        }
        return msg;
    }
    /// <summary>
    /// Each message creates its flags object once and never replaces it. Its setters are internal,
    /// so code outside this assembly can change presence only through the property setters and the
    /// converters.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public RgbCalibPreviewValidity IsValid { get; } = new RgbCalibPreviewValidity();

    /// <summary>
    /// Copies every present field into a new protobuf message, leaving absent fields at the
    /// protobuf defaults: 0, false, empty string, null submessage or empty list. On the wire those
    /// defaults look the same as real zero values, which is why FromProtobufMessage has to infer
    /// presence from the values themselves.
    /// </summary>
    public GatewayRos.RgbCalibPreview ToProtobufMessage()
    {
        var data = new GatewayRos.RgbCalibPreview();

        if (IsValid.Header && Header != null)
        {
            data.Header = Header.ToProtobufMessage();
        }
        if (IsValid.Pose_index)
        {
            if (Pose_index != null)
            {
                data.PoseIndex = Pose_index.Value;
            }
        }
        if (IsValid.Total_poses)
        {
            if (Total_poses != null)
            {
                data.TotalPoses = Total_poses.Value;
            }
        }
        if (IsValid.Current_pose_label && Current_pose_label != null)
        {
            data.CurrentPoseLabel = Current_pose_label;
        }
        if (IsValid.Annotated_image && Annotated_image != null)
        {
            data.AnnotatedImage = Annotated_image.ToProtobufMessage();
        }
        if (IsValid.Detection_ok)
        {
            if (Detection_ok != null)
            {
                data.DetectionOk = Detection_ok.Value;
            }
        }
        if (IsValid.Detected_corner_count)
        {
            if (Detected_corner_count != null)
            {
                data.DetectedCornerCount = Detected_corner_count.Value;
            }
        }
        if (IsValid.Reproj_error_px)
        {
            if (Reproj_error_px != null)
            {
                data.ReprojErrorPx = Reproj_error_px.Value;
            }
        }
        if (IsValid.Cumulative_per_pose_reproj_error_px && Cumulative_per_pose_reproj_error_px != null)
        {
            // The protobuf repeated field is exposed as a read-only property, so elements are
            // appended one by one instead of assigning the list.
            foreach (var item in Cumulative_per_pose_reproj_error_px)
            {
                data.CumulativePerPoseReprojErrorPx.Add(item);
            }
        }
        if (IsValid.Camera_pose_in_world && Camera_pose_in_world != null)
        {
            data.CameraPoseInWorld = Camera_pose_in_world.ToProtobufMessage();
        }
        if (IsValid.Stage)
        {
            if (Stage != null)
            {
                data.Stage = Stage.Value;
            }
        }
        return data;
    }

    /// <summary>
    /// Produces the binary protobuf encoding, which is the byte form this message uses on the wire.
    /// </summary>
    public byte[] ToProtobufBytes()
        => ToProtobufMessage().ToByteArray();

    /// <summary>
    /// Turns a decoded protobuf message back into a message with presence flags. A null submessage
    /// means absent, and an empty string or empty list also means absent. Scalars follow the rule
    /// stated below.
    /// </summary>
    public static RgbCalibPreview FromProtobufMessage(GatewayRos.RgbCalibPreview pb)
    {
        var msg = new RgbCalibPreview();

        if (pb.Header != null)
        {
            msg.Header = RosHeader.FromProtobufMessage(pb.Header);
            msg.IsValid.Header = true;
        }
        // Protobuf scalars carry no presence. A pose index of 0 is a valid first index, so the
        // index is always marked present; Total_poses, Detected_corner_count and Stage take zero
        // to mean absent.
        msg.Pose_index = pb.PoseIndex;
        // Traced round trip: a message sent with Pose_index absent goes out as 0 and arrives with
        // Pose_index present and equal to 0. By contrast, Total_poses sent as absent or as 0
        // arrives absent either way.
        msg.IsValid.Pose_index = true;
        msg.Total_poses = pb.TotalPoses;
        msg.IsValid.Total_poses = pb.TotalPoses != 0;
        // An empty label counts as absent, so a label of "" set before sending reads back as
        // missing.
        if (!string.IsNullOrEmpty(pb.CurrentPoseLabel))
        {
            msg.Current_pose_label = pb.CurrentPoseLabel;
            msg.IsValid.Current_pose_label = true;
        }
        if (pb.AnnotatedImage != null)
        {
            msg.Annotated_image = CompressedImage.FromProtobufMessage(pb.AnnotatedImage);
            msg.IsValid.Annotated_image = true;
        }
        msg.Detection_ok = pb.DetectionOk;
        msg.IsValid.Detection_ok = pb.DetectionOk;
        msg.Detected_corner_count = pb.DetectedCornerCount;
        msg.IsValid.Detected_corner_count = pb.DetectedCornerCount != 0;
        // Reproj_error_px follows the zero-means-absent rule too. An error of exactly 0.0 arrives
        // absent, while 0.25 arrives present.
        msg.Reproj_error_px = pb.ReprojErrorPx;
        msg.IsValid.Reproj_error_px = pb.ReprojErrorPx != 0;
        // An empty repeated field leaves the list absent rather than present and empty, unlike
        // FromJson, which keeps [] as present.
        if (pb.CumulativePerPoseReprojErrorPx.Count > 0)
        {
            // The collection expression copies the repeated field into a new List<double>, so this
            // message does not share its list with pb.
            msg.Cumulative_per_pose_reproj_error_px = [.. pb.CumulativePerPoseReprojErrorPx];
            msg.IsValid.Cumulative_per_pose_reproj_error_px = true;
        }
        if (pb.CameraPoseInWorld != null)
        {
            msg.Camera_pose_in_world = Pose.FromProtobufMessage(pb.CameraPoseInWorld);
            msg.IsValid.Camera_pose_in_world = true;
        }
        msg.Stage = pb.Stage;
        msg.IsValid.Stage = pb.Stage != 0;

        return msg;
    }

    /// <summary>
    /// Parses binary protobuf and converts the result. Bytes that are not a valid encoding make
    /// ParseFrom throw InvalidProtocolBufferException, which becomes a null return. Other exception
    /// types are not caught.
    /// </summary>
    public static RgbCalibPreview FromProtobufBytes(byte[] payload)
    {
        try {
            var pb = GatewayRos.RgbCalibPreview.Parser.ParseFrom(payload);
            return FromProtobufMessage(pb);
        } catch (InvalidProtocolBufferException)
        {
        }

        // Callers such as the subscribe handler below treat null as "could not decode".
        return null;
    }
    /// <summary>
    /// The wire payload is always the protobuf encoding, matching DorronoEncoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return ToProtobufBytes();
    }

    public static RgbCalibPreview FromDorronoPayloadBytes(byte[] payload)
    {
        return FromProtobufBytes(payload);
    }

    /// <summary>
    /// These static members describe the topic: its name, device route scope, protobuf encoding,
    /// direction, default QoS of 0, and no retain. RgbCalibPreviewPubSub repeats the name and scope
    /// as literals, so a change here must be made there as well.
    /// </summary>
    public static string DorronoMessageName => "rgb_calib_preview";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_PROTOBUF;

    public static string DorronoDirection => "publish";

    /// <summary>
    /// Publish falls back to this value when it is given no qos argument.
    /// </summary>
    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

/// <summary>
/// RGB calib preview validity
/// </summary>
public sealed class RgbCalibPreviewValidity
{
    /// <summary>
    /// Every flag starts false, so a newly constructed message reads as empty and every getter
    /// throws until a value is assigned or decoded.
    /// </summary>
    [JsonPropertyName("header")]
    public bool Header { get; internal set; } = false;
    [JsonPropertyName("pose_index")]
    public bool Pose_index { get; internal set; } = false;
    [JsonPropertyName("total_poses")]
    public bool Total_poses { get; internal set; } = false;
    [JsonPropertyName("current_pose_label")]
    public bool Current_pose_label { get; internal set; } = false;
    [JsonPropertyName("annotated_image")]
    public bool Annotated_image { get; internal set; } = false;
    [JsonPropertyName("detection_ok")]
    public bool Detection_ok { get; internal set; } = false;
    [JsonPropertyName("detected_corner_count")]
    public bool Detected_corner_count { get; internal set; } = false;
    [JsonPropertyName("reproj_error_px")]
    public bool Reproj_error_px { get; internal set; } = false;
    [JsonPropertyName("cumulative_per_pose_reproj_error_px")]
    public bool Cumulative_per_pose_reproj_error_px { get; internal set; } = false;
    [JsonPropertyName("camera_pose_in_world")]
    public bool Camera_pose_in_world { get; internal set; } = false;
    [JsonPropertyName("stage")]
    public bool Stage { get; internal set; } = false;
}

/// <summary>
/// PubSub helpers for rgb_calib_preview
/// </summary>
public static class RgbCalibPreviewPubSub
{
    /// <summary>
    /// Encodes the message as protobuf and sends it under the topic name and device scope. A
    /// Session client takes the reliable publish path, which receives no qos value, so the qos
    /// argument matters only for other clients. Both paths return 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, RgbCalibPreview message, int? qos = null)
    {
        var payloadBytes = message.ToDorronoPayloadBytes();
        if (client is Session sessionClient)
        {
            sessionClient.PublishReliableRawName("rgb_calib_preview", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, RgbCalibPreview.DorronoEncoding);
            return 0;
        }

        // With qos left null this evaluates to (int)0, the DorronoQos default; passing qos: 1
        // overrides it.
        var effectiveQos = qos ?? (int)RgbCalibPreview.DorronoQos;
        client.PublishRawName("rgb_calib_preview", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, RgbCalibPreview.DorronoEncoding, effectiveQos);
        return 0;
    }

    /// <summary>
    /// Registers a handler on the same topic and scope and returns the client's Subscription. Each
    /// received payload is decoded and handed to the callback, and payloads that fail to decode are
    /// dropped without notice.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<RgbCalibPreview> callback)
    {
        return client.SubscribeRawName("rgb_calib_preview", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, byte[] payload, nuint payloadSize, object userData) =>
        {
            // Only the first payloadSize bytes are copied into a new array before decoding, so any
            // bytes in the buffer beyond payloadSize never reach the decoder.
            var payloadBytes = payload.Take((int)payloadSize).ToArray();
            var message = RgbCalibPreview.FromDorronoPayloadBytes(payloadBytes);
            // A null message means FromProtobufBytes could not parse the bytes, so the callback
            // never sees input it could not decode.
            if (message != null)
            {
                callback(message);
            }
        }, null);
    }
}

}
