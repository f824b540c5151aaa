namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// Shared request for the peripheral-led service endpoints.
/// </summary>
/// <param name="DeviceId">Optional explicit device id.</param>
/// <param name="Enabled">True to turn the light on and false to turn it off.</param>
/// <param name="Percent">Optional brightness percentage.</param>
/// <param name="TimeoutMs">Optional override for the command timeout.</param>
public sealed record LedActionRequest(
    string? DeviceId,
    bool? Enabled,
    int? Percent,
    uint? TimeoutMs);
