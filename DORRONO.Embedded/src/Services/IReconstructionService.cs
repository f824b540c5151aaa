/*
 * Starts reconstruction from a JSON payload with an optional command id and timeout, then fetches
 * the result for a setup index.
 */
namespace DORRONO.Embedded.Services;

public interface IReconstructionService
{
    Task<SchedulerCommandResult> StartAsync(
        string payloadJson,
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<ReconstructionFetchResult> GetReconstructionResultAsync(
        uint setupIndex,
        CancellationToken cancellationToken = default);
}
