using System.Net;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// One agent started as the README says ("serve --mock-device", through the CLI on a free loopback
/// port), shared by the tests of one class, connected to the mock device, with an HTTP client that
/// carries the agent token.
/// </summary>
public class MockAgent : AgentFixture
{
    public const string MockDeviceId = "dorrono-mock-usb-001";

    /// <summary>
    /// Connects to the mock device once the agent runs.
    /// </summary>
    protected virtual bool ConnectOnStart => true;

    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        if (ConnectOnStart)
        {
            await EnsureConnectedAsync();
        }
    }

    /// <summary>
    /// Connects to the mock device unless the session already is.
    /// </summary>
    public async Task EnsureConnectedAsync()
    {
        using var response = await PostAsync("/api/session/connect", new { deviceId = MockDeviceId });
        Assert.True(
            response.StatusCode is HttpStatusCode.OK or HttpStatusCode.Conflict,
            await response.Content.ReadAsStringAsync());
        var status = await GetJsonAsync("/api/session/status");
        Assert.True(status.GetProperty("isConnected").GetBoolean(), status.ToString());
    }
}

/// <summary>
/// The agent as "serve --mock-device" starts it, before any device is connected.
/// </summary>
public sealed class DisconnectedMockAgent : MockAgent
{
    protected override bool ConnectOnStart => false;
}
