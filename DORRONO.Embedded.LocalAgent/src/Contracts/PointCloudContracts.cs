/*
 * Turns serialized gateway point-cloud bytes into response records: the bytes are parsed as a
 * protobuf PointCloud2, then the header, layout and field entries are copied across with a derived
 * point count and base64 data.
 */
using Google.Protobuf;
using Dorrono.GatewayRos;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record PointCloudPayloadResponse(
    string FrameId,
    uint Width,
    uint Height,
    uint PointStep,
    uint RowStep,
    bool IsBigendian,
    bool IsDense,
    int PointCount,
    int DataLength,
    string DataPayload,
    IReadOnlyList<PointCloudFieldResponse> Fields)
{
    public static PointCloudPayloadResponse? FromGatewayPayload(byte[] payload)
    {
        // Empty input yields null without attempting a parse.
        if (payload.Length == 0)
            return null;

        try
        {
            var message = PointCloud2.Parser.ParseFrom(payload);
            return FromGatewayPointCloud(message);
        }
        catch (InvalidProtocolBufferException)
        {
            // Malformed bytes also yield null rather than an exception, so callers must handle a
            // missing payload.
            return null;
        }
    }

    /// <summary>
    /// The point data travels as base64 text, as in the unparsed fallback of the event stream.
    /// </summary>
    public static PointCloudPayloadResponse FromGatewayPointCloud(PointCloud2 message)
    {
        var data = message.Data.ToByteArray();
        return new PointCloudPayloadResponse(
            message.Header?.FrameId ?? string.Empty,
            message.Width,
            message.Height,
            message.PointStep,
            message.RowStep,
            message.IsBigendian,
            message.IsDense,
            GetPointCount(message.Width, message.Height, message.PointStep, data.Length),
            data.Length,
            Convert.ToBase64String(data),
            message.Fields.Select(PointCloudFieldResponse.FromField).ToArray());
    }

    private static int GetPointCount(uint width, uint height, uint pointStep, int dataLength)
    {
        // Organized clouds count width times height; for example, width 640 with height 0 gives
        // 640, because a zero height is treated as one row.
        if (width > 0)
        {
            var normalizedHeight = height == 0 ? 1u : height;
            var count = (ulong)width * normalizedHeight;

            // Clamps to int.MaxValue rather than overflowing when the product exceeds the int
            // range.
            return count <= int.MaxValue ? (int)count : int.MaxValue;
        }

        // Without a width, the count comes from the byte length; for example, 100 bytes at step 16
        // gives 6, and the leftover bytes are dropped.
        if (pointStep == 0 || dataLength < pointStep)
            return 0;

        return dataLength / checked((int)pointStep);
    }
}

public sealed record PointCloudFieldResponse(
    string Name,
    uint Offset,
    uint Datatype,
    uint Count)
{
    public static PointCloudFieldResponse FromField(PointField field) =>
        new(field.Name, field.Offset, field.Datatype, field.Count);
}
