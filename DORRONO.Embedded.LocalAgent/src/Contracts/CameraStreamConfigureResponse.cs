/*
 * Copies a camera stream configuration result into the response record field for field, including
 * the applied format and the topic name.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// 相机视频流配置响应。
/// </summary>
public sealed record CameraStreamConfigureResponse(
    bool Success,
    string Message,
    uint? AppliedFormat,
    string TopicName)
{
    public static CameraStreamConfigureResponse FromResult(CameraStreamConfigurationResult result) => new(
        Success: result.Success,
        Message: result.Message,
        AppliedFormat: result.AppliedFormat,
        TopicName: result.TopicName);
}
