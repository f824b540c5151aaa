using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Renames the connected device through the device_info service. A refusal comes back as Success
/// false with the device's message.
/// </summary>
public sealed class DeviceInfoService : EmbeddedSessionServiceBase, IDeviceInfoService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<DeviceInfoService> _logger;

    public DeviceInfoService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<DeviceInfoService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    /// <summary>
    /// The returned name is the one the device reports after the update; when the reply carries no
    /// device info, an accepted update reports the requested name and a refused one reports none.
    /// </summary>
    public async Task<DeviceNameUpdateResult> SetDeviceNameAsync(
        string deviceName,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        const string operationName = "device-info:set-name";

        ct.ThrowIfCancellationRequested();
        if (string.IsNullOrWhiteSpace(deviceName))
        {
            throw new ArgumentException("Device name is required.", nameof(deviceName));
        }

        var requestedName = deviceName.Trim();
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        var request = new DeviceInfoRequest
        {
            Operation = DeviceInfoOperationCodes.Update,
            Device_name = requestedName
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<DeviceInfoRequest, DeviceInfoResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);

        var success = response.IsValid.Success && response.Success == true;
        var message = (response.IsValid.Message ? NormalizeOptional(response.Message) : null) ?? string.Empty;
        var reportedName = response.IsValid.Info && response.Info is { } info && info.IsValid.Device_name
            ? info.Device_name
            : null;
        _logger.LogInformation("Sent device name update. Success={Success}", success);
        return new DeviceNameUpdateResult(
            success,
            message,
            reportedName ?? (success ? requestedName : string.Empty));
    }
}
