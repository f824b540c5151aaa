/*
 * Read access to the current session, its snapshot and its metrics, where the session may be null.
 * Also a coordinator that detaches a session's subscriptions, given a reason string.
 */
using Dorrono;
using DORRONO.Embedded.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace DORRONO.Embedded.Services;

public interface IEmbeddedSessionStateSource
{
    EmbeddedConnectionSnapshot CurrentSnapshot { get; }

    EmbeddedCommunicationMetrics GetMetricsSnapshot();

    IDorronoSdkSession? CurrentSession { get; }
}

public interface IEmbeddedSessionSubscriptionCoordinator
{
    void DetachSubscriptions(IDorronoSdkSession session, string reason);
}
