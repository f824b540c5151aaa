/*
 * Queries tool information beginning at a start index, zero by default.
 */
namespace DORRONO.Embedded.Services;

public interface IToolInfoQueryService
{
    Task<ToolInfoQueryResult> GetToolInfoAsync(
        int startIndex = 0,
        CancellationToken cancellationToken = default);
}
