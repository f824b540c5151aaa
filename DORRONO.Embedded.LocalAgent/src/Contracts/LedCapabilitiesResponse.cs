using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// HTTP contract for querying LED discovery evidence and cached state.
/// </summary>
/// <param name="Status">Operation status, such as <c>ok</c>.</param>
/// <param name="Success">True when the capability lookup succeeded.</param>
/// <param name="Message">Human-readable status message.</param>
/// <param name="Device">Device capability envelope with discovery evidence and cached LED state.</param>
public sealed record LedCapabilitiesResponse(
    string Status,
    bool Success,
    string Message,
    PeripheralDeviceResponse? Device)
{
    /// <summary>
    /// Status is fixed to "ok" while Success carries the lookup outcome. A null Device stays null
    /// rather than becoming an empty envelope, so callers must null-check Device even when Success
    /// is true.
    /// </summary>
    public static LedCapabilitiesResponse FromResult(PeripheralDeviceCapabilityResult result) =>
        new(
            Status: "ok",
            Success: result.Success,
            Message: result.Message,
            Device: result.Device is null
                ? null
                : PeripheralDeviceResponse.FromResult(result.Device));
}
