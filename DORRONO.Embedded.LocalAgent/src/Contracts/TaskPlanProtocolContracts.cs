/*
 * Records defining the JSON shapes exchanged by the local agent's task plan protocol: responses
 * for device renaming, the current task plan and the task package list, plus the machining start
 * confirmation request. Each response record has a static FromResult that copies a service result
 * into the wire shape, and JsonPropertyName pins every key to its PascalCase name.
 */
using System.Text.Json.Serialization;
using DORRONO.Embedded.Services;
namespace DORRONO.Embedded.LocalAgent.Contracts;
public sealed record DeviceNameUpdateResponse(
    [property: JsonPropertyName("Status")]
    string Status,
    [property: JsonPropertyName("Success")]
    bool Success,
    [property: JsonPropertyName("Message")]
    string Message,
    [property: JsonPropertyName("DeviceName")]
    string DeviceName)
{
    /// <summary>
    /// Status is hard-coded to "ok" even when result.Success is false, so callers must read Success
    /// and Message to detect failure.
    /// </summary>
    public static DeviceNameUpdateResponse FromResult(DeviceNameUpdateResult result) =>
        new("ok", result.Success, result.Message, result.DeviceName);
}
public sealed record CurrentTaskPlanInfoResponse(
    [property: JsonPropertyName("Status")]
    string Status,
    [property: JsonPropertyName("Success")]
    bool Success,
    [property: JsonPropertyName("Message")]
    string Message,
    [property: JsonPropertyName("TaskName")]
    string? TaskName,
    [property: JsonPropertyName("PackageRoot")]
    string? PackageRoot,
    [property: JsonPropertyName("PreviewImagePath")]
    string? PreviewImagePath,
    [property: JsonPropertyName("EstSecondsTotal")]
    double? EstSecondsTotal)
{
    /// <summary>
    /// The nullable fields are passed through unchanged, so a missing task name, path or estimate
    /// is serialized as whatever the result held.
    /// </summary>
    public static CurrentTaskPlanInfoResponse FromResult(CurrentTaskPlanInfoResult result) =>
        new(
            "ok",
            result.Success,
            result.Message,
            result.TaskName,
            result.PackageRoot,
            result.PreviewImagePath,
            result.EstSecondsTotal);
}
public sealed record TaskPackageListResponse(
    [property: JsonPropertyName("Status")]
    string Status,
    [property: JsonPropertyName("Success")]
    bool Success,
    [property: JsonPropertyName("Message")]
    string Message,
    [property: JsonPropertyName("TaskPackageRoot")]
    string TaskPackageRoot,
    [property: JsonPropertyName("Tasks")]
    IReadOnlyList<TaskPackageSummaryResponse> Tasks)
{
    /// <summary>
    /// Tasks is projected item by item through TaskPackageSummaryResponse.FromResult, and ToArray
    /// enumerates it once, so the response holds a fixed snapshot.
    /// </summary>
    public static TaskPackageListResponse FromResult(TaskPackageListResult result) =>
        new(
            "ok",
            result.Success,
            result.Message,
            result.TaskPackageRoot,
            result.Tasks.Select(TaskPackageSummaryResponse.FromResult).ToArray());
}
/// <summary>
/// This record has no Status or Success fields because it only appears nested inside
/// TaskPackageListResponse.Tasks.
/// </summary>
public sealed record TaskPackageSummaryResponse(
    [property: JsonPropertyName("TaskId")]
    string TaskId,
    [property: JsonPropertyName("TaskName")]
    string TaskName,
    [property: JsonPropertyName("PackageRoot")]
    string PackageRoot,
    [property: JsonPropertyName("PreviewImagePath")]
    string? PreviewImagePath,
    [property: JsonPropertyName("EstSecondsTotal")]
    double? EstSecondsTotal,
    [property: JsonPropertyName("SetupPreviewImagePaths")]
    IReadOnlyList<string> SetupPreviewImagePaths)
{
    /// <summary>
    /// SetupPreviewImagePaths is assigned by reference, not copied, so it shares the result's list
    /// instance.
    /// </summary>
    public static TaskPackageSummaryResponse FromResult(TaskPackageSummaryResult result) =>
        new(
            result.TaskId,
            result.TaskName,
            result.PackageRoot,
            result.PreviewImagePath,
            result.EstSecondsTotal,
            result.SetupPreviewImagePaths);
}
/// <summary>
/// Every field is nullable, so a key missing from the JSON deserializes to null and the handler
/// must choose its defaults. A negative TimeoutMs fails to deserialize into uint.
/// </summary>
public sealed record ConfirmMachiningStartRequest(
    [property: JsonPropertyName("Confirmed")]
    bool? Confirmed,
    [property: JsonPropertyName("Source")]
    string? Source,
    [property: JsonPropertyName("TimeoutMs")]
    uint? TimeoutMs);
