namespace DORRONO.Embedded.LocalAgent.Configuration;

/// <summary>
/// Settings of the "Cors" section, read by CorsOriginMatcher for both the CORS policy and the
/// private-network preflight.
/// </summary>
public sealed class CorsOptions
{
    /// <summary>
    /// Origins allowed verbatim; matching ignores case.
    /// </summary>
    public string[] AllowedOrigins { get; set; } = [];

    /// <summary>
    /// Also allows any http(s) loopback origin on any port, so a front end served from a local
    /// development server can call the agent.
    /// </summary>
    public bool AllowLocalhostAnyPort { get; set; } = true;
}
