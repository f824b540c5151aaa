/*
 * Describes an exported diagnostic log archive by path and file name. Wraps it in a disposable
 * lease whose release callback runs once. Defines the errors for an export already in progress and
 * for exceeding the compression timeout, whose message carries the limit in seconds.
 */
using Microsoft.Extensions.Hosting;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed record DiagnosticLogArchive(string Path, string FileName);

/// <summary>Keeps an exported archive alive while the HTTP stream transmits it.</summary>
public sealed class DiagnosticLogArchiveLease : IDisposable
{
    private readonly Action _release;
    private int _disposed;

    internal DiagnosticLogArchiveLease(DiagnosticLogArchive archive, Action release)
    {
        Archive = archive;
        _release = release;
    }

    public DiagnosticLogArchive Archive { get; }

    public void Dispose()
    {
        // Exchange lets only the first Dispose call run the release callback, even when two
        // threads dispose the lease at once.
        if (Interlocked.Exchange(ref _disposed, 1) != 0)
        {
            return;
        }

        _release();
    }
}

public sealed class DiagnosticLogArchiveBusyException : Exception
{
    public DiagnosticLogArchiveBusyException()
        : base("Diagnostic log archive export is already in progress.")
    {
    }
}

public sealed class DiagnosticLogArchiveTimeoutException : TimeoutException
{
    public DiagnosticLogArchiveTimeoutException(int timeoutSeconds, Exception innerException)
        : base($"Diagnostic log archive export exceeded the {timeoutSeconds} second compression timeout.", innerException)
    {
    }
}
