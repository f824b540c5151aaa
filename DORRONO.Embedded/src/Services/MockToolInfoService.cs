/*
 * Serves a tool library read from a JSON file under the application's base directory, and discards
 * writes. The constructor reads the file eagerly, so a missing file makes construction throw. Only
 * index 0 returns that text; any other index gets a Missing result. SetToolInfoAsync only logs a
 * warning.
 */
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

public sealed class MockToolInfoService : IToolInfoService
{
    private readonly string _toolLibraryJson;
    private readonly ILogger<MockToolInfoService> _logger;

    public MockToolInfoService(ILogger<MockToolInfoService> logger)
    {
        _logger = logger;
        _toolLibraryJson = File.ReadAllText(
            Path.Combine(AppContext.BaseDirectory, "Mocks", "tool-library.mock.json"));
    }

    public Task<ToolInfoFetchResult> GetToolInfoAsync(
        int index,
        CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        // Index 0 is the only one with content; the same cached string is returned every time.
        if (index == 0)
        {
            return Task.FromResult(ToolInfoFetchResult.Success(_toolLibraryJson));
        }

        return Task.FromResult(ToolInfoFetchResult.Missing());
    }

    public Task SetToolInfoAsync(
        int index,
        string infoJson,
        CancellationToken cancellationToken = default)
    {
        // Nothing is stored, so a later GetToolInfoAsync still returns the original file text.
        cancellationToken.ThrowIfCancellationRequested();
        _logger.LogWarning(
            "Mock tool-info service dropped SetToolInfoAsync for index {Index}; payload not persisted.",
            index);
        return Task.CompletedTask;
    }
}
