/*
 * Maps the fixture routes and turns their outcomes into HTTP results. Device asset reads go
 * through the machine command queue, sync requests are admitted by FixtureSyncCoordinator,
 * operation lookups read FixtureSyncStateStore, and package uploads stream into
 * FixturePackageInbox. Device reads and sync requests first resolve the connected session into a
 * binding and answer 409 DEVICE_NOT_CONNECTED without one. Every error shares one JSON body of
 * code and message. InboxError and the upload handler map inbox and validation failures to status
 * codes.
 */
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

/// <summary>
/// Fixture library routes under /api/fixtures: the device's installed fixtures, a sync of one SKU,
/// the sync operations, and the package upload that an operation waits for. State changes are also
/// streamed on /api/events/fixture-library-sync.
/// </summary>
public static class FixtureEndpoints
{
    /// <summary>
    /// Headers of a package upload: the scope, the package digest and the catalog digest.
    /// </summary>
    private const string PackageScopeHeader = "X-DORRONO-Package-Scope";
    private const string PackageDigestHeader = "X-DORRONO-Package-Digest";
    private const string CatalogDigestHeader = "X-DORRONO-Catalog-Digest";
    /// <summary>
    /// Both the largest allowed and the default page size of the operation list.
    /// </summary>
    private const int MaxOperationListLimit = 100;

    /// <summary>
    /// Returns the builder it was given so calls can be chained. The guid constraint means a
    /// malformed operation id misses the route instead of reaching a handler.
    /// </summary>
    public static IEndpointRouteBuilder MapFixtureEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/fixtures");

        group.MapGet("/device-assets", GetDeviceAssetsAsync);
        group.MapPost("/sync", SyncSku);
        group.MapGet("/operations", ListOperations);
        group.MapGet("/operations/{operationId:guid}", GetOperation);
        group.MapPost("/operations/{operationId:guid}/package", ReceivePackageAsync);

        return endpoints;
    }

    /// <summary>
    /// Lists through the command queue like the other device reads; an optional repeated "sku"
    /// query narrows the list.
    /// </summary>
    private static async Task<IResult> GetDeviceAssetsAsync(
        string[]? sku,
        IFixtureDeviceService deviceService,
        IEmbeddedSessionLeaseSource leaseSource,
        TimeProvider timeProvider,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        // The binding is read before queuing, so the listing uses the session that was connected
        // when the request arrived.
        if (CurrentBinding(leaseSource) is not { } binding)
        {
            return NotConnected();
        }

        // A missing sku query becomes an empty filter, and a null LibraryRoot becomes an empty
        // string. Only fixtures whose IsValid.Sku flag is set appear, each reduced to its SKU.
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                "fixtures.device-assets",
                token => deviceService.ListAssetsAsync(binding.Session, sku ?? [], token),
                result => Results.Ok(new FixtureDeviceAssetsResponse(
                    binding.DeviceId,
                    result.LibraryRoot ?? string.Empty,
                    result.Fixtures
                        .Where(fixture => fixture.IsValid.Sku)
                        .Select(fixture => new FixtureDeviceAssetResponse(fixture.Sku))
                        .ToArray(),
                    timeProvider.GetUtcNow())),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 202 with the operation to follow; a SKU that already has an active operation answers with
    /// that one, marked deduplicated.
    /// </summary>
    private static IResult SyncSku(
        FixtureSyncSkuRequest? request,
        FixtureSyncCoordinator coordinator,
        IEmbeddedSessionLeaseSource leaseSource,
        IOptions<FixtureLibraryOptions> options)
    {
        // The enabled setting is checked first, so a disabled library answers 503 even for a
        // malformed SKU or a missing device.
        if (!options.Value.Enabled)
        {
            return Error(StatusCodes.Status503ServiceUnavailable, "FIXTURE_LIBRARY_DISABLED", "Fixture synchronization is disabled.");
        }

        // A SKU that fails normalisation answers 400 before the device connection is checked.
        if (!FixtureSku.TryNormalize(request?.Sku, out var sku))
        {
            return Error(StatusCodes.Status400BadRequest, "INVALID_SKU", "Fixture SKU is invalid.");
        }

        if (CurrentBinding(leaseSource) is not { } binding)
        {
            return NotConnected();
        }

        var admission = coordinator.AdmitManual(sku, binding);
        // Only a QueueFull outcome is refused, with 429; every other admission becomes a 202.
        if (admission.Outcome == FixtureSyncAdmissionOutcome.QueueFull)
        {
            return Error(StatusCodes.Status429TooManyRequests, "QUEUE_FULL", "Fixture synchronization queue is full.");
        }

        var response = FixtureSyncAdmissionResponse.FromAdmission(admission);
        // The Location points at the operation's own route, which GetOperation serves.
        return Results.Accepted($"/api/fixtures/operations/{response.OperationId}", response);
    }

    private static IResult ListOperations(int? limit, FixtureSyncStateStore store)
    {
        // An omitted limit means 100. A limit of 0 or 101, for example, answers 400 rather than
        // being clamped.
        var take = limit ?? MaxOperationListLimit;
        if (take is < 1 or > MaxOperationListLimit)
        {
            return Error(StatusCodes.Status400BadRequest, "INVALID_LIMIT", $"limit must be between 1 and {MaxOperationListLimit}.");
        }

        return Results.Ok(new FixtureSyncOperationListResponse(
            store.List(take).Select(FixtureSyncOperationResponse.FromSnapshot).ToArray()));
    }

    private static IResult GetOperation(Guid operationId, FixtureSyncStateStore store)
    {
        return store.Get(operationId) is { } snapshot
            ? Results.Ok(FixtureSyncOperationResponse.FromSnapshot(snapshot))
            : OperationNotFound();
    }

    /// <summary>
    /// The body is the raw package; its scope ("full" or "sku") and lowercase hex SHA-256 digests
    /// come in headers. The answer is the operation once the package was relayed and the device
    /// notified.
    /// </summary>
    private static async Task<IResult> ReceivePackageAsync(
        Guid operationId,
        HttpContext context,
        FixturePackageInbox inbox,
        IEmbeddedSessionLeaseSource leaseSource,
        CancellationToken ct)
    {
        var request = context.Request;
        // The scope is checked before the body is touched; a missing or unknown scope header falls
        // to InboxError's default branch and answers 400.
        if (!FixtureSyncWire.TryParsePackageScope(request.Headers[PackageScopeHeader].ToString(), out var scope))
        {
            return InboxError(FixturePackageInboxErrorCode.InvalidPackageMetadata, "Fixture package metadata is invalid.");
        }

        // The inbox enforces the scope's size limit while streaming and answers PACKAGE_TOO_LARGE;
        // the server-wide body limit follows the task package cap, so it is lifted here.
        if (context.Features.Get<IHttpMaxRequestBodySizeFeature>() is { IsReadOnly: false } bodySize)
        {
            bodySize.MaxRequestBodySize = null;
        }

        // ContentLength is null when the request has no such header, and a missing digest header
        // becomes an empty string, which the inbox is left to judge.
        var metadata = new FixturePackageUploadMetadata(
            request.ContentLength,
            request.Headers[PackageDigestHeader].ToString(),
            request.Headers[CatalogDigestHeader].ToString(),
            scope);
        try
        {
            // The inbox gets both the binding at arrival and a delegate that reads it afresh, so
            // it can look at the session again later; a change comes back as DeviceSessionChanged.
            var result = await inbox
                .ReceiveAsync(
                    operationId,
                    request.Body,
                    metadata,
                    CurrentBinding(leaseSource),
                    () => CurrentBinding(leaseSource),
                    ct)
                .ConfigureAwait(false);
            if (result.Decision == FixturePackageRelayDecision.DeviceSessionChanged)
            {
                return Error(
                    StatusCodes.Status409Conflict,
                    "DEVICE_SESSION_CHANGED",
                    "The device session changed; the operation cannot take the package.");
            }

            // A result without a snapshot is answered as not found, like an unknown id.
            return result.Snapshot is { } snapshot
                ? Results.Ok(FixtureSyncOperationResponse.FromSnapshot(snapshot))
                : OperationNotFound();
        }
        catch (FixturePackageInboxException exception)
        {
            return InboxError(exception.Code, exception.Message);
        }
        catch (FixturePackageValidationException exception)
        {
            // Validation failures map to 413 only for PackageTooLarge and to 422 otherwise,
            // sending the wire form of the code.
            return Error(
                exception.Code == FixturePackageValidationErrorCode.PackageTooLarge
                    ? StatusCodes.Status413PayloadTooLarge
                    : StatusCodes.Status422UnprocessableEntity,
                FixtureSyncWire.ErrorCode(exception.Code),
                exception.Message);
        }
        catch (KeyNotFoundException)
        {
            // A KeyNotFoundException from the inbox also answers 404.
            return OperationNotFound();
        }
    }

    /// <summary>
    /// The binding the fixture services use: the connected session and its device id, or null.
    /// </summary>
    private static FixtureSyncExecutionBinding? CurrentBinding(IEmbeddedSessionLeaseSource leaseSource) =>
        leaseSource.TryGetConnectedSession(out var session, out var snapshot)
        && !string.IsNullOrWhiteSpace(snapshot.DeviceId)
            ? new FixtureSyncExecutionBinding(session, snapshot.DeviceId)
            : null;

    /// <summary>
    /// Timeout maps to 408, too large to 413, digest mismatch or invalid content to 422, and
    /// unavailable to 503. Any other code, such as InvalidPackageMetadata, answers 400.
    /// </summary>
    private static IResult InboxError(FixturePackageInboxErrorCode code, string message)
    {
        var statusCode = code switch
        {
            FixturePackageInboxErrorCode.PackageRelayTimeout => StatusCodes.Status408RequestTimeout,
            FixturePackageInboxErrorCode.PackageTooLarge => StatusCodes.Status413PayloadTooLarge,
            FixturePackageInboxErrorCode.PackageDigestMismatch
                or FixturePackageInboxErrorCode.InvalidPackageContent => StatusCodes.Status422UnprocessableEntity,
            FixturePackageInboxErrorCode.PackageInboxUnavailable => StatusCodes.Status503ServiceUnavailable,
            _ => StatusCodes.Status400BadRequest,
        };
        return Error(statusCode, FixtureSyncWire.ErrorCode(code), message);
    }

    private static IResult NotConnected() =>
        Error(StatusCodes.Status409Conflict, "DEVICE_NOT_CONNECTED", "Machine is not connected.");

    private static IResult OperationNotFound() =>
        Error(StatusCodes.Status404NotFound, "OPERATION_NOT_FOUND", "Fixture sync operation was not found.");

    /// <summary>
    /// Every error uses this body of code and message, so a client can tell two 409s or two 404s
    /// apart by code.
    /// </summary>
    private static IResult Error(int statusCode, string code, string message) =>
        Results.Json(new FixtureLibraryErrorResponse(code, message), statusCode: statusCode);
}
