/*
 * Registers the server-sent event routes under /api/events. The session, machine-telemetry,
 * device-info and fixture-library-sync routes hand the response and the request-abort token
 * straight to their broadcaster or writer. Those routes have no local error handling. The
 * point-cloud route first requires a connected session whose snapshot passes
 * IsReadyForEventStream. It then maps failures, unless the response has already started.
 */
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class EventEndpoints
{
    public static IEndpointRouteBuilder MapEventEndpoints(this IEndpointRouteBuilder endpoints)
    {
        // MapGroup prefixes every route below with /api/events.
        var group = endpoints.MapGroup("/api/events");

        group.MapGet("/session", async (
            HttpContext context,
            SessionEventBroadcaster broadcaster) =>
        {
            // Any exception from this stream propagates to the host unhandled.
            await broadcaster.StreamAsync(context.Response, context.RequestAborted).ConfigureAwait(false);
        });

        group.MapGet("/point-cloud", async (
                HttpContext context,
                IEmbeddedSessionLeaseSource leaseSource,
                PointCloudEventBroadcaster broadcaster,
                ILogger<CommandEndpointLogCategory> logger) =>
            {
                // The connection and session state are checked only once, before streaming begins; a
                // state change after that is not rechecked here.
                if (!leaseSource.TryGetConnectedSession(out var session, out var snapshot) ||
                    session == null ||
                    !IsReadyForEventStream(snapshot))
                {
                    // A false TryGetConnectedSession, a null session and a not-ready snapshot all
                    // return the same 409.
                    return Results.Conflict(new { message = "Machine is not connected." });
                }

                try
                {
                    await broadcaster.StreamAsync(context.Response, session, context.RequestAborted).ConfigureAwait(false);
                    // By this point the broadcaster has written the stream to the response, so
                    // Results.Empty adds nothing further.
                    return Results.Empty;
                }
                catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
                {
                    // A client disconnect is rethrown without being logged as an error.
                    throw;
                }
                catch (Exception exception)
                {
                    logger.LogError(exception, "Point-cloud event stream failed.");

                    // Once headers are sent, a Problem result can no longer be written, so the
                    // exception is rethrown instead.
                    if (context.Response.HasStarted)
                    {
                        throw;
                    }

                    // The 500 is returned only when streaming failed before any response bytes
                    // were sent.
                    return Results.Problem(
                        statusCode: StatusCodes.Status500InternalServerError,
                        title: "Point-cloud event stream failed.");
                }
            });

        group.MapGet("/machine-telemetry", async (
            HttpContext context,
            DeviceTelemetryEventBroadcaster broadcaster) =>
        {
            await broadcaster.StreamAsync(context.Response, context.RequestAborted).ConfigureAwait(false);
        });

        group.MapGet("/device-info", async (
            HttpContext context,
            DeviceInfoEventBroadcaster broadcaster) =>
        {
            await broadcaster.StreamAsync(context.Response, context.RequestAborted).ConfigureAwait(false);
        });

        group.MapGet("/fixture-library-sync", async (
            HttpContext context,
            FixtureSyncSseWriter writer) =>
        {
            await writer.StreamAsync(context.Response, context.RequestAborted).ConfigureAwait(false);
        });

        // The same builder is returned so further Map calls can be chained.
        return endpoints;
    }

    /// <summary>
    /// All three conditions must hold: connected, lifecycle state Connected, and native session
    /// state CONNECTED; any other state gets a 409.
    /// </summary>
    private static bool IsReadyForEventStream(EmbeddedConnectionSnapshot snapshot) =>
        snapshot.IsConnected &&
        snapshot.LifecycleState == EmbeddedConnectionLifecycleState.Connected &&
        snapshot.SessionState == Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED;
}
