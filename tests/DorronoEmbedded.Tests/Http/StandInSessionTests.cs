using System.Net;
using System.Text.Json;
using DorronoEmbedded.Tests.Native;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// Discovery, connection and pair codes through the agent's HTTP API on the real path, against
/// the native SDK stand-in's device. Each test starts from a disconnected agent.
/// </summary>
[Collection(nameof(NativeSdkStandInTests))]
public sealed class StandInSessionTests(StandInAgent agent) : IClassFixture<StandInAgent>, IAsyncLifetime
{
    public async Task InitializeAsync()
    {
        using var disconnected = await agent.Http.PostAsync("/api/session/disconnect", null);
        Assert.Equal(HttpStatusCode.OK, disconnected.StatusCode);
    }

    /// <summary>
    /// Nothing to undo here; the next test's disconnect does the cleanup.
    /// </summary>
    public Task DisposeAsync() => Task.CompletedTask;

    [Fact]
    public async Task Devices_lists_the_device_the_stand_in_discovers()
    {
        var devices = await agent.GetJsonAsync("/api/session/devices");

        var device = Assert.Single(
            devices.GetProperty("devices").EnumerateArray(),
            device => device.GetProperty("device_id").GetString() == StandInAgent.DeviceId);
        Assert.Equal("127.0.0.1", device.GetProperty("ipv4_addr").GetString());
        Assert.Equal("DORRONO_LINK_LAN", device.GetProperty("source_link").GetString());
        Assert.True(device.GetProperty("online").GetBoolean());
    }

    [Fact]
    public async Task Add_by_pair_code_connects_saves_the_device_and_lists_it_as_saved()
    {
        // Taken before the request, so a lastSavedAtUtc at or after it shows that this test saved
        // the device, not an earlier run.
        var savedAfter = DateTimeOffset.UtcNow;

        using var added = await agent.PostAsync("/api/devices/add-by-pair-code", new { pairCode = agent.PairCode(31337) });
        var saved = await agent.GetJsonAsync("/api/session/saved-devices");

        var result = await StandInAgent.ReadJsonAsync(added, HttpStatusCode.OK);
        Assert.Equal(StandInAgent.DeviceId, result.GetProperty("device").GetProperty("deviceId").GetString());
        Assert.Equal("127.0.0.1", result.GetProperty("pairCodeIpv4Addr").GetString());
        Assert.Equal("31337", result.GetProperty("pairCodeVerifyCode").GetString());
        Assert.True(await IsConnectedToStandInAsync());
        Assert.True(SavedAt(saved) >= savedAfter);
    }

    [Fact]
    public async Task Connect_by_pair_code_for_a_listed_device_connects_to_it_and_saves_it()
    {
        var savedAfter = DateTimeOffset.UtcNow;

        // Unlike add-by-pair-code, this route also names the device, which must be one that
        // discovery lists.
        using var connected = await agent.PostAsync(
            "/api/session/connect-by-pair-code",
            new { pairCode = agent.PairCode(4242), deviceId = StandInAgent.DeviceId });
        var saved = await agent.GetJsonAsync("/api/session/saved-devices");

        var device = (await StandInAgent.ReadJsonAsync(connected, HttpStatusCode.OK)).GetProperty("device");
        Assert.Equal(StandInAgent.DeviceId, device.GetProperty("deviceId").GetString());
        Assert.Equal("Stand-in device", device.GetProperty("deviceName").GetString());
        Assert.True(await IsConnectedToStandInAsync());
        Assert.True(SavedAt(saved) >= savedAfter);
    }

    [Fact]
    public async Task Connect_by_device_id_uses_the_saved_pairing()
    {
        // Adding saves the pairing; after the disconnect, a connect that gives only the device id
        // has to use that saved pairing.
        using (var added = await agent.PostAsync("/api/devices/add-by-pair-code", new { pairCode = agent.PairCode(4242) }))
        {
            Assert.Equal(HttpStatusCode.OK, added.StatusCode);
        }

        using (var disconnected = await agent.Http.PostAsync("/api/session/disconnect", null))
        {
            Assert.Equal(HttpStatusCode.OK, disconnected.StatusCode);
        }

        using var connected = await agent.PostAsync("/api/session/connect", new { deviceId = StandInAgent.DeviceId });

        Assert.Equal(HttpStatusCode.OK, connected.StatusCode);
        Assert.True(await IsConnectedToStandInAsync());
    }

    [Fact]
    public async Task A_pair_code_the_sdk_refuses_fails_and_leaves_the_agent_unconnected()
    {
        var code = agent.PairCode(4242);
        // Flips the last character between '0' and '1', so the code differs from the valid one in
        // a single place.
        var broken = code[..^1] + (code[^1] == '0' ? '1' : '0');

        using var response = await agent.PostAsync("/api/session/connect-by-pair-code", new { pairCode = broken });

        // The SDK's refusal comes back as 500, not 400, and leaves no connection behind.
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.False(await IsConnectedToStandInAsync());
    }

    [Fact]
    public async Task A_pair_code_for_a_device_discovery_does_not_list_is_a_bad_request()
    {
        // The pair code itself is valid; only the device id is unknown to discovery, which makes
        // this a 400.
        using var response = await agent.PostAsync(
            "/api/session/connect-by-pair-code",
            new { pairCode = agent.PairCode(4242), deviceId = $"NOT-LISTED-{Guid.NewGuid():N}" });

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.False(await IsConnectedToStandInAsync());
    }

    [Theory]
    [InlineData("POST", "/api/jog", "{\"axis\":\"X\",\"stepSize\":1,\"feedRate\":100}")]
    [InlineData("GET", "/api/gcodes", null)]
    public async Task A_device_command_without_a_connection_is_a_conflict(string method, string path, string? body)
    {
        // Both a POST that would publish and a GET that would call a service must be refused with
        // 409 while disconnected, and the unchanged message count shows nothing reached the
        // device.
        var mark = StandInAgent.MessageMark();

        using var response = await agent.SendAsync(method, path, body);

        Assert.Equal(HttpStatusCode.Conflict, response.StatusCode);
        Assert.Equal(mark, StandInAgent.MessageMark());
    }

    private async Task<bool> IsConnectedToStandInAsync()
    {
        var status = await agent.GetJsonAsync("/api/session/status");
        // All three must match; isConnected alone would also pass for a connection to some other
        // device.
        return status.GetProperty("isConnected").GetBoolean()
               && status.GetProperty("deviceId").GetString() == StandInAgent.DeviceId
               && status.GetProperty("deviceIpv4Addr").GetString() == "127.0.0.1";
    }

    /// <summary>
    /// The latest save of the stand-in's device among the saved devices; the credentials folder is
    /// the program's default one, so earlier runs may have saved it too.
    /// </summary>
    private static DateTimeOffset SavedAt(JsonElement savedDevices) =>
        savedDevices.GetProperty("devices").EnumerateArray()
            .Where(device => device.GetProperty("deviceId").GetString() == StandInAgent.DeviceId)
            .Select(device => device.GetProperty("lastSavedAtUtc").GetDateTimeOffset())
            .DefaultIfEmpty(DateTimeOffset.MinValue)
            .Max();
}
