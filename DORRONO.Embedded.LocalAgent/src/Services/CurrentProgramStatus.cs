/*
 * Immutable snapshot of the current program and connection state; Empty holds no program, no time
 * and is disconnected.
 */
using DORRONO.Embedded;

namespace DORRONO.Embedded.LocalAgent.Services
{
    public sealed record CurrentProgramStatus(
        string? ProgramName,
        DateTimeOffset? ReceivedAtUtc,
        bool IsConnected,
        string Source)
    {
        public static CurrentProgramStatus Empty { get; } =
            new(null, null, false, "MachineStatus");
    }
}
