namespace DORRONO.Embedded.Services;

/// <summary>
/// 加工工程生命周期：start / pause / resume / stop。
/// 实现层通过 SDK broadcast 层发命令 + 订阅 Result 拿回包。
/// </summary>
public interface IProgramService
{
    /// <summary>
    /// gcode is optional on all four commands, so each can be sent without a program body.
    /// </summary>
    Task StartAsync(string? gcode = null, CancellationToken ct = default);
    Task PauseAsync(string? gcode = null, CancellationToken ct = default);
    Task ResumeAsync(string? gcode = null, CancellationToken ct = default);
    Task StopAsync(string? gcode = null, CancellationToken ct = default);
}
