/*
 * Immutable records hold accessory-readiness and reconstruction status snapshots. Nullable members
 * mean a value was not reported, and each record has a shared Empty default with nothing reported
 * and IsConnected false.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record AccessoryReadinessSnapshot(
    uint? OverallState,
    bool? Ready,
    bool? Matched,
    IReadOnlyList<AccessoryStatusSnapshot> Accessories,
    string? StatusMessage,
    string? StatusSource,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string? Source)
{
    /// <summary>
    /// Accessories is an empty array rather than null, so callers can enumerate it without a null
    /// check. Source is the only text member set here.
    /// </summary>
    public static AccessoryReadinessSnapshot Empty { get; } = new(
        OverallState: null,
        Ready: null,
        Matched: null,
        Accessories: Array.Empty<AccessoryStatusSnapshot>(),
        StatusMessage: null,
        StatusSource: null,
        ReceivedAtUtc: null,
        IsConnected: false,
        Source: "AccessoryReadiness");
}

/// <summary>
/// Every flag is nullable, so false and not reported stay distinct.
/// </summary>
public sealed record AccessoryStatusSnapshot(
    string? AccessoryId,
    string? DisplayName,
    bool? Required,
    bool? Installed,
    bool? Connected,
    bool? Matched,
    bool? Ready,
    string? StatusMessage);

/// <summary>
/// OperationId defaults to null, so callers may leave it out.
/// </summary>
public sealed record ReconstructionStatusSnapshot(
    string State,
    uint? StateCode,
    string? Stage,
    uint? StageCode,
    double? ProgressPercentage,
    uint? SetupId,
    string? Source,
    ulong? ResultCode,
    string? Message,
    bool IsTerminal,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string? OperationId = null)
{
    /// <summary>
    /// State is non-nullable, so this default uses the placeholder "unknown" instead of null. A
    /// with-expression derives a changed copy and leaves the shared instance as it is.
    /// </summary>
    public static ReconstructionStatusSnapshot Empty { get; } = new(
        State: "unknown",
        StateCode: null,
        Stage: null,
        StageCode: null,
        ProgressPercentage: null,
        SetupId: null,
        Source: null,
        ResultCode: null,
        Message: null,
        IsTerminal: false,
        ReceivedAtUtc: null,
        IsConnected: false,
        OperationId: null);
}
