/*
 * Runs each CLI verb against an agent that CliTestAgent.StartAsync serves in this process on a
 * free loopback port with the mock device. Each verb runs as a separate in-process command line
 * through RunAsync and is checked by exit code and JSON output. `await using` cancels that serve
 * and waits up to 60 s for it to end. The last-but-one test starts serve itself with a fixed
 * --urls and polls /api/health until it answers, before trying a second serve on the same address.
 */
using System.Text.Json;
using Xunit;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// One test per CLI verb, each against its own agent on a free loopback port; the mock verb's
/// actions are tested with the agent info and session they change, in MockSessionTests.
/// </summary>
public sealed class CliVerbTests
{
    [Fact]
    public async Task Serve_port_auto_json_prints_the_startup_event()
    {
        await using var agent = await CliTestAgent.StartAsync();

        var startup = agent.StartupEvent;
        Assert.Equal(1, startup.GetProperty("schemaVersion").GetInt32());
        Assert.Equal("startup", startup.GetProperty("event").GetString());
        Assert.Equal("running", startup.GetProperty("state").GetString());
        Assert.Equal("exclusive", startup.GetProperty("ownership").GetString());
        Assert.Equal(agent.StartupId, startup.GetProperty("startupId").GetString());
        Assert.Equal($"http://127.0.0.1:{agent.Port}", startup.GetProperty("baseUrl").GetString());
        // serve runs inside the test process, so its pid is the test's own.
        Assert.Equal(Environment.ProcessId, startup.GetProperty("pid").GetInt32());
        Assert.False(startup.GetProperty("reused").GetBoolean());
        // This client sends no agent token, yet the test expects /api/health to answer "ok".
        using var http = new HttpClient();
        var health = await http.GetStringAsync($"http://127.0.0.1:{agent.Port}/api/health");
        Assert.Equal("ok", JsonDocument.Parse(health).RootElement.GetProperty("status").GetString());
    }

    [Fact]
    public async Task Status_reports_the_running_agent()
    {
        await using var agent = await CliTestAgent.StartAsync();

        var run = await CliTestAgent.RunAsync("status", "--startup-id", agent.StartupId, "--json");

        Assert.True(run.ExitCode == 0, run.ToString());
        Assert.Equal("running", run.Json.GetProperty("state").GetString());
        Assert.Equal(agent.Port, run.Json.GetProperty("port").GetInt32());
        Assert.Equal(Environment.ProcessId, run.Json.GetProperty("pid").GetInt32());
        Assert.True(run.Json.GetProperty("mockDeviceEnabled").GetBoolean());
    }

    [Fact]
    public async Task Control_pipe_serves_clients_that_call_at_once()
    {
        await using var agent = await CliTestAgent.StartAsync();

        // Four mock-status calls overlap. Every one must exit 0, so the control pipe must accept a
        // client while others are connected.
        var runs = await Task.WhenAll(Enumerable.Range(0, 4).Select(_ =>
            CliTestAgent.RunAsync("mock", "status", "--startup-id", agent.StartupId, "--json")));

        Assert.All(runs, run => Assert.True(run.ExitCode == 0, run.ToString()));
    }

    [Fact]
    public async Task Stop_stops_the_agent()
    {
        await using var agent = await CliTestAgent.StartAsync();
        // A browser front end always holds an event stream open.
        using var stream = await agent.Http.GetAsync("/api/events/session", HttpCompletionOption.ResponseHeadersRead);
        using var events = new StreamReader(await stream.Content.ReadAsStreamAsync());
        Assert.Equal("event: session", await events.ReadLineAsync());

        var run = await CliTestAgent.RunAsync("stop", "--startup-id", agent.StartupId, "--json");

        Assert.True(run.ExitCode == 0, run.ToString());
        Assert.Equal("stopped", run.Json.GetProperty("state").GetString());
        // The open event stream must close within 5 s, or stop would hang on it. serve must then
        // return 0, and status must report it gone with exit 10.
        await events.ReadToEndAsync().WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal(0, await agent.ServeTask.WaitAsync(TimeSpan.FromSeconds(30)));
        Assert.Equal(10, (await CliTestAgent.RunAsync("status", "--startup-id", agent.StartupId)).ExitCode);
    }

    [Fact]
    public async Task Doctor_reports_every_check_of_the_running_agent()
    {
        await using var agent = await CliTestAgent.StartAsync();

        var run = await CliTestAgent.RunAsync("doctor", "--startup-id", agent.StartupId, "--json");

        Assert.True(run.ExitCode == 0, run.ToString());
        Assert.Equal("ready", run.Json.GetProperty("state").GetString());
        var checks = run.Json.GetProperty("checks");
        Assert.True(checks.GetProperty("processRunning").GetBoolean());
        Assert.True(checks.GetProperty("controlPipe").GetBoolean());
        Assert.True(checks.GetProperty("httpHealthy").GetBoolean());
        Assert.True(checks.GetProperty("isLocalAgent").GetBoolean());
        Assert.True(checks.GetProperty("mockDeviceEnabled").GetBoolean());
        Assert.True(checks.GetProperty("managedSdkAssemblyLoaded").GetBoolean());
    }

    [Fact]
    public async Task Second_serve_on_the_same_port_exits_11_and_one_in_the_other_mode_exits_14()
    {
        // The address is fixed, not auto, so the second and third serves target the same port. The
        // first serve's output is discarded.
        var url = $"http://127.0.0.1:{CliTestAgent.FreePort()}";
        using var cancellation = new CancellationTokenSource();
        var first = DORRONO.Embedded.LocalAgent.Cli.LocalAgentCommandLine.ExecuteAsync(
            ["serve", "--mock-device", "--urls", url],
            TextWriter.Null,
            TextWriter.Null,
            cancellation.Token);
        try
        {
            // Waiting for health ensures the later serves meet a running agent, not one still
            // starting.
            await WaitForHealthAsync(url, first);

            // Same mode should exit 11. Without --mock-device the mode differs, which should exit
            // 14 with reason mode-mismatch; --json makes that reason readable.
            var again = await CliTestAgent.RunAsync("serve", "--mock-device", "--urls", url);
            var otherMode = await CliTestAgent.RunAsync("serve", "--urls", url, "--json");

            Assert.True(again.ExitCode == 11, again.ToString());
            Assert.True(otherMode.ExitCode == 14, otherMode.ToString());
            Assert.Equal("mode-mismatch", otherMode.Json.GetProperty("reason").GetString());
        }
        finally
        {
            // Runs even if an assert fails, so the first serve ends and frees its port before the
            // next test.
            await cancellation.CancelAsync();
            await first.WaitAsync(TimeSpan.FromSeconds(30));
        }
    }

    [Fact]
    public async Task Unknown_verb_exits_2()
    {
        var run = await CliTestAgent.RunAsync("frobnicate");

        Assert.Equal(2, run.ExitCode);
        Assert.Contains("Unknown LocalAgent command 'frobnicate'", run.Stderr);
    }

    /// <summary>
    /// Polls /api/health every 100 ms for up to 60 s, with a 2 s timeout per request. A refused
    /// connection (HttpRequestException) just means the listener is not up yet.
    /// </summary>
    private static async Task WaitForHealthAsync(string url, Task<int> serve)
    {
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (DateTime.UtcNow < deadline)
        {
            // Fails at once if serve has ended. The exit code is shown only for a successful
            // completion; a faulted or canceled serve shows -1.
            Assert.False(serve.IsCompleted, $"serve ended early with exit code {(serve.IsCompletedSuccessfully ? serve.Result : -1)}.");
            try
            {
                if ((await http.GetAsync($"{url}/api/health")).IsSuccessStatusCode)
                {
                    return;
                }
            }
            catch (HttpRequestException)
            {
            }

            await Task.Delay(100);
        }

        throw new TimeoutException($"{url} did not answer /api/health.");
    }
}
