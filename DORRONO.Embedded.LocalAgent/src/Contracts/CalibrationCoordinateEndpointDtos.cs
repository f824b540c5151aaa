namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>请求体：启动后台坐标系标定。</summary>
public sealed record CalibrationCoordinateStartRequest(uint SetupIndex, double? PartHeight);

/// <summary>坐标系标定启动后的立即响应（任务在后台运行）。</summary>
public sealed record CalibrationCoordinateStartResponse(
    string Status,
    uint SetupIndex,
    double PartHeight,
    string PointCloudEventPath,
    string ReconstructionPath,
    string ResultPath,
    DateTimeOffset StartedAtUtc);
