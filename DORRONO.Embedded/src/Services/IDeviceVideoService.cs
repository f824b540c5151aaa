/*
 * Contract for camera video calls: get an RTSP URL for a camera, optionally for a given client
 * host, and set a camera stream's numeric format.
 */
using Dorrono;
using DORRONO.Embedded.Diagnostics;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

public interface IDeviceVideoService
{
    Task<DeviceRtspUrlResult> GetRtspUrlAsync(
        string cameraId,
        string? clientHost = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<CameraStreamConfigurationResult> ConfigureCameraStreamAsync(
        string cameraId,
        uint format,
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
