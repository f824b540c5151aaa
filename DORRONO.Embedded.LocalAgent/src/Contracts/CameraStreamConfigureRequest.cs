namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// 相机视频流配置请求。
/// </summary>
public sealed class CameraStreamConfigureRequest
{
    public string? CameraId { get; init; }

    /// <summary>
    /// The device's raw stream format number; null means the client sent none.
    /// </summary>
    public uint? Format { get; init; }

    public uint? TimeoutMs { get; init; }
}
