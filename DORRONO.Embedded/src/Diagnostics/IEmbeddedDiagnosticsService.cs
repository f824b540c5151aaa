/*
 * Defines the connection lifecycle states and the read-only contract for the current snapshot and
 * metrics.
 */
namespace DORRONO.Embedded.Diagnostics;

public enum EmbeddedConnectionLifecycleState
{
    Idle,
    Connecting,
    Connected,
    Disconnecting,
    Lost
}

public interface IEmbeddedDiagnosticsService
{
    EmbeddedConnectionSnapshot Current { get; }

    EmbeddedCommunicationMetrics GetMetricsSnapshot();
}
