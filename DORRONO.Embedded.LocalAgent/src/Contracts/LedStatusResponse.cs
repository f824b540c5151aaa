using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// Normalized LED status response for UI-facing callers.
/// </summary>
/// <param name="Status">Operation status, such as <c>ok</c>.</param>
/// <param name="Success">True when the status call succeeded.</param>
/// <param name="Message">Human-readable status message.</param>
/// <param name="RawStatusesJson">Raw statuses JSON from the firmware, when available.</param>
/// <param name="Online">True when the LED is online, when the response exposes that field.</param>
/// <param name="Enabled">True when the LED is enabled, when the response exposes that field.</param>
/// <param name="BrightnessPercent">Brightness percentage from the firmware, when available.</param>
/// <param name="PercentX10000">Raw brightness value from the firmware, when available.</param>
/// <param name="ActionState">Current action state reported by the firmware, when available.</param>
public sealed record LedStatusResponse(
    string Status,
    bool Success,
    string Message,
    string RawStatusesJson,
    bool? Online,
    bool? Enabled,
    int? BrightnessPercent,
    long? PercentX10000,
    string? ActionState)
{
    /// <summary>
    /// Every field is copied through as-is, so Status is "ok" regardless of Success. Nullable
    /// fields stay null when the firmware omits them. PercentX10000 is passed alongside
    /// BrightnessPercent without being converted or cross-checked, so the two can disagree if the
    /// source values do. Read BrightnessPercent for display and PercentX10000 for the raw reading.
    /// </summary>
    public static LedStatusResponse FromResult(MainLightStatusResult result) =>
        new(
            Status: "ok",
            Success: result.Success,
            Message: result.Message,
            RawStatusesJson: result.RawStatusesJson,
            Online: result.Online,
            Enabled: result.Enabled,
            BrightnessPercent: result.BrightnessPercent,
            PercentX10000: result.PercentX10000,
            ActionState: result.ActionState);
}
