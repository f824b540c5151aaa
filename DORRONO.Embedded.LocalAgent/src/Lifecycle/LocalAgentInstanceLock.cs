namespace DORRONO.Embedded.LocalAgent.Lifecycle;

/// <summary>
/// 跨进程的实例锁：对锁文件独占打开，进程退出时操作系统自动释放
/// </summary>
/// <remarks>
/// 不用 Mutex：锁在主机启动后的回调里释放，那可能是另一个线程，而 Mutex 只能由获取它的线程释放
/// </remarks>
public sealed class LocalAgentInstanceLock : IDisposable
{
    private FileStream? _stream;

    private LocalAgentInstanceLock(FileStream? stream)
    {
        _stream = stream;
    }

    /// <summary>
    /// 是否取得了锁
    /// </summary>
    public bool Acquired => _stream is not null;

    /// <summary>
    /// 尝试获取端口锁，防止两个 serve 同时在同一端口启动主机
    /// </summary>
    /// <param name="port">端口</param>
    public static LocalAgentInstanceLock TryAcquire(int port)
    {
        return TryAcquireFile($"port-{port}.lock");
    }

    /// <summary>
    /// 尝试获取启动标识锁，使同一启动标识的并发启动串行
    /// </summary>
    /// <param name="startupId">启动标识（UUID）</param>
    public static LocalAgentInstanceLock TryAcquireStartup(string startupId)
    {
        return TryAcquireFile($"startup-{Guid.Parse(startupId):D}.lock");
    }

    /// <summary>
    /// 释放锁；可重复调用，且可在任意线程调用
    /// </summary>
    public void Dispose()
    {
        Interlocked.Exchange(ref _stream, null)?.Dispose();
    }

    private static LocalAgentInstanceLock TryAcquireFile(string fileName)
    {
        var directory = LocalAgentRuntimeDescriptorStore.DefaultDirectory;
        Directory.CreateDirectory(directory);
        try
        {
            // FileShare.None 在 Windows 上是共享模式，在 Unix 上是 flock 独占锁，
            // 同一进程内的第二次打开同样失败。锁文件不删除：删除后重建会让两个持有者各锁一个文件
            var stream = new FileStream(
                Path.Combine(directory, fileName),
                FileMode.OpenOrCreate,
                FileAccess.ReadWrite,
                FileShare.None);
            return new LocalAgentInstanceLock(stream);
        }
        catch (IOException)
        {
            return new LocalAgentInstanceLock(null);
        }
    }
}
