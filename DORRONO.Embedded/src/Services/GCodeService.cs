/*
 * Lists and uploads G-code files through the connected embedded SDK session, running each SDK call
 * inside the base class's request-timeout helper. Listing sends a request and reads response
 * fields only when their validity flags are set. Uploading copies the caller's stream into a file
 * in a fresh temporary directory, since the session uploads from a file path. It then checks the
 * transfer outcome and deletes the temporary files on every path out. Content fetching returns
 * null without touching the session.
 */
using DORRONO.Embedded.Configuration;
using Dorrono;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.IO;
using Dorrono.Generated;

namespace DORRONO.Embedded.Services;

public sealed class GCodeService : EmbeddedSessionServiceBase, IGCodeService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<GCodeService> _logger;

    public GCodeService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<GCodeService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<IReadOnlyList<string>> GetListAsync(CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, "gcode:list");

        var request = new GetGCodeListRequest();
        var requestTimeoutMs = GetRequestTimeoutMs();
        // The timeout value is read once and passed to the SDK call itself, while the wrapper is
        // labelled with the same operation name used to resolve the session.
        var response = await ExecuteWithRequestTimeoutAsync(
            operationName: "gcode:list",
            ct: ct,
            action: () => session.Call<GetGCodeListRequest, GetGCodeListResponse>(
                request,
                requestTimeoutMs)).ConfigureAwait(false);

        // Throws only when the Success field is marked valid and false. If its flag is unset, the
        // listing is treated as successful. The message falls back to fixed text when its own flag
        // is unset.
        if (response.IsValid.Success && response.Success == false)
            throw new InvalidOperationException((response.IsValid.Message ? response.Message : null) ?? "Embedded SDK G-code listing failed.");

        // An unset file-name flag yields an empty list rather than null.
        var files = ((response.IsValid.File_names ? response.File_names : null) ?? new List<string>()).AsReadOnly();
        _logger.LogInformation("Fetched {Count} G-code entries from embedded SDK session.", files.Count);
        return files;
    }

    public async Task<GCodeUploadResult?> UploadAsync(string filename, Stream content, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        if (string.IsNullOrWhiteSpace(filename))
            throw new ArgumentException("Filename is required.", nameof(filename));
        ArgumentNullException.ThrowIfNull(content);

        var session = GetConnectedSession(_stateSource, _logger, "gcode:upload");
        // Path.GetFileName strips directory parts, so "jobs/a.gcode" is sent as "a.gcode" into the
        // remote "gcode" directory.
        var request = new FileUploadRequest(
            file_type: dorrono_file_type_t.DORRONO_FILE_TYPE_GCODE,
            packaging: dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_NONE,
            remote_directory: "gcode",
            remote_file_name: Path.GetFileName(filename),
            1);
        // A randomly named subdirectory lets the temporary copy keep the upload's own file name.
        var tempDirectoryPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(tempDirectoryPath);
        var tempFilePath = Path.Combine(tempDirectoryPath, Path.GetFileName(filename));

        try
        {
            // The file stream is disposed before the upload so the data is fully written when the
            // session reads the file by path.
            await using (var fileStream = File.Create(tempFilePath))
            {
                await content.CopyToAsync(fileStream, ct).ConfigureAwait(false);
            }

            var result = await ExecuteWithRequestTimeoutAsync(
                operationName: "gcode:upload",
                ct: ct,
                action: () => session.UploadFile(request, tempFilePath)).ConfigureAwait(false);

            // Both an OK status and a COMPLETED transfer state are required; either alone counts
            // as failure.
            if (result.Status != dorrono_status_t.DORRONO_STATUS_OK ||
                result.State != dorrono_file_transfer_state_t.DORRONO_FILE_TRANSFER_STATE_COMPLETED)
            {
                throw new InvalidOperationException(
                    $"G-code upload failed: status={result.Status} state={result.State} message={result.Message}");
            }

            _logger.LogInformation(
                "Uploaded G-code file {FileName} to remote path {RemotePath}",
                filename,
                result.RemotePath);

            if (string.IsNullOrWhiteSpace(result.RemotePath))
                throw new InvalidOperationException("G-code upload completed but the SDK did not return a remotePath.");

            return new GCodeUploadResult(Path.GetFileName(filename), result.RemotePath);
        }
        finally
        {
            // Cleanup errors are swallowed so they cannot replace the upload's result or its
            // exception.
            try
            {
                if (File.Exists(tempFilePath))
                    File.Delete(tempFilePath);
                if (Directory.Exists(tempDirectoryPath))
                    Directory.Delete(tempDirectoryPath, recursive: true);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Only honours cancellation and logs a warning; callers always receive null.
    /// </summary>
    public Task<string?> GetContentAsync(string filename, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        _logger.LogWarning("Embedded SDK G-code content fetch is not yet mapped for file {FileName}.", filename);
        return Task.FromResult<string?>(null);
    }
}

/// <summary>
/// FileName is the bare name without directories. RemotePath is the non-blank path reported by the
/// SDK.
/// </summary>
public sealed record GCodeUploadResult(string FileName, string RemotePath);
