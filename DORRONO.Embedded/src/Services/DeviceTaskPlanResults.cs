/*
 * Immutable result records for device and task-package operations. Each top-level result pairs a
 * Success flag and Message with payload fields, most of them nullable.
 */
namespace DORRONO.Embedded.Services;

public sealed record DeviceNameUpdateResult(bool Success, string Message, string DeviceName);

public sealed record CurrentTaskPlanInfoResult(
    bool Success,
    string Message,
    string? TaskName,
    string? PackageRoot,
    string? PreviewImagePath,
    double? EstSecondsTotal);

public sealed record TaskPackageListResult(
    bool Success,
    string Message,
    string? TaskPackageRoot,
    IReadOnlyList<TaskPackageSummaryResult> Tasks);

/// <summary>
/// One entry of TaskPackageListResult.Tasks. Unlike CurrentTaskPlanInfoResult, it has a TaskId and
/// a list of setup preview images, and no Success or Message.
/// </summary>
public sealed record TaskPackageSummaryResult(
    string TaskId,
    string? TaskName,
    string? PackageRoot,
    string? PreviewImagePath,
    double? EstSecondsTotal,
    IReadOnlyList<string> SetupPreviewImagePaths);
