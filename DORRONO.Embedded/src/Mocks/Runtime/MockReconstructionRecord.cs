namespace DORRONO.Embedded.Mocks.Runtime;

/// <summary>
/// Internal state record tracking the lifecycle of a reconstruction in the mock runtime.
/// Maintains the mapping between a stable reconstruction identity and its current in-memory state.
/// </summary>
internal sealed record MockReconstructionRecord(
    uint SetupIndex,
    uint ReconstructionId,
    int Generation,
    string CommandId,
    MockReconstructionState State,
    DateTimeOffset StartedAtUtc,
    DateTimeOffset? CompletedAtUtc,
    MockReconstructionArtifact? Artifact,
    string Error);
