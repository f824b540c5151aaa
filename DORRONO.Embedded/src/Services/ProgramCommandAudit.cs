/*
 * Keeps only the most recent program command attempt, overwriting it on each Record. A lock guards
 * both the read and the write, so concurrent callers see either the old or the new record, never a
 * partial update. Last is null until the first Record.
 */
using DORRONO.Embedded.Diagnostics;

namespace DORRONO.Embedded.Services;

public sealed record ProgramCommandAttempt(
    string Command,
    uint CommandCode,
    string? RequestedReference,
    string? ResolvedProgramName,
    DateTimeOffset PublishedAtUtc,
    bool PublishSucceeded,
    string? Error,
    EmbeddedCommunicationMetrics Metrics,
    string SessionState,
    string ActiveLink);

public sealed class ProgramCommandAudit : IProgramCommandAudit
{
    private readonly object _gate = new();
    private ProgramCommandAttempt? _last;

    public ProgramCommandAttempt? Last
    {
        get
        {
            lock (_gate)
                return _last;
        }
    }

    public void Record(ProgramCommandAttempt attempt)
    {
        ArgumentNullException.ThrowIfNull(attempt);
        lock (_gate)
            _last = attempt;
    }
}
