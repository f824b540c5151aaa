/*
 * Keeps an in-memory record of fixture sync operations, each stored as an immutable snapshot whose
 * Version rises by one on every change. Create, Start, the phase and field setters and Complete
 * all take the single `_gate` lock, replace the stored snapshot and pass it to `CommitLocked`.
 * `CommitLocked` gives it the next sequence number and publishes it to the subscriber targets
 * registered at that moment. Once an operation reaches a terminal state it can no longer change.
 * Terminal operations are kept only up to a set limit, and the oldest completed are evicted first.
 */
using System.Collections.Immutable;
using System.Threading.Channels;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class FixtureSyncStateStore
{
    /// <summary>
    /// Checked under the lock, so a 65th concurrent subscription is refused with an exception
    /// rather than queued.
    /// </summary>
    private const int MaxSubscribers = 64;

    private readonly TimeProvider _timeProvider;
    private readonly int _terminalLimit;
    private readonly FixtureSyncEventBroadcaster _broadcaster;
    private readonly object _gate = new();
    /// <summary>
    /// Holds both active operations and retained terminal ones; terminal entries leave only through
    /// eviction in `Complete`.
    /// </summary>
    private readonly Dictionary<Guid, FixtureSyncOperationSnapshot> _operations = [];
    /// <summary>
    /// Terminal operation ids in completion order. `Complete` rejects already terminal operations,
    /// so each id is enqueued at most once.
    /// </summary>
    private readonly Queue<Guid> _terminalOrder = new();
    private readonly Dictionary<long, FixtureSyncSubscriptionTarget> _subscribers = [];
    /// <summary>
    /// Incremented only inside `CommitLocked` under the lock, so envelopes carry strictly
    /// increasing numbers in commit order.
    /// </summary>
    private long _nextSequence;
    private long _nextSubscriberId;

    public FixtureSyncStateStore(
        TimeProvider timeProvider,
        int terminalLimit = 100,
        FixtureSyncEventBroadcaster? broadcaster = null)
    {
        _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        // Both bounds are inclusive: 1 keeps just the latest completed operation, 100 is the
        // largest allowed.
        if (terminalLimit is < 1 or > 100)
        {
            throw new ArgumentOutOfRangeException(nameof(terminalLimit));
        }
        _terminalLimit = terminalLimit;
        _broadcaster = broadcaster ?? new FixtureSyncEventBroadcaster();
    }

    public FixtureSyncEventSubscription SubscribeWithActiveSnapshots(int capacity = 16)
    {
        if (capacity is < 1 or > 1024)
        {
            throw new ArgumentOutOfRangeException(nameof(capacity));
        }

        // Wait mode makes writers wait when the reader falls behind instead of discarding
        // snapshots. The channel is built before taking the lock so the lock stays short.
        var channel = Channel.CreateBounded<FixtureSyncOperationSnapshot>(
            new BoundedChannelOptions(capacity)
            {
                FullMode = BoundedChannelFullMode.Wait,
                SingleReader = true,
                SingleWriter = false,
            });
        FixtureSyncSubscriptionTarget target;
        IReadOnlyList<FixtureSyncOperationSnapshot> active;

        lock (_gate)
        {
            if (_subscribers.Count >= MaxSubscribers)
            {
                throw new InvalidOperationException("Fixture sync subscriber capacity has been reached.");
            }

            // Ids start at 1, so no registered entry ever equals the default pair checked in
            // `RemoveSubscriber`.
            var id = ++_nextSubscriberId;
            target = new FixtureSyncSubscriptionTarget(channel.Writer, RemoveSubscriber);
            _subscribers.Add(id, target);
            // Taken in the same lock as registration. Commits before this point show up in the
            // returned active list, and later commits include this target in their envelope, so
            // the subscriber misses no active operation. Operations already terminal are left out.
            active = _operations.Values
                .Where(operation => !IsTerminal(operation.State))
                .ToArray();
        }

        return new FixtureSyncEventSubscription(channel.Reader, active, target.Drop);
    }

    public FixtureSyncOperationSnapshot? Get(Guid operationId)
    {
        lock (_gate)
        {
            // Returns null for ids never created and for terminal operations already evicted.
            return _operations.GetValueOrDefault(operationId);
        }
    }

    public IReadOnlyList<FixtureSyncOperationSnapshot> List(int limit)
    {
        if (limit is < 1 or > 100)
        {
            throw new ArgumentOutOfRangeException(nameof(limit));
        }

        lock (_gate)
        {
            // Newest requested first; two operations requested at the same instant are ordered by
            // the higher Version. All operations are sorted before taking `limit`.
            return _operations.Values
                .OrderByDescending(operation => operation.RequestedAtUtc)
                .ThenByDescending(operation => operation.Version)
                .Take(limit)
                .ToArray();
        }
    }

    public IReadOnlyList<FixtureSyncOperationSnapshot> ActiveSnapshots()
    {
        lock (_gate)
        {
            return _operations.Values
                .Where(operation => !IsTerminal(operation.State))
                .ToArray();
        }
    }

    internal DateTimeOffset GetUtcNow() => _timeProvider.GetUtcNow();

    /// <summary>
    /// An infinite period makes the timer fire once, after `dueTime`.
    /// </summary>
    internal System.Threading.ITimer CreateTimer(
        System.Threading.TimerCallback callback,
        object? state,
        TimeSpan dueTime)
    {
        return _timeProvider.CreateTimer(
            callback,
            state,
            dueTime,
            System.Threading.Timeout.InfiniteTimeSpan);
    }

    internal FixtureSyncTransition Create(
        FixtureSyncTrigger trigger,
        FixtureSyncScope scope,
        string? sku,
        FixtureSyncPriority priority)
    {
        // Validation runs before the lock. Whitespace-only SKUs count as missing, and a Full
        // operation rejects any SKU, even an empty string.
        if (scope == FixtureSyncScope.SingleSku && string.IsNullOrWhiteSpace(sku))
        {
            throw new ArgumentException("SKU operations require a SKU.", nameof(sku));
        }

        if (scope == FixtureSyncScope.Full && sku is not null)
        {
            throw new ArgumentException("Full operations cannot have a SKU.", nameof(sku));
        }

        lock (_gate)
        {
            var now = _timeProvider.GetUtcNow();
            var snapshot = new FixtureSyncOperationSnapshot(
                Guid.NewGuid(),
                trigger,
                scope,
                sku,
                FixtureSyncState.Queued,
                FixtureSyncPhase.Queued,
                priority,
                CatalogDigest: null,
                now,
                StartedAtUtc: null,
                CompletedAtUtc: null,
                Error: null,
                Version: 1,
                PackageDeadlineAtUtc: null);
            // The operation starts at Version 1 in the Queued state and phase; `Add` would throw
            // on a repeated Guid.
            _operations.Add(snapshot.OperationId, snapshot);
            return CommitLocked(snapshot);
        }
    }

    internal FixtureSyncTransition Start(Guid operationId)
    {
        return Update(operationId, current =>
        {
            // Running is only reachable from Queued; throwing inside the delegate leaves the
            // stored snapshot unchanged and publishes nothing.
            if (current.State != FixtureSyncState.Queued)
            {
                throw new InvalidOperationException("Only queued operations can start.");
            }

            return current with
            {
                State = FixtureSyncState.Running,
                Phase = FixtureSyncPhase.CheckingDevice,
                StartedAtUtc = _timeProvider.GetUtcNow(),
                Version = current.Version + 1,
            };
        });
    }

    internal FixtureSyncTransition SetPhase(Guid operationId, FixtureSyncPhase phase)
    {
        return Update(operationId, current =>
        {
            // The package deadline survives only while the new phase is AwaitingPackage or
            // SendingPackage. For example, moving to SendingPackage keeps the deadline set by
            // `SetAwaitingPackage`, while any other phase clears it.
            return current with
            {
                Phase = phase,
                PackageDeadlineAtUtc = phase is FixtureSyncPhase.AwaitingPackage
                    or FixtureSyncPhase.SendingPackage
                    ? current.PackageDeadlineAtUtc
                    : null,
                Version = current.Version + 1,
            };
        });
    }

    internal FixtureSyncTransition SetAwaitingPackage(Guid operationId, DateTimeOffset deadlineAtUtc)
    {
        return Update(operationId, current => current with
        {
            Phase = FixtureSyncPhase.AwaitingPackage,
            PackageDeadlineAtUtc = deadlineAtUtc,
            Version = current.Version + 1,
        });
    }

    internal FixtureSyncTransition CommitPackageDelivery(Guid operationId, string catalogDigest)
    {
        // Records the digest and clears the deadline but leaves the phase as it was.
        return Update(operationId, current => current with
        {
            CatalogDigest = catalogDigest,
            PackageDeadlineAtUtc = null,
            Version = current.Version + 1,
        });
    }

    internal FixtureSyncTransition SetPendingFailure(
        Guid operationId,
        FixtureSyncError error)
    {
        // The state stays non-terminal here; the sanitized error waits in the Notifying phase
        // until `Complete` ends the operation.
        return Update(operationId, current => current with
        {
            Phase = FixtureSyncPhase.Notifying,
            Error = Sanitize(error),
            PackageDeadlineAtUtc = null,
            Version = current.Version + 1,
        });
    }

    internal FixtureSyncTransition SetCatalogDigest(Guid operationId, string catalogDigest)
    {
        return Update(operationId, current => current with
        {
            CatalogDigest = catalogDigest,
            Version = current.Version + 1,
        });
    }

    internal FixtureSyncTransition SetPriority(
        Guid operationId,
        FixtureSyncPriority priority)
    {
        return Update(operationId, current => current with
        {
            Priority = priority,
            Version = current.Version + 1,
        });
    }

    internal FixtureSyncTransition Complete(
        Guid operationId,
        FixtureSyncState terminalState,
        FixtureSyncError? error = null)
    {
        // Only Success, SuccessfulWithFailures or Failed are accepted; any other state throws
        // before the lock is taken.
        if (!IsTerminal(terminalState))
        {
            throw new ArgumentOutOfRangeException(nameof(terminalState));
        }

        lock (_gate)
        {
            var current = GetRequired(operationId);
            ThrowIfTerminal(current);
            // The error is replaced, not merged: calling with no error clears one stored earlier
            // by `SetPendingFailure`.
            var updated = current with
            {
                State = terminalState,
                Phase = FixtureSyncPhase.Completed,
                CompletedAtUtc = _timeProvider.GetUtcNow(),
                Error = error is null ? null : Sanitize(error),
                PackageDeadlineAtUtc = null,
                Version = current.Version + 1,
            };
            _operations[operationId] = updated;
            _terminalOrder.Enqueue(operationId);
            // With a limit of 100, the 101st completion dequeues the oldest completed id and
            // removes its snapshot, so `Get` then returns null for it.
            while (_terminalOrder.Count > _terminalLimit)
            {
                _operations.Remove(_terminalOrder.Dequeue());
            }

            // Eviction runs before publishing, yet the envelope still carries this operation's
            // full terminal snapshot.
            return CommitLocked(updated);
        }
    }

    /// <summary>
    /// Shared path for every non-terminal change: look up, reject terminal operations, apply the
    /// delegate, store, then publish, all under one lock. An unknown id throws
    /// `KeyNotFoundException`.
    /// </summary>
    private FixtureSyncTransition Update(
        Guid operationId,
        Func<FixtureSyncOperationSnapshot, FixtureSyncOperationSnapshot> update)
    {
        lock (_gate)
        {
            var current = GetRequired(operationId);
            ThrowIfTerminal(current);
            var updated = update(current);
            _operations[operationId] = updated;
            return CommitLocked(updated);
        }
    }

    /// <summary>
    /// Callers must already hold `_gate`. Subscribers are copied at this moment, so one added later
    /// never receives this snapshot. Publishing inside the lock keeps publication order the same as
    /// sequence order.
    /// </summary>
    private FixtureSyncTransition CommitLocked(FixtureSyncOperationSnapshot snapshot)
    {
        var sequence = ++_nextSequence;
        var envelope = new FixtureSyncPublicationEnvelope(
            sequence,
            snapshot,
            _subscribers.Values.ToArray());
        var transition = new FixtureSyncTransition(snapshot, envelope);
        _broadcaster.Publish(envelope);
        return transition;
    }

    private void RemoveSubscriber(FixtureSyncSubscriptionTarget target)
    {
        lock (_gate)
        {
            // Finds the entry by reference with a linear scan; if the target is already gone the
            // call does nothing.
            var entry = _subscribers.FirstOrDefault(entry => ReferenceEquals(entry.Value, target));
            if (!entry.Equals(default(KeyValuePair<long, FixtureSyncSubscriptionTarget>)))
            {
                _subscribers.Remove(entry.Key);
            }
        }
    }

    private FixtureSyncOperationSnapshot GetRequired(Guid operationId)
    {
        if (!_operations.TryGetValue(operationId, out var snapshot))
        {
            throw new KeyNotFoundException(
                $"Fixture sync operation '{operationId:N}' was not found.");
        }

        return snapshot;
    }

    /// <summary>
    /// These three states are the only terminal ones; every other state still accepts transitions.
    /// </summary>
    private static bool IsTerminal(FixtureSyncState state)
    {
        return state is FixtureSyncState.Success
            or FixtureSyncState.SuccessfulWithFailures
            or FixtureSyncState.Failed;
    }

    private static void ThrowIfTerminal(FixtureSyncOperationSnapshot snapshot)
    {
        if (IsTerminal(snapshot.State))
        {
            throw new InvalidOperationException("Terminal operations cannot transition.");
        }
    }

    private static FixtureSyncError Sanitize(FixtureSyncError error)
    {
        // Caps Stage and Code at 64 characters and Message at 512, after normalization.
        return new FixtureSyncError(
            SanitizePart(error.Stage, 64),
            SanitizePart(error.Code, 64),
            SanitizePart(error.Message, 512));
    }

    private static string SanitizePart(string value, int maxLength)
    {
        // Null becomes empty; control characters such as CR, LF and tab turn into spaces first.
        var withoutControlCharacters = new string((value ?? string.Empty)
            .Select(character => char.IsControl(character) ? ' ' : character)
            .ToArray());
        // Splitting with no separators splits on whitespace, so runs collapse to single spaces and
        // the ends are trimmed: "  bad\r\nvalue\t" becomes "bad value".
        var normalized = string.Join(
            ' ',
            withoutControlCharacters.Split(default(char[]?), StringSplitOptions.RemoveEmptyEntries));
        // Truncation cuts at the character limit and may leave a trailing space.
        return normalized.Length <= maxLength
            ? normalized
            : normalized[..maxLength];
    }
}
