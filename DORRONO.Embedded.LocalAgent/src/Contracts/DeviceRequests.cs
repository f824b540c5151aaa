using System.Text.Json;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// 重建启动请求体。
/// </summary>
public sealed record ReconstructionStartRequest(
    JsonElement? Payload,
    string? Source,
    double? PartHeight,
    uint? SetupId,
    uint? SetupReconstructionNums,
    uint? SetupReconstructionId,
    JsonElement? Stocks,
    JsonElement? Fixtures,
    uint? CalibStrategy,
    JsonElement? GeomSize,
    string? CommandId,
    uint? TimeoutMs);

/// <summary>
/// 加工任务控制请求体。
/// </summary>
public sealed record MachiningTaskControlRequest(
    JsonElement? Payload,
    string? CommandId,
    uint? TimeoutMs);
