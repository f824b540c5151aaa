/*
 * Keeps the runtime descriptors of running agents as indented JSON files, one per startup ID or
 * "pid-N" when a descriptor has none, in a per-user runtime directory, and judges whether the
 * process a descriptor names is still running. Writes go through a temporary file and a rename,
 * and a file that can't be read or parsed counts as absent. Liveness is checked by PID and
 * recorded start time, so a reused PID counts as stopped. Only the not-found reason marks a
 * descriptor stale, while an inaccessible process keeps it.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace DORRONO.Embedded.LocalAgent.Lifecycle;

/// <summary>
/// 运行时描述的存储：当前用户运行时目录下每个启动标识一个 JSON 文件
/// </summary>
public sealed class LocalAgentRuntimeDescriptorStore
{
    /// <summary>
    /// 进程已不在（或 PID 已被其他进程复用）时给出的原因；只有它表示实例已停止
    /// </summary>
    private const string ProcessNotFoundReason = "process-not-found";

    /// <summary>
    /// Given when the process exists but HasExited or StartTime can't be read; IsStale and
    /// TryValidateManaged treat it as possibly running, so the descriptor is kept.
    /// </summary>
    private const string ProcessInaccessibleReason = "process-inaccessible";
    /// <summary>
    /// Read ranks live descriptors with this ownership first; the match is ordinal, so case must
    /// agree.
    /// </summary>
    private const string ReuseExistingOwnership = "reuse-existing";

    /// <summary>
    /// 进程启动时间的比较容差，吸收不同读取方式之间的舍入
    /// </summary>
    private static readonly TimeSpan StartTimeTolerance = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Web defaults write camelCase names and read them case-insensitively; Write and ReadFile
    /// share these options so a file reads back as it was written.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true
    };

    private readonly string _directory;

    /// <summary>
    /// 初始化使用默认目录的<see cref="LocalAgentRuntimeDescriptorStore"/>
    /// </summary>
    public LocalAgentRuntimeDescriptorStore()
    {
        _directory = DefaultDirectory;
    }

    /// <summary>
    /// 描述文件与实例锁文件所在目录：它们只在本次开机内有意义，所以放在当前用户的运行时目录
    /// （Linux 的 XDG_RUNTIME_DIR），否则放在临时目录下按用户名区分的子目录
    /// </summary>
    internal static string DefaultDirectory
    {
        get
        {
            // A blank or whitespace-only XDG_RUNTIME_DIR counts as unset and falls back to the
            // temp directory.
            var runtimeDirectory = Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR");
            return string.IsNullOrWhiteSpace(runtimeDirectory)
                ? Path.Combine(Path.GetTempPath(), $"dorrono-local-agent-{Environment.UserName}", "runtime")
                : Path.Combine(runtimeDirectory, "dorrono-local-agent");
        }
    }

    /// <summary>
    /// 读取运行时描述
    /// </summary>
    /// <param name="startupId">启动标识；为 null 时找正在运行的实例，优先共享（reuse-existing）实例，再取最新写入的</param>
    public LocalAgentRuntimeDescriptor? Read(string? startupId)
    {
        // A non-null ID never falls back to scanning: an ID that isn't a GUID, or whose file is
        // missing or unreadable, gives null.
        if (startupId is not null)
        {
            // 标识只作文件名使用，非 UUID 的值不会指向目录外的文件
            return Guid.TryParse(startupId, out var id) ? ReadFile(GetPath(id.ToString("D"))) : null;
        }

        // ReadAll lists newest first and OrderByDescending is a stable sort, so that order holds
        // within each group. For example, a live exclusive descriptor written after a live
        // reuse-existing one still loses to it. IsStale looks up each descriptor's process on
        // every call.
        var descriptors = ReadAll();
        // 已停止实例的描述只在没有活着的实例时返回，调用方据此报告已停止并清理它
        return descriptors
                   .Where(descriptor => !IsStale(descriptor))
                   .OrderByDescending(descriptor => string.Equals(descriptor.Ownership, ReuseExistingOwnership, StringComparison.Ordinal))
                   .FirstOrDefault()
               ?? descriptors.FirstOrDefault();
    }

    /// <summary>
    /// 读取全部可解析的运行时描述，最新写入的在前
    /// </summary>
    public IReadOnlyList<LocalAgentRuntimeDescriptor> ReadAll()
    {
        // Reading never creates the directory; only Write and the instance lock do.
        if (!Directory.Exists(_directory))
        {
            return [];
        }

        // Ordering uses the file's last-write time, not anything inside the descriptor; files that
        // fail to read or parse come back null and OfType drops them.
        return new DirectoryInfo(_directory)
            .EnumerateFiles("*.json")
            .OrderByDescending(file => file.LastWriteTimeUtc)
            .Select(file => ReadFile(file.FullName))
            .OfType<LocalAgentRuntimeDescriptor>()
            .ToList();
    }

    /// <summary>
    /// 写入运行时描述，覆盖同一启动标识的旧文件
    /// </summary>
    /// <param name="descriptor">运行时描述</param>
    public void Write(LocalAgentRuntimeDescriptor descriptor)
    {
        Directory.CreateDirectory(_directory);
        var path = GetPath(descriptor);
        // The process ID in the temporary name keeps two processes writing the same descriptor
        // from sharing one temporary file.
        var temporaryPath = $"{path}.{Environment.ProcessId}.tmp";
        // 先写临时文件再改名，读取方不会读到写了一半的文件
        File.WriteAllText(temporaryPath, JsonSerializer.Serialize(descriptor, JsonOptions));
        // The overwriting move replaces any older file for the same key in one step.
        File.Move(temporaryPath, path, overwrite: true);
    }

    /// <summary>
    /// 仅当存储的文件仍是这份描述时删除它，其他进程写入的新描述保留不动
    /// </summary>
    /// <param name="descriptor">运行时描述</param>
    public void DeleteIfMatches(LocalAgentRuntimeDescriptor descriptor)
    {
        var path = GetPath(descriptor);
        // Record equality compares every property by value, so a file another run rewrote under
        // the same key (new PID, start time or pipe name) differs and is left alone; a missing
        // file reads as null and deletes nothing.
        if (ReadFile(path) == descriptor)
        {
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
                // 另一进程正在替换或删除同一文件，留给它处理
            }
        }
    }

    /// <summary>
    /// 描述的进程已不在时为 true
    /// </summary>
    /// <param name="descriptor">运行时描述</param>
    public bool IsStale(LocalAgentRuntimeDescriptor descriptor)
    {
        // The process is only needed for the answer here, so it is released at once.
        if (TryValidateProcess(descriptor, out var process, out var reason))
        {
            process.Dispose();
            return false;
        }

        // An inaccessible process returns false here, since the instance may still be running.
        return reason == ProcessNotFoundReason;
    }

    /// <summary>
    /// 检查描述的进程是否仍在运行
    /// </summary>
    /// <param name="descriptor">运行时描述</param>
    /// <param name="process">成功时为该进程，由调用方释放</param>
    /// <param name="reason">失败原因："process-not-found"（进程已不在或 PID 已被复用）或 "process-inaccessible"</param>
    public bool TryValidateProcess(
        LocalAgentRuntimeDescriptor descriptor,
        [NotNullWhen(true)] out Process? process,
        out string reason)
    {
        process = null;
        // A zero or negative PID can't name a running process, so it counts as gone without a
        // lookup.
        if (descriptor.Pid <= 0)
        {
            reason = ProcessNotFoundReason;
            return false;
        }

        Process candidate;
        try
        {
            // GetProcessById throws ArgumentException when no process has this ID.
            candidate = Process.GetProcessById(descriptor.Pid);
        }
        catch (ArgumentException)
        {
            reason = ProcessNotFoundReason;
            return false;
        }

        // Example with the 1 s tolerance: a recorded start of 08:00:00.4 and a read of 08:00:01.2
        // differ by 0.8 s and count as the same process; a read of 08:00:03.0 differs by 2.6 s and
        // counts as another process. A descriptor without a start time is judged by HasExited
        // alone.
        try
        {
            // 启动时间不同说明 PID 已属于另一个进程，原实例同样已不在
            if (candidate.HasExited ||
                descriptor.ProcessStartTimeUtc is { } expected &&
                (candidate.StartTime.ToUniversalTime() - expected.UtcDateTime).Duration() > StartTimeTolerance)
            {
                candidate.Dispose();
                reason = ProcessNotFoundReason;
                return false;
            }
        }
        catch (Exception exception) when (exception is Win32Exception or InvalidOperationException or NotSupportedException)
        {
            candidate.Dispose();
            reason = ProcessInaccessibleReason;
            return false;
        }

        // On success the Process handle passes to the caller, who must dispose it; the reason is
        // empty.
        process = candidate;
        reason = string.Empty;
        return true;
    }

    /// <summary>
    /// 供管理运行中实例的命令检查描述的进程：只有进程已不在表示实例已停止，
    /// 此时删除这份描述；其他原因保留描述
    /// </summary>
    /// <param name="descriptor">运行时描述</param>
    /// <param name="process">成功时为该进程，由调用方释放</param>
    /// <param name="stopped">进程已不在时为 true</param>
    /// <param name="reason">失败原因，同 <see cref="TryValidateProcess"/></param>
    internal bool TryValidateManaged(
        LocalAgentRuntimeDescriptor descriptor,
        [NotNullWhen(true)] out Process? process,
        out bool stopped,
        out string reason)
    {
        var valid = TryValidateProcess(descriptor, out process, out reason);
        // Only the not-found reason marks the instance stopped and deletes its descriptor, and
        // only while the stored file still matches it.
        stopped = !valid && reason == ProcessNotFoundReason;
        if (stopped)
        {
            DeleteIfMatches(descriptor);
        }

        return valid;
    }

    private string GetPath(LocalAgentRuntimeDescriptor descriptor)
    {
        // Write, DeleteIfMatches and Read by ID share this naming; Read(startupId) looks up the
        // lowercase hyphenated GUID form, so a descriptor is found by ID when its StartupId is
        // stored in that form.
        return GetPath(descriptor.StartupId ?? $"pid-{descriptor.Pid}");
    }

    private string GetPath(string key)
    {
        return Path.Combine(_directory, $"{key}.json");
    }

    private static LocalAgentRuntimeDescriptor? ReadFile(string path)
    {
        try
        {
            return File.Exists(path)
                ? JsonSerializer.Deserialize<LocalAgentRuntimeDescriptor>(File.ReadAllText(path), JsonOptions)
                : null;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or JsonException)
        {
            // 读取时正被替换或内容损坏的文件按不存在处理
            return null;
        }
    }
}
