/*
 * Immutable result of probing an agent, plus an optional mock-device flag.
 */
namespace DORRONO.Embedded.LocalAgent.Cli;

public sealed record LocalAgentProbeSnapshot(
    bool Reachable,
    bool HttpHealthy,
    bool RuntimeHealthy,
    bool IsLocalAgent)
{
    public bool? MockDeviceEnabled { get; init; }
}
