/*
 * Uploads task packages to the machine and sends scheduler commands over the connected embedded
 * session. An upload first validates the filename and task name, then writes the stream to a temp
 * file inside a new random temp directory. It requests a file transfer, uploads the temp file with
 * the ticket built from that response, and works out the remote path. The temp directory is
 * removed afterwards whatever the outcome. The transfer request has to succeed first because the
 * upload ticket comes from its response. Start, pause, resume, stop and exit-preparation all go
 * through InvokeSchedulerCommandAsync, which builds, sends, maps and checks a scheduler command.
 */
using DORRONO.Embedded.Configuration;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class MachiningTaskService : EmbeddedSessionServiceBase, IMachiningTaskService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<MachiningTaskService> _logger;

    public MachiningTaskService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<MachiningTaskService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<TaskPackageUploadResult> UploadPackageAsync(
        string filename,
        Stream content,
        string? taskName = null,
        CancellationToken ct = default)
    {
        const string operationName = "task-package:upload";

        ct.ThrowIfCancellationRequested();
        // A null stream is rejected before any name validation, session lookup or temp directory
        // creation.
        ArgumentNullException.ThrowIfNull(content);

        // Names are validated before the session is fetched or anything is written, so a bad
        // filename or task name throws ArgumentException without creating a temp directory.
        var safeFilename = GetSafeFilename(filename);
        var resolvedTaskName = ResolveTaskName(safeFilename, taskName);
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var request = CreateTransferRequest(resolvedTaskName);
        // A random subdirectory lets the caller's own filename be used unchanged without colliding
        // with other uploads in the shared temp folder.
        var tempDirectoryPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(tempDirectoryPath);
        var tempFilePath = Path.Combine(tempDirectoryPath, safeFilename);
        try
        {
            // The using block closes the file before the upload reads it by path, so every copied
            // byte is flushed.
            await using (var fileStream = File.Create(tempFilePath))
            {
                // Copies from the stream's current position to its end.
                await content.CopyToAsync(fileStream, ct).ConfigureAwait(false);
            }

            // This is the base default timeout; no per-call override exists for uploads. The later
            // upload-by-ticket step is given no timeout of its own beyond the wrapper.
            var timeoutMs = GetRequestTimeoutMs();
            var response = await ExecuteWithRequestTimeoutAsync(
                    "task-package:request-transfer",
                    ct,
                    () => session.Call<RequestFileTransferRequest, RequestFileTransferResponse>(request, timeoutMs))
                .ConfigureAwait(false);
            // Success counts only when it is reported valid and equals true, so a missing flag is
            // treated as failure. The response message is used when it is valid, and the fixed
            // text otherwise.
            if (!response.IsValid.Success || response.Success != true)
            {
                throw new InvalidOperationException((response.IsValid.Message ? response.Message : null) ?? "Task package transfer request failed.");
            }

            // A missing file name falls back to the resolved task name.
            var ticket = CreateUploadTicket(response, resolvedTaskName);

            var result = await ExecuteWithRequestTimeoutAsync(
                    "task-package:upload-by-ticket",
                    ct,
                    () => session.UploadFileByTicket(ticket, tempFilePath))
                .ConfigureAwait(false);
            // Both a DORRONO_STATUS_OK status and the COMPLETED transfer state are required; an OK
            // status with any other state still throws.
            if (result.Status != dorrono_status_t.DORRONO_STATUS_OK ||
                result.State != dorrono_file_transfer_state_t.DORRONO_FILE_TRANSFER_STATE_COMPLETED)
            {
                throw new InvalidOperationException(
                    $"Task package upload failed: status={result.Status} state={result.State} message={result.Message}");
            }

            // Prefers the path reported by the upload itself. When that is null or whitespace, it
            // falls back to the transfer response's Remote_path, which is used only when that
            // field is marked valid.
            var remotePath = string.IsNullOrWhiteSpace(result.RemotePath)
                ? (response.IsValid.Remote_path ? response.Remote_path : null)
                : result.RemotePath;
            // Reaching this throw means the upload finished but neither source gave a usable path,
            // so the caller still sees a failure.
            if (string.IsNullOrWhiteSpace(remotePath))
            {
                throw new InvalidOperationException("Task package upload completed but the SDK did not return a remotePath.");
            }

            _logger.LogInformation(
                "Uploaded task package {FileName} as task {TaskName} to remote path {RemotePath}.",
                safeFilename,
                resolvedTaskName,
                remotePath);

            return new TaskPackageUploadResult(safeFilename, resolvedTaskName, remotePath);
        }
        finally
        {
            // Runs after success, any thrown failure or cancellation, so the temp directory does
            // not outlive the call.
            TryDeleteTempDirectory(tempFilePath, tempDirectoryPath);
        }
    }

    /// <summary>
    /// payloadJson is passed through unchanged to the mapper. Pause, resume, stop and
    /// exit-preparation default it to "{}", but starting a plan requires one.
    /// </summary>
    public async Task<SchedulerCommandResult> StartTaskPlanAsync(
        string payloadJson,
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        return await InvokeSchedulerCommandAsync(
                "task:start",
                "start_task_plan",
                payloadJson,
                commandId,
                timeoutMs,
                ct)
            .ConfigureAwait(false);
    }

    public async Task<SchedulerCommandResult> PauseAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        return await InvokeSchedulerCommandAsync("task:pause", "pause", payloadJson, commandId, timeoutMs, ct)
            .ConfigureAwait(false);
    }

    public async Task<SchedulerCommandResult> ResumeAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        return await InvokeSchedulerCommandAsync("task:resume", "resume", payloadJson, commandId, timeoutMs, ct)
            .ConfigureAwait(false);
    }

    public async Task<SchedulerCommandResult> StopAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        return await InvokeSchedulerCommandAsync("task:stop", "stop", payloadJson, commandId, timeoutMs, ct)
            .ConfigureAwait(false);
    }

    public async Task<SchedulerCommandResult> ExitPreparationAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        return await InvokeSchedulerCommandAsync(
                "task:exit-preparation",
                "exit_preparation",
                payloadJson,
                commandId,
                timeoutMs,
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Every shown caller leaves targetMode at 0. After the request is sent, the result is checked
    /// by ThrowIfRejected, so a rejected command surfaces as an exception rather than as a returned
    /// result.
    /// </summary>
    private async Task<SchedulerCommandResult> InvokeSchedulerCommandAsync(
        string operationName,
        string commandName,
        string payloadJson,
        string? commandId,
        uint? timeoutMs,
        CancellationToken ct,
        uint targetMode = 0)
    {
        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        // The transport call always uses the default timeout. The caller's timeoutMs is given only
        // to the mapper as timeoutMs, alongside this default as defaultTimeoutMs.
        var requestTimeoutMs = GetRequestTimeoutMs();
        var request = SchedulerCommandMapper.CreateRequest(
            commandName,
            payloadJson,
            source: "local_agent",
            commandId: commandId,
            timeoutMs: timeoutMs,
            defaultTimeoutMs: requestTimeoutMs,
            targetMode: targetMode);
        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<InvokeSchedulerCommandRequest, InvokeSchedulerCommandResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);

        var result = SchedulerCommandMapper.ToResult(commandName, request, response);
        // The success log and the return happen only when this check does not throw.
        SchedulerCommandMapper.ThrowIfRejected(result);
        _logger.LogInformation(
            "Invoked scheduler command {CommandName}. CommandId={CommandId} Accepted={Accepted} Status={Status}",
            result.CommandName,
            result.CommandId,
            result.Accepted,
            result.Status);
        return result;
    }

    /// <summary>
    /// Builds an upload request for a task directory. For example, task name "mill01" gives
    /// File_name "mill01" in remote directory "tasks" with Input_path "tasks/mill01". Overwrite is
    /// true, so an existing task of the same name is replaced.
    /// </summary>
    private static RequestFileTransferRequest CreateTransferRequest(string taskName)
    {
        return new RequestFileTransferRequest
        {
            Direction = (uint)dorrono_file_transfer_direction_t.DORRONO_FILE_TRANSFER_DIRECTION_UPLOAD,
            File_type = (uint)dorrono_file_type_t.DORRONO_FILE_TYPE_FILE,
            // A task directory travels as a zstd-compressed tar, as the fixture packages do.
            Packaging = (uint)dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_ZSTD,
            Remote_directory = "tasks",
            File_name = taskName,
            Overwrite = true,
            Preferred_link = 0,
            Type = "dir",
            Input_path = $"tasks/{taskName}"
        };
    }

    /// <summary>
    /// Trims the value and then requires Path.GetFileName to return it unchanged. For example, "
    /// part.tar.zst " gives "part.tar.zst", but "sub/part.tar" reduces to "part.tar", does not
    /// match, and throws. Rooted values and names with invalid file-name characters are rejected
    /// too.
    /// </summary>
    private static string GetSafeFilename(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException("Filename is required.", nameof(value));
        }

        var trimmed = value.Trim();
        var fileName = Path.GetFileName(trimmed);
        if (!string.Equals(trimmed, fileName, StringComparison.Ordinal) ||
            Path.IsPathRooted(trimmed) ||
            fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            throw new ArgumentException("Filename must not contain a path.", nameof(value));
        }

        return fileName;
    }

    /// <summary>
    /// An explicit task name is trimmed and wins; otherwise the name is derived from the filename.
    /// Both routes must give one path segment. For example, "part.tar.zst" with no task name gives
    /// "part", while a file named ".tar" gives "" and throws.
    /// </summary>
    private static string ResolveTaskName(string filename, string? requestedTaskName)
    {
        var taskName = string.IsNullOrWhiteSpace(requestedTaskName)
            ? TaskNameFromPackagePath(filename)
            : requestedTaskName.Trim();
        if (string.IsNullOrWhiteSpace(taskName) ||
            taskName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
            taskName.Contains('/') ||
            taskName.Contains('\\') ||
            taskName == "." ||
            taskName == "..")
        {
            throw new ArgumentException("Task name must be a non-empty file name segment.", nameof(requestedTaskName));
        }

        return taskName;
    }

    private static string TaskNameFromPackagePath(string path)
    {
        var fileName = Path.GetFileName(path);
        // The first matching suffix wins and matching ignores case. Because ".tar.zst" is checked
        // before ".tar", "job.TAR.ZST" becomes "job" rather than "job.TAR.ZST" minus nothing.
        foreach (var suffix in new[] { ".tar.zst", ".tar.zstd", ".tzst", ".tar", ".itp" })
        {
            if (fileName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return fileName[..^suffix.Length];
            }
        }

        // Any other name loses only its last extension, for example "job.zip" becomes "job" and
        // "a.b.c" becomes "a.b".
        return Path.GetFileNameWithoutExtension(fileName);
    }

    /// <summary>
    /// Deletes the file and then the whole directory recursively; the existence checks let it run
    /// even when an earlier step never created them.
    /// </summary>
    private static void TryDeleteTempDirectory(string tempFilePath, string tempDirectoryPath)
    {
        try
        {
            if (File.Exists(tempFilePath))
            {
                File.Delete(tempFilePath);
            }

            if (Directory.Exists(tempDirectoryPath))
            {
                Directory.Delete(tempDirectoryPath, recursive: true);
            }
        }
        catch
        {
            // Best-effort cleanup only; the real transfer result has already been returned or thrown.
        }
    }
}
