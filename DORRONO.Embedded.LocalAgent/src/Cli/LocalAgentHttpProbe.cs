/*
 * Checks whether a LocalAgent answers at a base URL by fetching three JSON endpoints concurrently
 * and condensing them into a LocalAgentProbeSnapshot. GetJsonAsync turns each request into a small
 * result recording whether the server answered, whether it returned success, and the parsed body.
 * The static Json helpers then test single top-level properties of that body, and a non-object
 * body, a missing property or a wrong value kind fails the check.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace DORRONO.Embedded.LocalAgent.Cli;

public sealed class LocalAgentHttpProbe
{
    private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(2);
    private readonly HttpClient _httpClient;

    /// <summary>
    /// A client created here gets the two-second default, while a supplied client keeps its own
    /// timeout unless one is passed explicitly.
    /// </summary>
    public LocalAgentHttpProbe(HttpClient? httpClient = null, TimeSpan? timeout = null)
    {
        _httpClient = httpClient ?? new HttpClient();
        if (httpClient is null || timeout.HasValue)
            _httpClient.Timeout = timeout ?? DefaultTimeout;
    }

    public async Task<LocalAgentProbeSnapshot> ProbeAsync(Uri baseUrl, CancellationToken cancellationToken = default)
    {
        var healthTask = GetJsonAsync(new Uri(baseUrl, "/api/health"), cancellationToken);
        var agentInfoTask = GetJsonAsync(new Uri(baseUrl, "/api/agent/info"), cancellationToken);
        var runtimeTask = GetJsonAsync(new Uri(baseUrl, "/api/health/runtime"), cancellationToken);

        await Task.WhenAll(healthTask, agentInfoTask, runtimeTask).ConfigureAwait(false);

        var health = await healthTask.ConfigureAwait(false);
        var httpHealthy = health.Success && JsonStringEquals(health.Json, "status", "ok");

        var agentInfo = await agentInfoTask.ConfigureAwait(false);
        var isLocalAgent = agentInfo.Success &&
                           JsonStringContains(agentInfo.Json, "name", "DORRONO Embedded Local Agent") &&
                           JsonBoolEquals(agentInfo.Json, "agentAvailable", true);

        var mockDeviceEnabled = agentInfo.Success ? JsonBoolValue(agentInfo.Json, "mockDeviceEnabled") : null;

        var runtime = await runtimeTask.ConfigureAwait(false);
        // The two runtime flags fail only when explicitly false, so a body of just
        // {"agentAvailable":true} counts as ready, while adding "nativeLibraryFound":false makes
        // it not ready.
        var readyForBusinessRequests = runtime.Success &&
                                       JsonBoolEquals(runtime.Json, "agentAvailable", true) &&
                                       JsonBoolNotFalse(runtime.Json, "managedSdkAssemblyLoaded") &&
                                       JsonBoolNotFalse(runtime.Json, "nativeLibraryFound");

        // Reachable is true if any one endpoint answered at all, even with an error status.
        return new LocalAgentProbeSnapshot(
            Reachable: health.Reachable || agentInfo.Reachable || runtime.Reachable,
            HttpHealthy: httpHealthy,
            RuntimeHealthy: readyForBusinessRequests,
            IsLocalAgent: isLocalAgent)
        {
            MockDeviceEnabled = mockDeviceEnabled
        };
    }

    private async Task<JsonProbeResult> GetJsonAsync(Uri uri, CancellationToken cancellationToken)
    {
        try
        {
            using var response = await _httpClient.GetAsync(uri, cancellationToken);
            // An error status still shows that a server is listening, hence Reachable true with no
            // body.
            if (!response.IsSuccessStatusCode)
                return new JsonProbeResult(Reachable: true, Success: false, Json: null);

            await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
            using var document = await JsonDocument.ParseAsync(stream, cancellationToken: cancellationToken);
            // Clone detaches the element from the document, which is disposed when this method
            // returns, so the stored JSON stays usable.
            return new JsonProbeResult(Reachable: true, Success: true, Json: document.RootElement.Clone());
        }
        catch (Exception ex) when (
            ex is HttpRequestException or
                TaskCanceledException or
                JsonException or
                System.IO.IOException)
        {
            // TaskCanceledException covers the client timeout as well as cancellation through the
            // token, so both come back as an unreachable result rather than an exception. A
            // success response whose body fails to parse is also reported unreachable.
            return new JsonProbeResult(Reachable: false, Success: false, Json: null);
        }
    }

    private static bool JsonStringEquals(JsonElement? json, string propertyName, string expected)
    {
        if (json is { ValueKind: JsonValueKind.Object } root &&
            root.TryGetProperty(propertyName, out var property))
        {
            return string.Equals(property.GetString(), expected, StringComparison.OrdinalIgnoreCase);
        }

        return false;
    }

    private static bool JsonStringContains(JsonElement? json, string propertyName, string expected)
    {
        if (json is { ValueKind: JsonValueKind.Object } root &&
            root.TryGetProperty(propertyName, out var property))
        {
            // A null or non-matching string yields false through the '== true' comparison.
            return property.GetString()?.Contains(expected, StringComparison.OrdinalIgnoreCase) == true;
        }

        return false;
    }

    private static bool JsonBoolEquals(JsonElement? json, string propertyName, bool expected)
    {
        // The value kind is checked before GetBoolean, which works only on JSON true or false, so
        // a string "true" does not match.
        return json is { ValueKind: JsonValueKind.Object } root &&
               root.TryGetProperty(propertyName, out var property) &&
               property.ValueKind is JsonValueKind.True or JsonValueKind.False &&
               property.GetBoolean() == expected;
    }

    private static bool JsonBoolNotFalse(JsonElement? json, string propertyName)
    {
        return json is { ValueKind: JsonValueKind.Object } root &&
               (!root.TryGetProperty(propertyName, out var property) ||
                property.ValueKind != JsonValueKind.False);
    }

    private static bool? JsonBoolValue(JsonElement? json, string propertyName)
    {
        // Returns null rather than false when the body or property is absent or not a boolean, so
        // an unknown value stays distinct from false.
        if (json is not { ValueKind: JsonValueKind.Object } root ||
            !root.TryGetProperty(propertyName, out var property) ||
            property.ValueKind is not (JsonValueKind.True or JsonValueKind.False))
        {
            return null;
        }

        return property.GetBoolean();
    }

    private sealed record JsonProbeResult(bool Reachable, bool Success, JsonElement? Json);
}
