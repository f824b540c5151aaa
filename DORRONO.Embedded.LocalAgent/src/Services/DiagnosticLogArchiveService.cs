/*
 * Builds a zip file of the local agent's diagnostic logs for a range of local calendar days, plus
 * an optional SDK log package and a JSON manifest. CreateArchiveAsync admits one export at a time
 * and applies a timeout. The core routine then packages the SDK logs, lists and filters candidate
 * files from the log directory, and pre-plans them against per-file and total byte limits. It
 * snapshots each planned file into a temporary file before compressing it, and writes the manifest
 * last. The finished zip stays in the temp directory, and the returned lease keeps the export gate
 * held until the lease releases it.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text.Json;
using System.Text.RegularExpressions;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Hosting;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class DiagnosticLogArchiveService
{
    /// <summary>
    /// Reason codes written into the manifest's skipped-file entries; consumers of manifest.json
    /// see these exact strings.
    /// </summary>
    private const string FileSizeLimitExceededReason = "fileSizeLimitExceeded";
    private const string FileUnavailableReason = "fileUnavailable";
    private const string FileReadFailedReason = "fileReadFailed";
    private const string TotalSizeLimitExceededReason = "totalSizeLimitExceeded";
    private const string ArchiveFileMissingReason = "archiveFileMissing";
    /// <summary>
    /// Fixed entry path for the SDK package inside the zip, so it lands in an "sdk" folder apart
    /// from the agent logs at the root.
    /// </summary>
    private const string SdkLogArchiveEntryName = "sdk/dorrono-sdk-logs.tar";
    private const int CopyBufferSize = 81920;
    /// <summary>
    /// Optional hooks: one runs before each planned log file is opened, the other once before the
    /// directory is listed. When null, the steps are skipped.
    /// </summary>
    private readonly Func<string, CancellationToken, ValueTask>? _beforeArchiveFileOpen;
    private readonly Func<CancellationToken, ValueTask>? _beforeArchiveWrite;
    private readonly string _logDirectory;
    private readonly DiagnosticsOptions _options;
    private readonly IDorronoSdkLogService _sdkLogService;
    private readonly TimeProvider _timeProvider;

    /// <summary>
    /// DI entry point: resolves the log directory from the host environment and unwraps the options
    /// snapshot once, at construction.
    /// </summary>
    public DiagnosticLogArchiveService(
        IHostEnvironment environment,
        IOptions<DiagnosticsOptions> options,
        TimeProvider timeProvider,
        IDorronoSdkLogService? sdkLogService = null)
        : this(LocalAgentHost.GetLogDirectory(environment), options.Value, timeProvider, sdkLogService: sdkLogService)
    {
    }

    /// <summary>
    /// Uses default DiagnosticsOptions, so the archive limits and timeout come from that type's
    /// defaults.
    /// </summary>
    internal DiagnosticLogArchiveService(string logDirectory, TimeProvider? timeProvider = null)
        : this(logDirectory, new DiagnosticsOptions(), timeProvider)
    {
    }

    /// <summary>
    /// One permit: at most one archive can exist between creation and lease release.
    /// </summary>
    private readonly SemaphoreSlim _exportGate = new(1, 1);

    internal DiagnosticLogArchiveService(
        string logDirectory,
        DiagnosticsOptions options,
        TimeProvider? timeProvider = null,
        Func<CancellationToken, ValueTask>? beforeArchiveWrite = null,
        Func<string, CancellationToken, ValueTask>? beforeArchiveFileOpen = null,
        IDorronoSdkLogService? sdkLogService = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(logDirectory);

        // Normalized to an absolute path once, so later directory listings do not depend on the
        // current directory.
        _logDirectory = Path.GetFullPath(logDirectory);
        _options = options;
        // Without an injected SDK service, a real one with a no-op logger is created, so SDK
        // packaging is still attempted.
        _sdkLogService = sdkLogService ?? new DorronoSdkLogService(NullLogger<DorronoSdkLogService>.Instance);
        _timeProvider = timeProvider ?? TimeProvider.System;
        _beforeArchiveWrite = beforeArchiveWrite;
        _beforeArchiveFileOpen = beforeArchiveFileOpen;
    }

    public async Task<DiagnosticLogArchiveLease> CreateTodayArchiveAsync(CancellationToken cancellationToken)
    {
        // "Today" is the local date reported by the time provider, and the same day is used as
        // both ends of the range.
        var today = DateOnly.FromDateTime(_timeProvider.GetLocalNow().Date);
        return await CreateArchiveAsync(today, today, cancellationToken).ConfigureAwait(false);
    }

    public async Task<DiagnosticLogArchiveLease> CreateArchiveAsync(
        DateOnly startDate,
        DateOnly endDate,
        CancellationToken cancellationToken)
    {
        // A zero timeout makes the wait non-blocking: a second concurrent request fails at once
        // with the busy exception instead of queuing. The caller's token can still cancel the
        // attempt.
        if (!await _exportGate.WaitAsync(0, cancellationToken).ConfigureAwait(false))
        {
            throw new DiagnosticLogArchiveBusyException();
        }

        // Tracks who owns the gate permit. It stays true on every failure path, so the finally
        // block releases it; it becomes false only once a lease has taken ownership.
        var releaseGate = true;
        // The timeout clock starts before SDK packaging, listing and compression, and covers all
        // of them. Only the steps that check the linked token can actually be interrupted by it.
        using var compressionTimeout = new CancellationTokenSource(
            TimeSpan.FromSeconds(_options.EffectiveLogArchiveCompressionTimeoutSeconds));
        using var linkedCancellation = CancellationTokenSource.CreateLinkedTokenSource(
            cancellationToken,
            compressionTimeout.Token);
        try
        {
            // Range validation happens inside the try, so an invalid range still reaches the
            // finally block and releases the gate.
            var range = DiagnosticLogArchiveRange.Create(startDate, endDate);
            var archive = await CreateArchiveCoreAsync(range, linkedCancellation.Token).ConfigureAwait(false);
            var lease = new DiagnosticLogArchiveLease(archive, ReleaseExportGate);
            // From here, the lease owns the release callback, so the permit outlives this method
            // until the lease invokes it.
            releaseGate = false;
            return lease;
        }
        catch (OperationCanceledException exception)
            when (compressionTimeout.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
        {
            throw new DiagnosticLogArchiveTimeoutException(
                _options.EffectiveLogArchiveCompressionTimeoutSeconds,
                exception);
        }
        finally
        {
            if (releaseGate)
            {
                ReleaseExportGate();
            }
        }
    }

    private void ReleaseExportGate() => _exportGate.Release();

    private async Task<DiagnosticLogArchive> CreateArchiveCoreAsync(
        DiagnosticLogArchiveRange range,
        CancellationToken cancellationToken)
    {
        // For a single day the stamp is yyyyMMdd; for a longer range it is the start and end
        // stamps joined by a dash.
        var stamp = range.FileNameStamp;
        // A GUID keeps concurrent or leftover temp files from colliding, which matters because the
        // stream below opens with CreateNew and fails if the file already exists.
        var tempPath = Path.Combine(
            Path.GetTempPath(),
            $"dorrono-local-agent-logs-{stamp}-{Guid.NewGuid():N}.zip");
        // SDK packaging runs before anything else and cannot be cancelled here. Its temp package
        // is deleted in the finally block whether or not it ends up in the zip.
        var sdkLogPackage = TryPackageSdkLogs();
        string? sdkLogArchivePath = sdkLogPackage.ArchivePath;
        string? sdkLogSkippedReason;
        // The skip reason from packaging or validation can be overwritten later if adding the
        // package to the zip fails.
        var sdkLogFile = CreateSdkLogArchiveFile(sdkLogPackage, out sdkLogSkippedReason);

        if (_beforeArchiveWrite is not null)
        {
            await _beforeArchiveWrite(cancellationToken).ConfigureAwait(false);
        }

        // Materialized before planning so the listing happens exactly once, after the hook has
        // run.
        var candidateFiles = FindLogFiles(range).ToArray();
        var plan = CreateArchivePlan(candidateFiles);

        var copiedFiles = new List<DiagnosticLogFile>();
        // Starts with the files the plan already rejected; files rejected during copying are
        // appended after them.
        var skippedFiles = new List<SkippedDiagnosticLogFile>(plan.SkippedFiles);
        var sdkLogIncluded = false;
        string? sdkLogArchiveName = null;
        long totalBytes = 0;

        try
        {
            await using (var output = new FileStream(
                             tempPath,
                             FileMode.CreateNew,
                             FileAccess.ReadWrite,
                             FileShare.None,
                             CopyBufferSize,
                             FileOptions.SequentialScan | FileOptions.Asynchronous))
            using (var archive = new ZipArchive(output, ZipArchiveMode.Create, leaveOpen: false))
            {
                foreach (var file in plan.Files)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (_beforeArchiveFileOpen is not null)
                    {
                        await _beforeArchiveFileOpen(file.FullPath, cancellationToken).ConfigureAwait(false);
                    }

                    // The remaining budget is recomputed from bytes actually copied, not from
                    // planned sizes, because files can grow or shrink between planning and
                    // copying.
                    var remainingTotalBytes = plan.MaxTotalBytes - totalBytes;
                    var result = await TryAddFileAsync(
                        archive,
                        file,
                        plan.MaxFileBytes,
                        remainingTotalBytes,
                        cancellationToken).ConfigureAwait(false);
                    if (result.File is not null)
                    {
                        copiedFiles.Add(result.File);
                        totalBytes += result.File.Length;
                    }

                    if (result.SkippedFile is not null)
                    {
                        skippedFiles.Add(result.SkippedFile);
                    }
                }

                // The SDK package is added after all agent logs. It gets only the budget they left
                // over and is never counted in the plan.
                if (sdkLogFile is not null)
                {
                    var remainingTotalBytes = plan.MaxTotalBytes - totalBytes;
                    var result = await TryAddFileAsync(
                        archive,
                        sdkLogFile,
                        plan.MaxFileBytes,
                        remainingTotalBytes,
                        cancellationToken).ConfigureAwait(false);
                    if (result.File is not null)
                    {
                        copiedFiles.Add(result.File);
                        totalBytes += result.File.Length;
                        sdkLogIncluded = true;
                        sdkLogArchiveName = result.File.Name;
                    }

                    if (result.SkippedFile is not null)
                    {
                        skippedFiles.Add(result.SkippedFile);
                        sdkLogSkippedReason = result.SkippedFile.Reason;
                    }
                }

                // The manifest is written last, so it can list every copied and skipped entry,
                // including the SDK package's outcome.
                var createdAtUtc = _timeProvider.GetUtcNow();
                WriteManifest(archive, range, createdAtUtc, new DiagnosticLogArchiveManifest(
                    copiedFiles,
                    skippedFiles,
                    totalBytes,
                    plan.MaxFileBytes,
                    plan.MaxTotalBytes,
                    plan.CompressionTimeoutSeconds,
                    sdkLogIncluded,
                    sdkLogArchiveName,
                    sdkLogIncluded ? null : sdkLogSkippedReason));
            }

            // The second name is the download name and carries no GUID, so repeated exports of the
            // same range share it.
            return new DiagnosticLogArchive(tempPath, $"dorrono-local-agent-logs-{stamp}.zip");
        }
        catch
        {
            // Runs for any failure, including cancellation and timeout, so a partial zip is never
            // left behind. The exception is rethrown unchanged.
            TryDelete(tempPath);
            throw;
        }
        finally
        {
            // Runs on both success and failure; the SDK package is only needed until its bytes
            // have been copied into the zip.
            TryDelete(sdkLogArchivePath);
        }
    }

    private IEnumerable<DiagnosticLogFile> FindLogFiles(DiagnosticLogArchiveRange range)
    {
        // A missing directory yields no candidates, and the archive then contains only the
        // manifest and possibly the SDK package.
        if (!Directory.Exists(_logDirectory))
        {
            return [];
        }

        string[] paths;
        try
        {
            // Only the top level is scanned; logs in subfolders are never collected.
            paths = Directory.GetFiles(_logDirectory, "*", SearchOption.TopDirectoryOnly);
        }
        catch (Exception exception) when (IsRecoverableFileAccessException(exception))
        {
            return [];
        }

        // Unreadable entries and reparse points become null and are dropped. Then the name filter
        // and the date filter apply, and the result is sorted case-insensitively by name, which is
        // the order files are planned and copied.
        return paths
            .Select(CreateLogFile)
            .Where(file => file is not null)
            .Select(file => file!)
            .Where(file => IsKnownAgentDiagnosticLogName(file.Name))
            .Where(file => IsInRange(file, range))
            .OrderBy(file => file.Name, StringComparer.OrdinalIgnoreCase);
    }

    private SdkLogPackageResult TryPackageSdkLogs()
    {
        try
        {
            // Any exception from the SDK service becomes a skip reason, so SDK failures never
            // abort the agent-log archive.
            return _sdkLogService.TryPackageLogs();
        }
        catch
        {
            return new SdkLogPackageResult(null, "packageLogsFailed");
        }
    }

    private static DiagnosticLogFile? CreateSdkLogArchiveFile(
        SdkLogPackageResult package,
        out string? skippedReason)
    {
        skippedReason = package.SkippedReason;
        // A blank path keeps the service's own reason if it gave one; otherwise the fallback
        // reason is used.
        if (string.IsNullOrWhiteSpace(package.ArchivePath))
        {
            skippedReason ??= "packageLogsReturnedEmptyPath";
            return null;
        }

        try
        {
            var info = new FileInfo(package.ArchivePath);
            if (!info.Exists)
            {
                skippedReason = ArchiveFileMissingReason;
                return null;
            }

            // Reparse points such as symlinks are refused and reported as unavailable.
            if ((info.Attributes & FileAttributes.ReparsePoint) != 0)
            {
                skippedReason = FileUnavailableReason;
                return null;
            }

            // The reason is cleared because the package is now a candidate, and a leftover reason
            // would otherwise reach the manifest.
            skippedReason = null;
            return new DiagnosticLogFile(
                info.FullName,
                SdkLogArchiveEntryName,
                info.Length,
                info.LastWriteTime,
                info.LastWriteTimeUtc);
        }
        catch (Exception exception)
            when (exception is IOException or UnauthorizedAccessException)
        {
            skippedReason = FileUnavailableReason;
            return null;
        }
    }

    /// <summary>
    /// A first pass on listed sizes. A file over the per-file limit is skipped. A file that would
    /// overflow the total is also skipped, but later smaller files can still fit. Example: with a
    /// total limit of 100 and files of 60, 50 and 30 bytes, 60 is planned, 50 is skipped (50 &gt;
    /// 40 remaining), and 30 is planned (30 ≤ 40).
    /// </summary>
    private DiagnosticLogArchivePlan CreateArchivePlan(IReadOnlyList<DiagnosticLogFile> files)
    {
        var maxFileBytes = _options.EffectiveLogArchiveMaxFileBytes;
        var maxTotalBytes = _options.EffectiveLogArchiveMaxTotalBytes;
        var plannedFiles = new List<DiagnosticLogFile>();
        var skippedFiles = new List<SkippedDiagnosticLogFile>();
        long plannedBytes = 0;

        foreach (var file in files)
        {
            if (file.Length > maxFileBytes)
            {
                skippedFiles.Add(new SkippedDiagnosticLogFile(file.Name, file.Length, FileSizeLimitExceededReason));
                continue;
            }

            // Written as a subtraction instead of plannedBytes + file.Length, so the comparison
            // cannot overflow.
            if (file.Length > maxTotalBytes - plannedBytes)
            {
                skippedFiles.Add(new SkippedDiagnosticLogFile(file.Name, file.Length, TotalSizeLimitExceededReason));
                continue;
            }

            plannedFiles.Add(file);
            plannedBytes += file.Length;
        }

        return new DiagnosticLogArchivePlan(
            plannedFiles,
            skippedFiles,
            maxFileBytes,
            maxTotalBytes,
            _options.EffectiveLogArchiveCompressionTimeoutSeconds);
    }

    /// <summary>
    /// Returns null for anything that vanished, is a reparse point, or cannot be inspected; such
    /// paths are silently left out rather than reported as skipped.
    /// </summary>
    private static DiagnosticLogFile? CreateLogFile(string path)
    {
        try
        {
            var info = new FileInfo(path);
            if (!info.Exists)
            {
                return null;
            }

            if ((info.Attributes & FileAttributes.ReparsePoint) != 0)
            {
                return null;
            }

            return new DiagnosticLogFile(info.FullName, info.Name, info.Length, info.LastWriteTime, info.LastWriteTimeUtc);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    /// <summary>
    /// Only names with one of the two prefixes and a .log suffix, matched case-insensitively, count
    /// as agent diagnostic logs.
    /// </summary>
    private static bool IsKnownAgentDiagnosticLogName(string fileName)
    {
        return
            (fileName.StartsWith("dorrono-embedded-agent-", StringComparison.OrdinalIgnoreCase) &&
             fileName.EndsWith(".log", StringComparison.OrdinalIgnoreCase)) ||
            (fileName.StartsWith("dorrono-debug-", StringComparison.OrdinalIgnoreCase) &&
             fileName.EndsWith(".log", StringComparison.OrdinalIgnoreCase));
    }

    private static bool IsInRange(DiagnosticLogFile file, DiagnosticLogArchiveRange range)
    {
        // A date in the file name decides the match on its own, even when the last write time
        // would fall inside the range. Only when no valid date appears in the name does the local
        // last write date decide.
        if (range.TryMatchFileNameDate(file.Name, out var fileNameDateMatchesRange))
        {
            return fileNameDateMatchesRange;
        }

        var fileDate = DateOnly.FromDateTime(file.LastWriteTimeLocal.DateTime);
        return range.Contains(fileDate);
    }

    private static void WriteManifest(
        ZipArchive archive,
        DiagnosticLogArchiveRange range,
        DateTimeOffset createdAtUtc,
        DiagnosticLogArchiveManifest manifest)
    {
        // Fastest compression is used, as for the log entries. The entry stream is disposed before
        // the zip archive closes.
        using var entryStream = archive.CreateEntry(
                "manifest.json",
                CompressionLevel.Fastest)
            .Open();
        JsonSerializer.Serialize(entryStream, new
        {
            SchemaVersion = 1,
            Date = range.IsSingleDay ? range.StartDate.ToString("O", CultureInfo.InvariantCulture) : null,
            StartDate = range.StartDate.ToString("O", CultureInfo.InvariantCulture),
            EndDate = range.EndDate.ToString("O", CultureInfo.InvariantCulture),
            StartLocalInclusive = range.StartLocalInclusive.ToString("O", CultureInfo.InvariantCulture),
            EndLocalExclusive = range.EndLocalExclusive.ToString("O", CultureInfo.InvariantCulture),
            CreatedAtUtc = createdAtUtc,
            FileCount = manifest.Files.Count,
            SkippedFileCount = manifest.SkippedFiles.Count,
            TotalBytes = manifest.TotalBytes,
            SdkLogIncluded = manifest.SdkLogIncluded,
            SdkLogArchiveName = manifest.SdkLogArchiveName,
            SdkLogSkippedReason = manifest.SdkLogSkippedReason,
            Compression = new
            {
                MaxFileBytes = manifest.MaxFileBytes,
                MaxTotalBytes = manifest.MaxTotalBytes,
                TimeoutSeconds = manifest.CompressionTimeoutSeconds
            },
            Files = manifest.Files.Select(file => new
            {
                Name = file.Name,
                Length = file.Length,
                LastWriteTimeUtc = file.LastWriteTimeUtc
            }),
            SkippedFiles = manifest.SkippedFiles.Select(file => new
            {
                Name = file.Name,
                Length = file.Length,
                Reason = file.Reason
            })
        }, ManifestJsonOptions);
    }

    /// <summary>
    /// Web defaults give camelCase property names in manifest.json. The field is static, so it is
    /// initialized before any instance method uses it, despite its position in the file.
    /// </summary>
    private static readonly JsonSerializerOptions ManifestJsonOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true
    };

    /// <summary>
    /// Opens the file while sharing read, write and delete, so an actively written log can still be
    /// read. It re-measures the length and times at open, rechecks both limits against the real
    /// length, and copies exactly that many bytes into a snapshot before compressing. Open and
    /// metadata failures become skip results, and read failures become fileReadFailed. Write,
    /// compression and cancellation failures propagate and abort the whole archive.
    /// </summary>
    private static async Task<DiagnosticLogArchiveFileResult> TryAddFileAsync(
        ZipArchive archive,
        DiagnosticLogFile file,
        long maxFileBytes,
        long remainingTotalBytes,
        CancellationToken cancellationToken)
    {
        FileStream? source;
        try
        {
            source = new FileStream(
                file.FullPath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.ReadWrite | FileShare.Delete,
                CopyBufferSize,
                FileOptions.SequentialScan | FileOptions.Asynchronous);
        }
        catch (Exception exception) when (IsRecoverableFileAccessException(exception))
        {
            // The reported length here is the listed length, because the file could not be opened
            // to measure it again.
            return DiagnosticLogArchiveFileResult.Skipped(
                new SkippedDiagnosticLogFile(file.Name, file.Length, FileUnavailableReason));
        }

        await using (source)
        {
            long length;
            DateTime lastWriteTimeLocal;
            DateTime lastWriteTimeUtc;
            try
            {
                length = source.Length;
                // Times are read again by path rather than from the stream, so the manifest
                // reflects the file's state at copy time.
                lastWriteTimeLocal = File.GetLastWriteTime(file.FullPath);
                lastWriteTimeUtc = File.GetLastWriteTimeUtc(file.FullPath);
            }
            catch (Exception exception) when (IsRecoverableFileAccessException(exception))
            {
                return DiagnosticLogArchiveFileResult.Skipped(
                    new SkippedDiagnosticLogFile(file.Name, file.Length, FileUnavailableReason));
            }

            // Record copy with the re-measured values. The original planned instance is left
            // unchanged.
            var sourceFile = file with
            {
                Length = length,
                LastWriteTimeLocal = lastWriteTimeLocal,
                LastWriteTimeUtc = lastWriteTimeUtc
            };

            // Rechecked because the file may have grown past the limit since planning; the skip
            // then reports the new length.
            if (length > maxFileBytes)
            {
                return DiagnosticLogArchiveFileResult.Skipped(
                    new SkippedDiagnosticLogFile(file.Name, length, FileSizeLimitExceededReason));
            }

            if (length > remainingTotalBytes)
            {
                return DiagnosticLogArchiveFileResult.Skipped(
                    new SkippedDiagnosticLogFile(file.Name, length, TotalSizeLimitExceededReason));
            }

            // The snapshot fixes the bytes at the measured length, so a log that keeps growing
            // cannot change what goes into the zip. DeleteOnClose removes it when the stream is
            // disposed.
            var snapshotPath = Path.Combine(
                Path.GetTempPath(),
                $"dorrono-local-agent-log-snapshot-{Guid.NewGuid():N}.tmp");

            await using (var snapshot = new FileStream(
                             snapshotPath,
                             FileMode.CreateNew,
                             FileAccess.ReadWrite,
                             FileShare.None,
                             CopyBufferSize,
                             FileOptions.DeleteOnClose | FileOptions.SequentialScan | FileOptions.Asynchronous))
            {
                long copiedBytes;
                try
                {
                    // Copies at most length bytes. If the file was truncated meanwhile, fewer
                    // bytes are copied, and that smaller count becomes the recorded length.
                    copiedBytes = await CopyLogSnapshotAsync(source, snapshot, length, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (DiagnosticLogFileReadException)
                {
                    return DiagnosticLogArchiveFileResult.Skipped(
                        new SkippedDiagnosticLogFile(file.Name, length, FileReadFailedReason));
                }

                // Rewinds the snapshot so the compressed copy starts from its first byte.
                snapshot.Position = 0;
                sourceFile = sourceFile with { Length = copiedBytes };

                // The entry is named by DiagnosticLogFile.Name, so agent logs sit at the zip root
                // and the SDK package uses its fixed sdk path.
                var entry = archive.CreateEntry(file.Name, CompressionLevel.Fastest);
                await using (var target = entry.Open())
                {
                    await snapshot.CopyToAsync(target, CopyBufferSize, cancellationToken).ConfigureAwait(false);
                }

                return DiagnosticLogArchiveFileResult.Copied(sourceFile);
            }
        }
    }

    /// <summary>
    /// Reads until bytesToCopy bytes are copied or the input ends. Read-side file errors are
    /// wrapped in a private exception so the caller can tell them apart from failures writing the
    /// output, which propagate unchanged.
    /// </summary>
    private static async Task<long> CopyLogSnapshotAsync(
        Stream input,
        Stream output,
        long bytesToCopy,
        CancellationToken cancellationToken)
    {
        var buffer = new byte[CopyBufferSize];
        var remaining = bytesToCopy;
        long copied = 0;

        while (remaining > 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The cast cannot overflow, because the value is capped at the buffer length of 81920.
            var requested = (int)Math.Min(buffer.Length, remaining);
            int bytesRead;
            try
            {
                bytesRead = await input.ReadAsync(buffer.AsMemory(0, requested), cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception exception) when (IsRecoverableFileAccessException(exception))
            {
                throw new DiagnosticLogFileReadException(exception);
            }

            // Early end of input, for example a truncated file, stops the loop, and the shorter
            // count is returned.
            if (bytesRead == 0)
            {
                break;
            }

            await output.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken).ConfigureAwait(false);
            copied += bytesRead;
            remaining -= bytesRead;
        }

        return copied;
    }

    private static bool IsRecoverableFileAccessException(Exception exception)
    {
        return exception is IOException or UnauthorizedAccessException;
    }

    /// <summary>
    /// Blank paths are ignored, and delete failures are swallowed, so cleanup in finally blocks
    /// never replaces the original exception.
    /// </summary>
    private static void TryDelete(string? path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Marks a read failure during snapshotting; it never leaves this class.
    /// </summary>
    private sealed class DiagnosticLogFileReadException : Exception
    {
        public DiagnosticLogFileReadException(Exception innerException)
            : base("Diagnostic log file could not be read while creating the archive.", innerException)
        {
        }
    }

    /// <summary>
    /// Outcome of adding one file. The two factories guarantee exactly one of File or SkippedFile
    /// is set.
    /// </summary>
    private sealed record DiagnosticLogArchiveFileResult(
        DiagnosticLogFile? File,
        SkippedDiagnosticLogFile? SkippedFile)
    {
        public static DiagnosticLogArchiveFileResult Copied(DiagnosticLogFile file)
        {
            return new DiagnosticLogArchiveFileResult(file, null);
        }

        public static DiagnosticLogArchiveFileResult Skipped(SkippedDiagnosticLogFile skippedFile)
        {
            return new DiagnosticLogArchiveFileResult(null, skippedFile);
        }
    }

    private sealed record DiagnosticLogArchiveRange(DateOnly StartDate, DateOnly EndDate)
    {
        // Dashed dates are only accepted with an explicit separator, so device identifiers
        // containing digit groups do not match as false date ranges.
        private static readonly Regex FileNameDatePattern = new(
            @"(?<!\d)(?<compact>\d{8})(?!\d)|(?<!\d)(?<dashed>\d{4}-\d{2}-\d{2})(?!\d)",
            RegexOptions.CultureInvariant);

        /// <summary>
        /// Rejects a reversed range. It also rejects DateOnly.MaxValue as the end, because
        /// EndLocalExclusive adds one day to it, which would overflow.
        /// </summary>
        public static DiagnosticLogArchiveRange Create(DateOnly startDate, DateOnly endDate)
        {
            if (endDate < startDate)
            {
                throw new ArgumentException("The end date must be greater than or equal to the start date.");
            }

            if (endDate == DateOnly.MaxValue)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(endDate),
                    "The end date is too large.");
            }

            return new DiagnosticLogArchiveRange(startDate, endDate);
        }

        public bool IsSingleDay => StartDate == EndDate;

        public DateTime StartLocalInclusive => StartDate.ToDateTime(TimeOnly.MinValue);

        /// <summary>
        /// The day after EndDate at midnight, making the range half-open in local time.
        /// </summary>
        public DateTime EndLocalExclusive => EndDate.AddDays(1).ToDateTime(TimeOnly.MinValue);

        public string FileNameStamp => IsSingleDay
            ? StartDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            : string.Create(CultureInfo.InvariantCulture, $"{StartDate:yyyyMMdd}-{EndDate:yyyyMMdd}");

        public bool Contains(DateOnly date)
        {
            return date >= StartDate && date <= EndDate;
        }

        /// <summary>
        /// Returns true when the name contains at least one valid date. isInRange is true if any of
        /// those dates lies in the range, and the loop stops at the first such date. Digit groups
        /// that do not parse, such as 99999999, are ignored, so a name with only such groups
        /// returns false and the caller falls back to the write time.
        /// </summary>
        public bool TryMatchFileNameDate(string fileName, out bool isInRange)
        {
            isInRange = false;
            var foundDate = false;

            foreach (Match match in FileNameDatePattern.Matches(fileName))
            {
                if (!TryParseFileNameDate(match, out var fileDate))
                {
                    continue;
                }

                foundDate = true;
                if (Contains(fileDate))
                {
                    isInRange = true;
                    return true;
                }
            }

            return foundDate;
        }

        private static bool TryParseFileNameDate(Match match, out DateOnly date)
        {
            // Each regex match fills exactly one of the two named groups, so the dashed group is
            // used when the compact group did not match.
            var compact = match.Groups["compact"];
            if (compact.Success)
            {
                return DateOnly.TryParseExact(
                    compact.Value,
                    "yyyyMMdd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out date);
            }

            return DateOnly.TryParseExact(
                match.Groups["dashed"].Value,
                "yyyy-MM-dd",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out date);
        }
    }

    /// <summary>
    /// Name is the entry name inside the zip. For agent logs it equals the file name; for the SDK
    /// package it is the fixed sdk entry path.
    /// </summary>
    private sealed record DiagnosticLogFile(
        string FullPath,
        string Name,
        long Length,
        DateTimeOffset LastWriteTimeLocal,
        DateTimeOffset LastWriteTimeUtc);

    /// <summary>
    /// Length is the best-known size when skipped: the listed size, or the re-measured size if the
    /// file was opened.
    /// </summary>
    private sealed record SkippedDiagnosticLogFile(string Name, long Length, string Reason);

    /// <summary>
    /// Files passing the size pre-check, the ones it rejected, and the limits copied from options
    /// so the manifest reports the values actually used.
    /// </summary>
    private sealed record DiagnosticLogArchivePlan(
        IReadOnlyList<DiagnosticLogFile> Files,
        IReadOnlyList<SkippedDiagnosticLogFile> SkippedFiles,
        long MaxFileBytes,
        long MaxTotalBytes,
        int CompressionTimeoutSeconds);

    /// <summary>
    /// Final per-archive totals written into manifest.json. TotalBytes counts the uncompressed
    /// bytes copied, including the SDK package if it was included.
    /// </summary>
    private sealed record DiagnosticLogArchiveManifest(
        IReadOnlyList<DiagnosticLogFile> Files,
        IReadOnlyList<SkippedDiagnosticLogFile> SkippedFiles,
        long TotalBytes,
        long MaxFileBytes,
        long MaxTotalBytes,
        int CompressionTimeoutSeconds,
        bool SdkLogIncluded,
        string? SdkLogArchiveName,
        string? SdkLogSkippedReason);
}
