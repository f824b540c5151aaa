using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// The outcome of handing a received package to its operation. Snapshot is the operation's state
/// once the package was relayed, or its state when the hand-over was refused.
/// </summary>
public readonly record struct FixturePackageArrivalPersistence(
    FixturePackageArrivalPersistenceKind Kind,
    FixtureSyncOperationSnapshot? Snapshot);

/// <summary>
/// Admits fixture sync operations, queues them for FixtureSyncWorker and joins each operation with
/// the package upload it waits for. Every state change goes through FixtureSyncStateStore; this
/// class holds what the store does not publish: the session binding, the receive lease and the
/// hand-over between the upload request and the worker. Lock order is this gate, then the store's.
/// </summary>
public sealed class FixtureSyncCoordinator
{
    private const string SessionChangedCode = "DEVICE_SESSION_CHANGED";
    private const string RelayTimeoutCode = "PACKAGE_RELAY_TIMEOUT";
    private readonly FixtureSyncStateStore _store;
    private readonly int _queueCapacity;
    private readonly object _gate = new();
    private readonly Dictionary<Guid, ActiveOperation> _active = [];
    private readonly List<Guid> _queue = [];
    private readonly SemaphoreSlim _queued = new(0);

    public FixtureSyncCoordinator(FixtureSyncStateStore store, int queueCapacity)
    {
        _store = store ?? throw new ArgumentNullException(nameof(store));
        if (queueCapacity < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(queueCapacity));
        }
        _queueCapacity = queueCapacity;
    }

    /// <summary>
    /// The device's ensure-SKU request. A SKU that already has an active operation is rebased onto
    /// the asking session with high priority instead of being queued twice, so the device's notice
    /// goes to the session that asked.
    /// </summary>
    public FixtureSyncAdmission AdmitAutomatic(string sku, IDorronoSdkSession session, string deviceId)
    {
        return Admit(
            FixtureSyncTrigger.Automatic,
            sku,
            new FixtureSyncExecutionBinding(session, deviceId));
    }

    /// <summary>
    /// A sync requested over HTTP. A SKU that already has an active operation is answered with that
    /// operation as Deduplicated.
    /// </summary>
    public FixtureSyncAdmission AdmitManual(string sku, FixtureSyncExecutionBinding binding)
    {
        return Admit(FixtureSyncTrigger.Manual, sku, binding);
    }

    public FixtureSyncOperationSnapshot? Get(Guid operationId) => _store.Get(operationId);

    /// <summary>
    /// Grants one upload at a time to an active operation whose package has not arrived yet. An
    /// upload under another session than the operation's ends the operation, because its notice
    /// could no longer reach the device that asked. An unknown operation throws
    /// KeyNotFoundException.
    /// </summary>
    public FixturePackageReceiveResult TryAcquirePackageReceive(
        Guid operationId,
        FixtureSyncExecutionBinding? currentBinding)
    {
        lock (_gate)
        {
            var snapshot = _store.Get(operationId)
                ?? throw new KeyNotFoundException($"Fixture sync operation '{operationId:N}' was not found.");
            if (!_active.TryGetValue(operationId, out var operation))
            {
                return new FixturePackageReceiveResult(TerminalDecision(snapshot), snapshot, null);
            }

            if (currentBinding is null || !IsSameBinding(currentBinding, operation.Binding))
            {
                operation.Package.TrySetResult(new FixturePackageAwaitResult(
                    null,
                    null,
                    new FixtureSyncError(
                        FixtureSyncWire.Phase(FixtureSyncPhase.AwaitingPackage),
                        SessionChangedCode,
                        "The device session changed before the fixture package arrived.")));
                return new FixturePackageReceiveResult(FixturePackageRelayDecision.DeviceSessionChanged, snapshot, null);
            }

            if (operation.LeaseId is not null || operation.Package.Task.IsCompleted)
            {
                return new FixturePackageReceiveResult(FixturePackageRelayDecision.DuplicateCommitted, snapshot, null);
            }

            var leaseId = Guid.NewGuid();
            operation.LeaseId = leaseId;
            // The decision of a granted lease is not read; the caller goes on to receive the body.
            return new FixturePackageReceiveResult(
                FixturePackageRelayDecision.Completed,
                snapshot,
                new FixturePackageReceiveLease(
                    operationId,
                    leaseId,
                    snapshot.PackageDeadlineAtUtc ?? _store.GetUtcNow(),
                    snapshot.Scope,
                    operation.Sku,
                    operation.Binding,
                    operation.Cancellation.Token));
        }
    }

    /// <summary>
    /// Hands the validated package to the worker and waits until the worker has relayed it and
    /// ended the operation, because the caller deletes the package file when this returns.
    /// </summary>
    public async Task<FixturePackageArrivalPersistence?> PersistPackageArrivalAsync(
        Guid operationId,
        Guid leaseId,
        FixturePackageDelivery delivery,
        CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(delivery);
        Task<FixtureSyncOperationSnapshot> finished;
        lock (_gate)
        {
            if (!_active.TryGetValue(operationId, out var operation))
            {
                var snapshot = _store.Get(operationId);
                return snapshot is null ? null : new FixturePackageArrivalPersistence(ArrivalKind(snapshot), snapshot);
            }

            if (operation.LeaseId != leaseId)
            {
                return new FixturePackageArrivalPersistence(
                    FixturePackageArrivalPersistenceKind.AlreadyArrived,
                    _store.Get(operationId));
            }

            operation.LeaseId = null;
            if (!operation.Package.TrySetResult(new FixturePackageAwaitResult(delivery, null, null)))
            {
                // A session change already ended the wait; the worker fails the operation with it.
                return new FixturePackageArrivalPersistence(
                    FixturePackageArrivalPersistenceKind.DeviceSessionChanged,
                    _store.Get(operationId));
            }

            _store.CommitPackageDelivery(operationId, delivery.CatalogDigest);
            finished = operation.Finished.Task;
        }

        var final = await finished.WaitAsync(cancellationToken).ConfigureAwait(false);
        return new FixturePackageArrivalPersistence(ArrivalKind(final), final);
    }

    /// <summary>
    /// Ends the wait for a package with an error; the worker then fails the operation with it. A
    /// lease that is no longer current changes nothing and returns null.
    /// </summary>
    public FixturePackageRelayResult? FailPackageReceive(Guid operationId, Guid leaseId, FixtureSyncError error)
    {
        ArgumentNullException.ThrowIfNull(error);
        lock (_gate)
        {
            if (!_active.TryGetValue(operationId, out var operation) || operation.LeaseId != leaseId)
            {
                return null;
            }

            operation.LeaseId = null;
            operation.Package.TrySetResult(new FixturePackageAwaitResult(null, null, error));
            return new FixturePackageRelayResult(
                string.Equals(error.Code, RelayTimeoutCode, StringComparison.Ordinal)
                    ? FixturePackageRelayDecision.PackageRelayTimeout
                    : FixturePackageRelayDecision.Completed,
                _store.Get(operationId));
        }
    }

    /// <summary>
    /// Waits for the next queued operation, high priority first, then in admission order.
    /// </summary>
    internal async Task<Guid> DequeueAsync(CancellationToken cancellationToken)
    {
        await _queued.WaitAsync(cancellationToken).ConfigureAwait(false);
        lock (_gate)
        {
            // Every admission releases the semaphore once and only this method removes ids, so the
            // queue holds at least one id here.
            var index = _queue.FindIndex(id => _store.Get(id)?.Priority == FixtureSyncPriority.High);
            if (index < 0)
            {
                index = 0;
            }
            var operationId = _queue[index];
            _queue.RemoveAt(index);
            return operationId;
        }
    }

    /// <summary>
    /// Moves a queued operation to running and returns its SKU, or null when it is no longer
    /// active.
    /// </summary>
    internal string? Start(Guid operationId)
    {
        lock (_gate)
        {
            if (!_active.TryGetValue(operationId, out var operation))
            {
                return null;
            }
            _store.Start(operationId);
            return operation.Sku;
        }
    }

    /// <summary>
    /// Read at every device step, because a rebase may have moved the operation to a newer session.
    /// </summary>
    internal FixtureSyncExecutionBinding? GetBinding(Guid operationId)
    {
        lock (_gate)
        {
            return _active.TryGetValue(operationId, out var operation) ? operation.Binding : null;
        }
    }

    internal void SetPhase(Guid operationId, FixtureSyncPhase phase)
    {
        lock (_gate)
        {
            if (_active.ContainsKey(operationId))
            {
                _store.SetPhase(operationId, phase);
            }
        }
    }

    internal void SetPendingFailure(Guid operationId, FixtureSyncError error)
    {
        lock (_gate)
        {
            if (_active.ContainsKey(operationId))
            {
                _store.SetPendingFailure(operationId, error);
            }
        }
    }

    /// <summary>
    /// Waits for the package, or for the error that ends the wait. A package that arrived early is
    /// returned at once; otherwise the operation shows AwaitingPackage with its deadline, and a
    /// deadline that passes while no upload holds a lease ends the wait with PACKAGE_RELAY_TIMEOUT.
    /// A null timeout waits without a deadline.
    /// </summary>
    internal Task<FixturePackageAwaitResult> AwaitPackageAsync(
        Guid operationId,
        TimeSpan? timeout,
        CancellationToken cancellationToken)
    {
        lock (_gate)
        {
            if (!_active.TryGetValue(operationId, out var operation))
            {
                throw new InvalidOperationException("The fixture sync operation is no longer active.");
            }

            if (!operation.Package.Task.IsCompleted && operation.LeaseId is null)
            {
                if (timeout is { } packageTimeout)
                {
                    _store.SetAwaitingPackage(operationId, _store.GetUtcNow() + packageTimeout);
                    operation.DeadlineTimer = _store.CreateTimer(OnPackageDeadline, operationId, packageTimeout);
                }
                else
                {
                    _store.SetPhase(operationId, FixtureSyncPhase.AwaitingPackage);
                }
            }

            return operation.Package.Task.WaitAsync(cancellationToken);
        }
    }

    /// <summary>
    /// Ends the operation and releases an upload request that waits for it.
    /// </summary>
    internal FixtureSyncOperationSnapshot? Complete(Guid operationId, FixtureSyncState state, FixtureSyncError? error = null)
    {
        ActiveOperation? operation;
        FixtureSyncOperationSnapshot snapshot;
        lock (_gate)
        {
            if (!_active.Remove(operationId, out operation))
            {
                return null;
            }
            snapshot = _store.Complete(operationId, state, error).Snapshot;
        }

        operation.DeadlineTimer?.Dispose();
        // The source is cancelled but not disposed, because a lease may still hold its token.
        operation.Cancellation.Cancel();
        operation.Finished.TrySetResult(snapshot);
        return snapshot;
    }

    private FixtureSyncAdmission Admit(
        FixtureSyncTrigger trigger,
        string sku,
        FixtureSyncExecutionBinding binding)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(sku);
        ArgumentNullException.ThrowIfNull(binding);
        lock (_gate)
        {
            var existing = _active.Values.FirstOrDefault(operation =>
                string.Equals(operation.Sku, sku, StringComparison.Ordinal));
            if (existing is not null)
            {
                var current = _store.Get(existing.OperationId)!;
                if (trigger == FixtureSyncTrigger.Manual)
                {
                    return new FixtureSyncAdmission(FixtureSyncAdmissionOutcome.Deduplicated, current);
                }

                existing.Binding = binding;
                if (current.Priority != FixtureSyncPriority.High)
                {
                    current = _store.SetPriority(existing.OperationId, FixtureSyncPriority.High).Snapshot;
                }
                return new FixtureSyncAdmission(FixtureSyncAdmissionOutcome.Rebased, current);
            }

            if (_queue.Count >= _queueCapacity)
            {
                return new FixtureSyncAdmission(FixtureSyncAdmissionOutcome.QueueFull, null);
            }

            var created = _store.Create(
                trigger,
                FixtureSyncScope.SingleSku,
                sku,
                trigger == FixtureSyncTrigger.Automatic ? FixtureSyncPriority.High : FixtureSyncPriority.Normal).Snapshot;
            _active.Add(created.OperationId, new ActiveOperation(created.OperationId, sku, binding));
            _queue.Add(created.OperationId);
            _queued.Release();
            return new FixtureSyncAdmission(FixtureSyncAdmissionOutcome.Started, created);
        }
    }

    private void OnPackageDeadline(object? state)
    {
        var operationId = (Guid)state!;
        lock (_gate)
        {
            // An upload that holds a lease has its own per-read timeout, so the deadline only ends
            // a wait that no upload has started.
            if (_active.TryGetValue(operationId, out var operation) && operation.LeaseId is null)
            {
                operation.Package.TrySetResult(new FixturePackageAwaitResult(
                    null,
                    null,
                    new FixtureSyncError(
                        FixtureSyncWire.Phase(FixtureSyncPhase.AwaitingPackage),
                        RelayTimeoutCode,
                        "Fixture package relay timed out.")));
            }
        }
    }

    private static bool IsSameBinding(FixtureSyncExecutionBinding left, FixtureSyncExecutionBinding right) =>
        ReferenceEquals(left.Session, right.Session)
        && string.Equals(left.DeviceId, right.DeviceId, StringComparison.Ordinal);

    /// <summary>
    /// An ended operation takes no package: one that got its package reports the duplicate, one
    /// that timed out reports the timeout, and any other reports its end as it stands.
    /// </summary>
    private static FixturePackageRelayDecision TerminalDecision(FixtureSyncOperationSnapshot snapshot)
    {
        if (string.Equals(snapshot.Error?.Code, RelayTimeoutCode, StringComparison.Ordinal))
        {
            return FixturePackageRelayDecision.PackageRelayTimeout;
        }
        return snapshot.CatalogDigest is not null
            ? FixturePackageRelayDecision.DuplicateCommitted
            : FixturePackageRelayDecision.Completed;
    }

    private static FixturePackageArrivalPersistenceKind ArrivalKind(FixtureSyncOperationSnapshot snapshot)
    {
        if (snapshot.State == FixtureSyncState.Success)
        {
            return FixturePackageArrivalPersistenceKind.Persisted;
        }
        return string.Equals(snapshot.Error?.Code, SessionChangedCode, StringComparison.Ordinal)
            ? FixturePackageArrivalPersistenceKind.DeviceSessionChanged
            : FixturePackageArrivalPersistenceKind.Failed;
    }

    private sealed class ActiveOperation(Guid operationId, string sku, FixtureSyncExecutionBinding binding)
    {
        public Guid OperationId { get; } = operationId;
        public string Sku { get; } = sku;
        public FixtureSyncExecutionBinding Binding { get; set; } = binding;
        public Guid? LeaseId { get; set; }
        public System.Threading.ITimer? DeadlineTimer { get; set; }
        public CancellationTokenSource Cancellation { get; } = new();

        /// <summary>
        /// Set once: with the package, or with the error that ends the wait for it.
        /// </summary>
        public TaskCompletionSource<FixturePackageAwaitResult> Package { get; } =
            new(TaskCreationOptions.RunContinuationsAsynchronously);

        public TaskCompletionSource<FixtureSyncOperationSnapshot> Finished { get; } =
            new(TaskCreationOptions.RunContinuationsAsynchronously);
    }
}
