/*
 * Exports diagnostic data over HTTP: the current session snapshot, a metrics snapshot, and zip
 * archives of the log files for today or for a requested date range. A log export validates the
 * optional dates and obtains an archive lease from DiagnosticLogArchiveService. It then opens the
 * file with delete-on-close and hands both lease and stream to DiagnosticLogArchiveFileResult,
 * which streams the file, then disposes the stream, deletes the file and releases the lease. Until
 * that hand-off, ExportLogArchiveAsync cleans up on failure itself. A busy service maps to 429, an
 * archive timeout to 504, and other failures to 500.
 */
using System.Globalization;

using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class DiagnosticsEndpoints
{
    private const string LogDateParameterFormat = "yyyy-MM-dd";

    public static IEndpointRouteBuilder MapDiagnosticsEndpoints(this IEndpointRouteBuilder endpoints)
    {
        RouteGroupBuilder diagnostics = endpoints.MapGroup("/api/diagnostics");

        diagnostics.MapGet("/current", (IEmbeddedDiagnosticsService diagnostics) =>
        {
            return TypedResults.Ok(SessionStatusResponse.FromSnapshot(diagnostics.Current));
        });

        diagnostics.MapGet("/metrics", (IEmbeddedDiagnosticsService diagnostics) =>
        {
            return TypedResults.Ok(diagnostics.GetMetricsSnapshot());
        });

        diagnostics.MapGet("/logs", ExportLogsAsync);
        diagnostics.MapGet("/logs/today", ExportTodayLogsAsync);

        return endpoints;
    }

    private static async Task<IResult> ExportTodayLogsAsync(
        DiagnosticLogArchiveService archiveService,
        HttpContext context,
        IOptions<DiagnosticsOptions> options,
        ILogger<DiagnosticLogArchiveService> logger,
        CancellationToken cancellationToken)
    {
        return await ExportLogArchiveAsync(
            archiveService.CreateTodayArchiveAsync,
            context,
            options,
            logger,
            cancellationToken).ConfigureAwait(false);
    }

    private static async Task<IResult> ExportLogsAsync(
        DiagnosticLogArchiveService archiveService,
        HttpContext context,
        IOptions<DiagnosticsOptions> options,
        ILogger<DiagnosticLogArchiveService> logger,
        string? startDate,
        string? endDate,
        CancellationToken cancellationToken)
    {
        if (!TryCreateDateRange(startDate, endDate, out DateOnly? parsedStartDate, out DateOnly? parsedEndDate, out string error))
        {
            return TypedResults.BadRequest(new { error });
        }

        // Both being null here means neither date was given, since TryCreateDateRange fills a lone
        // date in for the other side.
        if (parsedStartDate is null || parsedEndDate is null)
        {
            return await ExportLogArchiveAsync(
                archiveService.CreateTodayArchiveAsync,
                context,
                options,
                logger,
                cancellationToken).ConfigureAwait(false);
        }

        return await ExportLogArchiveAsync(
            ct => archiveService.CreateArchiveAsync(
                parsedStartDate.Value,
                parsedEndDate.Value,
                ct),
            context,
            options,
            logger,
            cancellationToken).ConfigureAwait(false);
    }

    private static async Task<IResult> ExportLogArchiveAsync(
        Func<CancellationToken, Task<DiagnosticLogArchiveLease>> createArchive,
        HttpContext context,
        IOptions<DiagnosticsOptions> options,
        ILogger<DiagnosticLogArchiveService> logger,
        CancellationToken cancellationToken)
    {
        // Both locals start null so that each catch disposes only what was created before the
        // failure.
        DiagnosticLogArchiveLease? lease = null;
        FileStream? stream = null;

        try
        {
            lease = await createArchive(cancellationToken).ConfigureAwait(false);
            DiagnosticLogArchive archive = lease.Archive;

            // FileShare.Delete lets the file be deleted while this handle is still open.
            // DeleteOnClose removes it when the stream closes, so the archive does not outlive the
            // export.
            stream = new FileStream(
                archive.Path,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read | FileShare.Delete,
                bufferSize: 81920,
                FileOptions.SequentialScan | FileOptions.Asynchronous | FileOptions.DeleteOnClose);

            var result = new DiagnosticLogArchiveFileResult(
                lease,
                stream,
                options.Value.EffectiveLogArchiveTransferTimeoutSeconds,
                logger);

            // Ownership has passed to the result, which disposes both after the transfer. Clearing
            // the locals keeps the catch blocks from disposing them.
            lease = null;
            stream = null;

            return result;
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            stream?.Dispose();
            CompleteArchiveExport(lease);
            throw;
        }
        catch (DiagnosticLogArchiveBusyException)
        {
            context.Response.Headers.RetryAfter = "5";

            return TypedResults.Problem(
                statusCode: StatusCodes.Status429TooManyRequests,
                title: "Diagnostic log archive export is already in progress.");
        }
        catch (DiagnosticLogArchiveTimeoutException ex)
        {
            stream?.Dispose();
            CompleteArchiveExport(lease);
            logger.LogWarning("Diagnostic log archive export timed out. ErrorType={ErrorType}", ex.GetType().FullName);

            return TypedResults.Problem(
                statusCode: StatusCodes.Status504GatewayTimeout,
                title: "Diagnostic log archive export timed out.");
        }
        catch (Exception ex)
        {
            stream?.Dispose();
            CompleteArchiveExport(lease);
            logger.LogError("Diagnostic log archive export failed. ErrorType={ErrorType}", ex.GetType().FullName);

            return TypedResults.Problem(
                statusCode: StatusCodes.Status500InternalServerError,
                title: "Diagnostic log archive export failed.");
        }
    }

    /// <summary>
    /// Returns true with both dates null when neither is given. When only one is given, it is used
    /// for both ends, which makes a single-day range. Because of that copy, an invalid lone endDate
    /// is reported with the startDate message.
    /// </summary>
    private static bool TryCreateDateRange(
        string? startDate,
        string? endDate,
        out DateOnly? parsedStartDate,
        out DateOnly? parsedEndDate,
        out string error)
    {
        parsedStartDate = null;
        parsedEndDate = null;
        error = string.Empty;

        string? start = string.IsNullOrWhiteSpace(startDate) ? null : startDate.Trim();
        string? end = string.IsNullOrWhiteSpace(endDate) ? null : endDate.Trim();

        if (start is null && end is null)
        {
            return true;
        }

        start ??= end;
        end ??= start;

        if (!TryParseLogDate(start!, out DateOnly parsedStart))
        {
            error = "startDate must use yyyy-MM-dd.";
            return false;
        }

        if (!TryParseLogDate(end!, out DateOnly parsedEnd))
        {
            error = "endDate must use yyyy-MM-dd.";
            return false;
        }

        if (parsedEnd < parsedStart)
        {
            error = "endDate must be greater than or equal to startDate.";
            return false;
        }

        if (parsedEnd == DateOnly.MaxValue)
        {
            error = "endDate is too large.";
            return false;
        }

        parsedStartDate = parsedStart;
        parsedEndDate = parsedEnd;
        return true;
    }

    private static bool TryParseLogDate(string value, out DateOnly date)
    {
        // Exact invariant-culture parsing with DateTimeStyles.None accepts only a four-digit year,
        // two-digit month and two-digit day separated by hyphens, with no surrounding whitespace.
        // Callers trim the input beforehand.
        return DateOnly.TryParseExact(
            value,
            LogDateParameterFormat,
            CultureInfo.InvariantCulture,
            DateTimeStyles.None,
            out date);
    }

    /// <summary>
    /// A null lease means archive creation failed or ownership was already handed off, so there is
    /// nothing to delete or release.
    /// </summary>
    private static void CompleteArchiveExport(DiagnosticLogArchiveLease? lease)
    {
        if (lease is null)
        {
            return;
        }

        CompleteArchiveExport(lease, lease.Archive.Path);
    }

    /// <summary>
    /// Deletion failures are swallowed, and the lease is disposed in finally either way, so a
    /// failed delete never skips releasing the lease.
    /// </summary>
    private static void CompleteArchiveExport(DiagnosticLogArchiveLease lease, string filePath)
    {
        try
        {
            File.Delete(filePath);
        }
        catch
        {
            // DeleteOnClose remains the fallback if the export is still releasing the file.
        }
        finally
        {
            lease.Dispose();
        }
    }
}

/// <summary>
/// Owns the archive lease and the open stream from ExportLogArchiveAsync, and writes the archive to
/// the response when the framework executes the result. ExecuteAsync disposes both, so an instance
/// serves one response.
/// </summary>
internal sealed class DiagnosticLogArchiveFileResult : IResult
{
    private DiagnosticLogArchiveLease? _lease;
    private FileStream? _stream;
    private readonly int _transferTimeoutSeconds;
    private readonly ILogger _logger;

    public DiagnosticLogArchiveFileResult(
        DiagnosticLogArchiveLease lease,
        FileStream stream,
        int transferTimeoutSeconds,
        ILogger logger)
    {
        _lease = lease;
        _stream = stream;
        _transferTimeoutSeconds = transferTimeoutSeconds;
        _logger = logger;
    }

    public async Task ExecuteAsync(HttpContext context)
    {
        string filePath = _lease!.Archive.Path;
        // The transfer limit is at least one second: a configured 0 or negative value becomes 1,
        // so the setting cannot cancel the copy immediately.
        using var transferTimeout = new CancellationTokenSource(
            TimeSpan.FromSeconds(Math.Max(1, _transferTimeoutSeconds)));
        // The copy stops on whichever comes first, the client disconnecting or the transfer limit.
        using var linkedCancellation = CancellationTokenSource.CreateLinkedTokenSource(
            context.RequestAborted,
            transferTimeout.Token);

        try
        {
            context.Response.StatusCode = StatusCodes.Status200OK;
            context.Response.ContentType = "application/zip";
            context.Response.ContentLength = _stream!.Length;
            context.Response.Headers.ContentDisposition = CreateContentDisposition(_lease.Archive.FileName);
            await _stream.CopyToAsync(context.Response.Body, bufferSize: 81920, linkedCancellation.Token)
                .ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (transferTimeout.IsCancellationRequested &&
            !context.RequestAborted.IsCancellationRequested)
        {
            _logger.LogWarning(
                "Diagnostic log archive transfer timed out after {TransferTimeoutSeconds} seconds.",
                _transferTimeoutSeconds);
            context.Abort();
        }
        catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
        {
            // The browser disconnected. DisposeAsync and DeleteOnClose release the file.
        }
        finally
        {
            // The stream is disposed before the delete attempt so its handle is released. The
            // lease is disposed last, on every exit path, including an exception that propagates.
            await _stream!.DisposeAsync().ConfigureAwait(false);
            CompleteArchiveExport(filePath);
            _lease!.Dispose();
        }
    }

    private static string CreateContentDisposition(string fileName)
    {
        // Backslashes are escaped before quotes, so the backslash added for a quote is not
        // doubled. For example, a"b becomes a\"b inside the quoted filename.
        string quoted = fileName
            .Replace("\\", "\\\\", StringComparison.Ordinal)
            .Replace("\"", "\\\"", StringComparison.Ordinal);

        // filename* carries the percent-encoded UTF-8 form, for example a space as %20.
        return $"attachment; filename=\"{quoted}\"; filename*=UTF-8''{Uri.EscapeDataString(fileName)}";
    }

    private static void CompleteArchiveExport(string filePath)
    {
        try
        {
            File.Delete(filePath);
        }
        catch
        {
            // DeleteOnClose remains the fallback if the transfer task is still releasing the file.
        }
    }
}
