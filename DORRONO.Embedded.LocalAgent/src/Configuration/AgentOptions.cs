namespace DORRONO.Embedded.LocalAgent.Configuration;

/// <summary>
/// Settings of the "Agent" section. The upload caps (GCodeMaxUploadBytes,
/// TaskPackageMaxUploadBytes) sit in the same section but are read raw by their endpoints.
/// </summary>
public sealed class AgentOptions
{
    /// <summary>
    /// The CLI probe recognises a running agent only when this name contains
    /// "DORRONO Embedded Local Agent", so a renamed agent is treated as a foreign service.
    /// </summary>
    public string Name { get; set; } = "DORRONO Embedded Local Agent";

    public string Version { get; set; } = "1.0.0";

    /// <summary>
    /// When false, LocalAgentAuthMiddleware lets every request through without a token.
    /// </summary>
    public bool RequireToken { get; set; } = true;

    /// <summary>
    /// The token every protected route asks for. It defaults to the built-in token; an install
    /// that sets its own must give its clients the same value.
    /// </summary>
    public string Token { get; set; } = "<agent-token>";
}
