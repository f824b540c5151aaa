/*
 * Reads tool information by index and writes it back as a JSON string.
 */
namespace DORRONO.Embedded.Services;

public interface IToolInfoService
{
    Task<ToolInfoFetchResult> GetToolInfoAsync(int index, CancellationToken cancellationToken = default);

    Task SetToolInfoAsync(int index, string infoJson, CancellationToken cancellationToken = default);
}
