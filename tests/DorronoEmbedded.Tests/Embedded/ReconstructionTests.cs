/*
 * Each test works against its own connected mock container, whose scenario finishes a
 * reconstruction after 200 ms. The result is read by setup index and polled until it succeeds or a
 * deadline passes. The stock's payload is parsed as a PointCloud2 message to check that its size
 * fields agree with the reported point count and byte length.
 */
using Dorrono.GatewayRos;
using DORRONO.Embedded.Services;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// A reconstruction started through the scheduler and its result, with the point cloud of each
/// stock, read back once the mock device has finished it.
/// </summary>
public sealed class ReconstructionTests
{
    [Fact]
    public async Task StartReconstruction_ThenReadResult_CarriesThePointCloud()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();
        var reconstruction = container.Get<IReconstructionService>();

        var start = await reconstruction.StartAsync("""{"setup_id":1}""");
        // The start request names setup_id 1, so the result is read by setup index 1.
        var result = await WaitForResultAsync(reconstruction, 1);

        Assert.True(start.Accepted);
        Assert.True(result.Success, result.Message);
        var stock = Assert.Single(result.Stocks);
        var pointCloud = PointCloud2.Parser.ParseFrom(stock.PointCloudPayload);
        Assert.True(stock.PointCount > 0);
        // A point cloud with Width × Height points must match the count the service reports for
        // the stock.
        Assert.Equal((uint)stock.PointCount, pointCloud.Width * pointCloud.Height);
        // The data holds RowStep bytes per row, so its length is RowStep × Height.
        Assert.Equal(pointCloud.RowStep * pointCloud.Height, (uint)pointCloud.Data.Length);
    }

    [Fact]
    public async Task ReadResult_BeforeAnyReconstruction_IsNotSuccessful()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        // With nothing started, the read still returns a result instead of throwing; it is
        // unsuccessful and has no stocks.
        var result = await container.Get<IReconstructionService>().GetReconstructionResultAsync(1);

        Assert.False(result.Success);
        Assert.Empty(result.Stocks);
    }

    private static async Task<ReconstructionFetchResult> WaitForResultAsync(IReconstructionService reconstruction, uint setupIndex)
    {
        // Polling every 100 ms for up to 15 seconds leaves ample room for the mock's 200 ms
        // reconstruction.
        var deadline = DateTime.UtcNow.AddSeconds(15);
        while (true)
        {
            var result = await reconstruction.GetReconstructionResultAsync(setupIndex);
            // After the deadline the last unsuccessful result is returned anyway, so the caller's
            // assertion reports its message.
            if (result.Success || DateTime.UtcNow > deadline)
            {
                return result;
            }

            await Task.Delay(100);
        }
    }
}
