/*
 * Immutable request and response records for fixture queries and SKU sync. The admission response
 * is built from a service-layer admission: the operation's id, state and scope go through
 * FixtureSyncWire into strings, and the outcome becomes a deduplication flag.
 */
using DORRONO.Embedded.LocalAgent.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record FixtureDeviceAssetsResponse(
    string DeviceId,
    string LibraryRoot,
    IReadOnlyList<FixtureDeviceAssetResponse> Fixtures,
    DateTimeOffset QueriedAtUtc);

public sealed record FixtureDeviceAssetResponse(string Sku);

public sealed record FixtureSyncSkuRequest(string Sku);

public sealed record FixtureSyncAdmissionResponse(
    string OperationId,
    string State,
    string Scope,
    string Sku,
    bool Deduplicated)
{
    public static FixtureSyncAdmissionResponse FromAdmission(FixtureSyncAdmission admission)
    {
        // Throws when the admission has no operation, because every response field except the
        // deduplication flag is read from it.
        var operation = admission.Operation ?? throw new ArgumentException(
            "An admitted operation is required.",
            nameof(admission));

        // Deduplicated is true only for the Deduplicated outcome, and every other outcome maps to
        // false.
        return new(
            FixtureSyncWire.OperationId(operation.OperationId),
            FixtureSyncWire.State(operation.State),
            FixtureSyncWire.Scope(operation.Scope),
            operation.Sku,
            admission.Outcome == FixtureSyncAdmissionOutcome.Deduplicated);
    }
}

public sealed record FixtureSyncOperationListResponse(
    IReadOnlyList<FixtureSyncOperationResponse> Operations);
