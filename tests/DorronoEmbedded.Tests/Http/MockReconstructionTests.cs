/*
 * Runs a reconstruction for setup 1 on the mock device through an agent shared by the class, with
 * the point-cloud event stream open. The start reply, the status snapshot and the stream are
 * checked against each other, and the run then waits for a terminal state. Both result routes for
 * setup 1 must then succeed with stocks, while setup 2, which never ran, must report no success.
 */
using System.Net;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// Reconstruction, its point cloud stream and the calibration coordinate result, through the
/// running agent and the mock device's reconstruction run.
/// </summary>
public sealed class MockReconstructionTests(MockAgent agent) : IClassFixture<MockAgent>
{
    /// <summary>
    /// This is longer than the 15-second default step timeout, because the run must reach a
    /// terminal state.
    /// </summary>
    private static readonly TimeSpan ReconstructionTimeout = TimeSpan.FromSeconds(30);

    [Fact]
    public async Task Reconstruction_streams_its_point_cloud_and_yields_the_result_for_its_setup()
    {
        // The run is only started once the machine reports idle.
        await agent.WaitForAsync("/api/machine/status", s => s.GetProperty("machineState").GetString() == "idle");
        // The stream is opened before the start, so the first point cloud is not missed.
        using var pointCloud = await agent.OpenEventsAsync("/api/events/point-cloud");

        var started = await agent.PostJsonAsync("/api/reconstruction/start", new { setupId = 1 });
        Assert.True(started.GetProperty("accepted").GetBoolean(), started.ToString());
        var running = await agent.WaitForAsync("/api/reconstruction/status", s => s.GetProperty("state").GetString() == "running");
        Assert.Equal(1, running.GetProperty("setupId").GetInt32());
        // The command id returned by the start is the operation id the status reports.
        Assert.Equal(started.GetProperty("commandId").GetString(), running.GetProperty("operationId").GetString());

        var cloud = await pointCloud.NextAsync("point-cloud");
        Assert.True(cloud.GetProperty("pointCount").GetInt32() > 0);
        // dataLength counts the decoded bytes, not the base64 characters.
        Assert.Equal(cloud.GetProperty("dataLength").GetInt32(), Convert.FromBase64String(cloud.GetProperty("dataPayload").GetString()!).Length);

        var ready = await agent.WaitForAsync("/api/reconstruction/status", s => s.GetProperty("isTerminal").GetBoolean(), ReconstructionTimeout);
        Assert.Equal("ready", ready.GetProperty("state").GetString());
        // Both results are keyed by the setup id used in the start request.
        foreach (var route in new[] { "/api/reconstruction/1", "/api/calibration-coordinate/result/1" })
        {
            var result = await agent.GetJsonAsync(route);
            Assert.True(result.GetProperty("success").GetBoolean(), result.ToString());
            Assert.NotEmpty(result.GetProperty("stocks").EnumerateArray());
        }

        // Setup 2 was never reconstructed, so its result answers 200 but reports no success.
        var never = await agent.GetJsonAsync("/api/reconstruction/2");
        Assert.False(never.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Calibration_start_refuses_a_negative_part_height_with_400()
    {
        // A negative part height is refused with 400.
        using var response = await agent.PostAsync("/api/calibration-coordinate/start", new { setupIndex = 1, partHeight = -1 });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }
}
