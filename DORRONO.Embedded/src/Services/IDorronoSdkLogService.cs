/*
 * Initializes SDK logging, optionally to a file, and tries to package the logs.
 */
namespace DORRONO.Embedded.Services;

public interface IDorronoSdkLogService
{
    void EnsureInitialized(string? logFilePath);
    SdkLogPackageResult TryPackageLogs();
}
