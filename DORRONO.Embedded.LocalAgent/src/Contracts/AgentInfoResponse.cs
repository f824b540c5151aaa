/*
 * Response record reporting the agent's name, version, availability and mock-device flag.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record AgentInfoResponse(
    string Name,
    string Version,
    bool AgentAvailable)
{
    public bool MockDeviceEnabled { get; init; }
}
