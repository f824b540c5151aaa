/*
 * Exposes /api/reconstruction routes: a status read taken from the telemetry snapshot, a start
 * command and a fetch of results by setup index. Start and fetch both go through
 * DataEndpointResults.ExecuteQueuedAsync on the MachineCommandQueue. The first delegate performs
 * the service call, and the second builds the HTTP result. Start sends either a caller-supplied
 * JSON payload or one assembled from the request's fields with defaults. Fetch returns a mapped
 * record with base64-encoded point clouds, or the service's raw JSON when the service also
 * implements IRawReconstructionResultProvider.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.Extensions.Logging;
using System.Text.Json;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class ReconstructionEndpoints
{
    public static IEndpointRouteBuilder MapReconstructionEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/reconstruction");

        group.MapGet("/status", (IDeviceTelemetrySnapshotSource telemetry) =>
                Results.Ok(telemetry.CurrentReconstructionStatus))
            .Produces<ReconstructionStatusSnapshot>(StatusCodes.Status200OK);

        group.MapPost("/start", async (
            ReconstructionStartRequest request,
            IReconstructionService reconstructionService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // Declared outside both lambdas so the work delegate can assign it and the response
            // factory can read it afterwards. It stays null until StartAsync returns.
            SchedulerCommandResult? commandResult = null;
            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "reconstruction.start",
                async token =>
                {
                    // The payload is built inside the queued delegate, so serialization happens
                    // only when the queued work actually runs.
                    var payloadJson = BuildReconstructionPayloadJson(request);
                    commandResult = await reconstructionService.StartAsync(
                        payloadJson,
                        request.CommandId,
                        request.TimeoutMs,
                        token).ConfigureAwait(false);
                },
                () => Results.Ok(SchedulerCommandResponse.FromResult(commandResult)),
                ct).ConfigureAwait(false);
        });

        group.MapGet("/{setupIndex:int}", async (
            uint setupIndex,
            IReconstructionService reconstructionService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "reconstruction.get",
                token => reconstructionService.GetReconstructionResultAsync(setupIndex, token),
                result =>
                {
                    // If the service can expose raw JSON, the typed result passed to this factory
                    // is not used. RawResultJson is written out unchanged with an application/json
                    // content type.
                    if (reconstructionService is not IRawReconstructionResultProvider rawProvider)
                    {
                        return Results.Ok(ReconstructionResponse.FromResult(setupIndex, result));
                    }

                    return Results.Content(rawProvider.RawResultJson, "application/json");
                },
                ct).ConfigureAwait(false));

        return endpoints;
    }

    private static string BuildReconstructionPayloadJson(ReconstructionStartRequest request)
    {
        // A payload supplied in the request takes precedence, and all the separate request fields
        // are then ignored.
        if (TaskEndpoints.TryGetPayloadJson(request.Payload, out var payloadJson))
        {
            return payloadJson!;
        }

        // Missing fields get defaults: a blank or whitespace source becomes "dorrono" (otherwise
        // it is trimmed), setup ids and counts become 1, part height and calibration strategy
        // become 0, and list fields become empty arrays.
        return JsonSerializer.Serialize(new Dictionary<string, object?>
        {
            ["source"] = string.IsNullOrWhiteSpace(request.Source) ? "dorrono" : request.Source!.Trim(),
            ["partheight"] = request.PartHeight ?? 0,
            ["setup_id"] = request.SetupId ?? 1,
            ["setup_reconstruction_nums"] = request.SetupReconstructionNums ?? 1,
            ["setup_reconstruction_id"] = request.SetupReconstructionId ?? 1,
            ["stocks"] = GetJsonValueOrDefaultArray(request.Stocks),
            ["fixtures"] = GetJsonValueOrDefaultArray(request.Fixtures),
            ["calib_strategy"] = request.CalibStrategy ?? 0,
            ["geom_size"] = GetJsonValueOrDefaultArray(request.GeomSize)
        });
    }

    /// <summary>
    /// Turns an optional JsonElement into a value the serializer can write back. A missing,
    /// Undefined or Null element becomes an empty array. Anything else is reparsed from its raw
    /// text into an object, so it serializes unchanged. For example, [10, 20, 5] stays [10, 20, 5],
    /// and a bare 7 stays 7 rather than becoming an array.
    /// </summary>
    private static object GetJsonValueOrDefaultArray(System.Text.Json.JsonElement? value)
    {
        if (!value.HasValue || value.Value.ValueKind is System.Text.Json.JsonValueKind.Undefined or System.Text.Json.JsonValueKind.Null)
        {
            return Array.Empty<object>();
        }

        return JsonSerializer.Deserialize<object>(value.Value.GetRawText()) ?? Array.Empty<object>();
    }
}

/// <summary>
/// The HTTP shape of a reconstruction fetch. FromResult copies the status fields and summary as
/// they are and converts each stock through ReconstructionStockResponse.FromStock.
/// </summary>
public sealed record ReconstructionResponse(
    uint SetupIndex,
    bool Success,
    bool ResponseSuccess,
    string? Message,
    int Ret,
    ReconstructionFetchSummary Summary,
    IReadOnlyList<ReconstructionStockResponse> Stocks)
{
    public static ReconstructionResponse FromResult(uint setupIndex, ReconstructionFetchResult result)
        => new(
            setupIndex,
            result.Success,
            result.ResponseSuccess,
            result.Message,
            result.Ret,
            result.Summary,
            result.Stocks.Select(ReconstructionStockResponse.FromStock).ToArray());
}

public sealed record ReconstructionStockResponse(
    int StockId,
    string PointCloudPayload,
    int PointCount,
    IReadOnlyList<double> GeomSize,
    ReconstructionFetchTransform Transform)
{
    /// <summary>
    /// The point cloud bytes are Base64-encoded so that binary data can travel in a JSON string.
    /// For example, the bytes 01 02 03 become "AQID".
    /// </summary>
    public static ReconstructionStockResponse FromStock(ReconstructionFetchStock stock)
        => new(
            stock.StockId,
            Convert.ToBase64String(stock.PointCloudPayload),
            stock.PointCount,
            stock.GeomSize,
            stock.Transform);
}
