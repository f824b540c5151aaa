/*
 * Keeps at most one fixture ensure callback registered, on the currently connected SDK session,
 * while the host runs. StartAsync subscribes to connection-state snapshots. Each snapshot, and
 * each delayed warmup retry, calls TryRegisterCurrentSessionCore under _lifecycleGate, which
 * replaces the registration when the connected session object changes. The registration handle and
 * its owning session are shared state guarded by that lock, while SDK registration and handle
 * disposal both go through the machine command queue. StopAsync, Dispose and DetachSubscriptions
 * take handles out under the lock and dispose them after it; DetachSubscriptions does so only for
 * the session that owns the current registration.
 */
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class FixtureEnsureRegistrationService
    : IHostedService, IDisposable, IEmbeddedSessionSubscriptionCoordinator
{
    private readonly IEmbeddedSessionManager _sessionManager;
    private readonly IEmbeddedSessionLeaseSource _leaseSource;
    private readonly FixtureEnsureHandler _handler;
    /// <summary>
    /// SDK registration and the disposal of its handles both go through this queue; the shorter
    /// constructor creates a private queue.
    /// </summary>
    private readonly MachineCommandQueue _commandQueue;
    private readonly ILogger<FixtureEnsureRegistrationService> _logger;
    /// <summary>
    /// Guards the subscription, the registration handle, the registered session and both flags,
    /// since callbacks, retries and host calls can arrive on different threads.
    /// </summary>
    private readonly object _lifecycleGate = new();
    private IDisposable? _connectionSubscription;
    private IDisposable? _handlerRegistration;
    private IDorronoSdkSession? _registeredSession;
    /// <summary>
    /// Starts true, so snapshots or retries that arrive before StartAsync, or after StopAsync,
    /// never register.
    /// </summary>
    private bool _stopped = true;
    private bool _disposed;

    public FixtureEnsureRegistrationService(
        IEmbeddedSessionManager sessionManager,
        IEmbeddedSessionLeaseSource leaseSource,
        FixtureEnsureHandler handler,
        ILogger<FixtureEnsureRegistrationService> logger)
        : this(sessionManager, leaseSource, handler, logger, new MachineCommandQueue())
    {
    }

    public FixtureEnsureRegistrationService(
        IEmbeddedSessionManager sessionManager,
        IEmbeddedSessionLeaseSource leaseSource,
        FixtureEnsureHandler handler,
        ILogger<FixtureEnsureRegistrationService> logger,
        MachineCommandQueue commandQueue)
    {
        _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        _leaseSource = leaseSource ?? throw new ArgumentNullException(nameof(leaseSource));
        _handler = handler ?? throw new ArgumentNullException(nameof(handler));
        _commandQueue = commandQueue ?? throw new ArgumentNullException(nameof(commandQueue));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        lock (_lifecycleGate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            _stopped = false;
            // The ??= keeps a single subscription if StartAsync runs again without a stop in
            // between.
            _connectionSubscription ??=
                _sessionManager.ConnectionStates.Subscribe(new ConnectionObserver(OnConnectionStateChanged, OnConnectionStatesFailed));
            // Registers at once in case a session is already connected, without waiting for the
            // next snapshot.
            TryRegisterCurrentSessionCore();
        }
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        IDisposable? subscription, registration;
        lock (_lifecycleGate)
        {
            _stopped = true;
            subscription = _connectionSubscription;
            _connectionSubscription = null;
            // Passing null detaches whatever is registered, whichever session owns it.
            registration = DetachRegistrationCore(session: null);
        }

        DisposeHandle(subscription, "fixture ensure connection-state subscription");
        DisposeHandle(registration, "fixture ensure handler registration");
        return Task.CompletedTask;
    }

    public void DetachSubscriptions(IDorronoSdkSession session, string reason)
    {
        ArgumentNullException.ThrowIfNull(session);

        IDisposable? registration;
        lock (_lifecycleGate)
        {
            // A session that does not own the current registration gets null back, so nothing is
            // disposed.
            registration = DetachRegistrationCore(session);
        }
        DisposeHandle(registration, $"fixture ensure handler registration during {reason}");
    }

    public void Dispose()
    {
        IDisposable? subscription, registration;
        lock (_lifecycleGate)
        {
            // A second Dispose returns here. After the first, StartAsync throws
            // ObjectDisposedException.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _stopped = true;
            subscription = _connectionSubscription;
            _connectionSubscription = null;
            registration = DetachRegistrationCore(session: null);
        }

        DisposeHandle(subscription, "fixture ensure connection-state subscription disposal");
        DisposeHandle(registration, "fixture ensure handler registration disposal");
    }

    private void OnConnectionStateChanged(EmbeddedConnectionSnapshot snapshot)
    {
        // While native warmup is still running, the snapshot only schedules a later retry and
        // takes no lock.
        if (IsConnectedButWarmingUp(snapshot, out var warmupRemaining))
        {
            ScheduleRegistrationRetry(warmupRemaining);
            return;
        }

        ReconcileCurrentSession();
    }

    private void ReconcileCurrentSession()
    {
        try
        {
            // The lock is taken here because this runs from observer callbacks and delayed
            // retries, not only from StartAsync.
            lock (_lifecycleGate)
            {
                TryRegisterCurrentSessionCore();
            }
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Could not reconcile the fixture ensure handler registration.");
        }
    }

    private void OnConnectionStatesFailed(Exception exception) =>
        _logger.LogWarning(
            exception,
            "Fixture ensure registration stopped receiving session state updates.");

    private bool TryRegisterCurrentSessionCore()
    {
        // Returns false without changing anything when the service is stopped or disposed, or no
        // connected session with a device id exists; the current registration stays in place.
        if (_disposed || _stopped ||
            !_leaseSource.TryGetConnectedSession(out var session, out var snapshot) ||
            session is null ||
            string.IsNullOrWhiteSpace(snapshot.DeviceId))
        {
            return false;
        }

        var deviceId = snapshot.DeviceId;
        // A connected session that is still warming up gets a delayed retry instead of a
        // registration.
        if (!EmbeddedSessionReadiness.IsNativeSessionWarmupComplete(snapshot, out var warmupRemaining))
        {
            ScheduleRegistrationRetry(warmupRemaining);
            return false;
        }

        // The same session object is already registered, so repeated snapshots for one connection
        // do not register again.
        if (ReferenceEquals(session, _registeredSession))
        {
            return true;
        }

        // The old session's handle is queued for disposal before the new registration is queued.
        var previousRegistration = DetachRegistrationCore(session: null);
        DisposeHandle(previousRegistration, "fixture ensure handler registration during session replacement");
        try
        {
            _logger.LogInformation(
                "Registering the fixture ensure handler. DeviceId={DeviceId}",
                deviceId);
            // The callback captures this session and device id, so each ensure request is handled
            // against the session it was registered on.
            _handlerRegistration = _commandQueue.Enqueue(
                "fixture-ensure.register",
                () => session.RegisterEnsureSkuAssets(
                    request => _handler.Handle(request, session, deviceId)));
            _registeredSession = session;
            _logger.LogInformation(
                "Fixture ensure handler registered. DeviceId={DeviceId}",
                deviceId);
        }
        catch (Exception exception)
        {
            // On failure both fields are cleared, so the next snapshot or retry attempts
            // registration again.
            _handlerRegistration = null;
            _registeredSession = null;
            _logger.LogWarning(
                exception,
                "Could not register the fixture ensure handler for the connected session.");
        }

        // True means a connected, warmed-up session was handled, even when the registration itself
        // failed and was only logged.
        return true;
    }

    private static bool IsConnectedButWarmingUp(
        EmbeddedConnectionSnapshot snapshot,
        out TimeSpan remaining)
    {
        remaining = TimeSpan.Zero;
        // remaining is zeroed first because short-circuiting may skip the readiness call that
        // would set it.
        return snapshot.IsConnected &&
               snapshot.LifecycleState == EmbeddedConnectionLifecycleState.Connected &&
               !EmbeddedSessionReadiness.IsNativeSessionWarmupComplete(snapshot, out remaining);
    }

    private void ScheduleRegistrationRetry(TimeSpan delay)
    {
        // For example, 2.35 s of warmup left becomes a 2.45 s wait, logged as DelayMs=2450; zero
        // or negative remaining time retries at once.
        var retryDelay = delay <= TimeSpan.Zero ? TimeSpan.Zero : delay + TimeSpan.FromMilliseconds(100);
        _logger.LogInformation(
            "Delaying fixture ensure handler registration until native session warmup completes. DelayMs={DelayMs}",
            (int)Math.Ceiling(retryDelay.TotalMilliseconds));
        // The task is not awaited; it catches its own exceptions, so none are left unobserved.
        _ = RetryRegistrationAfterWarmupAsync(retryDelay);
    }

    private async Task RetryRegistrationAfterWarmupAsync(TimeSpan delay)
    {
        try
        {
            if (delay > TimeSpan.Zero)
            {
                await Task.Delay(delay).ConfigureAwait(false);
            }

            // An ObjectDisposedException during the retry is ignored silently; any other failure
            // is logged as a warning.
            ReconcileCurrentSession();
        }
        catch (ObjectDisposedException)
        {
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Could not retry fixture ensure handler registration after native session warmup.");
        }
    }

    private IDisposable? DetachRegistrationCore(IDorronoSdkSession? session)
    {
        // Tokens belong to the native pointer that created them. Do not let a
        // delayed old-session detach remove a registration that was rebased to a reconnect.
        if (session is not null && !ReferenceEquals(session, _registeredSession))
        {
            return null;
        }

        var registration = _handlerRegistration;
        _handlerRegistration = null;
        _registeredSession = null;
        return registration;
    }

    private void DisposeHandle(IDisposable? handle, string reason)
    {
        if (handle is null)
        {
            return;
        }

        try
        {
            // Disposal runs on the command queue, like registration. A failure that surfaces here
            // is logged with the reason and not rethrown.
            _commandQueue.Enqueue("fixture-ensure.registration.dispose", handle.Dispose);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Could not dispose {Reason}.", reason);
        }
    }

    /// <summary>
    /// Adapts the two callbacks to IObserver; completion of the state stream is ignored.
    /// </summary>
    private sealed class ConnectionObserver : IObserver<EmbeddedConnectionSnapshot>
    {
        private readonly Action<EmbeddedConnectionSnapshot> _onNext;
        private readonly Action<Exception> _onError;

        public ConnectionObserver(Action<EmbeddedConnectionSnapshot> onNext, Action<Exception> onError)
        {
            _onNext = onNext;
            _onError = onError;
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error) => _onError(error);

        public void OnNext(EmbeddedConnectionSnapshot value) => _onNext(value);
    }
}
