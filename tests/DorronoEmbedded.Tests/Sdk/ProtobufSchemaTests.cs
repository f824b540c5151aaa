/*
 * Checks generated protobuf classes against their own descriptors, and checks JSON twin types
 * against their protobuf form. Two theories feed type lists to AssertEachFieldMatchesDescriptor.
 * For each field in number order, it builds an empty message and sets that one field to a sample
 * value. It then serializes the message, reads the first tag, and compares the field number and
 * wire type with what the descriptor predicts. It also checks scalar values and parses the bytes
 * back to an equal message. Sample and Filled recurse to fill nested messages up to a fixed depth.
 * The third theory round-trips each JSON text through FromJson, ToProtobufBytes, FromProtobufBytes
 * and ToJson, looked up by reflection.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Gateway = Dorrono.GatewayRos;
using Json = Dorrono.Generated;
using Xunit;

namespace DorronoEmbedded.Tests.Sdk;

/// <summary>
/// Checks the protobuf classes generated from Dorrono/proto against what the SDK's sources fix:
/// the descriptors embedded in their reflection classes, the wire code of their hand-kept message
/// classes, and the JSON twins' protobuf mappings. Each field is written alone, so a field number or
/// type that disagrees shows up as the wrong tag or value on the wire.
/// </summary>
public sealed class ProtobufSchemaTests
{
    /// <summary>Messages generated from a .proto whose descriptor the SDK's reflection classes embed.</summary>
    public static TheoryData<Type> EmbeddedDescriptorMessages => new()
    {
        typeof(Gateway.DeviceUsageStats),
        typeof(Gateway.DeviceInfo),
        typeof(Gateway.DeviceInfoRequest),
        typeof(Gateway.DeviceInfoResponse),
        typeof(Gateway.MeasuringControlRequest),
        typeof(Gateway.MeasuringControlResponse),
        typeof(Gateway.MovementFeedback),
        typeof(Gateway.ZeroSetCommand),
        typeof(Gateway.OtaStartSpecifiedVersionRequest),
        typeof(Gateway.OtaStartSpecifiedVersionResponse),
        typeof(Gateway.OtaGetUpgradeResultRequest),
        typeof(Gateway.OtaGetUpgradeResultResponse),
        typeof(Gateway.RequestLogDownloadRequest),
        typeof(Gateway.RequestLogDownloadResponse),
        typeof(Dorrono.Options.SdkBindingText),
    };

    /// <summary>
    /// Hand-kept message classes, described by a reflection class generated from a .proto and
    /// embedding generated messages (RosHeader, the task-plan items, Transform, Contour2D,
    /// PointCloud2, Fixture, AABB3D, Motion.Pose).
    /// </summary>
    public static TheoryData<Type> HandKeptMessages => new()
    {
        typeof(Gateway.CurrentTaskStatus),
        typeof(Gateway.GetCurrentTaskPlanInfoResponse),
        typeof(Gateway.McuUpgradeStatus),
        typeof(Gateway.WifiSwitchControlRequest),
        typeof(Gateway.WifiSwitchControlResponse),
        typeof(Gateway.RequestFileTransferRequest),
        typeof(Gateway.RequestFileTransferResponse),
        typeof(Gateway.Stock),
        typeof(Gateway.SyncReconstructionResultRequest),
        typeof(Gateway.CustomButtonEvent),
        typeof(Dorrono.Motion.MoveCommand),
        typeof(Dorrono.Motion.FileChunk),
    };

    /// <summary>
    /// The same per-field check as the hand-kept theory. It is kept separate so failures show which
    /// list the type came from.
    /// </summary>
    [Theory]
    [MemberData(nameof(EmbeddedDescriptorMessages))]
    public void GeneratedClassWritesWhatTheEmbeddedDescriptorSays(Type messageType) =>
        AssertEachFieldMatchesDescriptor(messageType);

    [Theory]
    [MemberData(nameof(HandKeptMessages))]
    public void HandKeptClassWritesWhatTheRebuiltDescriptorSays(Type messageType) =>
        AssertEachFieldMatchesDescriptor(messageType);

    /// <summary>
    /// Each case is a twin type and a JSON text that must come back equal. The later cases use
    /// zeros and mostly empty nested objects, so round trips with default-looking values are
    /// covered too.
    /// </summary>
    [Theory]
    [InlineData(typeof(Json.Image), """{"header":{"frame_id":"cam","stamp":{"sec":3,"nanosec":4}},"height":2,"width":3,"encoding":"rgb8","is_bigendian":1,"step":9,"data":"AQID"}""")]
    [InlineData(typeof(Json.RgbCalibPreview), """{"header":{"frame_id":"rgb"},"pose_index":2,"total_poses":5,"current_pose_label":"p2","annotated_image":{"format":"jpeg","data":"AQID"},"detection_ok":true,"detected_corner_count":48,"reproj_error_px":0.25,"cumulative_per_pose_reproj_error_px":[0.5,0.75],"camera_pose_in_world":{"position":{"x":1.5,"y":2.5,"z":3.5},"orientation":{"x":0.1,"y":0.2,"z":0.3,"w":0.9}},"stage":3}""")]
    [InlineData(typeof(Json.LineLidarCalibPreview), """{"header":{"frame_id":"lidar"},"landmark_index":1,"total_landmarks":4,"current_landmark":"wall","segmented_points":{"height":1,"width":2,"fields":[{"name":"x","offset":4,"datatype":7,"count":1}],"is_bigendian":true,"point_step":12,"row_step":24,"data":"AQID","is_dense":true},"wall_labels":["left"],"wall_residuals_m":[0.5],"wall_inlier_ratio":[0.75],"wall_fit_start":[{"x":1.5,"y":2.5,"z":3.5}],"wall_fit_end":[{"x":4.5,"y":5.5,"z":6.5}],"wall_target_anchor":[{"x":7.5,"y":8.5,"z":9.5}],"wall_target_normal":[{"x":0.5,"y":0.25,"z":0.125}],"cumulative_per_landmark_residual_m":[0.0625],"cnc_position":{"x":1.25,"y":2.25,"z":3.25},"stage":2}""")]
    [InlineData(typeof(Json.LineLidarCalibPreview), """{"landmark_index":0,"segmented_points":{"fields":[{"name":"x","offset":0,"datatype":7,"count":1}]},"wall_fit_start":[{"x":0,"y":2.5,"z":0}],"wall_target_normal":[{"x":0,"y":0,"z":1}]}""")]
    [InlineData(typeof(Json.RgbCalibPreview), """{"pose_index":0,"camera_pose_in_world":{"position":{"x":0,"y":0,"z":0.5},"orientation":{"x":0,"y":0,"z":0,"w":1}}}""")]
    [InlineData(typeof(Json.GetOneFrameRequest), """{"camera_id":"top","image_format":"jpeg"}""")]
    [InlineData(typeof(Json.GetOneFrameResponse), """{"success":true,"message":"ok","image_format":"jpeg","image_data":"AQID"}""")]
    [InlineData(typeof(Json.ConfigureCameraStreamRequest), """{"camera_id":"top","format":3}""")]
    [InlineData(typeof(Json.ConfigureCameraStreamResponse), """{"success":true,"message":"ok","applied_format":3,"topic_name":"camera/top"}""")]
    public void JsonTwinRoundTripsThroughItsProtobufMessage(Type twin, string json)
    {
        // FromJson is a static method, so it is invoked with a null target. The null-forgiving
        // operators turn a missing method into a NullReferenceException that fails the test.
        var message = twin.GetMethod("FromJson", [typeof(string)])!.Invoke(null, [json])!;
        var bytes = (byte[])twin.GetMethod("ToProtobufBytes", Type.EmptyTypes)!.Invoke(message, null)!;
        // FromProtobufBytes rebuilds the twin from the wire bytes alone, so any field the mapping
        // drops is missing from the JSON that follows.
        var back = twin.GetMethod("FromProtobufBytes", [typeof(byte[])])!.Invoke(null, [bytes]);

        Assert.NotNull(back);
        // Both sides go through Reserialize, so spacing and escaping differences can't cause a
        // mismatch.
        Assert.Equal(Reserialize(json), Reserialize(Invoke<string>(back!, "ToJson")));
    }

    /// <summary>
    /// Writes each field of <paramref name="messageType"/> alone with a non-default value (a fully
    /// filled message for message fields), checks the tag and the value on the wire against the
    /// message's descriptor, and parses the bytes back with the class's own parser.
    /// </summary>
    private static void AssertEachFieldMatchesDescriptor(Type messageType)
    {
        // Activator needs a public parameterless constructor, and the instance is only used to
        // reach its Descriptor.
        var descriptor = ((IMessage)Activator.CreateInstance(messageType)!).Descriptor;
        // Without this, a type with no fields would pass the loop vacuously.
        Assert.NotEmpty(descriptor.Fields.InFieldNumberOrder());
        foreach (var field in descriptor.Fields.InFieldNumberOrder())
        {
            // A fresh empty message for every field keeps the one sample the only thing on the
            // wire, so the first tag belongs to that field.
            var message = descriptor.Parser.ParseFrom(ByteString.Empty);
            var sample = Sample(field, depth: 0);
            // Repeated fields take one element through their IList, while singular fields are set
            // directly.
            if (field.IsRepeated)
            {
                ((System.Collections.IList)field.Accessor.GetValue(message)).Add(sample);
            }
            else
            {
                field.Accessor.SetValue(message, sample);
            }

            var bytes = message.ToByteArray();
            var input = new CodedInputStream(bytes);
            // The first tag read from the bytes is the single field's, and its number and wire
            // type are compared below.
            var tag = input.ReadTag();
            Assert.True(field.FieldNumber == WireFormat.GetTagFieldNumber(tag),
                $"{descriptor.FullName}.{field.Name}: descriptor number {field.FieldNumber}, wire number {WireFormat.GetTagFieldNumber(tag)}");
            Assert.True(ExpectedWireType(field) == WireFormat.GetTagWireType(tag),
                $"{descriptor.FullName}.{field.Name}: descriptor type {field.FieldType}, wire type {WireFormat.GetTagWireType(tag)}");
            // Repeated and message fields skip the value check. Their tag is followed by a length,
            // not a bare scalar.
            if (!field.IsRepeated && field.FieldType != FieldType.Message)
            {
                Assert.Equal(sample, ReadScalar(input, field.FieldType));
            }

            // Parsing with the class's own parser must rebuild an equal message, which catches
            // write and read code that disagree.
            Assert.Equal(message, descriptor.Parser.ParseFrom(bytes));
        }
    }

    /// <summary>
    /// Every sample differs from its type's default, so the field is written. Signed types get
    /// negatives such as -3 or -7L, which exercises zigzag encoding for the sint types.
    /// </summary>
    private static object Sample(FieldDescriptor field, int depth) => field.FieldType switch
    {
        FieldType.Double => 1.5d,
        FieldType.Float => 2.5f,
        FieldType.Int64 or FieldType.SInt64 or FieldType.SFixed64 => -7L,
        FieldType.UInt64 or FieldType.Fixed64 => 8UL,
        FieldType.Int32 or FieldType.SInt32 or FieldType.SFixed32 => -3,
        FieldType.UInt32 or FieldType.Fixed32 => 5U,
        FieldType.Bool => true,
        FieldType.String => "s",
        FieldType.Bytes => ByteString.CopyFrom(1, 2, 3),
        FieldType.Message => Filled(field.MessageType, depth + 1),
        _ => throw new NotSupportedException($"{field.FullName}: {field.FieldType}"),
    };

    /// <summary>A message with every field set, so the embedded message's own fields travel too.</summary>
    private static IMessage Filled(MessageDescriptor descriptor, int depth)
    {
        // Depth counts nested levels. A top-level field calls Filled at depth 1, and each nested
        // message field adds 1. At depth 5 an empty message is returned, which stops types that
        // contain themselves.
        var message = descriptor.Parser.ParseFrom(ByteString.Empty);
        if (depth > 4)
        {
            return message;
        }

        foreach (var field in descriptor.Fields.InFieldNumberOrder())
        {
            var sample = Sample(field, depth);
            if (field.IsRepeated)
            {
                ((System.Collections.IList)field.Accessor.GetValue(message)).Add(sample);
            }
            else
            {
                field.Accessor.SetValue(message, sample);
            }
        }

        return message;
    }

    /// <summary>
    /// A packed repeated field is one length-delimited block whatever its element type. Otherwise
    /// the type decides: sint32 is still a varint, while sfixed32 is a fixed 32-bit value.
    /// </summary>
    private static WireFormat.WireType ExpectedWireType(FieldDescriptor field) =>
        field.IsRepeated && field.IsPacked ? WireFormat.WireType.LengthDelimited : field.FieldType switch
        {
            FieldType.Double or FieldType.Fixed64 or FieldType.SFixed64 => WireFormat.WireType.Fixed64,
            FieldType.Float or FieldType.Fixed32 or FieldType.SFixed32 => WireFormat.WireType.Fixed32,
            FieldType.String or FieldType.Bytes or FieldType.Message => WireFormat.WireType.LengthDelimited,
            _ => WireFormat.WireType.Varint,
        };

    /// <summary>
    /// Each reader returns the same boxed type that Sample produced, so the Assert.Equal on objects
    /// compares like with like. For example, an 8UL sample is compared with the ulong from
    /// ReadUInt64.
    /// </summary>
    private static object ReadScalar(CodedInputStream input, FieldType type) => type switch
    {
        FieldType.Double => input.ReadDouble(),
        FieldType.Float => input.ReadFloat(),
        FieldType.Int64 => input.ReadInt64(),
        FieldType.SInt64 => input.ReadSInt64(),
        FieldType.SFixed64 => input.ReadSFixed64(),
        FieldType.UInt64 => input.ReadUInt64(),
        FieldType.Fixed64 => input.ReadFixed64(),
        FieldType.Int32 => input.ReadInt32(),
        FieldType.SInt32 => input.ReadSInt32(),
        FieldType.SFixed32 => input.ReadSFixed32(),
        FieldType.UInt32 => input.ReadUInt32(),
        FieldType.Fixed32 => input.ReadFixed32(),
        FieldType.Bool => input.ReadBool(),
        FieldType.String => input.ReadString(),
        FieldType.Bytes => input.ReadBytes(),
        _ => throw new NotSupportedException(type.ToString()),
    };

    /// <summary>
    /// Calls a parameterless instance method by name and casts its result, which is how ToJson is
    /// reached on the rebuilt twin.
    /// </summary>
    private static T Invoke<T>(object target, string method) =>
        (T)target.GetType().GetMethod(method, Type.EmptyTypes)!.Invoke(target, null)!;

    /// <summary>Puts both texts through one writer (spacing, escaping), so input and twin output compare.</summary>
    private static string Reserialize(string json) =>
        System.Text.Json.JsonSerializer.Serialize(System.Text.Json.Nodes.JsonNode.Parse(json));
}
