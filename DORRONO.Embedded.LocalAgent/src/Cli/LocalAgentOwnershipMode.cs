namespace DORRONO.Embedded.LocalAgent.Cli;

/// <summary>
/// Exclusive runs a private instance on an automatically chosen port; ReuseExisting shares one
/// agent on a fixed URL. The descriptor stores them as "exclusive" and "reuse-existing".
/// </summary>
public enum LocalAgentOwnershipMode
{
    Exclusive,
    ReuseExisting
}
