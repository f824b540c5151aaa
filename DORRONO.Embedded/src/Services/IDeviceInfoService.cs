/*
 * Operation codes for device info requests, with 0 for query and 1 for update. Also the contract
 * for renaming the device, with an optional timeout and cancellation.
 */
using Dorrono;
using DORRONO.Embedded.Diagnostics;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

internal static class DeviceInfoOperationCodes
{
    public const uint Query = 0U;
    public const uint Update = 1U;
}

public interface IDeviceInfoService
{
    Task<DeviceNameUpdateResult> SetDeviceNameAsync(
        string deviceName,
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
