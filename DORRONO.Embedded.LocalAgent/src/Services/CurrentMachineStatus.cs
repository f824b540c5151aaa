/*
 * Immutable records hold the latest known machine status, optionally with the result of a separate
 * machine state query that keeps its own receive time.
 */
namespace DORRONO.Embedded.LocalAgent.Services;

public sealed record CurrentMachineStatus(
    string MachineState,
    string? OperationalState,
    uint? OperationalStateCode,
    string? ProgramName,
    double? ProgressPercentage,
    IReadOnlyList<string> StatusMessages,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string Source,
    MachineStateQuerySnapshot? MachineStateQuery = null)
{
    /// <summary>
    /// One shared instance reports state "unknown", not connected, an empty message list and null
    /// for every optional value.
    /// </summary>
    public static CurrentMachineStatus Empty { get; } = new(
        "unknown",
        null,
        null,
        null,
        null,
        Array.Empty<string>(),
        null,
        false,
        "MachineStatus",
        null);
}

public sealed record MachineStateQuerySnapshot(
    bool? Success,
    string? Message,
    string? Source,
    DateTimeOffset ReceivedAtUtc,
    DORRONO.Embedded.Services.MachineStateSnapshotResult? Snapshot);
