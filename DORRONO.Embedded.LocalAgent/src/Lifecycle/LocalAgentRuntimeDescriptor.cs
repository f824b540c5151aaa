namespace DORRONO.Embedded.LocalAgent.Lifecycle;

/// <summary>
/// 正在运行的 LocalAgent 实例的运行时描述，由<see cref="LocalAgentRuntimeDescriptorStore"/>持久化，
/// 供 status、stop、mock 和 doctor 找到该实例
/// </summary>
public sealed record LocalAgentRuntimeDescriptor
{
    /// <summary>
    /// 监听的回环地址，不带结尾的 "/"，例如 "http://127.0.0.1:17688"
    /// </summary>
    public required string BaseUrl { get; init; }

    public required int Port { get; init; }

    public required int Pid { get; init; }

    /// <summary>
    /// 进程启动时间；PID 被其他进程复用时，凭它认出原进程已不在
    /// </summary>
    public DateTimeOffset? ProcessStartTimeUtc { get; init; }

    /// <summary>
    /// "exclusive" 或 "reuse-existing"
    /// </summary>
    public required string Ownership { get; init; }

    public string? StartupId { get; init; }

    /// <summary>
    /// 控制管道名称，由<see cref="LocalAgentControlHostedService"/>监听
    /// </summary>
    public required string ControlPipeName { get; init; }
}
