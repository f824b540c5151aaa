/*
 * Registers POST routes under /api for jog, zero set, zero return and measuring start. Each
 * handler checks its axis or options, then passes the service call to
 * CommandEndpointResults.ExecuteQueuedAsync. That helper runs the call through MachineCommandQueue
 * and turns its outcome, or the exception it raises, into an HTTP result. Axis text is normalised
 * by TryNormalizeAxis against a fixed set, where a blank axis becomes ALL, which only the zero
 * routes accept.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class MotionEndpoints
{
    /// <summary>
    /// TryNormalizeAxis already upper-cases its input, so the case-insensitive comparer only
    /// matters for other lookups.
    /// </summary>
    private static readonly HashSet<string> SupportedAxes = new(StringComparer.OrdinalIgnoreCase)
    {
        "ALL",
        "X",
        "Y",
        "Z",
        "A",
        "B",
        "C",
    };

    public static IEndpointRouteBuilder MapMotionEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var api = endpoints.MapGroup("/api");

        api.MapPost("/jog", async (JogRequest request, IJogService jogService, MachineCommandQueue queue, ILogger<CommandEndpointLogCategory> logger, CancellationToken ct) =>
        {
            // A blank axis normalises to ALL and is then rejected here, so a jog always names a
            // single axis. StepSize is not checked in the handler.
            if (!TryNormalizeAxis(request.Axis, allowAll: false, out var axis))
            {
                return Results.BadRequest(new { error = "Axis must be one of X, Y, Z, A, B, or C." });
            }

            // Zero and negative feed rates are both rejected.
            if (request.FeedRate <= 0)
            {
                return Results.BadRequest(new { error = "Feed rate must be greater than zero." });
            }

            return await CommandEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "jog",
                    token => jogService.SendAsync(axis, request.StepSize, request.FeedRate, token),
                    ct)
                .ConfigureAwait(false);
        });

        api.MapPost("/zero/set", async (ZeroSetRequest request, IZeroSetService zeroSetService, MachineCommandQueue queue, ILogger<CommandEndpointLogCategory> logger, CancellationToken ct) =>
        {
            if (!TryNormalizeAxis(request.Axis, allowAll: true, out var axis))
            {
                return Results.BadRequest(new { error = "Axis must be one of ALL, X, Y, Z, A, B, or C." });
            }

            // A null centering mode is allowed and passed on to the service as null. Only a value
            // that is present is checked.
            if (request.CenteringMode is not null &&
                !EmbeddedCommandValues.IsZeroSetCenteringModeSupported(request.CenteringMode.Value))
            {
                return Results.BadRequest(new { error = "centeringMode must be 0, 1, or 2." });
            }

            return await CommandEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "zero.set",
                    token => zeroSetService.SetZeroAsync(axis, request.CenteringMode, token),
                    ct)
                .ConfigureAwait(false);
        });

        api.MapPost("/zero/return", async (AxisRequest request, IZeroSetService zeroSetService, MachineCommandQueue queue, ILogger<CommandEndpointLogCategory> logger, CancellationToken ct) =>
        {
            if (!TryNormalizeAxis(request.Axis, allowAll: true, out var axis))
            {
                return Results.BadRequest(new { error = "Axis must be one of ALL, X, Y, Z, A, B, or C." });
            }

            return await CommandEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "zero.return",
                    token => zeroSetService.ReturnZeroAsync(axis, token),
                    ct)
                .ConfigureAwait(false);
        });

        api.MapPost("/measuring/start", async (MeasuringStartRequest request, IMeasuringService measuringService, MachineCommandQueue queue, ILogger<CommandEndpointLogCategory> logger, CancellationToken ct) =>
        {
            // SetupIndex and PartHeight go to the service unchecked.
            return await CommandEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "measuring.start",
                    token => measuringService.StartAsync(request.SetupIndex, request.PartHeight, token),
                    ct)
                .ConfigureAwait(false);
        });

        return endpoints;
    }

    /// <summary>
    /// For example, " x " gives "X" and true, "W" gives false, and null gives "ALL", which is true
    /// only when allowAll is set. The out value is assigned even when false is returned.
    /// </summary>
    private static bool TryNormalizeAxis(string? value, bool allowAll, out string axis)
    {
        axis = string.IsNullOrWhiteSpace(value) ? "ALL" : value.Trim().ToUpperInvariant();
        if (!allowAll && axis == "ALL")
        {
            return false;
        }

        return SupportedAxes.Contains(axis);
    }
}

internal static class CommandEndpointResults
{
    /// <summary>
    /// The command is wrapped in a bool-returning delegate because the queue is generic over a
    /// result type. The result is discarded, and success always answers {status = "ok"}.
    /// </summary>
    public static async Task<IResult> ExecuteQueuedAsync(
        ILogger logger,
        MachineCommandQueue queue,
        string commandName,
        Func<CancellationToken, Task> command,
        CancellationToken ct)
    {
        try
        {
            await queue.EnqueueAsync<bool>(
                    commandName,
                    async token =>
                    {
                        await command(token).ConfigureAwait(false);
                        return true;
                    },
                    ct)
                .ConfigureAwait(false);

            return Results.Ok(new { status = "ok" });
        }
        catch (ArgumentException exception)
        {
            return Results.BadRequest(new { error = exception.Message });
        }
        catch (EmbeddedSessionLifecycleException exception)
        {
            return Results.Conflict(new
            {
                error = exception.Message,
                lifecycleState = exception.LifecycleState.ToString(),
            });
        }
        catch (InvalidOperationException exception) when (IsNotConnected(exception))
        {
            return Results.Conflict(new { error = "Machine is not connected." });
        }
        catch (TimeoutException)
        {
            return Results.Problem(detail: "Machine command timed out.", statusCode: StatusCodes.Status504GatewayTimeout);
        }
        catch (EmbeddedPairCodeRequiredException exception)
        {
            return Results.Json(
                PairCodeRequiredResponse.FromException(exception),
                statusCode: StatusCodes.Status428PreconditionRequired);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception exception)
        {
            // This is the only branch that logs; every mapped exception above returns without
            // logging.
            logger.LogError(exception, "Machine command {CommandName} failed.", commandName);
            return Results.Problem(detail: "Machine command failed.", statusCode: StatusCodes.Status500InternalServerError);
        }
    }

    private static bool IsNotConnected(InvalidOperationException exception)
        => exception.Message.Contains("not connected", StringComparison.OrdinalIgnoreCase);
}

/// <summary>
/// An empty type that is only used as the ILogger&lt;T&gt; argument, so the endpoints' log entries
/// share its name as their category.
/// </summary>
internal sealed class CommandEndpointLogCategory;
