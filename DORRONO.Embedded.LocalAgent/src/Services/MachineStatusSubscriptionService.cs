/*
 * Keeps the latest program status and machine status reported on the "machine_status" topic of the
 * current embedded session. Start subscribes to connection-state snapshots and attempts a
 * subscription at once. Each snapshot then does one of three things: it schedules a retry after
 * native warmup, it (re)subscribes, or it clears status and pauses or detaches. Subscriptions run
 * through MachineCommandQueue, and replaced handles are disposed one after another on a
 * continuation chain that StopAsync waits for. A generation counter under _gate drops callbacks
 * from superseded subscriptions, and payloads are decoded as JSON first and protobuf second, into
 * one shared update.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Services;
using Google.Protobuf;
using Dorrono;
using Dorrono.GatewayRos;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Subscription and status fields are read and written under _gate. The disposal chain has its own
/// _disposeGate, so a dispose can be queued after _gate is released and no Dispose call ever runs
/// while _gate is held.
/// </summary>
public sealed class MachineStatusSubscriptionService :
    Microsoft.Extensions.Hosting.IHostedService,
    IDisposable,
    ICurrentProgramStatusSource,
    ICurrentMachineStatusSource,
    IEmbeddedSessionSubscriptionCoordinator
{
    /// <summary>
    /// Topic name passed to SubscribeRawName and written to the registration log.
    /// </summary>
    private const string MachineStatusTopicName = "machine_status";
    /// <summary>
    /// Source label stamped into every status record built from a topic message.
    /// </summary>
    private const string SourceName = "MachineStatus";

    private readonly IEmbeddedSessionManager _sessionManager;
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly MachineCommandQueue _commandQueue;
    private readonly Microsoft.Extensions.Logging.ILogger<MachineStatusSubscriptionService> _logger;
    /// <summary>
    /// Guards the status records, the subscribed session, both generations and the accepting flag.
    /// </summary>
    private readonly object _gate = new();
    /// <summary>
    /// Serializes appends to _disposeTail so concurrent callers extend one chain rather than
    /// overwriting each other's continuation.
    /// </summary>
    private readonly object _disposeGate = new();

    private IDisposable? _connectionSubscription;
    private IDisposable? _machineStatusSubscription;
    /// <summary>
    /// Tail of the disposal chain. Each queued dispose continues from the previous tail, so
    /// disposals run one at a time in queue order.
    /// </summary>
    private Task _disposeTail = Task.CompletedTask;
    /// <summary>
    /// Reset to Empty when a non-ready snapshot arrives for the current session.
    /// </summary>
    private CurrentProgramStatus _current = CurrentProgramStatus.Empty;
    private CurrentMachineStatus _currentMachineStatus = CurrentMachineStatus.Empty;
    /// <summary>
    /// Session that owns the current or in-progress topic subscription; null once detached or after
    /// a failed registration.
    /// </summary>
    private IDorronoSdkSession? _subscribedSession;
    /// <summary>
    /// Bumped on every replace, detach or failed registration. Each topic callback carries the
    /// value captured when it was registered, and it is ignored once the two differ. Example: a
    /// subscription captures 3, a detach bumps the counter to 4, and a late callback tagged 3 is
    /// dropped.
    /// </summary>
    private ulong _subscriptionGeneration;
    /// <summary>
    /// Session generation from the snapshot used to subscribe; 0 when nothing is subscribed.
    /// </summary>
    private long _subscribedSessionGeneration;
    /// <summary>
    /// Cleared while the subscribed session is reported not ready, so callbacks are ignored without
    /// tearing the subscription down.
    /// </summary>
    private bool _acceptingMachineStatusCallbacks;
    /// <summary>
    /// Set by Dispose. TrySubscribeToCurrentSession and the callback checks both read it.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Builds its own MachineCommandQueue for callers that do not inject one.
    /// </summary>
    public MachineStatusSubscriptionService(
        IEmbeddedSessionManager sessionManager,
        IEmbeddedSessionStateSource stateSource,
        Microsoft.Extensions.Logging.ILogger<MachineStatusSubscriptionService> logger)
        : this(sessionManager, stateSource, logger, new MachineCommandQueue())
    {
    }

    /// <summary>
    /// Stores the dependencies as given; none are checked for null.
    /// </summary>
    public MachineStatusSubscriptionService(
        IEmbeddedSessionManager sessionManager,
        IEmbeddedSessionStateSource stateSource,
        Microsoft.Extensions.Logging.ILogger<MachineStatusSubscriptionService> logger,
        MachineCommandQueue commandQueue)
    {
        _sessionManager = sessionManager;
        _stateSource = stateSource;
        _commandQueue = commandQueue;
        _logger = logger;
    }

    /// <summary>
    /// The lock pairs with the writes in UpdateCurrentStatus and OnConnectionStateChanged, so
    /// readers get the most recently assigned record.
    /// </summary>
    public CurrentProgramStatus Current
    {
        get
        {
            lock (_gate)
            {
                return _current;
            }
        }
    }

    public CurrentMachineStatus CurrentMachineStatus
    {
        get
        {
            lock (_gate)
            {
                return _currentMachineStatus;
            }
        }
    }

    /// <summary>
    /// Subscribes to connection states first, so later snapshots are seen, then tries at once in
    /// case a session was already connected before start. The attempt runs on the calling thread.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        _connectionSubscription = _sessionManager.ConnectionStates.Subscribe(new ConnectionObserver(
            OnConnectionStateChanged,
            OnConnectionStatesFailed));
        TrySubscribeToCurrentSession();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Detaches everything, then awaits every disposal queued up to that point, including earlier
    /// ones. Cancellation ends only the wait, not the disposals.
    /// </summary>
    public async Task StopAsync(CancellationToken cancellationToken)
    {
        DisposeSubscriptions();
        await WaitForQueuedDisposalsAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Does not wait for queued disposals. A second call returns early.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        DisposeSubscriptions();
        _disposed = true;
    }

    /// <summary>
    /// Detaches only when the given session is the one currently subscribed; for any other session
    /// nothing changes and nothing is queued. The handle is disposed on the chain, outside _gate.
    /// </summary>
    public void DetachSubscriptions(IDorronoSdkSession session, string reason)
    {
        IDisposable? machineStatusSubscription;
        lock (_gate)
        {
            machineStatusSubscription = DetachMachineStatusSubscriptionCore(session);
        }

        QueueMachineStatusSubscriptionDispose(machineStatusSubscription, reason);
    }

    /// <summary>
    /// The warmup check comes first because a warming-up snapshot also satisfies
    /// IsReadyForSubscriptions. Any snapshot that is neither warming up nor ready falls through to
    /// the clearing path.
    /// </summary>
    private void OnConnectionStateChanged(EmbeddedConnectionSnapshot snapshot)
    {
        if (IsConnectedButWarmingUp(snapshot, out var remaining))
        {
            ScheduleSubscribeRetry(remaining);
            return;
        }

        if (IsReadyForSubscriptions(snapshot))
        {
            TrySubscribeToCurrentSession();
            return;
        }

        var currentSession = _stateSource.CurrentSession;
        IDisposable? machineStatusSubscription = null;
        lock (_gate)
        {
            // While the subscribed session is still current but the snapshot carries a different
            // session generation, the snapshot is ignored: status and subscription are left as
            // they are.
            if (_subscribedSession is not null
                && ReferenceEquals(currentSession, _subscribedSession)
                && snapshot.SessionGeneration != _subscribedSessionGeneration)
            {
                return;
            }

            // Status is cleared for every not-ready snapshot that passes the guard.
            _current = CurrentProgramStatus.Empty;
            _currentMachineStatus = CurrentMachineStatus.Empty;
            // For the same session and generation, callbacks are only paused. The handle is kept,
            // so a later ready snapshot resumes it through the early-return path in
            // TrySubscribeToCurrentSession. Otherwise the subscription is detached completely.
            if (IsCurrentSubscribedSessionCore(currentSession, snapshot))
            {
                _acceptingMachineStatusCallbacks = false;
            }
            else
            {
                machineStatusSubscription = DetachMachineStatusSubscriptionCore(session: null);
            }
        }

        // Queued after _gate is released. A null handle, when nothing was detached, is a no-op.
        QueueMachineStatusSubscriptionDispose(machineStatusSubscription, "embedded session state changed to disconnected");
    }

    /// <summary>
    /// Errors from the connection-state stream are only logged. No resubscription is attempted from
    /// here.
    /// </summary>
    private void OnConnectionStatesFailed(Exception exception)
    {
        _logger.LogWarning(
            exception,
            "Machine status subscription stopped receiving session state updates.");
    }

    /// <summary>
    /// Reached from StartAsync, from ready snapshots and from warmup retries, possibly at the same
    /// time. The generation checks below decide which registration survives.
    /// </summary>
    private void TrySubscribeToCurrentSession()
    {
        // Only the disposed flag is checked under the lock. Session and snapshot are read from the
        // state source outside it.
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }
        }

        var session = _stateSource.CurrentSession;
        var snapshot = _stateSource.CurrentSnapshot;

        if (session is null)
        {
            return;
        }

        if (IsConnectedButWarmingUp(snapshot, out var remaining))
        {
            ScheduleSubscribeRetry(remaining);
            return;
        }

        if (!IsReadyForSubscriptions(snapshot))
        {
            return;
        }

        IDisposable? oldMachineStatusSubscription = null;
        ulong callbackGeneration;
        lock (_gate)
        {
            // Already subscribed to this session and generation: callbacks are resumed and no new
            // registration is made. This is how a paused subscription comes back.
            if (ReferenceEquals(session, _subscribedSession) && snapshot.SessionGeneration == _subscribedSessionGeneration)
            {
                _acceptingMachineStatusCallbacks = true;
                return;
            }

            // Any earlier subscription is detached, bumping the generation if one existed, before
            // the new one claims the fields. The value after the increment tags the new callbacks.
            // Example: 5 becomes 6 on detach and then 7, and callbacks carry 7.
            oldMachineStatusSubscription = DetachMachineStatusSubscriptionCore(session: null);
            _subscribedSession = session;
            _subscribedSessionGeneration = snapshot.SessionGeneration;
            _acceptingMachineStatusCallbacks = true;
            _subscriptionGeneration++;
            callbackGeneration = _subscriptionGeneration;
        }

        IDisposable? machineStatusSubscription = null;
        Exception? registrationException = null;
        try
        {
            // The subscribe call runs through the command queue, and its return value is the topic
            // handle. The callback closure holds callbackGeneration so each message can be checked
            // against the current generation.
            machineStatusSubscription = _commandQueue.Enqueue(
                "machine-status.subscribe",
                () => session.SubscribeRawName(
                    MachineStatusTopicName,
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                    (topicName, payload) => OnMachineStatusRaw(
                        callbackGeneration,
                        topicName,
                        payload),
                    DorronoSubscriptionDisposeMode.LocalOnly));

            // The handle is stored only if no detach or newer subscribe happened during
            // registration. Otherwise it stays in the local and is disposed below as stale.
            lock (_gate)
            {
                if (ReferenceEquals(session, _subscribedSession) && callbackGeneration == _subscriptionGeneration)
                {
                    _machineStatusSubscription = machineStatusSubscription;
                    machineStatusSubscription = null;
                }
            }

            // The registration log is skipped when the handle was left behind as stale.
            if (machineStatusSubscription is null)
            {
                _logger.LogInformation(
                    "Machine status subscription registered. MessageName={MessageName} RouteScope={RouteScope}",
                    MachineStatusTopicName,
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE);
            }
        }
        catch (Exception exception)
        {
            // The claim is undone only if it is still the latest. Bumping the generation drops any
            // callback from the partial registration, and clearing _subscribedSession lets the
            // next ready snapshot try again instead of hitting the early return.
            registrationException = exception;
            lock (_gate)
            {
                if (ReferenceEquals(session, _subscribedSession) && callbackGeneration == _subscriptionGeneration)
                {
                    _subscribedSession = null;
                    _subscribedSessionGeneration = 0;
                    _acceptingMachineStatusCallbacks = false;
                    _subscriptionGeneration++;
                }
            }
        }

        // The previous subscription is disposed only after the new attempt finishes, on the
        // disposal chain.
        QueueMachineStatusSubscriptionDispose(oldMachineStatusSubscription, "embedded session changed while subscribing to machine status");
        if (registrationException is not null)
        {
            _logger.LogWarning(registrationException, "Could not register the machine status subscription for the connected session.");
        }

        // Disposes a handle whose claim was superseded during registration. After an exception the
        // local is null and nothing is queued.
        QueueMachineStatusSubscriptionDispose(
            machineStatusSubscription,
            "stale machine status subscription after registration failure");
    }

    /// <summary>
    /// Requires both the connected flag and the Connected lifecycle state.
    /// </summary>
    private static bool IsReadyForSubscriptions(EmbeddedConnectionSnapshot snapshot)
    {
        return snapshot.IsConnected && snapshot.LifecycleState == EmbeddedConnectionLifecycleState.Connected;
    }

    /// <summary>
    /// Ready by the same test, but EmbeddedSessionReadiness reports native warmup as incomplete.
    /// remaining comes from that call and stays zero when an earlier condition short-circuits.
    /// </summary>
    private static bool IsConnectedButWarmingUp(EmbeddedConnectionSnapshot snapshot, out TimeSpan remaining)
    {
        remaining = TimeSpan.Zero;
        return snapshot.IsConnected
               && snapshot.LifecycleState == EmbeddedConnectionLifecycleState.Connected
               && !EmbeddedSessionReadiness.IsNativeSessionWarmupComplete(snapshot, out remaining);
    }

    /// <summary>
    /// Adds a 100 ms margin to the reported remaining time, and a zero or negative delay retries at
    /// once. Example: 250 ms remaining is logged and waited as 350 ms. Several snapshots may each
    /// start a retry; a retry that finds the subscription already in place takes the early return.
    /// </summary>
    private void ScheduleSubscribeRetry(TimeSpan delay)
    {
        var effectiveDelay = delay <= TimeSpan.Zero
            ? TimeSpan.Zero
            : delay + TimeSpan.FromMilliseconds(100);
        _logger.LogInformation(
            "Delaying machine status subscription until native session warmup completes. DelayMs={DelayMs}",
            (int)Math.Ceiling(effectiveDelay.TotalMilliseconds));
        _ = RetrySubscribeAfterWarmupAsync(effectiveDelay);
    }

    /// <summary>
    /// The task is discarded by its caller, so every exception is handled here.
    /// ObjectDisposedException is ignored silently.
    /// </summary>
    private async Task RetrySubscribeAfterWarmupAsync(TimeSpan delay)
    {
        try
        {
            if (delay > TimeSpan.Zero)
            {
                await Task.Delay(delay).ConfigureAwait(false);
            }

            TrySubscribeToCurrentSession();
        }
        catch (ObjectDisposedException)
        {
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Could not retry machine status subscription after native session warmup.");
        }
    }

    /// <summary>
    /// This check is cheap and happens before parsing. UpdateCurrentStatus repeats it under the
    /// lock because state can change while the payload is decoded. Decode failures are logged with
    /// the byte count and leave status unchanged.
    /// </summary>
    private void OnMachineStatusRaw(ulong generation, string topicName, byte[] payload)
    {
        if (!ShouldAcceptMachineStatusCallback(generation))
        {
            return;
        }

        try
        {
            // Any payload that is not valid JSON goes to the protobuf parser.
            if (TryParseJson(payload, out var document))
            {
                // The document is disposed once mapping ends. Elements are only valid while it
                // lives, and every value read from them is copied out before this point.
                using (document)
                {
                    OnMachineStatus(generation, document.RootElement);
                }

                return;
            }

            var status = MachineStatus.Parser.ParseFrom(payload);
            OnMachineStatus(generation, status);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Failed to decode raw machine status payload from topic {TopicName}. PayloadBytes={PayloadBytes}",
                topicName,
                payload.Length);
        }
    }

    /// <summary>
    /// Each field accepts snake_case, camelCase and PascalCase names, with a case-insensitive
    /// fallback in TryGetJsonProperty.
    /// </summary>
    private void OnMachineStatus(ulong generation, JsonElement root)
    {
        var operationalState = ReadJsonOperationalState(root, out var operationalStateCode);
        var programName = ReadJsonString(root, "program_name", "programName", "ProgramName");
        var progress = ReadJsonDouble(root, "progress_percentage", "progressPercentage", "ProgressPercentage");
        var statusMessages = ReadJsonStringList(root, "status_messages", "statusMessages", "StatusMessages");
        var machineStateSnapshot = ReadJsonMachineStateSnapshot(root);

        UpdateCurrentStatus(
            generation,
            operationalState,
            operationalStateCode,
            programName,
            progress,
            statusMessages,
            machineStateSnapshot);
    }

    /// <summary>
    /// The protobuf state is always numeric, and its text form is the decimal code. Example: 2
    /// gives "2", which resolves to "paused" when the snapshot has no machine state.
    /// </summary>
    private void OnMachineStatus(ulong generation, MachineStatus status)
    {
        var operationalStateCode = status.OperationalState;
        var operationalState = operationalStateCode.ToString(CultureInfo.InvariantCulture);
        var machineStateSnapshot = ReadMachineStateSnapshot(status.MachineStateSnapshot);

        UpdateCurrentStatus(
            generation,
            operationalState,
            operationalStateCode,
            status.ProgramName,
            status.ProgressPercentage,
            status.StatusMessages.ToArray(),
            machineStateSnapshot);
    }

    private bool ShouldAcceptMachineStatusCallback(ulong generation)
    {
        lock (_gate)
        {
            return ShouldAcceptMachineStatusCallbackCore(generation);
        }
    }

    /// <summary>
    /// Caller must hold _gate.
    /// </summary>
    private bool ShouldAcceptMachineStatusCallbackCore(ulong generation)
    {
        return !_disposed
            && _acceptingMachineStatusCallbacks
            && _subscribedSession is not null
            && generation == _subscriptionGeneration;
    }

    /// <summary>
    /// The timestamp is taken before the lock. Both records are replaced in the same locked section
    /// with the same time, and blank program names or states become null.
    /// </summary>
    private void UpdateCurrentStatus(
        ulong generation,
        string? operationalState,
        uint? operationalStateCode,
        string? programName,
        double? progressPercentage,
        IReadOnlyList<string> statusMessages,
        MachineStateSnapshotResult? machineStateSnapshot)
    {
        var now = DateTimeOffset.UtcNow;
        lock (_gate)
        {
            if (!ShouldAcceptMachineStatusCallbackCore(generation))
            {
                return;
            }

            _current = new CurrentProgramStatus(
                string.IsNullOrWhiteSpace(programName) ? null : programName,
                now,
                true,
                SourceName);

            // The query snapshot wrapper gets two null leading fields, the label
            // "machine_status_topic" and the same timestamp. It is null when the message had no
            // snapshot.
            _currentMachineStatus = new CurrentMachineStatus(
                ResolveMachineState(machineStateSnapshot, operationalStateCode),
                string.IsNullOrWhiteSpace(operationalState) ? null : operationalState,
                operationalStateCode,
                string.IsNullOrWhiteSpace(programName) ? null : programName,
                progressPercentage,
                statusMessages,
                now,
                true,
                SourceName,
                machineStateSnapshot is null
                    ? null
                    : new MachineStateQuerySnapshot(
                        null,
                        null,
                        "machine_status_topic",
                        now,
                        machineStateSnapshot));
        }
    }

    /// <summary>
    /// The connection subscription is disposed directly on the calling thread. The topic handle
    /// goes through the disposal chain.
    /// </summary>
    private void DisposeSubscriptions()
    {
        IDisposable? connectionSubscription;
        IDisposable? machineStatusSubscription;
        lock (_gate)
        {
            connectionSubscription = _connectionSubscription;
            _connectionSubscription = null;

            machineStatusSubscription = DetachMachineStatusSubscriptionCore(session: null);
        }

        DisposeNonNativeSubscription(connectionSubscription, "connection state subscription shutdown");
        QueueMachineStatusSubscriptionDispose(machineStatusSubscription, "machine status subscription shutdown");
    }

    /// <summary>
    /// Caller must hold _gate. When a non-null session is given and it is not the subscribed one,
    /// this is a no-op returning null. Otherwise every subscription field is cleared, and the
    /// generation is bumped only if something was attached, so repeated detaches leave it alone.
    /// The returned handle is for the caller to dispose outside the lock.
    /// </summary>
    private IDisposable? DetachMachineStatusSubscriptionCore(IDorronoSdkSession? session)
    {
        if (session is not null && !ReferenceEquals(session, _subscribedSession))
        {
            return null;
        }

        var oldMachineStatusSubscription = _machineStatusSubscription;
        var hadSubscribedSession = _subscribedSession is not null || oldMachineStatusSubscription is not null;
        _machineStatusSubscription = null;
        _subscribedSession = null;
        _subscribedSessionGeneration = 0;
        _acceptingMachineStatusCallbacks = false;
        if (hadSubscribedSession)
        {
            _subscriptionGeneration++;
        }

        if (oldMachineStatusSubscription is not null)
        {
            _logger.LogInformation("Machine status subscription detached.");
        }

        return oldMachineStatusSubscription;
    }

    /// <summary>
    /// True only for the same session object and the same session generation.
    /// </summary>
    private bool IsCurrentSubscribedSessionCore(
        IDorronoSdkSession? currentSession,
        EmbeddedConnectionSnapshot snapshot)
    {
        return currentSession is not null
            && ReferenceEquals(currentSession, _subscribedSession)
            && snapshot.SessionGeneration == _subscribedSessionGeneration;
    }

    /// <summary>
    /// Appends to the tail with TaskContinuationOptions.None, so each dispose runs on the default
    /// scheduler after the previous one, however that one ended. Dispose errors are caught in
    /// DisposeNonNativeSubscription, so the chain itself keeps completing normally.
    /// </summary>
    private void QueueMachineStatusSubscriptionDispose(IDisposable? subscription, string reason)
    {
        if (subscription is null)
        {
            return;
        }

        lock (_disposeGate)
        {
            _disposeTail = _disposeTail.ContinueWith(
                _ => DisposeSubscription(subscription, reason),
                CancellationToken.None,
                TaskContinuationOptions.None,
                TaskScheduler.Default);
        }
    }

    /// <summary>
    /// Captures the tail at call time, so disposals queued afterwards are not awaited. WaitAsync
    /// throws if the token is cancelled first.
    /// </summary>
    private Task WaitForQueuedDisposalsAsync(CancellationToken cancellationToken)
    {
        Task disposeTail;
        lock (_disposeGate)
        {
            disposeTail = _disposeTail;
        }

        return disposeTail.WaitAsync(cancellationToken);
    }

    private void DisposeSubscription(IDisposable? subscription, string reason)
    {
        if (subscription is null)
        {
            return;
        }

        DisposeNonNativeSubscription(subscription, reason);
    }

    /// <summary>
    /// Dispose exceptions are logged with the reason and swallowed.
    /// </summary>
    private void DisposeNonNativeSubscription(IDisposable? subscription, string reason)
    {
        if (subscription is null)
        {
            return;
        }

        try
        {
            subscription.Dispose();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Failed to dispose {Reason}.", reason);
        }
    }

    /// <summary>
    /// Only JsonException is caught. On false the out value is null and must not be used.
    /// </summary>
    private static bool TryParseJson(byte[] payload, out JsonDocument document)
    {
        try
        {
            document = JsonDocument.Parse(payload);
            return true;
        }
        catch (JsonException)
        {
            document = null!;
            return false;
        }
    }

    /// <summary>
    /// The snapshot must be a JSON object. Text fields accept JSON strings only, while revision and
    /// counter fields accept a number or a numeric string and are normalized to decimal text.
    /// </summary>
    private static MachineStateSnapshotResult? ReadJsonMachineStateSnapshot(JsonElement root)
    {
        if (!TryGetJsonProperty(
                root,
                out var snapshotElement,
                "machine_state_snapshot",
                "machineStateSnapshot",
                "MachineStateSnapshot")
            || snapshotElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new MachineStateSnapshotResult(
            ReadJsonTypedString(snapshotElement, "schema_version", "schemaVersion"),
            ReadJsonTypedString(snapshotElement, "boot_id", "bootId"),
            ReadJsonUInt64String(snapshotElement, "snapshot_revision", "snapshotRevision"),
            ReadJsonUInt64String(snapshotElement, "state_revision", "stateRevision"),
            ReadJsonUInt64String(snapshotElement, "transition_seq", "transitionSeq"),
            ReadJsonUInt64String(snapshotElement, "generated_at_monotonic_ns", "generatedAtMonotonicNs"),
            ReadJsonTypedString(snapshotElement, "machine_state", "machineState"),
            ReadJsonTypedString(snapshotElement, "process_state", "processState"),
            ReadJsonTypedString(snapshotElement, "idle_activity", "idleActivity"),
            ReadJsonTypedString(snapshotElement, "preparation_activity", "preparationActivity"),
            ReadJsonTypedString(snapshotElement, "operation_phase", "operationPhase"),
            ReadJsonTypedString(snapshotElement, "preflight_status", "preflightStatus"),
            ReadJsonUInt64String(snapshotElement, "preflight_report_revision", "preflightReportRevision"),
            ReadJsonTypedString(snapshotElement, "active_operation_id", "activeOperationId"),
            ReadJsonTypedString(snapshotElement, "active_job_id", "activeJobId"),
            ReadJsonUInt64String(snapshotElement, "active_job_revision", "activeJobRevision"),
            ReadJsonBoolean(snapshotElement, "machine_available", "machineAvailable"),
            ReadJsonBoolean(snapshotElement, "position_trusted", "positionTrusted"),
            ReadJsonBoolean(snapshotElement, "rehome_required", "rehomeRequired"),
            ReadJsonBoolean(snapshotElement, "homing_self_check_completed", "homingSelfCheckCompleted"),
            ReadJsonTypedString(snapshotElement, "state_reason", "stateReason"),
            ReadJsonTypedString(snapshotElement, "required_action", "requiredAction"),
            ReadJsonOptionalStringList(snapshotElement, "active_block_path", "activeBlockPath"),
            ReadJsonBoolean(snapshotElement, "projection_valid", "projectionValid"),
            ReadJsonBoolean(snapshotElement, "fault_latched", "faultLatched"),
            ReadJsonUInt64String(snapshotElement, "fault_revision", "faultRevision"),
            ReadJsonTypedString(snapshotElement, "fault_code", "faultCode"),
            ReadJsonTypedString(snapshotElement, "fault_message", "faultMessage"),
            ReadJsonBoolean(snapshotElement, "recovery_ready", "recoveryReady"),
            ReadJsonCenteringCapabilities(snapshotElement, "centering_capabilities", "centeringCapabilities", "CenteringCapabilities"),
            ReadJsonTypedString(snapshotElement, "interaction_prompt", "interactionPrompt"),
            ReadJsonTypedString(snapshotElement, "interaction_media", "interactionMedia"),
            ReadJsonTypedString(snapshotElement, "interaction_confirm_text", "interactionConfirmText"),
            ReadJsonTypedString(snapshotElement, "interaction_cancel_text", "interactionCancelText"),
            ReadJsonTypedString(snapshotElement, "interaction_decision_service", "interactionDecisionService"),
            ReadJsonBoolean(snapshotElement, "preparation_work_offset_established", "preparationWorkOffsetEstablished"),
            ReadJsonTypedString(snapshotElement, "preparation_work_offset_source", "preparationWorkOffsetSource"),
            ReadJsonUInt64String(snapshotElement, "preparation_work_offset_revision", "preparationWorkOffsetRevision"),
            ReadJsonTypedString(snapshotElement, "preparation_work_offset_operation_id", "preparationWorkOffsetOperationId"));
    }

    /// <summary>
    /// 64-bit counters are formatted as invariant decimal strings, matching the string form the
    /// JSON path produces. Centering capabilities are null when absent.
    /// </summary>
    private static MachineStateSnapshotResult? ReadMachineStateSnapshot(MachineStateSnapshot? snapshot)
    {
        if (snapshot is null)
        {
            return null;
        }

        return new MachineStateSnapshotResult(
            snapshot.SchemaVersion,
            snapshot.BootId,
            FormatUInt64(snapshot.SnapshotRevision),
            FormatUInt64(snapshot.StateRevision),
            FormatUInt64(snapshot.TransitionSeq),
            FormatUInt64(snapshot.GeneratedAtMonotonicNs),
            snapshot.MachineState,
            snapshot.ProcessState,
            snapshot.IdleActivity,
            snapshot.PreparationActivity,
            snapshot.OperationPhase,
            snapshot.PreflightStatus,
            FormatUInt64(snapshot.PreflightReportRevision),
            snapshot.ActiveOperationId,
            snapshot.ActiveJobId,
            FormatUInt64(snapshot.ActiveJobRevision),
            snapshot.MachineAvailable,
            snapshot.PositionTrusted,
            snapshot.RehomeRequired,
            snapshot.HomingSelfCheckCompleted,
            snapshot.StateReason,
            snapshot.RequiredAction,
            snapshot.ActiveBlockPath.ToArray(),
            snapshot.ProjectionValid,
            snapshot.FaultLatched,
            FormatUInt64(snapshot.FaultRevision),
            snapshot.FaultCode,
            snapshot.FaultMessage,
            snapshot.RecoveryReady,
            snapshot.CenteringCapabilities is null
                ? null
                : new CenteringCapabilitiesResult(
                    snapshot.CenteringCapabilities.AutoMask,
                    snapshot.CenteringCapabilities.SemiAutoMask,
                    snapshot.CenteringCapabilities.ManualMask),
            snapshot.InteractionPrompt,
            snapshot.InteractionMedia,
            snapshot.InteractionConfirmText,
            snapshot.InteractionCancelText,
            snapshot.InteractionDecisionService,
            snapshot.PreparationWorkOffsetEstablished,
            snapshot.PreparationWorkOffsetSource,
            FormatUInt64(snapshot.PreparationWorkOffsetRevision),
            snapshot.PreparationWorkOffsetOperationId);
    }

    /// <summary>
    /// Missing or non-object capabilities give null. Each mask is read as an unsigned 32-bit value.
    /// </summary>
    private static CenteringCapabilitiesResult? ReadJsonCenteringCapabilities(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames) || element.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new CenteringCapabilitiesResult(
            ReadJsonUInt32(element, "auto_mask", "autoMask"),
            ReadJsonUInt32(element, "semi_auto_mask", "semiAutoMask"),
            ReadJsonUInt32(element, "manual_mask", "manualMask"));
    }

    /// <summary>
    /// Also accepts "state" or "State" as the property name. Example: the string "3" yields text
    /// "3" and code 3, while "running" keeps its text with a null code. A number outside the uint
    /// range, such as -1, falls through to raw text with no code, and so do booleans and objects.
    /// </summary>
    private static string? ReadJsonOperationalState(JsonElement root, out uint? operationalStateCode)
    {
        operationalStateCode = null;
        if (!TryGetJsonProperty(root, out var stateElement, "operational_state", "operationalState", "OperationalState", "state", "State"))
        {
            return null;
        }

        if (stateElement.ValueKind == JsonValueKind.String)
        {
            var textValue = stateElement.GetString();
            operationalStateCode = ReadUInt32(textValue);
            return textValue;
        }

        if (stateElement.ValueKind == JsonValueKind.Number)
        {
            if (stateElement.TryGetUInt32(out var numericValue))
            {
                operationalStateCode = numericValue;
                return numericValue.ToString(CultureInfo.InvariantCulture);
            }

            if (stateElement.TryGetInt64(out var signedValue) && signedValue >= 0 && signedValue <= uint.MaxValue)
            {
                operationalStateCode = (uint)signedValue;
                return signedValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        return stateElement.ToString();
    }

    /// <summary>
    /// Non-string values come back as raw JSON text. Example: 42 yields "42".
    /// </summary>
    private static string? ReadJsonString(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return null;
        }

        return element.ValueKind == JsonValueKind.String
            ? element.GetString()
            : element.ToString();
    }

    /// <summary>
    /// Only JSON strings are accepted; any other kind, including numbers, yields null.
    /// </summary>
    private static string? ReadJsonTypedString(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind != JsonValueKind.String)
        {
            return null;
        }

        return element.GetString();
    }

    /// <summary>
    /// Takes a JSON number or a numeric string in invariant culture. Example: "12.5" gives 12.5,
    /// but "12,5" fails and yields null.
    /// </summary>
    private static double? ReadJsonDouble(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return null;
        }

        if (element.ValueKind == JsonValueKind.Number && element.TryGetDouble(out var numericValue))
        {
            return numericValue;
        }

        return element.ValueKind == JsonValueKind.String
               && double.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out numericValue)
            ? numericValue
            : null;
    }

    /// <summary>
    /// The result is normalized decimal text. Example: the string "007" becomes "7". Negative or
    /// non-integer values yield null.
    /// </summary>
    private static string? ReadJsonUInt64String(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return null;
        }

        if (element.ValueKind == JsonValueKind.Number && element.TryGetUInt64(out var numericValue))
        {
            return FormatUInt64(numericValue);
        }

        return element.ValueKind == JsonValueKind.String
               && ulong.TryParse(element.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out numericValue)
            ? FormatUInt64(numericValue)
            : null;
    }

    /// <summary>
    /// Same rules as the 64-bit reader, limited to the uint range.
    /// </summary>
    private static uint? ReadJsonUInt32(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return null;
        }

        if (element.ValueKind == JsonValueKind.Number && element.TryGetUInt32(out var numericValue))
        {
            return numericValue;
        }

        return element.ValueKind == JsonValueKind.String
               && uint.TryParse(element.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out numericValue)
            ? numericValue
            : null;
    }

    /// <summary>
    /// Only JSON true and false literals count. The string "true" yields null.
    /// </summary>
    private static bool? ReadJsonBoolean(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined
            || element.ValueKind is not JsonValueKind.False and not JsonValueKind.True)
        {
            return null;
        }

        return element.GetBoolean();
    }

    /// <summary>
    /// The whole list is null if any element is not a string. An empty array gives an empty list.
    /// </summary>
    private static IReadOnlyList<string>? ReadJsonOptionalStringList(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return null;
        }

        if (element.ValueKind != JsonValueKind.Array)
        {
            return null;
        }

        var values = new List<string>();
        foreach (var item in element.EnumerateArray())
        {
            if (item.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            values.Add(item.GetString()!);
        }

        return values;
    }

    /// <summary>
    /// Never returns null. A single string becomes a one-item list, non-string items are kept as
    /// raw text, and blank entries are dropped.
    /// </summary>
    private static IReadOnlyList<string> ReadJsonStringList(JsonElement root, params string[] propertyNames)
    {
        if (!TryGetJsonProperty(root, out var element, propertyNames)
            || element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return Array.Empty<string>();
        }

        if (element.ValueKind == JsonValueKind.String)
        {
            var single = element.GetString();
            return string.IsNullOrWhiteSpace(single)
                ? Array.Empty<string>()
                : new[] { single };
        }

        if (element.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<string>();
        }

        var values = new List<string>();
        foreach (var item in element.EnumerateArray())
        {
            var value = item.ValueKind == JsonValueKind.String
                ? item.GetString()
                : item.ToString();
            if (!string.IsNullOrWhiteSpace(value))
            {
                values.Add(value);
            }
        }

        return values;
    }

    /// <summary>
    /// Exact names are tried in the given order first. After that, the first property in document
    /// order that matches any name ignoring case wins. A non-object root makes these JsonElement
    /// calls throw, which OnMachineStatusRaw catches and logs.
    /// </summary>
    private static bool TryGetJsonProperty(JsonElement root, out JsonElement property, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (root.TryGetProperty(propertyName, out property))
            {
                return true;
            }
        }

        foreach (var item in root.EnumerateObject())
        {
            if (propertyNames.Any(name => string.Equals(name, item.Name, StringComparison.OrdinalIgnoreCase)))
            {
                property = item.Value;
                return true;
            }
        }

        property = default;
        return false;
    }

    /// <summary>
    /// Null or non-numeric text yields null.
    /// </summary>
    private static uint? ReadUInt32(string? value)
    {
        return uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed)
            ? parsed
            : null;
    }

    private static string FormatUInt64(ulong value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A non-blank machine_state from the snapshot wins; otherwise the state is derived from the
    /// operational code.
    /// </summary>
    private static string ResolveMachineState(
        MachineStateSnapshotResult? machineStateSnapshot,
        uint? operationalStateCode)
    {
        return string.IsNullOrWhiteSpace(machineStateSnapshot?.MachineState)
            ? NormalizeMachineState(operationalStateCode)
            : machineStateSnapshot.MachineState;
    }

    /// <summary>
    /// Codes 0 through 9 map to fixed names. A null or any other code gives "unknown".
    /// </summary>
    private static string NormalizeMachineState(uint? operationalStateCode)
    {
        return operationalStateCode switch
        {
            0 => "idle",
            1 => "running",
            2 => "paused",
            3 => "stopping",
            4 => "error_state",
            5 => "completed",
            6 => "waiting_confirm",
            7 => "waiting_setup_change",
            8 => "reconstruction",
            9 => "waiting_operator_confirm",
            _ => "unknown"
        };
    }

    /// <summary>
    /// Forwards OnNext and OnError to the service's handlers and ignores completion.
    /// </summary>
    private sealed class ConnectionObserver : IObserver<EmbeddedConnectionSnapshot>
    {
        private readonly Action<EmbeddedConnectionSnapshot> _onNext;
        private readonly Action<Exception> _onError;

        public ConnectionObserver(
            Action<EmbeddedConnectionSnapshot> onNext,
            Action<Exception> onError)
        {
            _onNext = onNext;
            _onError = onError;
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
            _onError(error);
        }

        public void OnNext(EmbeddedConnectionSnapshot value)
        {
            _onNext(value);
        }
    }
}
