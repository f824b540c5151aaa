/*
 * Immutable record of one cooling status reading; its reading fields are nullable, so an unknown
 * value stays distinct from zero or false.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record CoolingStatusSnapshot(
    uint? CoolingType,
    uint? State,
    bool? Working,
    bool? Ready,
    int? StrengthPercent,
    long? StrengthPercentX10000,
    string? StatusMessage,
    string? StatusSource,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string Source)
{
    /// <summary>
    /// Shared default with no reading: disconnected, every value null, Source still set to
    /// "CoolingStatus".
    /// </summary>
    public static CoolingStatusSnapshot Empty { get; } = new(
        CoolingType: null,
        State: null,
        Working: null,
        Ready: null,
        StrengthPercent: null,
        StrengthPercentX10000: null,
        StatusMessage: null,
        StatusSource: null,
        ReceivedAtUtc: null,
        IsConnected: false,
        Source: "CoolingStatus");
}
