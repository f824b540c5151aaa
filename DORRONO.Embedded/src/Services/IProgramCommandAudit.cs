namespace DORRONO.Embedded.Services;

/// <summary>
/// program 命令的最近一次尝试记录接口。ProgramService 每次发命令前/后写入，
/// /diag/probe-program 读出。纯诊断钩子。
/// </summary>
public interface IProgramCommandAudit
{
    /// <summary>
    /// Null until the first Record call; each new record replaces the previous one.
    /// </summary>
    ProgramCommandAttempt? Last { get; }
    void Record(ProgramCommandAttempt attempt);
}
