/*
 * Shapes a scheduler command result into the structured command response returned to the host
 * computer.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// 上位机结构化命令响应。
/// </summary>
public sealed record SchedulerCommandResponse(
    string Status,
    string CommandName,
    string CommandId,
    bool? Accepted,
    uint? SchedulerStatus,
    string? Message,
    string? Result,
    string? HandlerPath)
{
    /// <summary>
    /// Status is always the literal "ok" here, while the result's own Status value is carried as
    /// SchedulerStatus; every other field is copied across unchanged.
    /// </summary>
    public static SchedulerCommandResponse FromResult(SchedulerCommandResult result) => new(
        Status: "ok",
        CommandName: result.CommandName,
        CommandId: result.CommandId,
        Accepted: result.Accepted,
        SchedulerStatus: result.Status,
        Message: result.Message,
        Result: result.Result,
        HandlerPath: result.HandlerPath);
}
