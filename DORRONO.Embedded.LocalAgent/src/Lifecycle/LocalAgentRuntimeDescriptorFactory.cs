using System.Diagnostics;

namespace DORRONO.Embedded.LocalAgent.Lifecycle;

/// <summary>
/// 为当前进程创建运行时描述
/// </summary>
public static class LocalAgentRuntimeDescriptorFactory
{
    /// <summary>
    /// 创建当前进程的运行时描述
    /// </summary>
    /// <param name="baseUrl">监听地址</param>
    /// <param name="startupId">启动标识</param>
    /// <param name="ownership">所有权模式："exclusive" 或 "reuse-existing"</param>
    public static LocalAgentRuntimeDescriptor Create(Uri baseUrl, string startupId, string ownership)
    {
        using var process = Process.GetCurrentProcess();
        return new LocalAgentRuntimeDescriptor
        {
            BaseUrl = baseUrl.GetLeftPart(UriPartial.Authority),
            Port = baseUrl.Port,
            Pid = Environment.ProcessId,
            ProcessStartTimeUtc = process.StartTime.ToUniversalTime(),
            Ownership = ownership,
            StartupId = startupId,
            // Linux 上命名管道是 Unix 套接字，路径长度有限（约 108 字节），所以名称要短；
            // 每次运行取新的随机名，旧进程留下的管道不会被认作本实例
            ControlPipeName = $"dorrono-agent-{Guid.NewGuid():N}"[..26]
        };
    }
}
