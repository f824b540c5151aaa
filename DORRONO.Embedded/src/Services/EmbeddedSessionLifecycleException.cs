using DORRONO.Embedded.Diagnostics;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Thrown when a connect, disconnect or reconnect is refused because another lifecycle step owns
/// the session; LifecycleState is the state that refused it.
/// </summary>
public sealed class EmbeddedSessionLifecycleException : InvalidOperationException
{
    public EmbeddedSessionLifecycleException(string message, EmbeddedConnectionLifecycleState state)
        : base(message)
    {
        LifecycleState = state;
    }

    public EmbeddedConnectionLifecycleState LifecycleState { get; }
}
