using Dorrono;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Starts the SDK's own file log once per path and packages the SDK logs for diagnostics. Neither
/// call throws: a logging failure must not stop a session, and a packaging failure is reported in
/// the result.
/// </summary>
public sealed class DorronoSdkLogService : IDorronoSdkLogService
{
    private readonly ILogger<DorronoSdkLogService> _logger;
    private readonly object _gate = new();
    private string? _initializedPath;

    public DorronoSdkLogService(ILogger<DorronoSdkLogService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// With no path there is no file to log to, so the SDK keeps its own default; the same path
    /// twice initializes once.
    /// </summary>
    public void EnsureInitialized(string? logFilePath)
    {
        if (string.IsNullOrWhiteSpace(logFilePath))
        {
            return;
        }

        var fullPath = Path.GetFullPath(logFilePath);
        lock (_gate)
        {
            if (string.Equals(_initializedPath, fullPath, StringComparison.Ordinal))
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
                DorronoSdk.InitializeLog(fullPath);
                _initializedPath = fullPath;
                _logger.LogInformation("Embedded SDK file log initialized at {LogFilePath}.", fullPath);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Embedded SDK file log could not be initialized at {LogFilePath}.", fullPath);
            }
        }
    }

    /// <summary>
    /// The SDK answers with the path of the archive it wrote; a blank answer is reported with a
    /// reason instead of a path.
    /// </summary>
    public SdkLogPackageResult TryPackageLogs()
    {
        try
        {
            var archivePath = DorronoSdk.PackageLogs().Trim();
            return string.IsNullOrWhiteSpace(archivePath)
                ? new SdkLogPackageResult(null, "packageLogsReturnedEmptyPath")
                : new SdkLogPackageResult(archivePath, null);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Embedded SDK log packaging failed.");
            return new SdkLogPackageResult(null, "packageLogsFailed");
        }
    }
}
