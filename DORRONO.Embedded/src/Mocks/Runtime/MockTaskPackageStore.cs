/*
 * Simulates device task-package uploads in two steps, keeping state in memory and files on local
 * disk. CreateTicket issues a single-use upload ticket that expires after five minutes. Upload
 * must then be called with that ticket and a local file. It consumes the ticket, copies the file
 * under a per-device storage folder and records a package keyed by task name. Find and List read
 * the recorded packages, and Reset drops tickets and packages but leaves copied files on disk. One
 * lock guards both dictionaries, while copying and hashing happen outside it.
 */
using System.Security.Cryptography;
using DORRONO.Embedded.Configuration;
using Dorrono;
using Dorrono.Generated;

namespace DORRONO.Embedded.Mocks.Runtime;

internal sealed class MockTaskPackageStore
{
    /// <summary>The device folder that uploaded packages are reported under.</summary>
    internal const string TaskPackageRoot = "/mnt/UDISK/tasks";
    /// <summary>
    /// A ticket not used within this span is pruned the next time CreateTicket or Upload runs, and
    /// an Upload with it then fails as invalid.
    /// </summary>
    private static readonly TimeSpan TicketLifetime = TimeSpan.FromMinutes(5);

    private readonly MockScenarioOptions _scenario;
    private readonly TimeProvider _timeProvider;
    private readonly string _root;
    private readonly object _gate = new();
    /// <summary>
    /// Pending tickets keyed by their generated file id with exact comparison; each entry is
    /// removed when used or when pruned after expiry.
    /// </summary>
    private readonly Dictionary<string, PendingTicket> _tickets = new(StringComparer.Ordinal);
    /// <summary>
    /// Packages keyed by task name ignoring case, so an upload for "Job" replaces a package stored
    /// as "job".
    /// </summary>
    private readonly Dictionary<string, MockTaskPackage> _packages = new(StringComparer.OrdinalIgnoreCase);

    public MockTaskPackageStore(string deviceId, MockScenarioOptions scenario, TimeProvider timeProvider)
    {
        _scenario = scenario;
        _timeProvider = timeProvider;
        // Resolves a device-specific folder under the configured or temporary root; an unsafe
        // device id throws here, so the store is not constructed.
        _root = ResolveStorageRoot(deviceId, scenario.StorageRoot);
        // Creates the tasks folder up front, though Upload still creates each task's own folder on
        // demand.
        Directory.CreateDirectory(Path.Combine(_root, "tasks"));
    }

    public RequestFileTransferResponse CreateTicket(RequestFileTransferRequest request)
    {
        // Only uploads get a ticket; any other direction returns an unsuccessful response
        // rather than throwing.
        if (request.Direction != (uint)dorrono_file_transfer_direction_t.DORRONO_FILE_TRANSFER_DIRECTION_UPLOAD)
        {
            return new RequestFileTransferResponse
            {
                Success = false,
                Message = "Mock task storage only supports uploads.",
            };
        }

        // The requested file name becomes the task name and must be a single file-name segment. A
        // blank name falls back to "task", and a name with a directory part or invalid characters
        // throws ArgumentException instead of returning an unsuccessful response.
        var taskName = NormalizeSegment(request.File_name, "task");
        var fileId = $"mock-task-{Guid.NewGuid():N}";
        var remotePath = $"{TaskPackageRoot}/{taskName}";
        var transferPath = $"/mock-upload/{fileId}";
        var ticket = new PendingTicket(fileId, taskName, remotePath, "mock", transferPath, _timeProvider.GetUtcNow().Add(TicketLifetime));
        lock (_gate)
        {
            // Expired tickets are pruned whenever a new one is added, so abandoned tickets do not
            // accumulate.
            RemoveExpiredTickets();
            _tickets[fileId] = ticket;
        }

        return new RequestFileTransferResponse
        {
            Success = true,
            Message = "mock upload ticket created",
            File_id = fileId,
            File_name = taskName,
            Remote_path = remotePath,
            Protocol = "mock",
            Transfer_path = transferPath,
        };
    }

    /// <summary>
    /// The source file is checked before the ticket is touched, so a missing file throws without
    /// consuming the ticket.
    /// </summary>
    public FileTransferResult Upload(FileTransferTicket ticket, string localPath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(localPath);
        if (!File.Exists(localPath))
        {
            throw new FileNotFoundException("Mock upload source file was not found.", localPath);
        }

        PendingTicket issued;
        lock (_gate)
        {
            RemoveExpiredTickets();
            // Removing the ticket inside the lock makes it single-use: a second Upload with the
            // same FileId, or one after expiry, fails here.
            if (!_tickets.Remove(ticket.FileId, out issued!))
            {
                throw new InvalidOperationException("Mock upload ticket is invalid, expired, or already used.");
            }
        }

        // Every caller field must match the issued ticket exactly; on a mismatch this throws, but
        // the ticket has already been removed above and is spent.
        if (!string.Equals(issued.TaskName, ticket.FileName, StringComparison.Ordinal)
            || !string.Equals(issued.RemotePath, ticket.RemotePath, StringComparison.Ordinal)
            || !string.Equals(issued.Protocol, ticket.Protocol, StringComparison.Ordinal)
            || !string.Equals(issued.TransferPath, ticket.TransferPath, StringComparison.Ordinal))
        {
            throw new InvalidOperationException("Mock upload ticket fields do not match the issued ticket.");
        }

        // The stored file keeps the source file's name inside a folder named after the task.
        var uploadedFileName = Path.GetFileName(localPath);
        var taskDirectory = Path.Combine(_root, "tasks", issued.TaskName);
        Directory.CreateDirectory(taskDirectory);
        var targetPath = Path.Combine(taskDirectory, uploadedFileName);
        // Copying to a uniquely named temporary file and then moving it over the target means the
        // target is replaced by a finished copy rather than written in place.
        var temporaryPath = targetPath + '.' + Guid.NewGuid().ToString("N") + ".uploading";
        File.Copy(localPath, temporaryPath, overwrite: true);
        File.Move(temporaryPath, targetPath, overwrite: true);

        var targetInfo = new FileInfo(targetPath);
        using var hashInput = File.OpenRead(targetPath);
        // The hash is read back from the stored copy as 64 lowercase hex characters. Its first 12
        // characters form the task id, so identical content gives the same id even under different
        // task names.
        var sha256Hex = Convert.ToHexString(SHA256.HashData(hashInput)).ToLowerInvariant();
        // Scenario values below 1 are raised to 1, so a zero or negative setting yields 1.
        var package = new MockTaskPackage(
            TaskId: "task-" + sha256Hex[..12],
            TaskName: issued.TaskName,
            OriginalFilename: uploadedFileName,
            PackageRoot: issued.RemotePath,
            StoredPath: targetPath,
            Sha256: sha256Hex,
            UploadedAtUtc: _timeProvider.GetUtcNow(),
            EstimatedSeconds: Math.Max(1, _scenario.TaskEstimatedSeconds),
            SetupCount: Math.Max(1, _scenario.SetupCount),
            TotalGCodeLines: Math.Max(1, _scenario.TotalGCodeLines));
        lock (_gate)
        {
            // A later upload for the same task name replaces the earlier entry.
            _packages[issued.TaskName] = package;
        }

        // The stored file's length is passed twice, and the result reports a completed upload with
        // OK status.
        return new FileTransferResult(
            dorrono_status_t.DORRONO_STATUS_OK,
            dorrono_file_transfer_state_t.DORRONO_FILE_TRANSFER_STATE_COMPLETED,
            dorrono_file_transfer_direction_t.DORRONO_FILE_TRANSFER_DIRECTION_UPLOAD,
            (ulong)targetInfo.Length,
            (ulong)targetInfo.Length,
            1,
            issued.FileId,
            issued.TaskName,
            localPath,
            issued.RemotePath,
            issued.Protocol,
            issued.TransferPath,
            "mock task package uploaded");
    }

    /// <summary>
    /// Returns null for a null or blank name; otherwise it trims the name and looks it up ignoring
    /// case.
    /// </summary>
    public MockTaskPackage? Find(string? taskName)
    {
        if (string.IsNullOrWhiteSpace(taskName))
        {
            return null;
        }

        lock (_gate)
        {
            return _packages.GetValueOrDefault(taskName.Trim());
        }
    }

    public IReadOnlyList<MockTaskPackage> List()
    {
        lock (_gate)
        {
            // Returns a snapshot ordered from oldest to newest upload, so callers can enumerate it
            // without holding the lock.
            return _packages.Values.OrderBy(package => package.UploadedAtUtc).ToArray();
        }
    }

    /// <summary>
    /// Clearing the tickets makes every outstanding ticket invalid; files already copied stay on
    /// disk.
    /// </summary>
    public void Reset()
    {
        lock (_gate)
        {
            _tickets.Clear();
            _packages.Clear();
        }
    }

    /// <summary>
    /// Must be called under _gate. The keys are copied to an array first, because removing entries
    /// while enumerating the dictionary would throw. A ticket expiring exactly now counts as
    /// expired.
    /// </summary>
    private void RemoveExpiredTickets()
    {
        var now = _timeProvider.GetUtcNow();
        foreach (var expired in _tickets.Where(item => item.Value.ExpiresAtUtc <= now).Select(item => item.Key).ToArray())
        {
            _tickets.Remove(expired);
        }
    }

    /// <summary>
    /// A blank configured root falls back to a dorrono-mock-device folder in the system temp
    /// directory, and a relative root is made absolute against the current directory. The device id
    /// is then appended as one checked segment.
    /// </summary>
    private static string ResolveStorageRoot(string deviceId, string? configuredRoot)
    {
        var baseRoot = string.IsNullOrWhiteSpace(configuredRoot)
            ? Path.Combine(Path.GetTempPath(), "dorrono-mock-device")
            : Path.GetFullPath(configuredRoot);
        return Path.Combine(baseRoot, NormalizeSegment(deviceId, "mock-device"));
    }

    /// <summary>
    /// Trims the value, or uses the fallback when it is blank, then requires exactly one path
    /// segment. It throws if Path.GetFileName would strip anything (for example "a/b" becomes "b"),
    /// if the value is rooted, or if it contains invalid file-name characters. For example, " job1
    /// " returns "job1".
    /// </summary>
    private static string NormalizeSegment(string? value, string fallback)
    {
        var result = string.IsNullOrWhiteSpace(value) ? fallback : value.Trim();
        var fileName = Path.GetFileName(result);
        if (!string.Equals(result, fileName, StringComparison.Ordinal)
            || Path.IsPathRooted(result)
            || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            throw new ArgumentException("Mock storage names must be safe file-name segments.");
        }

        return fileName;
    }

    /// <summary>
    /// Copy of an issued ticket, kept so Upload can check the caller's fields and the expiry time.
    /// </summary>
    private sealed record PendingTicket(
        string FileId,
        string TaskName,
        string RemotePath,
        string Protocol,
        string TransferPath,
        DateTimeOffset ExpiresAtUtc);
}
