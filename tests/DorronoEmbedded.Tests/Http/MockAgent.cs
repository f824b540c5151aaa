using System.Net;
using System.Text.Json;
using DorronoEmbedded.Tests.LocalAgent;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// One agent started as the README says ("serve --mock-device", through the CLI on a free loopback
/// port), shared by the tests of one class, connected to the mock device, with an HTTP client that
/// carries the agent token.
/// </summary>
public class MockAgent : IAsyncLifetime
{
    public const string MockDeviceId = "dorrono-mock-usb-001";
    public const string Token = "<agent-token>";
    public static readonly TimeSpan StepTimeout = TimeSpan.FromSeconds(15);

    private CliTestAgent? _agent;

    public HttpClient Http => _agent!.Http;

    public string StartupId => _agent!.StartupId;

    public int Port => _agent!.Port;

    /// <summary>
    /// Connects to the mock device once the agent runs.
    /// </summary>
    protected virtual bool ConnectOnStart => true;

    public async Task InitializeAsync()
    {
        _agent = await CliTestAgent.StartAsync();
        if (ConnectOnStart)
        {
            await EnsureConnectedAsync();
        }
    }

    public async Task DisposeAsync()
    {
        if (_agent is not null)
        {
            await _agent.DisposeAsync();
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

    /// <summary>
    /// The body goes with its length, as a browser sends it: the connect route reads no chunked body.
    /// </summary>
    public Task<HttpResponseMessage> PostAsync(string path, object body)
        => Http.PostAsync(path, Json(body));

    public Task<HttpResponseMessage> PutAsync(string path, object body)
        => Http.PutAsync(path, Json(body));

    private static StringContent Json(object body)
        => new(JsonSerializer.Serialize(body, JsonSerializerOptions.Web), System.Text.Encoding.UTF8, "application/json");

    /// <summary>
    /// GETs a route that must answer 200, and returns its JSON body.
    /// </summary>
    public async Task<JsonElement> GetJsonAsync(string path)
    {
        using var response = await Http.GetAsync(path);
        return await ReadJsonAsync(response, HttpStatusCode.OK);
    }

    /// <summary>
    /// POSTs to a route that must answer 200, and returns its JSON body.
    /// </summary>
    public async Task<JsonElement> PostJsonAsync(string path, object body)
    {
        using var response = await PostAsync(path, body);
        return await ReadJsonAsync(response, HttpStatusCode.OK);
    }

    public static async Task<JsonElement> ReadJsonAsync(HttpResponseMessage response, HttpStatusCode expected)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.StatusCode == expected, $"{response.RequestMessage?.RequestUri}: {(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement.Clone();
    }

    /// <summary>
    /// Polls a GET route until its body satisfies the condition: the mock device publishes on its
    /// own clock.
    /// </summary>
    public async Task<JsonElement> WaitForAsync(string path, Func<JsonElement, bool> condition, TimeSpan? timeout = null)
    {
        using var cancellation = new CancellationTokenSource(timeout ?? StepTimeout);
        while (true)
        {
            var body = await GetJsonAsync(path);
            if (condition(body))
            {
                return body;
            }

            if (cancellation.IsCancellationRequested)
            {
                Assert.Fail($"{path} never reached the expected state; last: {body}");
            }

            await Task.Delay(100);
        }
    }

    /// <summary>
    /// Opens one of the /api/events streams with the token in the query, as a browser's
    /// EventSource sends it.
    /// </summary>
    public async Task<MockEventStream> OpenEventsAsync(string path)
    {
        var client = new HttpClient { BaseAddress = Http.BaseAddress, Timeout = Timeout.InfiniteTimeSpan };
        var response = await client.GetAsync($"{path}?token={Uri.EscapeDataString(Token)}", HttpCompletionOption.ResponseHeadersRead);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("text/event-stream", response.Content.Headers.ContentType?.MediaType);
        return new MockEventStream(client, response, new StreamReader(await response.Content.ReadAsStreamAsync()));
    }
}

/// <summary>
/// The agent as "serve --mock-device" starts it, before any device is connected.
/// </summary>
public sealed class DisconnectedMockAgent : MockAgent
{
    protected override bool ConnectOnStart => false;
}

/// <summary>
/// Reads server-sent events ("event:" and "data:" lines, a blank line ends one) as they arrive.
/// </summary>
public sealed class MockEventStream(HttpClient client, HttpResponseMessage response, StreamReader reader) : IDisposable
{
    /// <summary>
    /// Skips events until one named eventName whose data satisfies the condition arrives.
    /// </summary>
    public async Task<JsonElement> NextAsync(string eventName, Func<JsonElement, bool>? condition = null)
    {
        using var cancellation = new CancellationTokenSource(MockAgent.StepTimeout);
        string? name = null;
        string? data = null;
        while (true)
        {
            var line = await reader.ReadLineAsync(cancellation.Token)
                ?? throw new InvalidOperationException($"The stream ended before a '{eventName}' event.");
            if (line.StartsWith("event:", StringComparison.Ordinal))
            {
                name = line["event:".Length..].Trim();
            }
            else if (line.StartsWith("data:", StringComparison.Ordinal))
            {
                data = line["data:".Length..].Trim();
            }
            else if (line.Length == 0)
            {
                if (name == eventName && data is not null)
                {
                    var element = JsonDocument.Parse(data).RootElement.Clone();
                    if (condition is null || condition(element))
                    {
                        return element;
                    }
                }

                name = null;
                data = null;
            }
        }
    }

    public void Dispose()
    {
        reader.Dispose();
        response.Dispose();
        client.Dispose();
    }
}
