using Dorrono;
using DORRONO.Embedded.Services;
using DorronoEmbedded.Tests.Native;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// The SDK log service of the container against the native SDK stand-in: it starts the SDK's file
/// log and packages it for diagnostics. It shares the stand-in's one log with the native tests, so
/// it runs in their collection.
/// </summary>
[Collection("NativeSdkStandInTests")]
public sealed class SdkLogTests
{
    [Fact]
    public async Task EnsureInitialized_ThenPackageLogs_ArchiveHoldsTheLoggedLine()
    {
        await using var container = MockDeviceContainer.Create();
        var logService = container.Get<IDorronoSdkLogService>();
        var folder = Directory.CreateTempSubdirectory("dorrono-embedded-sdk-log-");
        var logPath = Path.Combine(folder.FullName, "sdk.log");
        var line = $"embedded sdk log line {Guid.NewGuid():N}";
        try
        {
            logService.EnsureInitialized(logPath);
            DorronoSdk.WriteLog(dorrono_log_level_t.DORRONO_LOG_LEVEL_INFO, line);

            var package = logService.TryPackageLogs();

            Assert.Null(package.SkippedReason);
            Assert.True(NativeSdkStandIn.LogPackageHolds(File.OpenRead(package.ArchivePath!), line));
            Assert.Contains(line, File.ReadAllText(logPath));
        }
        finally
        {
            DorronoSdk.ShutdownLog();
            folder.Delete(recursive: true);
        }
    }
}
