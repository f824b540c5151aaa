/*
 * Lists peripheral devices, reads a device's capabilities, switches the main light on or off, sets
 * its brightness as a percent, and reads its status.
 */
namespace DORRONO.Embedded.Services;

/// <summary>
/// Driving-coordinator adapter for the PeripheralDevice main-light service.
/// MILL-MES-Upper requests lighting through its capability/policy layer instead.
/// </summary>
public interface IMainLightService
{
    Task<PeripheralDeviceListResult> ListPeripheralDevicesAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default);

    /// <summary>
    /// deviceId is optional here and on each later call, so a null id leaves device choice to the
    /// implementation.
    /// </summary>
    Task<PeripheralDeviceCapabilityResult> GetCapabilitiesAsync(
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<MainLightActionResult> SetEnabledAsync(
        bool enabled,
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    /// <summary>
    /// Brightness is given as an integer percent rather than a raw level.
    /// </summary>
    Task<MainLightActionResult> SetBrightnessPercentAsync(
        int percent,
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);

    Task<MainLightStatusResult> GetStatusAsync(
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
