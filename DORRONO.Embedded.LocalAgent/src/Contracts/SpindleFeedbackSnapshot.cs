/*
 * Immutable record holding one spindle feedback reading, where nullable readings let a missing
 * value stay distinct from zero.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record SpindleFeedbackSnapshot(
    double? ActualSpeedRpm,
    double? ActualCurrent,
    double? TargetSpeedRpm,
    double? TargetCurrent,
    double? Angle,
    double? Temperature,
    uint? Mode,
    string? Debug,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string Source)
{
    /// <summary>
    /// Shared disconnected default: every reading and ReceivedAtUtc are null, and Source is
    /// "SpindleFeedback".
    /// </summary>
    public static SpindleFeedbackSnapshot Empty { get; } = new(
        ActualSpeedRpm: null,
        ActualCurrent: null,
        TargetSpeedRpm: null,
        TargetCurrent: null,
        Angle: null,
        Temperature: null,
        Mode: null,
        Debug: null,
        ReceivedAtUtc: null,
        IsConnected: false,
        Source: "SpindleFeedback");
}
