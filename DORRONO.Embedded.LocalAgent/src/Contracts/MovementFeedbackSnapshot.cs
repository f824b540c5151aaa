/*
 * Immutable record holding one motion-feedback reading: axis positions and velocities, feed rate,
 * spindle velocity, packet and line progress, per-axis homing status, receive time, connection
 * state and a source label. Every reading is nullable, so an absent value stays distinct from
 * zero.
 */
using System;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// As a record, two snapshots compare equal only when every field matches.
/// </summary>
public sealed record MovementFeedbackSnapshot(
    double? FeedAxisX,
    double? FeedAxisY,
    double? FeedAxisZ,
    double? FeedAxisA,
    double? FeedAxisVelocityX,
    double? FeedAxisVelocityY,
    double? FeedAxisVelocityZ,
    double? ActualFeedRate,
    bool? ActualFeedRateValid,
    double? SpindleVelocity,
    uint? FinishedPacketIndex,
    uint? CompletedGCodeLine,
    uint? CompletedLineNumber,
    uint? ExecutingGCodeLine,
    uint? ExecutingLineNumber,
    uint? HomingStatusX,
    uint? HomingStatusY,
    uint? HomingStatusZ,
    uint? HomingStatusA,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string Source)
{
    /// <summary>
    /// Created once and returned as the same instance on each access: all readings null and
    /// IsConnected false, but Source still carries its label.
    /// </summary>
    public static MovementFeedbackSnapshot Empty { get; } = new(
        FeedAxisX: null,
        FeedAxisY: null,
        FeedAxisZ: null,
        FeedAxisA: null,
        FeedAxisVelocityX: null,
        FeedAxisVelocityY: null,
        FeedAxisVelocityZ: null,
        ActualFeedRate: null,
        ActualFeedRateValid: null,
        SpindleVelocity: null,
        FinishedPacketIndex: null,
        CompletedGCodeLine: null,
        CompletedLineNumber: null,
        ExecutingGCodeLine: null,
        ExecutingLineNumber: null,
        HomingStatusX: null,
        HomingStatusY: null,
        HomingStatusZ: null,
        HomingStatusA: null,
        ReceivedAtUtc: null,
        IsConnected: false,
        Source: "MovementFeedback");
}
