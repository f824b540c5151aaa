/*
 * Result of one mock reconstruction: the point cloud payload and result JSON for a setup.
 */
namespace DORRONO.Embedded.Mocks.Runtime;

internal sealed record MockReconstructionArtifact(
    uint SetupIndex,
    uint ReconstructionId,
    int Generation,
    byte[] PointCloudPayload,
    string ResultJson,
    DateTimeOffset CompletedAtUtc);
