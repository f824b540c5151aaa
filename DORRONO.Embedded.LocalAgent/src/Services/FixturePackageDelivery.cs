/*
 * Defines the records and exception used when a package is received from a leader and handed on to
 * followers, plus a delivery object that owns one temporary package file and the validation lease
 * behind it. The delivery's Metadata and Length read through that lease, so they work only until
 * disposal begins. Disposal happens once however often it is called: it releases the lease, then
 * deletes the file, and logs file-system errors instead of throwing them.
 */
using System;
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>Receives the requested package leader copy and hands the single immutable local copy to follower sync.</summary>
public sealed record FixturePackageReceiveLease(
    Guid OperationId,
    Guid LeaseId,
    DateTimeOffset DeadlineAtUtc,
    FixtureSyncScope Scope,
    string Sku,
    FixtureSyncExecutionBinding Binding,
    CancellationToken CancellationToken);

/// <summary>Leader receipt and bounded follower delivery wait outcomes.</summary>
public sealed record FixturePackageReceiveResult(
    FixturePackageRelayDecision Decision, FixtureSyncOperationSnapshot Snapshot, FixturePackageReceiveLease? Lease);
/// <summary>Follower wait result when the relay finishes within this node's bounded request deadline.</summary>
public sealed record FixturePackageAwaitResult(
    FixturePackageDelivery? Delivery, FixturePackageFailureCode? FailureCode, FixtureSyncError? Error);
/// <summary>Leader upload metadata required by the relay manifest.</summary>
public sealed record FixturePackageUploadMetadata(
    long? DeclaredContentLength,
    string? PackageDigest,
    string? CatalogDigest,
    FixturePackageScope Scope);

public sealed class FixturePackageInboxException : Exception
{
    public FixturePackageInboxException(FixturePackageInboxErrorCode code, string message) : base(message)
    {
        Code = code;
    }

    public FixturePackageInboxErrorCode Code { get; }
}

internal sealed record FixturePackageFailureAcceptance(
    FixturePackageFailureCode Code, DateTimeOffset AcceptedAtUtc);

/// <summary>Delivery owns exactly one validated temp file and the lease that authorizes its consumers.</summary>
public sealed class FixturePackageDelivery : IAsyncDisposable
{
    private readonly ILogger? _logger;
    private readonly Action<string>? _deleteFile;
    /// <summary>
    /// Disposal sets this to null, and from then on Metadata and Length throw
    /// ObjectDisposedException.
    /// </summary>
    private FixturePackageValidationLease? _validationLease;
    /// <summary>
    /// The cached cleanup task, guarded by _disposeLock, so repeated or concurrent DisposeAsync
    /// calls share one run.
    /// </summary>
    private Task? _disposeTask;
    private readonly object _disposeLock = new();

    /// <summary>
    /// Path, both digests and the lease must be non-null, while sku may be null. A deleteFile
    /// delegate, when given, replaces File.Delete during cleanup.
    /// </summary>
    internal FixturePackageDelivery(
        string path, string packageDigest, string catalogDigest, FixturePackageScope scope, string? sku,
        FixturePackageValidationLease validationLease,
        ILogger? logger = null, Action<string>? deleteFile = null)
    {
        Path = path ?? throw new ArgumentNullException(nameof(path));
        PackageDigest = packageDigest ?? throw new ArgumentNullException(nameof(packageDigest));
        CatalogDigest = catalogDigest ?? throw new ArgumentNullException(nameof(catalogDigest));
        Scope = scope;
        Sku = sku;
        _validationLease = validationLease ?? throw new ArgumentNullException(nameof(validationLease));
        _logger = logger;
        _deleteFile = deleteFile;
    }

    public string Path { get; }
    /// <summary>
    /// Comes from the validated metadata rather than the file on disk, so it throws once disposal
    /// has started.
    /// </summary>
    public long Length => Metadata.CompressedFileLength;
    public string PackageDigest { get; }
    public string CatalogDigest { get; }
    public FixturePackageScope Scope { get; }
    public string? Sku { get; }

    public FixturePackageValidation Metadata =>
        _validationLease?.Metadata ?? throw new ObjectDisposedException(nameof(FixturePackageDelivery));

    public ValueTask DisposeAsync()
    {
        // Only the first caller starts DisposeCoreAsync. Later callers await the same task and see
        // its exception if lease disposal failed.
        lock (_disposeLock) _disposeTask ??= DisposeCoreAsync();
        return new ValueTask(_disposeTask);
    }

    private async Task DisposeCoreAsync()
    {
        // Takes the lease exactly once and clears the field before awaiting, so Metadata fails at
        // once even while lease disposal is still running.
        var lease = Interlocked.Exchange(ref _validationLease, null);
        try { if (lease is not null) await lease.DisposeAsync().ConfigureAwait(false); }
        finally
        {
            // Late consumers fail through the disposed lease above. Best-effort cleanup cannot mutate
            // LocalAgent's already-settled operation truth after synchronization has succeeded.
            try
            {
                // Runs in finally, so deletion is tried even when lease disposal throws. That
                // exception still propagates after the attempt.
                if (_deleteFile is null) File.Delete(Path); else _deleteFile(Path);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or System.Security.SecurityException)
            {
                // Only I/O, access and security errors are swallowed, and only the exception type
                // name is logged, not the path. Any other exception from the delete or the
                // delegate propagates.
                _logger?.LogWarning(
                    "Could not delete a relayed fixture package temporary file. ExceptionType={ExceptionType}",
                    ex.GetType().Name);
            }
        }
    }
}
