/*
 * Gets a camera's RTSP URL from the connected device and sets that camera's stream format. Both
 * calls trim the camera id and get the session and timeout in the same way. Both pass the reply's
 * success flag and its raw message to EnsureSucceeded before building a result. The URL call also
 * rejects a reply that has no URL. It turns the relative lifetime into an absolute UTC expiry. The
 * configure call returns the applied format and topic the device reports.
 */
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Asks the connected device for a camera's RTSP URL and configures its stream format, through the
/// get_rtsp_url and configure_camera_stream services.
/// </summary>
public sealed class DeviceVideoService : EmbeddedSessionServiceBase, IDeviceVideoService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<DeviceVideoService> _logger;

    public DeviceVideoService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<DeviceVideoService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<DeviceRtspUrlResult> GetRtspUrlAsync(
        string cameraId,
        string? clientHost = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        const string operationName = "video:get-rtsp-url";

        ct.ThrowIfCancellationRequested();
        // A null, empty or whitespace camera id throws here, before any session is fetched.
        ArgumentException.ThrowIfNullOrWhiteSpace(cameraId);
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        var request = new GetRtspUrlRequest { Camera_id = cameraId.Trim() };
        // The host is sent only when given, so the device picks its own address otherwise.
        if (!string.IsNullOrWhiteSpace(clientHost))
        {
            request.Client_host = clientHost.Trim();
        }

        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<GetRtspUrlRequest, GetRtspUrlResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);

        // The message is passed on unnormalized, so it may contain surrounding whitespace.
        var message = response.IsValid.Message ? response.Message : null;
        EnsureSucceeded(response.IsValid.Success ? response.Success : null, message, $"get RTSP URL for camera {cameraId}");
        // A reply that passes the success check can still lack a URL. Such a reply is treated as a
        // business error and is not returned with an empty URL.
        var rtspUrl = response.IsValid.Rtsp_url ? response.Rtsp_url : null;
        if (string.IsNullOrWhiteSpace(rtspUrl))
        {
            throw new EmbeddedDeviceBusinessException($"Embedded SDK get RTSP URL for camera {cameraId} returned no URL.");
        }

        // The absolute expiry is taken from the moment the reply arrived.
        var expiresInSec = response.IsValid.Expires_in_sec ? response.Expires_in_sec ?? 0U : 0U;
        _logger.LogInformation(
            "Fetched RTSP URL for camera {CameraId}. ExpiresInSec={ExpiresInSec}",
            cameraId,
            expiresInSec);
        // The expiry is the current UTC time plus the lifetime. For example, Expires_in_sec 300
        // gives a time five minutes after the reply. A missing or null value gives 0, so the
        // expiry equals the moment of return.
        return new DeviceRtspUrlResult(
            rtspUrl,
            expiresInSec,
            DateTimeOffset.UtcNow.AddSeconds(expiresInSec),
            message ?? string.Empty);
    }

    public async Task<CameraStreamConfigurationResult> ConfigureCameraStreamAsync(
        string cameraId,
        uint format,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        const string operationName = "video:configure-stream";

        ct.ThrowIfCancellationRequested();
        ArgumentException.ThrowIfNullOrWhiteSpace(cameraId);
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        // The format code is sent unchecked; any uint passes through to the device.
        var request = new ConfigureCameraStreamRequest
        {
            Camera_id = cameraId.Trim(),
            Format = format
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<ConfigureCameraStreamRequest, ConfigureCameraStreamResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);

        var message = response.IsValid.Message ? response.Message : null;
        EnsureSucceeded(response.IsValid.Success ? response.Success : null, message, $"configure stream for camera {cameraId}");
        _logger.LogInformation("Configured camera {CameraId} stream format {Format}.", cameraId, format);
        // Success is set to true without reading the reply again, because this line is reached
        // only after EnsureSucceeded returns. AppliedFormat stays null and TopicName empty when
        // the device omits them.
        return new CameraStreamConfigurationResult(
            Success: true,
            Message: message ?? string.Empty,
            AppliedFormat: response.IsValid.Applied_format ? response.Applied_format : null,
            TopicName: response.IsValid.Topic_name ? response.Topic_name : string.Empty);
    }
}
