/*
 * Wraps a peripheral device list result as a response holding per-device responses.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record LedDeviceListResponse(
    IReadOnlyList<PeripheralDeviceResponse> Devices)
{
    /// <summary>
    /// Maps each device through PeripheralDeviceResponse.FromResult in order, and ToArray
    /// materialises the projection once.
    /// </summary>
    public static LedDeviceListResponse FromResult(PeripheralDeviceListResult result)
    {
        return new LedDeviceListResponse(result.Devices.Select(PeripheralDeviceResponse.FromResult).ToArray());
    }
}
