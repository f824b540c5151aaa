/*
 * Registers the HTTP routes under /api/session for reading session status, listing live and saved
 * devices, and connecting, disconnecting or reconnecting the embedded session. The status route
 * reads the diagnostics snapshot directly, while every other route hands its session-manager call
 * to MachineCommandQueue under a named operation, passing the queue-supplied token to the manager.
 * The list, connect, disconnect and reconnect routes delegate logging and error mapping to the
 * shared DataEndpointResults or CommandEndpointResults helpers. The pair-code route instead
 * validates its own input and turns each failure type into a specific status code.
 */
using System.Text.Json;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class SessionEndpoints
{
    /// <summary>
    /// Extension method that adds every session route to one group and returns the same builder so
    /// calls can be chained.
    /// </summary>
    public static IEndpointRouteBuilder MapSessionEndpoints(this IEndpointRouteBuilder endpoints)
    {
        RouteGroupBuilder group = endpoints.MapGroup("/api/session");
        // Answers from diagnostics.Current without enqueuing anything, so it reports the latest
        // snapshot rather than running a machine command.
        group.MapGet("/status", (IEmbeddedDiagnosticsService diagnostics) =>
            Results.Ok(SessionStatusResponse.FromSnapshot(diagnostics.Current)));

        // The list routes differ only in operation name, manager call and response shape; the
        // helper receives the queue's token, not the request token, for the manager call.
        group.MapGet("/devices", async Task<IResult> (
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct)
            => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "session.devices",
                token => manager.ListDevicesV2Async(token),
                devices => TypedResults.Ok(DeviceListResponse.FromDevices(devices)),
                ct).ConfigureAwait(false));

        group.MapGet("/saved-devices", async Task<IResult> (
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct)
            => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "session.saved-devices",
                token => manager.ListSavedDevicesAsync(token),
                devices => TypedResults.Ok(SavedDeviceListResponse.FromDevices(devices)),
                ct).ConfigureAwait(false));

        // The body is read by hand rather than bound as a parameter so that an empty body is
        // accepted and means no device was chosen.
        group.MapPost("/connect", async Task<IResult> (
            HttpContext context,
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            ConnectSessionRequest? request;
            try
            {
                request = await ReadOptionalConnectSessionRequestAsync(context, ct).ConfigureAwait(false);
            }
            catch (JsonException)
            {
                // Only malformed JSON is turned into a 400 here; any other read failure propagates
                // out of the handler.
                return TypedResults.BadRequest(new { error = "Invalid JSON request body." });
            }

            // When there is no body, or the body is the JSON literal null, request is null and
            // ConnectAsync receives a null device id.
            return await CommandEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "session.connect",
                    token => manager.ConnectAsync(request?.DeviceId, token),
                    ct)
                .ConfigureAwait(false);
        });

        group.MapPost("/connect-by-pair-code", async Task<IResult> (
            ConnectByPairCodeRequest request,
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // Null, empty and blank pair codes are rejected before trimming, so the Trim below
            // never sees null.
            if (string.IsNullOrWhiteSpace(request.PairCode))
            {
                return TypedResults.BadRequest(new { error = "Pair code is required." });
            }

            string pairCode = request.PairCode.Trim();
            // Trimming removes edge whitespace, but an inner control character still fails; for
            // example, " AB\tC " trims to "AB\tC", which contains a tab and is rejected.
            if (ContainsInvalidPairCodeCharacter(pairCode))
            {
                return TypedResults.BadRequest(new { error = "Pair code is invalid." });
            }

            string? deviceId = null;
            // An absent deviceId is allowed and stays null, while one that is present but blank is
            // a 400; for example, " dev1 " becomes "dev1" and "  " is refused.
            if (request.DeviceId is not null)
            {
                if (string.IsNullOrWhiteSpace(request.DeviceId))
                {
                    return TypedResults.BadRequest(new { error = "deviceId must be a non-empty device identifier." });
                }

                deviceId = request.DeviceId.Trim();
            }

            try
            {
                EmbeddedPairCodeConnectionResult result = await queue.EnqueueAsync(
                    "session.connect-by-pair-code",
                    token => manager.ConnectByPairCodeAsync(pairCode, deviceId, token),
                    ct).ConfigureAwait(false);
                return TypedResults.Ok(ConnectByPairCodeResponse.FromResult(result));
            }
            catch (ArgumentException exception)
            {
                // Argument errors from the manager are shown to the caller as-is, as a 400.
                return TypedResults.BadRequest(new { error = exception.Message });
            }
            catch (EmbeddedSessionConnectionException exception) when (exception.InnerException is TimeoutException)
            {
                return TypedResults.Problem(
                    detail: exception.InnerException.Message,
                    statusCode: StatusCodes.Status504GatewayTimeout,
                    title: "Pair-code connection timed out.");
            }
            catch (TimeoutException exception)
            {
                return TypedResults.Problem(
                    detail: exception.Message,
                    statusCode: StatusCodes.Status504GatewayTimeout,
                    title: "Pair-code connection timed out.");
            }
            catch (EmbeddedSessionLifecycleException exception)
            {
                return TypedResults.Conflict(new
                {
                    error = exception.Message,
                    currentSessionState = exception.LifecycleState.ToString(),
                });
            }
            catch (InvalidOperationException exception) when (IsAlreadyConnected(exception))
            {
                return TypedResults.Conflict(new { error = exception.Message });
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (Exception exception)
            {
                // The full exception goes only to the log; the response carries a fixed title and
                // no detail.
                logger.LogError(exception, "Embedded SDK pair-code connection failed.");
                return TypedResults.Problem(
                    statusCode: StatusCodes.Status500InternalServerError,
                    title: "Pair-code connection failed.");
            }
        });

        group.MapPost("/disconnect", async Task<IResult> (
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct)
            => await CommandEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "session.disconnect",
                token => manager.DisconnectAsync(token),
                ct).ConfigureAwait(false));

        group.MapPost("/reconnect", async Task<IResult> (
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct)
            => await CommandEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "session.reconnect",
                token => manager.ReconnectAsync(token),
                ct).ConfigureAwait(false));

        return endpoints;
    }

    /// <summary>
    /// Recognises the conflict by case-insensitive message text, so a message worded differently is
    /// reported as a 500 instead of a 409.
    /// </summary>
    private static bool IsAlreadyConnected(InvalidOperationException exception) =>
        exception.Message.Contains("already connected", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Any control character anywhere in the trimmed code, such as a tab or newline, marks the code
    /// as invalid.
    /// </summary>
    private static bool ContainsInvalidPairCodeCharacter(string pairCode) =>
        pairCode.Any(char.IsControl);

    private static async Task<ConnectSessionRequest?> ReadOptionalConnectSessionRequestAsync(
        HttpContext context,
        CancellationToken ct)
    {
        // A missing Content-Length, as with a chunked body, is treated the same as a zero-length
        // body, so such a body is never read.
        if (context.Request.ContentLength is null or 0)
        {
            return null;
        }

        // Throws JsonException on malformed JSON, which the connect route catches and turns into a
        // 400.
        return await context.Request
            .ReadFromJsonAsync<ConnectSessionRequest>(ct)
            .ConfigureAwait(false);
    }
}
