/*
 * Receives an uploaded fixture package stream into a private temp directory, checks it, and hands
 * it to the sync coordinator. ReceiveAsync validates the metadata and takes a receive lease from
 * FixtureSyncCoordinator. It then streams the body into a uniquely named .partial file while
 * hashing it, checks size, length and SHA-256 digest, and runs the validator. The file is wrapped
 * in a FixturePackageDelivery and the arrival is persisted through the coordinator. A refused or
 * failed receive ends the lease with an error code and deletes its partial file. Root checks, file
 * creation and deletes run under one lock, and the constructor prepares the directory and clears
 * leftover files before any receive.
 */
using System.Security.Cryptography;
using DORRONO.Embedded.LocalAgent.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Does its work in the constructor and in ReceiveAsync; the hosted-service hooks only register it
/// with the host.
/// </summary>
public sealed class FixturePackageInbox : IHostedService
{
    private const string OwnedDirectoryName = "fixture-relay";
    /// <summary>
    /// Total tries at creating a partial file; only a DirectoryNotFoundException on a try before
    /// the last one leads to another try.
    /// </summary>
    private const int MaxPartialCreateAttempts = 2;
    private const string InboxUnavailableMessage = "The fixture package inbox is unavailable.";
    private readonly FixtureSyncCoordinator _coordinator;
    private readonly IFixturePackageValidator _validator;
    private readonly FixtureLibraryOptions _options;
    private readonly ILogger<FixturePackageInbox> _logger;
    private readonly string _rootPath;
    /// <summary>
    /// Host shutdown token; it cancels reads and ends file writes and persistence even when the
    /// request is still open.
    /// </summary>
    private readonly CancellationToken _stoppingToken;
    /// <summary>
    /// Serializes root checks, partial-file creation and deletes within this instance, so a check
    /// and the file operation it guards cannot interleave with another call's.
    /// </summary>
    private readonly object _rootGate = new();

    /// <summary>
    /// Places the inbox under the system temp directory and takes the stopping token from the host
    /// lifetime.
    /// </summary>
    public FixturePackageInbox(
        FixtureSyncCoordinator coordinator,
        IFixturePackageValidator validator,
        IOptions<FixtureLibraryOptions> options,
        IHostApplicationLifetime lifetime,
        ILogger<FixturePackageInbox> logger)
        : this(
            coordinator,
            validator,
            options,
            logger,
            Path.Combine(Path.GetTempPath(), "dorrono-local-agent", OwnedDirectoryName),
            (lifetime ?? throw new ArgumentNullException(nameof(lifetime))).ApplicationStopping)
    {
    }

    /// <summary>
    /// Accepts any root path and token, so the inbox can run against another directory. Directory
    /// preparation and leftover deletion run synchronously here, and any failure in them propagates
    /// out of the constructor, so no instance exists without a prepared root.
    /// </summary>
    internal FixturePackageInbox(
        FixtureSyncCoordinator coordinator,
        IFixturePackageValidator validator,
        IOptions<FixtureLibraryOptions> options,
        ILogger<FixturePackageInbox> logger,
        string rootPath,
        CancellationToken stoppingToken)
    {
        _coordinator = coordinator ?? throw new ArgumentNullException(nameof(coordinator));
        _validator = validator ?? throw new ArgumentNullException(nameof(validator));
        // The normalized options supply the size limits and the per-read timeout used by every
        // receive.
        _options = (options ?? throw new ArgumentNullException(nameof(options))).Value.Normalize();
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        // Fixed once here; EnsureNormalizedRoot later compares against this exact string.
        _rootPath = NormalizeOwnedRoot(rootPath);
        _stoppingToken = stoppingToken;
        PrepareOwnedRootAtStartup();
        // Deletes .partial files from earlier runs before any receive can create new ones.
        DeleteStartupLeftovers();
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public async Task<FixturePackageRelayResult> ReceiveAsync(
        Guid operationId,
        Stream body,
        FixturePackageUploadMetadata metadata,
        FixtureSyncExecutionBinding? currentBinding,
        Func<FixtureSyncExecutionBinding?> currentBindingProvider,
        CancellationToken requestAborted)
    {
        ArgumentNullException.ThrowIfNull(body);
        ArgumentNullException.ThrowIfNull(currentBindingProvider);

        // Runs before a lease is taken, so bad metadata or an oversized declared length throws
        // without touching coordinator state.
        var maxBytes = ValidateMetadataBeforeReceive(operationId, metadata);
        // Reads and validation stop when either the client aborts or the host begins stopping.
        using var linkedCancellation = CancellationTokenSource.CreateLinkedTokenSource(requestAborted, _stoppingToken);
        var linkedToken = linkedCancellation.Token;
        // A null lease means the coordinator refused the receive; its decision and snapshot are
        // returned after NormalizeCoordinatorResult maps timeouts to an exception.
        var initialResult = _coordinator.TryAcquirePackageReceive(operationId, currentBinding);
        if (initialResult.Lease is null)
        {
            return NormalizeCoordinatorResult(
                new FixturePackageRelayResult(initialResult.Decision, initialResult.Snapshot));
        }
        // The binding is read again after the lease is taken; if the session or device changed
        // meanwhile, the coordinator's answer for the current binding is returned instead.
        var initialBoundResult = CheckCurrentBinding(operationId, initialResult.Lease, currentBindingProvider);
        if (initialBoundResult is not null)
        {
            return NormalizeCoordinatorResult(initialBoundResult);
        }

        FixturePackageReceiveLease? lease = null;
        string? partialPath = null;
        FileStream? fileStream = null;
        FixturePackageValidationLease? validationLease = null;
        FixturePackageDelivery? delivery = null;
        var relayCompleted = false;
        // Set when creating the partial file needed to recreate the root or retry; reported in the
        // final log entry.
        var recoveryAttempted = false;

        try
        {
            lease = initialResult.Lease;
            var activeLease = lease;

            (fileStream, partialPath, var openRecoveryAttempted) = OpenPartialWriter(operationId);
            recoveryAttempted |= openRecoveryAttempted;
            using var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
            long written = 0;
            var declaredLength = metadata.DeclaredContentLength;
            var timeoutMilliseconds = _options.PackageRelayTimeoutMilliseconds;
            // One reusable buffer per request; 81920 bytes matches the FileStream buffer size
            // below.
            var buffer = new byte[81920];

            while (true)
            {
                int read;
                try
                {
                    // The timeout is per read: each ReadAsync gets a fresh source. With 30000 ms,
                    // a body that sends a chunk every 20 seconds never times out, however long the
                    // whole upload takes.
                    using var readTimeout = timeoutMilliseconds == System.Threading.Timeout.Infinite
                        ? null
                        : new CancellationTokenSource(TimeSpan.FromMilliseconds(timeoutMilliseconds));
                    using var readCancellation = readTimeout is null
                        ? CancellationTokenSource.CreateLinkedTokenSource(linkedToken)
                        : CancellationTokenSource.CreateLinkedTokenSource(linkedToken, readTimeout.Token);
                    read = await body.ReadAsync(buffer, readCancellation.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!linkedToken.IsCancellationRequested)
                {
                    // The lease is failed here with the timeout code before the exception leaves,
                    // so the operation records a timeout rather than a generic refusal.
                    FailReceive(
                        operationId,
                        activeLease.LeaseId,
                        "PACKAGE_RELAY_TIMEOUT",
                        "Fixture package relay timed out.");
                    throw new FixturePackageInboxException(
                        FixturePackageInboxErrorCode.PackageRelayTimeout,
                        "Fixture package relay timed out.");
                }
                // Zero bytes from ReadAsync marks end of stream; an empty body reaches the length
                // and digest checks with written at 0.
                if (read == 0)
                {
                    break;
                }
                // Written as a subtraction so written + read is never formed. With maxBytes 100,
                // written 90 and read 20, 90 > 80 refuses the package before the extra bytes reach
                // the file.
                if (written > maxBytes - read)
                {
                    throw new FixturePackageInboxException(
                        FixturePackageInboxErrorCode.PackageTooLarge,
                        "Fixture package exceeds the allowed size.");
                }

                // Bytes are written before they are hashed, and the hash covers exactly the bytes
                // on disk.
                await fileStream.WriteAsync(buffer.AsMemory(0, read), _stoppingToken).ConfigureAwait(false);
                hash.AppendData(buffer, 0, read);
                written += read;
            }

            // Only applies when a Content-Length was sent; declared 1000 with a stream ending at
            // 900 bytes is refused.
            if (declaredLength.HasValue && written != declaredLength.Value)
            {
                throw new FixturePackageInboxException(
                    FixturePackageInboxErrorCode.ContentLengthMismatch,
                    "Fixture package length does not match HTTP Content-Length.");
            }
            // Lowercase hex of SHA-256 is 64 characters, matching the shape IsLowerHexDigest
            // demanded, so an ordinal comparison suffices.
            var actualDigest = Convert.ToHexString(hash.GetHashAndReset()).ToLowerInvariant();
            if (!string.Equals(actualDigest, metadata.PackageDigest, StringComparison.Ordinal))
            {
                throw new FixturePackageInboxException(
                    FixturePackageInboxErrorCode.PackageDigestMismatch,
                    "Fixture package digest does not match.");
            }

            // The writer is closed first, because the validator opens the file itself. Once the
            // file is validated it belongs to the delivery, which deletes it on dispose; clearing
            // the locals keeps the finally block from disposing or deleting a file the delivery
            // owns.
            await fileStream.DisposeAsync().ConfigureAwait(false);
            fileStream = null;
            // The SKU comes from the lease, not the upload, and is passed only for single-SKU
            // packages.
            var sku = metadata.Scope == FixturePackageScope.SingleSku ? activeLease.Sku : null;
            validationLease = await _validator.ValidateAsync(
                partialPath,
                written,
                metadata.PackageDigest!,
                metadata.Scope,
                sku,
                linkedToken).ConfigureAwait(false);
            delivery = new FixturePackageDelivery(
                partialPath,
                metadata.PackageDigest!,
                metadata.CatalogDigest!,
                metadata.Scope,
                sku,
                validationLease,
                _logger);
            validationLease = null;
            partialPath = null;

            // The delivery is passed while still owned here; it is disposed below on success and
            // by DisposeDeliveryAfterFailureAsync if persistence throws or returns a refusal.
            var persisted = await _coordinator.PersistPackageArrivalAsync(
                operationId,
                activeLease.LeaseId,
                delivery,
                _stoppingToken).ConfigureAwait(false);
            // A null result is reported as invalid metadata; the second catch then fails the lease
            // with that code.
            if (persisted is null)
            {
                throw new FixturePackageInboxException(
                    FixturePackageInboxErrorCode.InvalidPackageMetadata,
                    "Fixture package metadata is invalid.");
            }
            if (persisted.Value.Kind == FixturePackageArrivalPersistenceKind.Failed)
            {
                throw new FixturePackageInboxException(
                    FixturePackageInboxErrorCode.InvalidPackageContent,
                    "Fixture package arrival could not be persisted.");
            }

            // Disposing on success also releases the delivery's file and validation lease.
            await delivery.DisposeAsync().ConfigureAwait(false);
            delivery = null;
            relayCompleted = true;
            // AlreadyArrived maps to DuplicateCommitted and DeviceSessionChanged is passed
            // through; any other kind counts as Completed.
            return persisted.Value.Kind switch
            {
                FixturePackageArrivalPersistenceKind.AlreadyArrived =>
                    new FixturePackageRelayResult(FixturePackageRelayDecision.DuplicateCommitted, persisted.Value.Snapshot),
                FixturePackageArrivalPersistenceKind.DeviceSessionChanged =>
                    new FixturePackageRelayResult(FixturePackageRelayDecision.DeviceSessionChanged, persisted.Value.Snapshot),
                _ => new FixturePackageRelayResult(FixturePackageRelayDecision.Completed, persisted.Value.Snapshot)
            };
        }
        catch (Exception exception) when (IsInboxFileSystemFailure(exception))
        {
            // Any inbox file-system failure becomes PackageInboxUnavailable, and the lease ends
            // with PACKAGE_RELAY_UNAVAILABLE.
            if (lease is not null)
            {
                await DisposeValidationLeaseAfterFailureAsync(operationId, validationLease).ConfigureAwait(false);
                await DisposeDeliveryAfterFailureAsync(operationId, delivery).ConfigureAwait(false);
                _coordinator.FailPackageReceive(
                    operationId,
                    lease.LeaseId,
                    new FixtureSyncError(
                        "awaiting_package",
                        "PACKAGE_RELAY_UNAVAILABLE",
                        "Fixture package relay is unavailable."));
            }
            throw new FixturePackageInboxException(
                FixturePackageInboxErrorCode.PackageInboxUnavailable,
                "Fixture package inbox is unavailable.");
        }
        catch (Exception exception) when (lease is not null
            && exception is FixturePackageInboxException or FixturePackageValidationException)
        {
            // A refused package ends its operation with the refusal's code, so the operation
            // reports why. After a read timeout FailReceive has already run and finds no lease.
            await DisposeValidationLeaseAfterFailureAsync(operationId, validationLease).ConfigureAwait(false);
            await DisposeDeliveryAfterFailureAsync(operationId, delivery).ConfigureAwait(false);
            FailReceive(
                operationId,
                lease.LeaseId,
                exception is FixturePackageInboxException inboxException
                    ? FixtureSyncWire.ErrorCode(inboxException.Code)
                    : FixtureSyncWire.ErrorCode(((FixturePackageValidationException)exception).Code),
                exception.Message);
            throw;
        }
        catch (OperationCanceledException)
            when (requestAborted.IsCancellationRequested && !_stoppingToken.IsCancellationRequested)
        {
            if (lease is not null)
            {
                await DisposeValidationLeaseAfterFailureAsync(operationId, validationLease).ConfigureAwait(false);
                await DisposeDeliveryAfterFailureAsync(operationId, delivery).ConfigureAwait(false);
                _coordinator.FailPackageReceive(
                    operationId,
                    lease.LeaseId,
                    new FixtureSyncError(
                        "awaiting_package",
                        "PACKAGE_RELAY_DISCONNECTED",
                        "Fixture package relay disconnected."));
            }
            throw;
        }
        finally
        {
            // Still set only when the body failed before the writer was closed.
            if (fileStream is not null)
            {
                await DisposePartialWriterAfterFailureAsync(operationId, fileStream).ConfigureAwait(false);
            }
            // partialPath stays set until the delivery takes the file, so a failure at any earlier
            // step deletes the partial file here.
            if (!relayCompleted || partialPath is not null)
            {
                var cleanupPath = partialPath;
                if (cleanupPath is not null)
                {
                    // Runs the synchronous lock and file I/O of the delete on the thread pool
                    // instead of the request's thread.
                    await Task.Run(() => DeletePartialNoThrow(cleanupPath, operationId)).ConfigureAwait(false);
                }
            }
            LogInboxResult(
                operationId,
                "receive_request",
                nameof(FixturePackageInboxException),
                recoveryAttempted,
                relayCompleted ? "succeeded" : "failed_before_accept");
        }
    }

    /// <summary>
    /// Returns the byte limit for the package's scope, after checking digest shapes, a defined
    /// scope and a non-negative length. A null declared length passes both length comparisons, so
    /// only the streaming loop enforces the limit then.
    /// </summary>
    private long ValidateMetadataBeforeReceive(
        Guid operationId,
        FixturePackageUploadMetadata metadata)
    {
        if (!IsLowerHexDigest(metadata.PackageDigest) ||
            !IsLowerHexDigest(metadata.CatalogDigest) ||
            !Enum.IsDefined(metadata.Scope) ||
            metadata.DeclaredContentLength < 0)
        {
            throw InvalidMetadata();
        }

        // An existing operation fixes the scope: a SingleSku operation needs a SingleSku package,
        // and any other operation scope needs Full.
        var existingSnapshot = _coordinator.Get(operationId);
        if (existingSnapshot is not null)
        {
            var expectedScope = existingSnapshot.Scope == FixtureSyncScope.SingleSku
                ? FixturePackageScope.SingleSku
                : FixturePackageScope.Full;
            if (metadata.Scope != expectedScope)
            {
                throw InvalidMetadata();
            }
        }

        var maxBytes = metadata.Scope == FixturePackageScope.SingleSku
            ? _options.MaxSkuPackageBytes
            : _options.MaxFullPackageBytes;
        if (metadata.DeclaredContentLength > maxBytes)
        {
            throw new FixturePackageInboxException(
                FixturePackageInboxErrorCode.PackageTooLarge,
                "Fixture package exceeds the allowed size.");
        }

        return maxBytes;
    }

    /// <summary>
    /// Returns null when the binding held by the lease is still current, that is the same session
    /// object by reference and the same device ID by ordinal comparison. Otherwise it asks the
    /// coordinator again with the current binding and returns that result.
    /// </summary>
    private FixturePackageRelayResult? CheckCurrentBinding(
        Guid operationId,
        FixturePackageReceiveLease lease,
        Func<FixtureSyncExecutionBinding?> currentBindingProvider)
    {
        var currentBinding = currentBindingProvider();
        if (currentBinding is not null &&
            ReferenceEquals(currentBinding.Session, lease.Binding.Session) &&
            string.Equals(
                currentBinding.DeviceId,
                lease.Binding.DeviceId,
                StringComparison.Ordinal))
        {
            return null;
        }

        var currentResult = _coordinator.TryAcquirePackageReceive(operationId, currentBinding);
        return new FixturePackageRelayResult(currentResult.Decision, currentResult.Snapshot);
    }

    private FixturePackageRelayResult? FailReceive(
        Guid operationId,
        Guid leaseId,
        string code,
        string message)
    {
        return _coordinator.FailPackageReceive(
            operationId,
            leaseId,
            new FixtureSyncError("awaiting_package", code, message));
    }

    /// <summary>
    /// Turns a relay timeout, whether reported as the decision or as the snapshot's error code,
    /// into an exception, and relabels a snapshot carrying DEVICE_SESSION_CHANGED with that
    /// decision.
    /// </summary>
    private static FixturePackageRelayResult NormalizeCoordinatorResult(
        FixturePackageRelayResult result)
    {
        if (result.Decision == FixturePackageRelayDecision.PackageRelayTimeout ||
            string.Equals(result.Snapshot?.Error?.Code, "PACKAGE_RELAY_TIMEOUT", StringComparison.Ordinal))
        {
            throw new FixturePackageInboxException(
                FixturePackageInboxErrorCode.PackageRelayTimeout,
                "Fixture package relay timed out.");
        }
        if (string.Equals(result.Snapshot?.Error?.Code, "DEVICE_SESSION_CHANGED", StringComparison.Ordinal))
        {
            return new FixturePackageRelayResult(FixturePackageRelayDecision.DeviceSessionChanged, result.Snapshot);
        }
        return result;
    }

    /// <summary>
    /// Accepts exactly 64 characters of 0-9 and a-f; uppercase hex and null both fail.
    /// </summary>
    private static bool IsLowerHexDigest(string value)
    {
        return value is { Length: 64 } &&
               value.All(character =>
                   character is >= '0' and <= '9' or >= 'a' and <= 'f');
    }

    private static FixturePackageInboxException InvalidMetadata()
    {
        return new FixturePackageInboxException(
            FixturePackageInboxErrorCode.InvalidPackageMetadata,
            "Fixture package metadata is invalid.");
    }

    /// <summary>
    /// Each try re-prepares the root, so a root deleted since startup is recreated before the file
    /// is created. The random name and CreateNew stop an existing file from being reused, and
    /// FileShare.None keeps others from opening it while it is written.
    /// </summary>
    private OpenedPartialWriter OpenPartialWriter(Guid operationId)
    {
        var recoveryAttempted = false;
        for (var attempt = 0; attempt < MaxPartialCreateAttempts; attempt++)
        {
            recoveryAttempted |= PrepareOwnedRootForReceive(operationId);
            var candidatePath = Path.Combine(_rootPath, $"{Guid.NewGuid():N}.partial");
            FileStream? candidate = null;
            try
            {
                lock (_rootGate)
                {
                    // Checked before and after creation inside the lock, so a link swapped into
                    // the path during creation is caught before the stream is returned.
                    EnsureOwnedRootIsTrusted();
                    candidate = new FileStream(
                        candidatePath,
                        FileMode.CreateNew,
                        FileAccess.Write,
                        FileShare.None,
                        bufferSize: 81920,
                        FileOptions.Asynchronous | FileOptions.SequentialScan);
                    EnsureOwnedRootIsTrusted();
                    EnsureNotReparsePoint(candidatePath);
                }
                return new OpenedPartialWriter(candidate, candidatePath, recoveryAttempted);
            }
            catch (Exception exception) when (IsInboxFileSystemFailure(exception))
            {
                if (candidate is not null)
                {
                    try
                    {
                        candidate.Dispose();
                    }
                    catch (Exception disposeException) when (IsInboxFileSystemFailure(disposeException))
                    {
                        LogCleanupFailure(operationId, "dispose_failed_partial_create", disposeException);
                    }
                }
                // The candidate is deleted even when creation failed, since the path checks can
                // throw after the file exists.
                DeletePartialNoThrow(candidatePath, operationId);
                var retry = exception is DirectoryNotFoundException && attempt + 1 < MaxPartialCreateAttempts;
                recoveryAttempted |= retry;
                LogInboxResult(
                    operationId,
                    "create_partial",
                    exception.GetType().Name,
                    recoveryAttempted,
                    retry ? "retrying" : "failed");
                if (retry)
                {
                    continue;
                }
                throw InboxUnavailable();
            }
        }
        throw InboxUnavailable();
    }

    /// <summary>
    /// Returns true only when this call created the directory. A failure is logged and surfaced as
    /// PackageInboxUnavailable.
    /// </summary>
    private bool PrepareOwnedRootForReceive(Guid operationId)
    {
        var recoveryAttempted = !Directory.Exists(_rootPath);
        try
        {
            bool created;
            lock (_rootGate)
            {
                // Checked again under the lock, because another receive may have recreated or
                // removed the directory since the first check.
                recoveryAttempted |= !Directory.Exists(_rootPath);
                created = PrepareOwnedRootCore();
            }
            if (created)
            {
                LogInboxResult(
                    operationId,
                    "prepare_root",
                    nameof(DirectoryNotFoundException),
                    recoveryAttempted: true,
                    "succeeded");
            }
            return created;
        }
        catch (Exception exception) when (IsInboxFileSystemFailure(exception))
        {
            LogInboxResult(
                operationId,
                "prepare_root",
                exception.GetType().Name,
                recoveryAttempted,
                "failed");
            throw InboxUnavailable();
        }
    }

    private void PrepareOwnedRootAtStartup()
    {
        lock (_rootGate)
        {
            PrepareOwnedRootCore();
        }
    }

    /// <summary>
    /// Returns false when the directory already exists. The whole path is checked for links before
    /// and after creating it, and a directory missing after creation counts as not found.
    /// </summary>
    private bool PrepareOwnedRootCore()
    {
        EnsureNormalizedRoot();
        EnsureNoReparsePointDirectory(_rootPath);
        if (Directory.Exists(_rootPath))
        {
            return false;
        }
        Directory.CreateDirectory(_rootPath);
        EnsureNoReparsePointDirectory(_rootPath);
        if (!Directory.Exists(_rootPath))
        {
            throw new DirectoryNotFoundException(
                InboxUnavailableMessage);
        }
        return true;
    }

    /// <summary>
    /// Throws unless the stored root still normalizes to itself, has no links anywhere on its path,
    /// and exists.
    /// </summary>
    private void EnsureOwnedRootIsTrusted()
    {
        EnsureNormalizedRoot();
        EnsureNoReparsePointDirectory(_rootPath);
        if (!Directory.Exists(_rootPath))
        {
            throw new DirectoryNotFoundException(
                InboxUnavailableMessage);
        }
    }

    private void EnsureNormalizedRoot()
    {
        var normalizedPath = NormalizeOwnedRoot(_rootPath);
        if (!PathsEqual(normalizedPath, _rootPath))
        {
            throw new UnsafeInboxPathException();
        }
    }

    /// <summary>
    /// Rejects blank paths and filesystem roots, so "/" or "C:\" cannot become the inbox. Trailing
    /// separators are trimmed, so "/tmp/x/" is stored as "/tmp/x".
    /// </summary>
    private static string NormalizeOwnedRoot(string rootPath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(rootPath);
        var fullPath = Path.GetFullPath(rootPath);
        var root = Path.GetPathRoot(fullPath);
        if (root is not null && PathsEqual(fullPath, root))
        {
            throw new ArgumentException(
                "The fixture package inbox requires a dedicated directory.",
                nameof(rootPath));
        }
        return fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }

    /// <summary>
    /// Walks from the path up to the filesystem root. Any level that is a link or reparse point, or
    /// is a file where a directory is expected, throws; levels that do not exist yet are allowed so
    /// the check can run before creation.
    /// </summary>
    private static void EnsureNoReparsePointDirectory(string path)
    {
        DirectoryInfo? directory = new(path);
        while (directory is not null)
        {
            if (directory.LinkTarget is not null ||
                (directory.Exists &&
                 (directory.Attributes & FileAttributes.ReparsePoint) != 0))
            {
                throw new UnsafeInboxPathException();
            }

            if (!directory.Exists && File.Exists(directory.FullName))
            {
                throw new UnsafeInboxPathException();
            }

            directory = directory.Parent;
        }
    }

    /// <summary>
    /// File.GetAttributes throws FileNotFoundException or DirectoryNotFoundException when the path
    /// is missing; DeletePartialNoThrow treats both as already deleted.
    /// </summary>
    private static void EnsureNotReparsePoint(string path)
    {
        var attributes = File.GetAttributes(path);
        if ((attributes & FileAttributes.ReparsePoint) != 0)
        {
            throw new UnsafeInboxPathException();
        }
    }

    private void DeleteStartupLeftovers()
    {
        lock (_rootGate)
        {
            EnsureOwnedRootIsTrusted();
            // Only top-level .partial files are removed, and the root is rechecked before each
            // delete.
            foreach (var path in Directory.EnumerateFiles(_rootPath, "*.partial", SearchOption.TopDirectoryOnly))
            {
                EnsureOwnedRootIsTrusted();
                EnsureNotReparsePoint(path);
                File.Delete(path);
            }
            EnsureOwnedRootIsTrusted();
        }
    }

    /// <summary>
    /// Ignores empty paths and any path that is not a .partial file directly inside the root. A
    /// missing file or root is treated as done; other file-system failures are logged, not thrown.
    /// </summary>
    private void DeletePartialNoThrow(string path, Guid? operationId = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        try
        {
            if (!IsOwnedPartialPath(path))
            {
                return;
            }
            lock (_rootGate)
            {
                EnsureNormalizedRoot();
                EnsureNoReparsePointDirectory(_rootPath);
                if (!Directory.Exists(_rootPath))
                {
                    return;
                }
                EnsureNotReparsePoint(path);
                File.Delete(path);
            }
        }
        catch (FileNotFoundException)
        {
        }
        catch (DirectoryNotFoundException)
        {
        }
        catch (Exception exception) when (IsInboxFileSystemFailure(exception))
        {
            if (operationId is { } cleanupOperationId)
            {
                LogCleanupFailure(cleanupOperationId, "delete_partial", exception);
            }
            else
            {
                _logger.LogWarning(
                    "Fixture package inbox cleanup failed. ExceptionType={ExceptionType}",
                    exception.GetType().Name);
            }
        }
    }

    /// <summary>
    /// Resolves the path first, so a relative path is compared by its full form; names compare
    /// without case on Windows and with case elsewhere.
    /// </summary>
    private bool IsOwnedPartialPath(string path)
    {
        var comparison = OperatingSystem.IsWindows()
            ? StringComparison.OrdinalIgnoreCase
            : StringComparison.Ordinal;
        var fullPath = Path.GetFullPath(path);
        return PathsEqual(Path.GetDirectoryName(fullPath), _rootPath) &&
               string.Equals(Path.GetExtension(fullPath), ".partial", comparison);
    }

    /// <summary>
    /// Only the outcome "succeeded" logs at information level; every other outcome logs a warning.
    /// </summary>
    private void LogInboxResult(
        Guid operationId,
        string stage,
        string exceptionType,
        bool recoveryAttempted,
        string outcome)
    {
        if (string.Equals(outcome, "succeeded", StringComparison.Ordinal))
        {
            _logger.LogInformation(
                "Fixture package inbox action {Outcome}. OperationId={OperationId} Stage={Stage} ExceptionType={ExceptionType} RecoveryAttempted={RecoveryAttempted}",
                outcome,
                operationId,
                stage,
                exceptionType,
                recoveryAttempted);
            return;
        }

        _logger.LogWarning(
            "Fixture package inbox action {Outcome}. OperationId={OperationId} Stage={Stage} ExceptionType={ExceptionType} RecoveryAttempted={RecoveryAttempted}",
            outcome,
            operationId,
            stage,
            exceptionType,
            recoveryAttempted);
    }

    private void LogCleanupFailure(Guid operationId, string stage, Exception exception)
    {
        LogInboxResult(
            operationId,
            stage,
            exception.GetType().Name,
            recoveryAttempted: false,
            "failed");
    }

    /// <summary>
    /// The three disposal helpers swallow and log only file-system failures, so cleanup cannot
    /// replace the exception already being handled; other exceptions still propagate.
    /// </summary>
    private async ValueTask DisposePartialWriterAfterFailureAsync(
        Guid operationId,
        FileStream? writer)
    {
        if (writer is null)
        {
            return;
        }
        try
        {
            await writer.DisposeAsync().ConfigureAwait(false);
        }
        catch (Exception exception) when (IsInboxFileSystemFailure(exception))
        {
            LogCleanupFailure(operationId, "dispose_partial_writer", exception);
        }
    }

    private async ValueTask DisposeValidationLeaseAfterFailureAsync(
        Guid operationId,
        FixturePackageValidationLease? validationLease)
    {
        if (validationLease is null)
        {
            return;
        }
        try
        {
            await validationLease.DisposeAsync().ConfigureAwait(false);
        }
        catch (Exception exception) when (IsInboxFileSystemFailure(exception))
        {
            LogCleanupFailure(operationId, "dispose_validation_lease", exception);
        }
    }

    private async ValueTask DisposeDeliveryAfterFailureAsync(
        Guid operationId,
        FixturePackageDelivery? delivery)
    {
        if (delivery is null)
        {
            return;
        }
        try
        {
            await delivery.DisposeAsync().ConfigureAwait(false);
        }
        catch (Exception exception) when (IsInboxFileSystemFailure(exception))
        {
            LogCleanupFailure(operationId, "dispose_delivery", exception);
        }
    }

    /// <summary>
    /// Includes the private path exception, so a refused path is handled like any I/O failure and
    /// reported as PackageInboxUnavailable.
    /// </summary>
    private static bool IsInboxFileSystemFailure(Exception exception)
    {
        return exception
            is IOException
            or UnauthorizedAccessException
            or System.Security.SecurityException
            or UnsafeInboxPathException;
    }

    private readonly record struct OpenedPartialWriter(
        FileStream Writer,
        string Path,
        bool RecoveryAttempted);

    /// <summary>
    /// Ignores trailing separators on both sides, and two nulls compare equal.
    /// </summary>
    private static bool PathsEqual(string? left, string? right)
    {
        return string.Equals(
            left?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
            right?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
            OperatingSystem.IsWindows()
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal);
    }

    private static FixturePackageInboxException InboxUnavailable()
    {
        return new FixturePackageInboxException(
            FixturePackageInboxErrorCode.PackageInboxUnavailable,
            InboxUnavailableMessage);
    }

    /// <summary>
    /// Thrown when a path check fails, as a type separate from ordinary I/O errors.
    /// </summary>
    private sealed class UnsafeInboxPathException()
        : InvalidOperationException("The fixture package inbox path is not trusted.");
}
