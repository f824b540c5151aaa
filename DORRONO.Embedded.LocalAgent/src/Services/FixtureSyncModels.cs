/*
 * Immutable records that describe fixture sync operations: point-in-time snapshots with state,
 * phase, timing and an optional error, the outcome of admitting a request, and the session, device
 * and SKU that a notification is owed to.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed record FixtureSyncError(
    string Stage,
    string Code,
    string Message);

public sealed record FixtureSyncOperationSnapshot(
    Guid OperationId,
    FixtureSyncTrigger Trigger,
    FixtureSyncScope Scope,
    string Sku,
    FixtureSyncState State,
    FixtureSyncPhase Phase,
    FixtureSyncPriority Priority,
    string? CatalogDigest,
    DateTimeOffset RequestedAtUtc,
    DateTimeOffset? StartedAtUtc,
    DateTimeOffset? CompletedAtUtc,
    FixtureSyncError? Error,
    long Version,
    DateTimeOffset? PackageDeadlineAtUtc = null);

public sealed record FixtureSyncAdmission(
    FixtureSyncAdmissionOutcome Outcome,
    FixtureSyncOperationSnapshot? Operation)
{
    /// <summary>
    /// Null whenever the admission outcome comes without an operation snapshot.
    /// </summary>
    public Guid? OperationId => Operation?.OperationId;
}

public sealed record FixtureSyncNotificationObligation(
    IDorronoSdkSession Session,
    string DeviceId,
    string Sku);
