/*
 * Maps the HTTP routes under /api/tool-info that list every tool info entry, fetch one by index
 * and replace one by index. Each handler passes its service call to
 * DataEndpointResults.ExecuteQueuedAsync along with the shared MachineCommandQueue, a logger and
 * an operation name ("tool-info.list", "tool-info.get", "tool-info.set"). The two reads also pass
 * a mapper that turns the service result into an HTTP result. The write uses the overload that
 * takes no mapper.
 */
using System.ComponentModel.DataAnnotations;
using DORRONO.Embedded.Services;
using DORRONO.Embedded.LocalAgent.Services;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class ToolInfoEndpoints
{
    public static IEndpointRouteBuilder MapToolInfoEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/tool-info");

        group.MapGet("/", async (
            IToolInfoQueryService queryService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "tool-info.list",
                token => queryService.GetToolInfoAsync(cancellationToken: token),
                MapToolInfoListResult,
                ct).ConfigureAwait(false);
        });

        // The int route constraint means a segment like "abc" does not match this route, so the
        // handler runs only with a parsed index.
        group.MapGet("/{index:int}", async (
            int index,
            IToolInfoService toolInfoService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "tool-info.get",
                token => toolInfoService.GetToolInfoAsync(index, token),
                result => MapToolInfoFetchResult(index, result),
                ct).ConfigureAwait(false);
        });

        group.MapPut("/{index:int}", async (
            int index,
            ToolInfoUpdateRequest request,
            IToolInfoService toolInfoService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // Whitespace-only or empty JSON is rejected with 400 here, before any work is queued
            // against the machine.
            if (string.IsNullOrWhiteSpace(request.InfoJson))
            {
                return Results.BadRequest(new { Error = "Tool info JSON is required." });
            }

            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "tool-info.set",
                token => toolInfoService.SetToolInfoAsync(index, request.InfoJson, token),
                ct).ConfigureAwait(false);
        });

        return endpoints;
    }

    /// <summary>
    /// The checks run in order: a business error gives 422 even if the entry is also marked
    /// missing, then a missing entry gives 404. Otherwise the result is 200 carrying the requested
    /// index and the JSON.
    /// </summary>
    private static IResult MapToolInfoFetchResult(
        int index,
        ToolInfoFetchResult result)
    {
        if (result.HasBusinessError)
        {
            return Results.UnprocessableEntity(new { Error = result.BusinessErrorMessage });
        }

        if (result.IsMissing)
        {
            return Results.NotFound(new { Error = "Tool info was not found." });
        }

        return Results.Ok(new { Index = index, result.InfoJson });
    }

    /// <summary>
    /// Only the BusinessError status becomes 422. Any other status returns 200 with every tool, and
    /// empty slots stay in the list with IsEmptySlot set rather than being filtered out.
    /// </summary>
    private static IResult MapToolInfoListResult(
        ToolInfoQueryResult result)
    {
        if (result.Status == ToolInfoQueryStatus.BusinessError)
        {
            return Results.UnprocessableEntity(new { Error = result.BusinessErrorMessage });
        }

        return Results.Ok(new { Tools = result.Tools.Select(t => new
        {
            t.Index,
            t.InfoJson,
            t.IsEmptySlot
        }) });
    }
}

public sealed record ToolInfoUpdateRequest([Required(AllowEmptyStrings = false)] string InfoJson);
