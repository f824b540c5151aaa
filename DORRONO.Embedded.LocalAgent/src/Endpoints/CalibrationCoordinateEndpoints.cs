/*
 * Maps two calibration-coordinate routes that both run their work through MachineCommandQueue via
 * DataEndpointResults.ExecuteQueuedAsync. POST start begins measuring for a setup index and part
 * height. GET result fetches the reconstruction result for a setup index. The start response
 * returns the point-cloud event path plus the reconstruction and result URLs for the same setup
 * index, so a client can follow the run without building those paths itself.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class CalibrationCoordinateEndpoints
{
    private const string PointCloudEventPath = "/api/events/point-cloud";

    public static IEndpointRouteBuilder MapCalibrationCoordinateEndpoints(this IEndpointRouteBuilder endpoints)
    {
        RouteGroupBuilder calibrationCoordinate = endpoints.MapGroup("/api/calibration-coordinate");

        calibrationCoordinate.MapPost("/start", async (
            CalibrationCoordinateStartRequest request,
            IMeasuringService measuringService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // A missing PartHeight passes this check and becomes 0 on the next line. Only a value
            // below zero is rejected, so 0 itself is allowed.
            if (request.PartHeight is < 0)
            {
                return Results.BadRequest(new { error = "Part height must be greater than or equal to zero." });
            }

            double partHeight = request.PartHeight.GetValueOrDefault();
            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "calibration-coordinate.start",
                token => measuringService.StartAsync(request.SetupIndex, partHeight, token),
                () => TypedResults.Ok(new CalibrationCoordinateStartResponse(
                    "ok",
                    request.SetupIndex,
                    partHeight,
                    PointCloudEventPath,
                    $"/api/reconstruction/{request.SetupIndex}",
                    $"/api/calibration-coordinate/result/{request.SetupIndex}",
                    DateTimeOffset.UtcNow)),
                ct).ConfigureAwait(false);
        });

        calibrationCoordinate.MapGet("/result/{setupIndex:int}", async (
            uint setupIndex,
            IReconstructionService reconstructionService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "calibration-coordinate.result",
                token => reconstructionService.GetReconstructionResultAsync(setupIndex, token),
                fetchResult =>
                    TypedResults.Ok(CalibrationCoordinateResultResponse.FromResult(setupIndex, fetchResult)),
                ct).ConfigureAwait(false);
        });

        return endpoints;
    }
}
