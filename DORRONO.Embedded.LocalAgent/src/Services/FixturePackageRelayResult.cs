/*
 * Pairs a relay decision with the operation snapshot, which may be absent.
 */
namespace DORRONO.Embedded.LocalAgent.Services;

public sealed record FixturePackageRelayResult(
    FixturePackageRelayDecision Decision,
    FixtureSyncOperationSnapshot? Snapshot);
