/*
 * Contract for task plan calls: read the current plan, list task packages, and confirm or decline
 * the start of machining. Each call takes an optional millisecond timeout and a cancellation
 * token.
 */
namespace DORRONO.Embedded.Services;

public interface IDeviceTaskPlanService
{
    Task<CurrentTaskPlanInfoResult> GetCurrentTaskPlanInfoAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<TaskPackageListResult> ListTaskPackagesAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<ConfirmMachiningStartResult> ConfirmMachiningStartAsync(
        bool confirmed,
        string? source = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
