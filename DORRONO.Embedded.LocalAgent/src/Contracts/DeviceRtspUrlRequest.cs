/*
 * Carries an RTSP stream address request whose camera ID, client host and timeout can each arrive
 * under either of two spellings.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// RTSP 取流地址请求。
/// </summary>
public sealed class DeviceRtspUrlRequest
{
    public string? CameraId { get; init; }

    public string? Camera_id { get; init; }

    public string? ClientHost { get; init; }

    public string? Client_host { get; init; }

    public uint? TimeoutMs { get; init; }

    public uint? Timeout_ms { get; init; }

    /// <summary>
    /// The PascalCase value wins when both are set; the result is null only when neither spelling
    /// is supplied.
    /// </summary>
    public string? EffectiveCameraId => CameraId ?? Camera_id;

    public string? EffectiveClientHost => ClientHost ?? Client_host;

    public uint? EffectiveTimeoutMs => TimeoutMs ?? Timeout_ms;
}
