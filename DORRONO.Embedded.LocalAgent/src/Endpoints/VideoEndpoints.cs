/*
 * Maps POST routes under /api/video that look up a camera's RTSP URL and configure a camera stream
 * format. Each handler checks its required request fields and returns 400 before queueing
 * anything. It then runs the device call through DataEndpointResults.ExecuteQueuedAsync on the
 * shared MachineCommandQueue. The call's result is stored in a captured local, which the success
 * callback turns into a response DTO. The queue timeout comes from ToQueueTimeout, which uses the
 * request's timeout when one is set and otherwise the configured
 * EmbeddedSdkOptions.RequestTimeoutMs.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Options;
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class VideoEndpoints
{
    public static IEndpointRouteBuilder MapVideoEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/video");

        group.MapPost("/rtsp-url", async (
            DeviceRtspUrlRequest request,
            IDeviceVideoService videoService,
            MachineCommandQueue queue,
            IOptions<EmbeddedSdkOptions> embeddedOptions,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            var cameraId = request.EffectiveCameraId;
            if (string.IsNullOrWhiteSpace(cameraId))
            {
                return Results.BadRequest(new { Error = "Camera ID is required." });
            }

            // Assigned inside the queued work delegate and read by the success factory with the
            // null-forgiving operator, so the factory depends on the work having run and set it
            // first.
            DeviceRtspUrlResult? commandResult = null;

            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "video.rtsp-url",
                async token =>
                {
                    commandResult = await videoService.GetRtspUrlAsync(
                        cameraId,
                        request.EffectiveClientHost,
                        request.EffectiveTimeoutMs,
                        token).ConfigureAwait(false);
                },
                () => Results.Ok(DeviceRtspUrlResponse.FromResult(commandResult!)),
                ct,
                ToQueueTimeout(request.EffectiveTimeoutMs, embeddedOptions.Value.RequestTimeoutMs)).ConfigureAwait(false);
        });

        group.MapPost("/stream/configure", async (
            CameraStreamConfigureRequest request,
            IDeviceVideoService videoService,
            MachineCommandQueue queue,
            IOptions<EmbeddedSdkOptions> embeddedOptions,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            if (string.IsNullOrWhiteSpace(request.CameraId))
            {
                return Results.BadRequest(new { Error = "Camera ID is required." });
            }

            // Format is nullable; rejecting a missing value here keeps the later Format.Value from
            // throwing inside the queued work.
            if (!request.Format.HasValue)
            {
                return Results.BadRequest(new { Error = "Stream format is required." });
            }

            CameraStreamConfigurationResult? commandResult = null;

            return await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "video.stream.configure",
                async token =>
                {
                    commandResult = await videoService.ConfigureCameraStreamAsync(
                        request.CameraId,
                        request.Format.Value,
                        request.TimeoutMs,
                        token).ConfigureAwait(false);
                },
                () => Results.Ok(CameraStreamConfigureResponse.FromResult(commandResult!)),
                ct,
                ToQueueTimeout(request.TimeoutMs, embeddedOptions.Value.RequestTimeoutMs)).ConfigureAwait(false);
        });

        return endpoints;
    }

    /// <summary>
    /// A positive request timeout wins: 5000 gives 5 seconds. A null or 0 request timeout falls
    /// back to the configured default, so 3000 gives 3 seconds. A default of 0 or less yields null.
    /// </summary>
    private static TimeSpan? ToQueueTimeout(uint? timeoutMs, int defaultTimeoutMs)
    {
        if (timeoutMs is > 0)
        {
            return TimeSpan.FromMilliseconds(timeoutMs.Value);
        }

        return defaultTimeoutMs > 0 ? TimeSpan.FromMilliseconds(defaultTimeoutMs) : null;
    }
}
