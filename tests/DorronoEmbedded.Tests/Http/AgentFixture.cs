using System.Net;
using System.Text.Json;
using DorronoEmbedded.Tests.LocalAgent;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// One agent started through the CLI on a free loopback port, shared by the tests of one class,
/// with an HTTP client that carries the agent token, and the requests the tests make of it.
/// </summary>
public abstract class AgentFixture : IAsyncLifetime
{
    public static readonly TimeSpan StepTimeout = TimeSpan.FromSeconds(15);

    private CliTestAgent? _agent;

    public HttpClient Http => _agent!.Http;

    public string StartupId => _agent!.StartupId;

    public int Port => _agent!.Port;

    public string Token => _agent!.Token;

    /// <summary>
    /// Take the place of "--mock-device" on the serve command line; null keeps it.
    /// </summary>
    protected virtual string[]? ModeArgs => null;

    public virtual async Task InitializeAsync()
    {
        _agent = await CliTestAgent.StartAsync(ModeArgs);
    }

    public virtual async Task DisposeAsync()
    {
        if (_agent is not null)
        {
            await _agent.DisposeAsync();
        }
    }

    /// <summary>
    /// The body goes with its length, as a browser sends it: the connect route reads no chunked body.
    /// </summary>
    public Task<HttpResponseMessage> PostAsync(string path, object body)
        => Http.PostAsync(path, Json(body));

    public Task<HttpResponseMessage> PutAsync(string path, object body)
        => Http.PutAsync(path, Json(body));

    /// <summary>
    /// Sends a request written out as method, path and JSON text, for routes a test lists as data.
    /// </summary>
    public async Task<HttpResponseMessage> SendAsync(string method, string path, string? body)
    {
        using var request = new HttpRequestMessage(new HttpMethod(method), path);
        if (body is not null)
        {
            request.Content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");
        }

        return await Http.SendAsync(request);
    }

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
    /// Polls a GET route until its body satisfies the condition: the device publishes on its own
    /// clock.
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
/// Reads server-sent events ("event:" and "data:" lines, a blank line ends one) as they arrive.
/// </summary>
public sealed class MockEventStream(HttpClient client, HttpResponseMessage response, StreamReader reader) : IDisposable
{
    /// <summary>
    /// Skips events until one named eventName whose data satisfies the condition arrives.
    /// </summary>
    public async Task<JsonElement> NextAsync(string eventName, Func<JsonElement, bool>? condition = null)
    {
        using var cancellation = new CancellationTokenSource(AgentFixture.StepTimeout);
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
