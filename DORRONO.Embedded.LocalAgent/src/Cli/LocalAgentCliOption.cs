namespace DORRONO.Embedded.LocalAgent.Cli;

/// <summary>
/// The options a command accepts; each command passes its own set to LocalAgentCliOptions.Parse,
/// which rejects any option outside it as unknown.
/// </summary>
[Flags]
public enum LocalAgentCliOption
{
    Json = 1 << 0,
    Timeout = 1 << 1,
    Urls = 1 << 2,
    MockDevice = 1 << 3,
    Port = 1 << 4,
    PreferredPort = 1 << 5,
    FallbackPorts = 1 << 6,
    Ownership = 1 << 7,
    StartupId = 1 << 8
}
