using System.Net;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// The device routes of the mock device's jobs, on an agent that runs with the mock device but has
/// connected to nothing: the not-connected error maps to 409, while the snapshot routes answer 200
/// and say so. One route per group and per mapping branch (the queued command with and without a
/// result, the point-cloud stream's own check).
/// </summary>
public sealed class MockNotConnectedTests(DisconnectedMockAgent agent) : IClassFixture<DisconnectedMockAgent>
{
    [Theory]
    [InlineData("POST", "/api/machine/cooling/percent", """{"coolingType":"air","percent":10}""")]
    [InlineData("GET", "/api/tasks/packages", null)]
    [InlineData("POST", "/api/tasks/start", """{"taskName":"part"}""")]
    [InlineData("GET", "/api/tool-info", null)]
    [InlineData("PUT", "/api/tool-info/1", """{"infoJson":"{}"}""")]
    [InlineData("POST", "/api/reconstruction/start", "{}")]
    [InlineData("GET", "/api/reconstruction/1", null)]
    [InlineData("GET", "/api/events/point-cloud", null)]
    [InlineData("GET", "/api/calibration-coordinate/result/1", null)]
    [InlineData("GET", "/api/led/main-light/status?deviceId=main_light_0", null)]
    public async Task Device_routes_answer_409_while_no_device_is_connected(string method, string path, string? body)
    {
        using var response = await agent.SendAsync(method, path, body);
        Assert.Equal(HttpStatusCode.Conflict, response.StatusCode);
    }

    [Fact]
    public async Task Task_package_upload_answers_409_while_no_device_is_connected()
    {
        using var form = new MultipartFormDataContent { { new ByteArrayContent([1, 2, 3]), "file", "part.zip" } };
        using var response = await agent.Http.PostAsync("/api/tasks/package/upload", form);
        Assert.Equal(HttpStatusCode.Conflict, response.StatusCode);
    }

    [Fact]
    public async Task Status_snapshots_report_no_connection()
    {
        foreach (var route in new[] { "/api/machine/status", "/api/machine/plan-task-status", "/api/machine/cooling-status", "/api/reconstruction/status", "/api/diagnostics/current" })
        {
            var snapshot = await agent.GetJsonAsync(route);
            Assert.False(snapshot.GetProperty("isConnected").GetBoolean(), route);
        }
    }
}
