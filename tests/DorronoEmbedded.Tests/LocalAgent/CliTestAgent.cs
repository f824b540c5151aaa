using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using DORRONO.Embedded.LocalAgent.Cli;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Security;
using Microsoft.Extensions.Hosting.Internal;
using Microsoft.Extensions.Options;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// Runs the CLI as Program.Main does, and starts an agent in the background the way a launcher
/// does: "serve --mock-device --port auto --json --startup-id", on a free loopback port, with an
/// HTTP client that carries the agent token.
/// </summary>
internal sealed class CliTestAgent : IAsyncDisposable
{
    private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);
    private readonly CancellationTokenSource _cancellation;

    private CliTestAgent(string startupId, JsonElement startupEvent, Task<int> serveTask, CancellationTokenSource cancellation, StringWriter stderr, string token, HttpClient http)
    {
        StartupId = startupId;
        StartupEvent = startupEvent;
        ServeTask = serveTask;
        _cancellation = cancellation;
        Stderr = stderr;
        Token = token;
        Http = http;
    }

    public string StartupId { get; }

    public JsonElement StartupEvent { get; }

    public int Port => StartupEvent.GetProperty("port").GetInt32();

    public Task<int> ServeTask { get; }

    public StringWriter Stderr { get; }

    public string Token { get; }

    public HttpClient Http { get; }

    /// <param name="modeArgs">Take the place of "--mock-device"; [] starts the agent on the real path.</param>
    public static async Task<CliTestAgent> StartAsync(string[]? modeArgs = null)
    {
        var startupId = Guid.NewGuid().ToString("D");
        var stdout = new LineCapture();
        var stderr = new StringWriter();
        var cancellation = new CancellationTokenSource();
        var serveTask = LocalAgentCommandLine.ExecuteAsync(
            ["serve", .. modeArgs ?? ["--mock-device"], "--port", "auto", "--json", "--startup-id", startupId, "--preferred-port", FreePort().ToString()],
            stdout,
            TextWriter.Synchronized(stderr),
            cancellation.Token);

        var first = await Task.WhenAny(stdout.FirstLine, serveTask, Task.Delay(StartTimeout));
        if (first != stdout.FirstLine)
        {
            await cancellation.CancelAsync();
            throw new InvalidOperationException($"serve did not print its startup event: {stderr}");
        }

        var startupEvent = JsonDocument.Parse(await stdout.FirstLine).RootElement.Clone();
        // The agent's own token store hands out the token its auth middleware checks.
        var token = await new AgentTokenStore(Options.Create(new AgentOptions()), new HostingEnvironment()).GetOrCreateTokenAsync();
        var http = new HttpClient
        {
            BaseAddress = new Uri($"http://127.0.0.1:{startupEvent.GetProperty("port").GetInt32()}"),
            Timeout = TimeSpan.FromSeconds(30),
        };
        http.DefaultRequestHeaders.Add("X-DORRONO-Agent-Token", token);
        return new CliTestAgent(startupId, startupEvent, serveTask, cancellation, stderr, token, http);
    }

    /// <summary>
    /// Runs one CLI command line; stdout and stderr come back as text.
    /// </summary>
    public static async Task<CliRun> RunAsync(params string[] args)
    {
        var stdout = new StringWriter();
        var stderr = new StringWriter();
        var exitCode = await LocalAgentCommandLine.ExecuteAsync(args, stdout, stderr);
        return new CliRun(exitCode, stdout.ToString(), stderr.ToString());
    }

    /// <summary>
    /// A loopback port that was free a moment ago.
    /// </summary>
    public static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public async ValueTask DisposeAsync()
    {
        Http.Dispose();
        await _cancellation.CancelAsync();
        try
        {
            await ServeTask.WaitAsync(StartTimeout);
        }
        finally
        {
            _cancellation.Dispose();
        }
    }

    /// <summary>
    /// Completes with the first line serve writes, whichever thread writes it.
    /// </summary>
    private sealed class LineCapture : StringWriter
    {
        private readonly TaskCompletionSource<string> _firstLine = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public Task<string> FirstLine => _firstLine.Task;

        public override void WriteLine(string? value)
        {
            lock (this)
            {
                base.WriteLine(value);
            }

            _firstLine.TrySetResult(value ?? string.Empty);
        }

        public override Task WriteLineAsync(string? value)
        {
            WriteLine(value);
            return Task.CompletedTask;
        }
    }
}

internal sealed record CliRun(int ExitCode, string Stdout, string Stderr)
{
    public JsonElement Json => JsonDocument.Parse(Stdout).RootElement;

    public override string ToString() => $"exit {ExitCode}; stdout: {Stdout}; stderr: {Stderr}";
}
