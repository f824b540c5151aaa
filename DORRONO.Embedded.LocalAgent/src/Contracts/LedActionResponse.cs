using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// Generic response envelope for LED set-state actions.
/// </summary>
/// <param name="Status">Operation status, such as <c>ok</c>.</param>
/// <param name="Success">True when the action succeeded.</param>
/// <param name="Message">Human-readable status message.</param>
/// <param name="ResultJson">Raw JSON result returned by the firmware, when available.</param>
public sealed record LedActionResponse(
    string Status,
    bool Success,
    string Message,
    string ResultJson)
{
    /// <summary>
    /// Status is always "ok" here, even when the firmware action failed. Callers must read Success
    /// to tell outcomes apart, since Status only reports that the request itself was handled.
    /// </summary>
    public static LedActionResponse FromResult(MainLightActionResult result) =>
        new(
            Status: "ok",
            Success: result.Success,
            Message: result.Message,
            ResultJson: result.ResultJson);
}
