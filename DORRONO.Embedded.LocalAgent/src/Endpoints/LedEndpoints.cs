/*
 * Exposes HTTP endpoints under /api/led that list peripheral devices and read or change the main
 * light's enabled state and brightness. Each handler hands the service call to
 * DataEndpointResults.ExecuteQueuedAsync with the MachineCommandQueue, a fixed operation name and
 * a projection into a response contract. The optional timeoutMs value goes both to the light
 * service and, through ToQueueTimeout, to the queued helper as its timeout. The two POST routes
 * return 400 before queuing anything when their required field is absent.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class LedEndpoints
{
    public static IEndpointRouteBuilder MapLedEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/led");

        // timeoutMs is an optional query parameter. When it is absent, the service receives null
        // and no queue timeout is passed.
        group.MapGet("/devices", async (
            uint? timeoutMs,
            IMainLightService mainLight,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "led.devices",
                token => mainLight.ListPeripheralDevicesAsync(timeoutMs, token),
                result => Results.Ok(LedDeviceListResponse.FromResult(result)),
                ct,
                ToQueueTimeout(timeoutMs)).ConfigureAwait(false));

        // deviceId is a non-nullable string, so minimal API binding treats it as a required query
        // parameter for this route and for the status route.
        group.MapGet("/main-light/capabilities", async (
            string deviceId,
            uint? timeoutMs,
            IMainLightService mainLight,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "led.main-light.capabilities",
                token => mainLight.GetCapabilitiesAsync(deviceId, timeoutMs, token),
                result => Results.Ok(LedCapabilitiesResponse.FromResult(result)),
                ct,
                ToQueueTimeout(timeoutMs)).ConfigureAwait(false));

        group.MapGet("/main-light/status", async (
            string deviceId,
            uint? timeoutMs,
            IMainLightService mainLight,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "led.main-light.status",
                token => mainLight.GetStatusAsync(deviceId, timeoutMs, token),
                result => Results.Ok(LedStatusResponse.FromResult(result)),
                ct,
                ToQueueTimeout(timeoutMs)).ConfigureAwait(false));

        group.MapPost("/main-light/enabled", async (
            LedActionRequest request,
            IMainLightService mainLight,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // The property pattern both rejects a missing Enabled and copies its value into a
            // non-nullable local for the queued call.
            if (request.Enabled is not { } enabled)
            {
                return Results.BadRequest(new { error = "enabled is required." });
            }

            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "led.main-light.enabled",
                token => mainLight.SetEnabledAsync(enabled, request.DeviceId, request.TimeoutMs, token),
                result => Results.Ok(LedActionResponse.FromResult(result)),
                ct,
                ToQueueTimeout(request.TimeoutMs)).ConfigureAwait(false);
        });

        group.MapPost("/main-light/brightness", async (
            LedActionRequest request,
            IMainLightService mainLight,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // Same handling as for enabled, except that the brightness route requires Percent. The
            // percent range is not checked here.
            if (request.Percent is not { } percent)
            {
                return Results.BadRequest(new { error = "percent is required." });
            }

            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "led.main-light.brightness",
                token => mainLight.SetBrightnessPercentAsync(percent, request.DeviceId, request.TimeoutMs, token),
                result => Results.Ok(LedActionResponse.FromResult(result)),
                ct,
                ToQueueTimeout(request.TimeoutMs)).ConfigureAwait(false);
        });

        return endpoints;
    }

    /// <summary>
    /// Turns a positive millisecond value into a TimeSpan, so 1500 becomes 1.5 seconds. Null or 0
    /// yields null, which leaves the queued helper's timeout argument unset.
    /// </summary>
    private static TimeSpan? ToQueueTimeout(uint? timeoutMs) =>
        timeoutMs is > 0 ? TimeSpan.FromMilliseconds(timeoutMs.Value) : null;
}
