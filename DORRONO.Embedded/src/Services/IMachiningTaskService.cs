/*
 * Uploads a task package stream under a filename, then drives the scheduler with JSON command
 * payloads: start a task plan, pause, resume, stop or exit preparation.
 */
namespace DORRONO.Embedded.Services;

/// <summary>
/// TaskSchedulerConnectSrv control surface for the complete-task box.
/// Driving-coordinator adapter only; MILL-MES-Upper must not copy these calls to
/// the CI1 production path.
/// </summary>
public interface IMachiningTaskService
{
    /// <summary>
    /// taskName is optional and may be null.
    /// </summary>
    Task<TaskPackageUploadResult> UploadPackageAsync(
        string filename,
        Stream content,
        string? taskName = null,
        CancellationToken ct = default);

    /// <summary>
    /// Start is the only command whose payload has no default; pause, resume, stop and exit
    /// preparation default to an empty JSON object.
    /// </summary>
    Task<SchedulerCommandResult> StartTaskPlanAsync(
        string payloadJson,
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    /// <summary>
    /// commandId and timeoutMs are optional on every scheduler command and may be left null.
    /// </summary>
    Task<SchedulerCommandResult> PauseAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<SchedulerCommandResult> ResumeAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<SchedulerCommandResult> StopAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<SchedulerCommandResult> ExitPreparationAsync(
        string payloadJson = "{}",
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
