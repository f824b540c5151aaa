/*
 * Defines the response records for a fixture sync operation: its identifiers, state, timestamps
 * and optional error. FromSnapshot builds one from a service snapshot, passing the operation id,
 * trigger, scope, state and phase through FixtureSyncWire and copying the other fields unchanged.
 */
using DORRONO.Embedded.LocalAgent.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record FixtureSyncOperationResponse(
    string OperationId,
    string? Trigger,
    string? Scope,
    string? Sku,
    string State,
    string Phase,
    string? CatalogDigest,
    DateTimeOffset? PackageDeadlineAtUtc,
    DateTimeOffset RequestedAtUtc,
    DateTimeOffset? StartedAtUtc,
    DateTimeOffset? CompletedAtUtc,
    FixtureSyncOperationErrorResponse? Error)
{
    public static FixtureSyncOperationResponse FromSnapshot(
        FixtureSyncOperationSnapshot snapshot)
    {
        // When the snapshot has no error, Error is null. Otherwise its stage, code and message are
        // copied into a new error record, so the response does not hold the snapshot's own error
        // object.
        return new(
            FixtureSyncWire.OperationId(snapshot.OperationId),
            FixtureSyncWire.Trigger(snapshot.Trigger),
            FixtureSyncWire.Scope(snapshot.Scope),
            snapshot.Sku,
            FixtureSyncWire.State(snapshot.State),
            FixtureSyncWire.Phase(snapshot.Phase),
            snapshot.CatalogDigest,
            snapshot.PackageDeadlineAtUtc,
            snapshot.RequestedAtUtc,
            snapshot.StartedAtUtc,
            snapshot.CompletedAtUtc,
            snapshot.Error is null
                ? null
                : new FixtureSyncOperationErrorResponse(
                    snapshot.Error.Stage,
                    snapshot.Error.Code,
                    snapshot.Error.Message));
    }
}

public sealed record FixtureSyncOperationErrorResponse(
    string Stage,
    string Code,
    string Message);

public sealed record FixtureLibraryErrorResponse(
    string Code,
    string Message);
