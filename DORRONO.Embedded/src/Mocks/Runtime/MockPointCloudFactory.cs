/*
 * Builds a serialized point cloud message for a mock camera: an 8 by 8 grid spanning the 100 by
 * 100 stock footprint, with every point at a height scaled by the progress percentage, wrapped
 * with its layout metadata.
 */
using System.Buffers.Binary;
using Google.Protobuf;
using Dorrono.GatewayRos;

namespace DORRONO.Embedded.Mocks.Runtime;

internal static class MockPointCloudFactory
{
    private const uint PointStep = 16;
    private const int PointCount = 64;
    private const int PointsPerSide = 8;
    private const double StockLengthMillimeters = 100.0;
    private const double StockWidthMillimeters = 100.0;
    private const double StockHeightMillimeters = 30.0;

    public static byte[] CreatePayload(double progress)
    {
        // Progress is clamped to 0–100, so 50 gives z = 15 and 150 gives z = 30.
        var normalized = Math.Clamp(progress, 0.0, 100.0) / 100.0;
        var bytes = new byte[PointCount * PointStep];
        for (var index = 0; index < PointCount; index++)
        {
            // For index 10, column is 1 and row is 2, giving x = -50 + 200/7 ≈ -21.43 and y = -50
            // + 100/7 ≈ -35.71; dividing by 7 puts rows 0 and 7 at -50 and 50.
            var column = index / PointsPerSide;
            var row = index % PointsPerSide;
            var x = (float)(-(StockLengthMillimeters / 2.0) + (StockLengthMillimeters * row / (PointsPerSide - 1)));
            var y = (float)(-(StockWidthMillimeters / 2.0) + (StockWidthMillimeters * column / (PointsPerSide - 1)));
            var z = (float)(StockHeightMillimeters * normalized);
            // Each point takes 16 bytes: three little-endian floats, then a 32-bit value, so the
            // buffer holds 1024 bytes.
            var offset = index * (int)PointStep;
            BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(offset, 4), x);
            BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(offset + 4, 4), y);
            BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(offset + 8, 4), z);
            BinaryPrimitives.WriteUInt32LittleEndian(bytes.AsSpan(offset + 12, 4), 0xffffffffu);
        }

        return CreateMessage(bytes).ToByteArray();
    }

    private static PointCloud2 CreateMessage(byte[] data)
    {
        var cloud = new PointCloud2
        {
            Header = new RosHeader { FrameId = "mock-camera" },
            Width = PointCount,
            Height = 1,
            PointStep = PointStep,
            RowStep = PointStep * PointCount,
            IsBigendian = false,
            IsDense = true,
            Data = ByteString.CopyFrom(data)
        };
        cloud.Fields.Add(new PointField { Name = "x", Offset = 0, Datatype = 7, Count = 1 });
        cloud.Fields.Add(new PointField { Name = "y", Offset = 4, Datatype = 7, Count = 1 });
        cloud.Fields.Add(new PointField { Name = "z", Offset = 8, Datatype = 7, Count = 1 });
        return cloud;
    }
}
