/*
 * Checks the session routes, the session event stream, token handling, the OpenAPI description and
 * the mock switches of the CLI against one agent shared by the class. Tests disconnect and
 * reconnect that shared agent, so each test that needs a connection first calls
 * EnsureConnectedAsync instead of relying on the order the tests run in. One test builds the auth
 * middleware by hand with a configured token, without the running agent, to show that the
 * configured token replaces the built-in one. The mock switches run the CLI's mock command against
 * this agent's startup id and read its JSON output.
 */
using System.Net;
using System.Text.Json;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Security;
using DorronoEmbedded.Tests.LocalAgent;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting.Internal;
using Microsoft.Extensions.Options;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// The session routes, the session event stream, the agent's identity routes and the mock switches
/// of the control pipe, against one agent started with "serve --mock-device".
/// </summary>
public sealed class MockSessionTests(MockAgent agent) : IClassFixture<MockAgent>
{
    [Fact]
    public async Task Session_lists_the_mock_device_and_connects_disconnects_and_reconnects_it()
    {
        // Another test in the class may have left the session disconnected.
        await agent.EnsureConnectedAsync();
        var devices = await agent.GetJsonAsync("/api/session/devices");
        Assert.Contains(devices.GetProperty("devices").EnumerateArray(), d => d.GetProperty("device_id").GetString() == MockAgent.MockDeviceId);
        var connected = await agent.GetJsonAsync("/api/session/status");
        Assert.Equal(MockAgent.MockDeviceId, connected.GetProperty("deviceId").GetString());
        // The session state is reported as the SDK's enum name in text form.
        Assert.Equal("DORRONO_SESSION_STATE_CONNECTED", connected.GetProperty("sessionState").GetString());

        await agent.PostJsonAsync("/api/session/disconnect", new { });
        var disconnected = await agent.GetJsonAsync("/api/session/status");
        Assert.False(disconnected.GetProperty("isConnected").GetBoolean());

        // Reconnect is sent without a device id, so it must return to the device it was last
        // connected to.
        await agent.PostJsonAsync("/api/session/reconnect", new { });
        var reconnected = await agent.GetJsonAsync("/api/session/status");
        Assert.True(reconnected.GetProperty("isConnected").GetBoolean());
        Assert.Equal(MockAgent.MockDeviceId, reconnected.GetProperty("deviceId").GetString());
    }

    [Fact]
    public async Task Connect_without_a_device_id_is_400_and_while_connected_is_409()
    {
        await agent.EnsureConnectedAsync();
        // A second connect to the device already connected answers 409, which EnsureConnectedAsync
        // also accepts.
        using var again = await agent.PostAsync("/api/session/connect", new { deviceId = MockAgent.MockDeviceId });
        Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
        // A missing device id answers 400 even while connected, so the id is checked before the
        // connection conflict, and the session stays connected.
        using var withoutIdWhileConnected = await agent.PostAsync("/api/session/connect", new { });
        Assert.Equal(HttpStatusCode.BadRequest, withoutIdWhileConnected.StatusCode);
        Assert.True((await agent.GetJsonAsync("/api/session/status")).GetProperty("isConnected").GetBoolean());

        await agent.PostJsonAsync("/api/session/disconnect", new { });
        using var withoutId = await agent.PostAsync("/api/session/connect", new { });
        Assert.Equal(HttpStatusCode.BadRequest, withoutId.StatusCode);
    }

    [Fact]
    public async Task Session_stream_carries_a_disconnect_and_a_connect_as_they_happen()
    {
        await agent.EnsureConnectedAsync();
        using var events = await agent.OpenEventsAsync("/api/events/session");
        // The first event waited for is a connected one, and it comes before any change is made.
        await events.NextAsync("session", e => e.GetProperty("isConnected").GetBoolean());

        await agent.PostJsonAsync("/api/session/disconnect", new { });
        await events.NextAsync("session", e => !e.GetProperty("isConnected").GetBoolean());
        await agent.EnsureConnectedAsync();
        var connected = await events.NextAsync("session", e => e.GetProperty("isConnected").GetBoolean());
        // The connect event also names its lifecycle state.
        Assert.Equal("Connected", connected.GetProperty("lifecycleState").GetString());
    }

    [Fact]
    public async Task Api_routes_need_the_agent_token_in_the_header_or_on_event_routes_in_the_query()
    {
        using var anonymous = new HttpClient { BaseAddress = agent.Http.BaseAddress };
        // Health is the one route here that answers without a token.
        Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("/api/health")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("/api/session/status")).StatusCode);
        // A correct token in the query is still refused on a route that is not an event route,
        // because there it must come in the header.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync($"/api/session/status?token={Uri.EscapeDataString(agent.Token)}")).StatusCode);
        // On an event route a wrong query token answers 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("/api/events/session?token=wrong")).StatusCode);

        // OpenEventsAsync puts the real token in the query, and the same route then streams.
        using var events = await agent.OpenEventsAsync("/api/events/session");
        await events.NextAsync("session");
    }

    [Fact]
    public async Task A_configured_agent_token_replaces_the_built_in_one()
    {
        var options = Options.Create(new AgentOptions { Token = "install-token" });
        // The next delegate does nothing, so only the middleware decides the status code.
        var middleware = new LocalAgentAuthMiddleware(_ => Task.CompletedTask, options);
        var tokenStore = new AgentTokenStore(options, new HostingEnvironment());
        var context = new DefaultHttpContext();
        context.Request.Path = "/api/session/status";
        // The running agent's built-in token is sent, and a configured token must make it invalid.
        context.Request.Headers["X-DORRONO-Agent-Token"] = agent.Token;

        await middleware.InvokeAsync(context, tokenStore);

        Assert.Equal(StatusCodes.Status401Unauthorized, context.Response.StatusCode);
    }

    [Fact]
    public async Task Api_description_needs_no_token_and_lists_the_routes()
    {
        using var anonymous = new HttpClient { BaseAddress = agent.Http.BaseAddress };

        // The OpenAPI document is fetched without a token.
        var document = JsonDocument.Parse(await anonymous.GetStringAsync("/openapi/v1.json")).RootElement;

        var status = document.GetProperty("paths").GetProperty("/api/machine/status").GetProperty("get");
        // The 200 response of the status route must reference the CurrentMachineStatus schema.
        Assert.Contains("CurrentMachineStatus", status.GetProperty("responses").GetProperty("200").GetRawText());
    }

    [Fact]
    public async Task Mock_switches_on_the_control_pipe_change_agent_info_and_the_session()
    {
        await agent.EnsureConnectedAsync();
        var health = await agent.GetJsonAsync("/api/health/runtime");
        Assert.True(health.GetProperty("agentAvailable").GetBoolean());
        Assert.True(health.GetProperty("managedSdkAssemblyLoaded").GetBoolean());
        var info = await agent.GetJsonAsync("/api/agent/info");
        Assert.Contains("DORRONO Embedded Local Agent", info.GetProperty("name").GetString());
        Assert.True(info.GetProperty("mockDeviceEnabled").GetBoolean());
        // The status action reports the mock device as enabled before anything is switched.
        var status = await Mock("status");
        Assert.True(status.GetProperty("offline").GetProperty("deviceEnabled").GetBoolean());

        // Disabling the mock device also ends the session, while the agent itself stays available.
        var disabled = await Mock("disable");
        Assert.Equal("mock-disabled", disabled.GetProperty("state").GetString());
        Assert.False(disabled.GetProperty("offline").GetProperty("deviceEnabled").GetBoolean());
        Assert.False((await agent.GetJsonAsync("/api/agent/info")).GetProperty("mockDeviceEnabled").GetBoolean());
        Assert.False((await agent.GetJsonAsync("/api/session/status")).GetProperty("isConnected").GetBoolean());
        Assert.True((await agent.GetJsonAsync("/api/health/runtime")).GetProperty("agentAvailable").GetBoolean());

        // Enabling the mock device does not reconnect by itself, so the session stays disconnected
        // until connect is run.
        var enabled = await Mock("enable");
        Assert.Equal("mock-enabled", enabled.GetProperty("state").GetString());
        Assert.True(enabled.GetProperty("offline").GetProperty("deviceEnabled").GetBoolean());
        Assert.True((await agent.GetJsonAsync("/api/agent/info")).GetProperty("mockDeviceEnabled").GetBoolean());
        Assert.False((await agent.GetJsonAsync("/api/session/status")).GetProperty("isConnected").GetBoolean());

        // Connect makes the mock device the active connection again, under the usual mock device
        // id.
        var connected = await Mock("connect");
        Assert.Equal("mock-connected", connected.GetProperty("state").GetString());
        Assert.True(connected.GetProperty("offline").GetProperty("activeConnectionIsMock").GetBoolean());
        var session = await agent.GetJsonAsync("/api/session/status");
        Assert.True(session.GetProperty("isConnected").GetBoolean());
        Assert.Equal(MockAgent.MockDeviceId, session.GetProperty("deviceId").GetString());
    }

    /// <summary>
    /// Runs one "mock" action of the CLI against the agent; its JSON output comes back.
    /// </summary>
    private async Task<JsonElement> Mock(string action)
    {
        // The startup id ties the CLI run to this agent, and --json makes it print the JSON that
        // comes back.
        var run = await CliTestAgent.RunAsync("mock", action, "--startup-id", agent.StartupId, "--json");
        Assert.True(run.ExitCode == 0, run.ToString());
        return run.Json;
    }
}
