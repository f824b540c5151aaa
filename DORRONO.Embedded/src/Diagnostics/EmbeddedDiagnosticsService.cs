/*
 * Serves diagnostics by forwarding to the session state source. The snapshot is read on every
 * access and metrics are fetched on every call; nothing is cached here.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.Diagnostics;

public sealed class EmbeddedDiagnosticsService : IEmbeddedDiagnosticsService
{
    private readonly IEmbeddedSessionStateSource _sessionStateSource;

    public EmbeddedDiagnosticsService(IEmbeddedSessionStateSource sessionStateSource)
    {
        _sessionStateSource = sessionStateSource;
    }

    public EmbeddedConnectionSnapshot Current => _sessionStateSource.CurrentSnapshot;

    public EmbeddedCommunicationMetrics GetMetricsSnapshot()
    {
        return _sessionStateSource.GetMetricsSnapshot();
    }
}
