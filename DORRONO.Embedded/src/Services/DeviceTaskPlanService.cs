/*
 * Reads the device's current task plan and its stored task packages, and sends the answer to its
 * machining-start confirmation. All three calls follow the same steps: check cancellation, get the
 * connected session, resolve the timeout, and send one typed request through the timeout wrapper.
 * The result is then built only from reply fields whose IsValid flag is set. Success is true only
 * when the flag is present and the value is true. A missing message becomes an empty string, while
 * the optional text fields stay null. Package entries are converted by MapTaskPackage.
 */
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Reads the device's current task plan and stored task packages, and answers its machining-start
/// confirmation. A device refusal comes back as Success false with the device's message; only
/// transport failures and timeouts are thrown.
/// </summary>
public sealed class DeviceTaskPlanService : EmbeddedSessionServiceBase, IDeviceTaskPlanService
{
    /// <summary>
    /// This source is sent when the caller's source normalizes to null, for example when none is
    /// given.
    /// </summary>
    private const string DefaultConfirmSource = "local_agent";

    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<DeviceTaskPlanService> _logger;

    public DeviceTaskPlanService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<DeviceTaskPlanService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<CurrentTaskPlanInfoResult> GetCurrentTaskPlanInfoAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        // Each operation has its own name, which is passed both to the session lookup and to the
        // timeout wrapper.
        const string operationName = "task-plan:current";

        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        // The request carries no fields; the device returns its current plan in the reply.
        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<GetCurrentTaskPlanInfoRequest, GetCurrentTaskPlanInfoResponse>(
                    new GetCurrentTaskPlanInfoRequest(),
                    requestTimeoutMs))
            .ConfigureAwait(false);

        // Each field is read only when the device marked it present.
        return new CurrentTaskPlanInfoResult(
            Success: response.IsValid.Success && response.Success == true,
            Message: (response.IsValid.Message ? NormalizeOptional(response.Message) : null) ?? string.Empty,
            TaskName: response.IsValid.Task_name ? NormalizeOptional(response.Task_name) : null,
            PackageRoot: response.IsValid.Package_root ? NormalizeOptional(response.Package_root) : null,
            PreviewImagePath: response.IsValid.Preview_image_path ? NormalizeOptional(response.Preview_image_path) : null,
            EstSecondsTotal: response.IsValid.Est_seconds_total ? response.Est_seconds_total : null);
    }

    /// <summary>
    /// A refused listing still returns a result. Its Tasks array is empty unless the device sent
    /// the field.
    /// </summary>
    public async Task<TaskPackageListResult> ListTaskPackagesAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        const string operationName = "task-plan:list-packages";

        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<ListTaskPackagesRequest, ListTaskPackagesResponse>(
                    new ListTaskPackagesRequest(),
                    requestTimeoutMs))
            .ConfigureAwait(false);

        // A tasks field that is marked present but null gives an empty array, the same as an
        // absent field. Each entry is converted to a result record right away by ToArray.
        var tasks = response.IsValid.Tasks
            ? (response.Tasks ?? []).Select(MapTaskPackage).ToArray()
            : [];
        // The logged count is the number of entries after mapping, which is 0 when the field is
        // missing.
        _logger.LogInformation("Listed {Count} task packages from the embedded device.", tasks.Length);
        return new TaskPackageListResult(
            Success: response.IsValid.Success && response.Success == true,
            Message: (response.IsValid.Message ? NormalizeOptional(response.Message) : null) ?? string.Empty,
            TaskPackageRoot: response.IsValid.Task_package_root ? NormalizeOptional(response.Task_package_root) : null,
            Tasks: tasks);
    }

    /// <summary>
    /// A false confirmed value is sent as well, so the device receives the decline and is not left
    /// without an answer.
    /// </summary>
    public async Task<ConfirmMachiningStartResult> ConfirmMachiningStartAsync(
        bool confirmed,
        string? source = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        const string operationName = "task-plan:confirm-machining-start";

        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        // The confirmed flag is sent exactly as given; only the source is normalized or replaced
        // by the default.
        var request = new ConfirmMachiningStartRequest
        {
            Confirmed = confirmed,
            Source = NormalizeOptional(source) ?? DefaultConfirmSource
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<ConfirmMachiningStartRequest, ConfirmMachiningStartResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);

        // The outcome is logged and returned and is not thrown. The caller must check Success to
        // know whether the device accepted the answer.
        var success = response.IsValid.Success && response.Success == true;
        _logger.LogInformation(
            "Sent machining-start confirmation. Confirmed={Confirmed} Success={Success}",
            confirmed,
            success);
        return new ConfirmMachiningStartResult(
            success,
            (response.IsValid.Message ? NormalizeOptional(response.Message) : null) ?? string.Empty);
    }

    /// <summary>
    /// Each field is read only when the entry's IsValid flag marks it present. TaskId is never null
    /// and falls back to an empty string. The setup preview paths are copied into a new array, and
    /// an absent or null list becomes an empty one.
    /// </summary>
    private static TaskPackageSummaryResult MapTaskPackage(TaskPackageSummary task)
    {
        return new TaskPackageSummaryResult(
            TaskId: (task.IsValid.Task_id ? NormalizeOptional(task.Task_id) : null) ?? string.Empty,
            TaskName: task.IsValid.Task_name ? NormalizeOptional(task.Task_name) : null,
            PackageRoot: task.IsValid.Package_root ? NormalizeOptional(task.Package_root) : null,
            PreviewImagePath: task.IsValid.Preview_image_path ? NormalizeOptional(task.Preview_image_path) : null,
            EstSecondsTotal: task.IsValid.Est_seconds_total ? task.Est_seconds_total : null,
            SetupPreviewImagePaths: task.IsValid.Setup_preview_image_paths
                ? (task.Setup_preview_image_paths ?? []).ToArray()
                : []);
    }
}
