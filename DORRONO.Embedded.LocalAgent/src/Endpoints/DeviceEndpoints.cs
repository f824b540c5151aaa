/*
 * Maps POST /api/devices/add-by-pair-code. It validates the pair code and runs the session
 * manager's add-by-pair-code call through MachineCommandQueue under the name
 * devices.add-by-pair-code. The outcome, or each recognised failure type, is turned into its own
 * HTTP status. Expected errors become 400, 422, 504 or 409 responses that carry the message.
 * Anything else is logged and answered with a 500 that has no detail.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class DeviceEndpoints
{
    public static IEndpointRouteBuilder MapDeviceEndpoints(this IEndpointRouteBuilder endpoints)
    {
        RouteGroupBuilder devices = endpoints.MapGroup("/api/devices");

        devices.MapPost("/add-by-pair-code", async (
            AddDeviceByPairCodeRequest request,
            IEmbeddedSessionManager manager,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            if (string.IsNullOrWhiteSpace(request.PairCode))
            {
                return Results.BadRequest(new { error = "Pair code is required." });
            }

            // Trimming first means a code such as " AB12 " is accepted as "AB12". A control
            // character left inside the code, such as a tab between characters, is rejected.
            string pairCode = request.PairCode.Trim();
            if (pairCode.Any(char.IsControl))
            {
                return Results.BadRequest(new { error = "Pair code is invalid." });
            }

            try
            {
                EmbeddedPairCodeConnectionResult result = await queue.EnqueueAsync(
                    "devices.add-by-pair-code",
                    token => manager.AddDeviceByPairCodeAsync(pairCode, token),
                    ct).ConfigureAwait(false);

                return Results.Ok(ConnectByPairCodeResponse.FromResult(result));
            }
            catch (ArgumentException ex)
            {
                return Results.BadRequest(new { error = ex.Message });
            }
            catch (EmbeddedDeviceIdentityResolutionException ex)
            {
                return Results.Json(
                    new { errorType = "DeviceIdentityResolutionFailed", error = ex.Message },
                    statusCode: StatusCodes.Status422UnprocessableEntity);
            }
            catch (EmbeddedSessionConnectionException ex) when (ex.InnerException is TimeoutException)
            {
                return Results.Problem(ex.InnerException.Message, statusCode: StatusCodes.Status504GatewayTimeout,
                    title: "Add-device pair-code connection timed out.");
            }
            catch (TimeoutException ex)
            {
                return Results.Problem(ex.Message, statusCode: StatusCodes.Status504GatewayTimeout,
                    title: "Add-device pair-code connection timed out.");
            }
            catch (EmbeddedSessionLifecycleException ex)
            {
                return Results.Conflict(new { error = ex.Message, state = ex.LifecycleState.ToString() });
            }
            catch (InvalidOperationException ex) when (IsAlreadyConnected(ex))
            {
                return Results.Conflict(new { error = ex.Message });
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Embedded SDK add-device pair-code connection failed.");
                return Results.Problem(statusCode: StatusCodes.Status500InternalServerError,
                    title: "Add-device pair-code connection failed.");
            }
        });

        return endpoints;
    }

    /// <summary>
    /// Already-connected errors are recognised only by a case-insensitive substring of the message.
    /// A change in that wording turns the 409 into a 500.
    /// </summary>
    private static bool IsAlreadyConnected(InvalidOperationException exception)
    {
        return exception.Message.Contains("already connected", StringComparison.OrdinalIgnoreCase);
    }
}
