/*
 * Turns device-data calls and machine commands into HTTP results. Each method either awaits the
 * operation directly or sends the command through MachineCommandQueue.EnqueueAsync, then passes
 * the value to a caller-supplied result factory. All of them share the same mapping from
 * exceptions to status codes. The mapping is 400 for argument errors, 422 for device business
 * errors, 409 for not-connected errors, 504 for timeouts and 500 for anything else, which is also
 * logged. Cancellation by the caller's token is rethrown.
 */
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

internal static class DataEndpointResults
{
    public static async Task<IResult> ExecuteAsync<T>(
        ILogger logger,
        string operationName,
        Func<CancellationToken, Task<T>> operation,
        Func<T, IResult> resultFactory,
        CancellationToken ct)
    {
        // The try also covers resultFactory, so an exception thrown while building the result is
        // mapped the same way as one from the operation.
        try
        {
            var result = await operation(ct).ConfigureAwait(false);
            return resultFactory(result);
        }
        catch (ArgumentException exception)
        {
            // ArgumentNullException and ArgumentOutOfRangeException derive from ArgumentException,
            // so they also become 400.
            return Results.BadRequest(new { message = exception.Message });
        }
        catch (EmbeddedDeviceBusinessException exception)
        {
            return Results.UnprocessableEntity(new { message = exception.Message });
        }
        catch (InvalidOperationException exception) when (IsNotConnected(exception))
        {
            // An InvalidOperationException whose message lacks the phrase does not match this
            // filter, so it falls through to the generic handler and becomes a logged 500.
            return Results.Conflict(new { message = "Machine is not connected." });
        }
        catch (TimeoutException)
        {
            return Results.Problem(
                statusCode: StatusCodes.Status504GatewayTimeout,
                title: "Embedded data request timed out.");
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // Rethrowing lets the host treat a caller abort as cancellation rather than a 500. An
            // OperationCanceledException raised while ct is not cancelled skips this filter and is
            // reported as a 500.
            throw;
        }
        catch (Exception exception)
        {
            // Only this fallback logs; the mapped cases above return their status without a log
            // entry.
            logger.LogError(exception, "Embedded data operation {OperationName} failed.", operationName);
            return Results.Problem(
                statusCode: StatusCodes.Status500InternalServerError,
                title: "Embedded data operation failed.");
        }
    }

    public static async Task<IResult> ExecuteQueuedAsync(
        ILogger logger,
        MachineCommandQueue queue,
        string commandName,
        Func<CancellationToken, Task> command,
        CancellationToken ct)
    {
        // Supplies a fixed 200 body of {status = "ok"} and passes no timeout, so the queue
        // receives null.
        return await ExecuteQueuedAsync(
                logger,
                queue,
                commandName,
                command,
                static () => Results.Ok(new { status = "ok" }),
                ct)
            .ConfigureAwait(false);
    }

    public static async Task<IResult> ExecuteQueuedAsync<T>(
        ILogger logger,
        MachineCommandQueue queue,
        string commandName,
        Func<CancellationToken, Task<T>> command,
        Func<T, IResult> resultFactory,
        CancellationToken ct,
        TimeSpan? timeout = null)
    {
        try
        {
            // The queue runs the command and receives the caller's token and optional timeout.
            // Exceptions thrown inside the queued command surface here and are mapped below.
            var result = await queue.EnqueueAsync(commandName, command, ct, timeout).ConfigureAwait(false);
            return resultFactory(result);
        }
        catch (ArgumentException exception)
        {
            return Results.BadRequest(new { message = exception.Message });
        }
        catch (EmbeddedDeviceBusinessException exception)
        {
            return Results.UnprocessableEntity(new { message = exception.Message });
        }
        catch (InvalidOperationException exception) when (IsNotConnected(exception))
        {
            return Results.Conflict(new { message = "Machine is not connected." });
        }
        catch (TimeoutException)
        {
            return Results.Problem(
                statusCode: StatusCodes.Status504GatewayTimeout,
                title: "Machine command timed out.");
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Machine command {CommandName} failed.", commandName);
            return Results.Problem(
                statusCode: StatusCodes.Status500InternalServerError,
                title: "Machine command failed.");
        }
    }

    public static async Task<IResult> ExecuteQueuedAsync(
        ILogger logger,
        MachineCommandQueue queue,
        string commandName,
        Func<CancellationToken, Task> command,
        Func<IResult> resultFactory,
        CancellationToken ct,
        TimeSpan? timeout = null)
    {
        try
        {
            // The void command is wrapped in a lambda that returns true so it fits the
            // value-returning EnqueueAsync shape used above. The true is discarded.
            await queue.EnqueueAsync(
                    commandName,
                    async token =>
                    {
                        await command(token).ConfigureAwait(false);
                        return true;
                    },
                    ct,
                    timeout)
                .ConfigureAwait(false);
            return resultFactory();
        }
        catch (ArgumentException exception)
        {
            return Results.BadRequest(new { message = exception.Message });
        }
        catch (EmbeddedDeviceBusinessException exception)
        {
            return Results.UnprocessableEntity(new { message = exception.Message });
        }
        catch (InvalidOperationException exception) when (IsNotConnected(exception))
        {
            return Results.Conflict(new { message = "Machine is not connected." });
        }
        catch (TimeoutException)
        {
            return Results.Problem(
                statusCode: StatusCodes.Status504GatewayTimeout,
                title: "Machine command timed out.");
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Machine command {CommandName} failed.", commandName);
            return Results.Problem(
                statusCode: StatusCodes.Status500InternalServerError,
                title: "Machine command failed.");
        }
    }

    private static bool IsNotConnected(InvalidOperationException exception)
    {
        // This is a case-insensitive substring match, so "Device NOT CONNECTED" qualifies, while
        // "Disconnected" does not because it never contains "not connected".
        return exception.Message.Contains("not connected", StringComparison.OrdinalIgnoreCase);
    }
}
