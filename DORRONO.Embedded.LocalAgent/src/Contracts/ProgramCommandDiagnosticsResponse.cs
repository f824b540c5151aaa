/*
 * Pairs a recorded command attempt with an optionally observed program name, machine state and
 * receipt time.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record ProgramCommandDiagnosticsResponse(
    ProgramCommandAttempt Recorded,
    string? ObservedProgramName,
    string? ObservedMachineState,
    DateTimeOffset? ObservedReceivedAtUtc);
