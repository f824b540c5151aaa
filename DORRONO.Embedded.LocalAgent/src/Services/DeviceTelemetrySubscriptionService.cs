/*
 * Mirrors the device's telemetry topics and device_info for the connected embedded session into
 * snapshot fields guarded by one lock, and announces each change on two Rx subjects. It follows
 * the session manager's connection feed. Once a session is connected and past native warm-up, one
 * raw subscription per topic is registered through the machine command queue, and each callback
 * decodes its payload into a snapshot. Callbacks carry the subscription generation they were made
 * under and are stored only while it is current and callbacks are accepted, so a detach,
 * disconnect or new session drops late ones. Released native subscriptions are disposed in order
 * on a background chain that StopAsync awaits.
 */
using System.Globalization;
using System.Reactive.Subjects;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.Services;
using Dorrono;
using Dorrono.Generated;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Keeps the latest message of each telemetry topic and of device_info from the connected session,
/// the way MachineStatusSubscriptionService keeps machine_status: it follows the session manager's
/// connection feed, subscribes once the native session has warmed up, and clears every value when
/// the session is no longer ready.
/// </summary>
public sealed class DeviceTelemetrySubscriptionService :
    Microsoft.Extensions.Hosting.IHostedService,
    IDisposable,
    IDeviceTelemetrySnapshotSource,
    IDeviceInfoSnapshotSource,
    IEmbeddedSessionSubscriptionCoordinator
{
    private readonly IEmbeddedSessionManager _sessionManager;
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly MachineCommandQueue _commandQueue;
    private readonly Microsoft.Extensions.Logging.ILogger<DeviceTelemetrySubscriptionService> _logger;
    /// <summary>
    /// Guards the session, generation and accept fields, the topic subscription list and every
    /// snapshot. Subject emissions also happen under it, so subscribers see values in the order
    /// they were stored and run while it is held.
    /// </summary>
    private readonly object _gate = new();
    /// <summary>
    /// Guards only _disposeTail, so appending a release never contends with callbacks and readers
    /// holding _gate.
    /// </summary>
    private readonly object _disposeGate = new();
    private readonly Subject<DeviceTelemetryEvent> _events = new();
    private readonly Subject<DeviceInfoSnapshot> _deviceInfoEvents = new();
    /// <summary>
    /// Fixed in the constructor; SubscribeTopics walks it in this order, making one native
    /// subscription per entry.
    /// </summary>
    private readonly IReadOnlyList<TopicHandler> _topics;

    /// <summary>
    /// Null before StartAsync and after DisposeSubscriptions takes and disposes it.
    /// </summary>
    private IDisposable? _connectionSubscription;
    /// <summary>
    /// Native subscriptions owned for _subscribedSession; DetachCore swaps in an empty array and
    /// hands the old list back for QueueDispose, so nothing is disposed under _gate.
    /// </summary>
    private IReadOnlyList<IDisposable> _topicSubscriptions = Array.Empty<IDisposable>();
    /// <summary>
    /// Last task of the release chain; it starts completed, each QueueDispose appends one
    /// continuation, and StopAsync awaits the current tail.
    /// </summary>
    private Task _disposeTail = Task.CompletedTask;
    /// <summary>
    /// Together with _subscribedSessionGeneration, identifies the session and connection generation
    /// the current subscriptions were made for; detach resets both to null and 0.
    /// </summary>
    private IDorronoSdkSession? _subscribedSession;
    private long _subscribedSessionGeneration;
    /// <summary>
    /// Callbacks capture this value when they are subscribed and are dropped once it moves on; each
    /// subscribe attempt, and each detach that had something attached, advances it.
    /// </summary>
    private ulong _subscriptionGeneration;
    /// <summary>
    /// Pause switch: cleared when the subscribed session drops out of ready, set again when it
    /// returns, so callbacks are ignored in between without resubscribing.
    /// </summary>
    private bool _acceptingCallbacks;
    /// <summary>
    /// Set once by Dispose; ShouldAcceptCore and TrySubscribeToCurrentSession read it under _gate
    /// to refuse further values and subscriptions.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Each field starts at its type's Empty instance; clearing compares by reference with that
    /// instance, so any other object counts as a held value.
    /// </summary>
    private PlanTaskStatusSnapshot _planTaskStatus = PlanTaskStatusSnapshot.Empty;
    private SpindleFeedbackSnapshot _spindleFeedback = SpindleFeedbackSnapshot.Empty;
    private MovementFeedbackSnapshot _movementFeedback = MovementFeedbackSnapshot.Empty;
    private CoolingStatusSnapshot _coolingStatus = CoolingStatusSnapshot.Empty;
    private PeripheralStatusSnapshot _peripheralStatus = PeripheralStatusSnapshot.Empty;
    private AccessoryReadinessSnapshot _accessoryReadiness = AccessoryReadinessSnapshot.Empty;
    private ReconstructionStatusSnapshot _reconstructionStatus = ReconstructionStatusSnapshot.Empty;
    private DeviceInfoSnapshot _deviceInfo = DeviceInfoSnapshot.Empty;

    public DeviceTelemetrySubscriptionService(
        IEmbeddedSessionManager sessionManager,
        IEmbeddedSessionStateSource stateSource,
        Microsoft.Extensions.Logging.ILogger<DeviceTelemetrySubscriptionService> logger,
        MachineCommandQueue commandQueue)
    {
        _sessionManager = sessionManager;
        _stateSource = stateSource;
        _commandQueue = commandQueue;
        _logger = logger;
        // Names and route scopes come from the SDK's message classes, so they match what the device
        // publishes.
        _topics =
        [
            new(CurrentTaskStatus.DorronoMessageName, CurrentTaskStatus.DorronoRouteScope, OnPlanTaskStatus),
            new(SpindleFeedback.DorronoMessageName, SpindleFeedback.DorronoRouteScope, OnSpindleFeedback),
            new(MovementFeedback.DorronoMessageName, MovementFeedback.DorronoRouteScope, OnMovementFeedback),
            new(CoolingStatus.DorronoMessageName, CoolingStatus.DorronoRouteScope, OnCoolingStatus),
            new(PeripheralStatus.DorronoMessageName, PeripheralStatus.DorronoRouteScope, OnPeripheralStatus),
            new(AccessoryReadiness.DorronoMessageName, AccessoryReadiness.DorronoRouteScope, OnAccessoryReadiness),
            new(ReconstructionStatus.DorronoMessageName, ReconstructionStatus.DorronoRouteScope, OnReconstructionStatus),
            new(Dorrono.Generated.DeviceInfo.DorronoMessageName, Dorrono.Generated.DeviceInfo.DorronoRouteScope, OnDeviceInfo),
        ];
    }

    /// <summary>
    /// Reads take _gate, so a reader gets the snapshot last stored or cleared; snapshots are
    /// replaced whole, never changed in place here.
    /// </summary>
    public PlanTaskStatusSnapshot CurrentPlanTaskStatus => Read(() => _planTaskStatus);

    public SpindleFeedbackSnapshot CurrentSpindleFeedback => Read(() => _spindleFeedback);

    public MovementFeedbackSnapshot CurrentMovementFeedback => Read(() => _movementFeedback);

    public CoolingStatusSnapshot CurrentCoolingStatus => Read(() => _coolingStatus);

    public PeripheralStatusSnapshot CurrentPeripheralStatus => Read(() => _peripheralStatus);

    public AccessoryReadinessSnapshot CurrentAccessoryReadiness => Read(() => _accessoryReadiness);

    public ReconstructionStatusSnapshot CurrentReconstructionStatus => Read(() => _reconstructionStatus);

    public DeviceInfoSnapshot CurrentDeviceInfo => Read(() => _deviceInfo);

    /// <summary>
    /// Emits the event name and snapshot for each stored value, and the Empty snapshot when a
    /// category is cleared; device_info goes only to DeviceInfoEvents.
    /// </summary>
    public IObservable<DeviceTelemetryEvent> Events => _events;

    public IObservable<DeviceInfoSnapshot> DeviceInfoEvents => _deviceInfoEvents;

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // Subscribed before the first attempt so a state change during startup is not missed.
        _connectionSubscription = _sessionManager.ConnectionStates.Subscribe(
            OnConnectionStateChanged,
            exception => _logger.LogWarning(exception, "Device telemetry subscription stopped receiving session state updates."));
        // Picks up a session already connected and ready when the host starts; if the feed then
        // reports the same session, the second attempt finds the same session and generation and
        // only sets the accept flag.
        TrySubscribeToCurrentSession();
        return Task.CompletedTask;
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        // The connection feed is released first, so no new subscribe can start from it, and then
        // the current subscriptions join the release chain.
        DisposeSubscriptions();
        Task disposeTail;
        lock (_disposeGate)
        {
            disposeTail = _disposeTail;
        }

        // The chain includes releases queued before this call; cancellation only stops the wait,
        // and the releases carry on.
        await disposeTail.WaitAsync(cancellationToken).ConfigureAwait(false);
    }

    public void Dispose()
    {
        // Repeat calls return here. Dispose does not wait for the release chain; only StopAsync
        // does.
        if (_disposed)
        {
            return;
        }

        DisposeSubscriptions();
        _disposed = true;
        // Completing the subjects ends every subscriber's sequence.
        _events.OnCompleted();
        _deviceInfoEvents.OnCompleted();
    }

    /// <summary>
    /// Called by the session coordinator; only subscriptions made for the given session are
    /// released.
    /// </summary>
    public void DetachSubscriptions(IDorronoSdkSession session, string reason)
    {
        IReadOnlyList<IDisposable> subscriptions;
        lock (_gate)
        {
            // A call for another session finds nothing to detach: DetachCore returns an empty list
            // and leaves the state and the generation unchanged.
            subscriptions = DetachCore(session);
        }

        // The release is queued outside _gate; an empty list queues nothing.
        QueueDispose(subscriptions, reason);
    }

    private void OnConnectionStateChanged(EmbeddedConnectionSnapshot snapshot)
    {
        // Warm-up is tested first because a warming-up snapshot also passes
        // IsReadyForSubscriptions.
        if (IsConnectedButWarmingUp(snapshot, out var remaining))
        {
            // Not awaited; the retry catches and logs its own failures.
            _ = RetrySubscribeAfterWarmupAsync(remaining);
            return;
        }

        if (IsReadyForSubscriptions(snapshot))
        {
            TrySubscribeToCurrentSession();
            return;
        }

        // Read before taking _gate; the checks below compare it with the subscribed session.
        var currentSession = _stateSource.CurrentSession;
        IReadOnlyList<IDisposable> subscriptions = Array.Empty<IDisposable>();
        lock (_gate)
        {
            // A notification of another generation of the still-subscribed session is stale.
            if (_subscribedSession is not null
                && ReferenceEquals(currentSession, _subscribedSession)
                && snapshot.SessionGeneration != _subscribedSessionGeneration)
            {
                // Example: subscribed under generation 5, a late notice of generation 4 for the
                // same session clears nothing.
                return;
            }

            // Readers never see values from a machine that is no longer connected.
            ClearSnapshotsCore();
            // Only the subscribed session at its subscribed generation is paused; any other case,
            // including no current session, detaches everything.
            if (currentSession is not null
                && ReferenceEquals(currentSession, _subscribedSession)
                && snapshot.SessionGeneration == _subscribedSessionGeneration)
            {
                // Same session: the native subscriptions are kept and only paused, so a later ready
                // notification resumes them without subscribing again.
                _acceptingCallbacks = false;
            }
            else
            {
                // Detaching advances the generation, so callbacks still in flight for the old
                // subscriptions are dropped.
                subscriptions = DetachCore(session: null);
            }
        }

        // In the paused case the list is empty and QueueDispose returns at once.
        QueueDispose(subscriptions, "embedded session state changed to disconnected");
    }

    /// <summary>
    /// A positive remaining warm-up gets a 100 ms margin, so the retry lands after warm-up ends.
    /// </summary>
    private async Task RetrySubscribeAfterWarmupAsync(TimeSpan remaining)
    {
        try
        {
            // Example: with 2.4 s of warm-up left the retry waits 2.5 s; a zero or negative
            // remaining time retries at once.
            if (remaining > TimeSpan.Zero)
            {
                await Task.Delay(remaining + TimeSpan.FromMilliseconds(100)).ConfigureAwait(false);
            }

            // Session and snapshot are read again, so a retry after a disconnect does nothing.
            TrySubscribeToCurrentSession();
        }
        catch (Exception exception)
        {
            // Exceptions from the retry end here, since nothing awaits this task.
            _logger.LogWarning(exception, "Could not retry device telemetry subscription after native session warmup.");
        }
    }

    private void TrySubscribeToCurrentSession()
    {
        var session = _stateSource.CurrentSession;
        var snapshot = _stateSource.CurrentSnapshot;
        // A missing or not-ready session returns without touching state; clearing on disconnect is
        // left to OnConnectionStateChanged.
        if (session is null || !IsReadyForSubscriptions(snapshot))
        {
            return;
        }

        // Still warming up: a retry is scheduled for after the remaining time, and it may schedule
        // another if warm-up is still not over.
        if (IsConnectedButWarmingUp(snapshot, out var remaining))
        {
            _ = RetrySubscribeAfterWarmupAsync(remaining);
            return;
        }

        IReadOnlyList<IDisposable> oldSubscriptions;
        ulong callbackGeneration;
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }

            // Same session and generation: the native subscriptions already exist, so only
            // callbacks are resumed.
            if (ReferenceEquals(session, _subscribedSession) && snapshot.SessionGeneration == _subscribedSessionGeneration)
            {
                _acceptingCallbacks = true;
                return;
            }

            // Subscriptions of an earlier session or generation are detached first. DetachCore may
            // already advance the generation and the increment below advances it again, so the new
            // value differs from every earlier one.
            oldSubscriptions = DetachCore(session: null);
            _subscribedSession = session;
            _subscribedSessionGeneration = snapshot.SessionGeneration;
            _acceptingCallbacks = true;
            // Callbacks bound to an earlier attempt fail the generation check from here on.
            _subscriptionGeneration++;
            callbackGeneration = _subscriptionGeneration;
        }

        // The old subscriptions are queued for release before the new registration starts.
        QueueDispose(oldSubscriptions, "embedded session changed while subscribing to device telemetry");

        IReadOnlyList<IDisposable> subscriptions;
        try
        {
            // Registration runs on the command queue so it is serialized with other native calls.
            subscriptions = _commandQueue.Enqueue(
                "device-telemetry.subscribe",
                () => SubscribeTopics(session, callbackGeneration));
        }
        catch (Exception exception)
        {
            // A failed registration is only logged; the session and generation set above stay in
            // place with no native subscriptions.
            _logger.LogWarning(exception, "Could not register the device telemetry subscriptions for the connected session.");
            return;
        }

        // Callbacks arriving before this point are already accepted, since the session, generation
        // and accept flag were set before registration.
        lock (_gate)
        {
            // Kept only if no detach or newer subscribe ran while the registration was queued.
            if (ReferenceEquals(session, _subscribedSession) && callbackGeneration == _subscriptionGeneration)
            {
                _topicSubscriptions = subscriptions;
                // Emptied so the release below has nothing to dispose once the list is kept.
                subscriptions = Array.Empty<IDisposable>();
            }
        }

        // Otherwise the just-registered subscriptions lost to a detach or a newer attempt, and are
        // released here.
        QueueDispose(subscriptions, "stale device telemetry subscriptions");
    }

    /// <summary>
    /// A topic that fails to subscribe is logged and skipped, so one unsupported topic does not cost
    /// the others.
    /// </summary>
    private IReadOnlyList<IDisposable> SubscribeTopics(IDorronoSdkSession session, ulong generation)
    {
        // Runs on the command queue. Each callback closes over the generation passed in, not the
        // field, so a later attempt makes earlier callbacks stale.
        var subscriptions = new List<IDisposable>(_topics.Count);
        foreach (var topic in _topics)
        {
            try
            {
                subscriptions.Add(session.SubscribeRawName(
                    topic.Name,
                    topic.RouteScope,
                    (topicName, payload) => OnTopicRaw(generation, topic, topicName, payload),
                    DorronoSubscriptionDisposeMode.LocalOnly));
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Could not subscribe to device topic {TopicName}.", topic.Name);
            }
        }

        // The count is of successful subscriptions: if one of the eight topics fails, this reports
        // Topics=7 and the other seven still deliver.
        _logger.LogInformation("Device telemetry subscriptions registered. Topics={TopicCount}", subscriptions.Count);
        return subscriptions;
    }

    private void OnTopicRaw(ulong generation, TopicHandler topic, string topicName, byte[] payload)
    {
        // A check before decoding skips payloads from stale generations; Store and OnDeviceInfo
        // check again under _gate, since a detach can run while the payload is decoded.
        if (!Read(() => ShouldAcceptCore(generation)))
        {
            return;
        }

        try
        {
            // The receipt time is taken here and stored in the snapshot.
            topic.Handle(generation, payload, DateTimeOffset.UtcNow);
        }
        catch (Exception exception)
        {
            // A bad payload is logged, never thrown back into the native callback.
            _logger.LogWarning(
                exception,
                "Failed to decode device topic {TopicName}. PayloadBytes={PayloadBytes}",
                topicName,
                payload.Length);
        }
    }

    private void OnPlanTaskStatus(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = CurrentTaskStatus.FromDorronoPayloadBytes(payload);
        // A null decode result is dropped without a log entry; the other decoders below do the
        // same.
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // An absent operation-name list becomes an empty list rather than null.
        var snapshot = new PlanTaskStatusSnapshot(
            Value(valid.Task_name, () => message.Task_name),
            Value(valid.Operation_name, () => message.Operation_name) ?? (IReadOnlyList<string>)Array.Empty<string>(),
            Value(valid.Est_time, () => message.Est_time),
            Value(valid.Passed_time, () => message.Passed_time),
            // current_task_status carries no remaining time of its own.
            null,
            Value(valid.Now_gcode_line, () => message.Now_gcode_line),
            Value(valid.Total_line, () => message.Total_line),
            Value(valid.Operation_index, () => message.Operation_index),
            Value(valid.Operation_total, () => message.Operation_total),
            Value(valid.Pic, () => message.Pic),
            now,
            true,
            PlanTaskStatusSnapshot.Empty.Source,
            Value(valid.Setup_progress_percent, () => message.Setup_progress_percent),
            Value(valid.Setup_remaining_time_sec, () => message.Setup_remaining_time_sec),
            Value(valid.Setup_index, () => message.Setup_index),
            Value(valid.Setup_total, () => message.Setup_total),
            Value(valid.Setup_operation_index, () => message.Setup_operation_index),
            Value(valid.Setup_operation_total, () => message.Setup_operation_total),
            Value(valid.Task_est_seconds_total, () => message.Task_est_seconds_total));
        // The lambda runs only if Store accepts the generation.
        Store(generation, "plan-task-status", snapshot, () => _planTaskStatus = snapshot);
    }

    private void OnSpindleFeedback(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = SpindleFeedback.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // Debug bytes are read once and converted below; absent bytes stay null.
        var debug = Value(valid.Debug, () => message.Debug);
        var snapshot = new SpindleFeedbackSnapshot(
            Value(valid.Actual_speed_rpm, () => message.Actual_speed_rpm),
            Value(valid.Actual_current, () => message.Actual_current),
            Value(valid.Target_speed_rpm, () => message.Target_speed_rpm),
            Value(valid.Target_current, () => message.Target_current),
            Value(valid.Angle, () => message.Angle),
            Value(valid.Temperature, () => message.Temperature),
            Value(valid.Mode, () => message.Mode),
            // Bytes are passed on as base64, the form they have on the JSON wire.
            debug is null ? null : Convert.ToBase64String(debug),
            now,
            true,
            SpindleFeedbackSnapshot.Empty.Source);
        Store(generation, "spindle-feedback", snapshot, () => _spindleFeedback = snapshot);
    }

    private void OnMovementFeedback(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = MovementFeedback.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // Completed and executing line numbers go through ToUInt32, so a negative value arrives as
        // null.
        var snapshot = new MovementFeedbackSnapshot(
            Value(valid.Feed_axis_x, () => message.Feed_axis_x),
            Value(valid.Feed_axis_y, () => message.Feed_axis_y),
            Value(valid.Feed_axis_z, () => message.Feed_axis_z),
            Value(valid.Feed_axis_a, () => message.Feed_axis_a),
            Value(valid.Feed_axis_velocity_x, () => message.Feed_axis_velocity_x),
            Value(valid.Feed_axis_velocity_y, () => message.Feed_axis_velocity_y),
            Value(valid.Feed_axis_velocity_z, () => message.Feed_axis_velocity_z),
            Value(valid.Actual_feed_rate, () => message.Actual_feed_rate),
            Value(valid.Actual_feed_rate_valid, () => message.Actual_feed_rate_valid),
            Value(valid.Spindle_velocity, () => message.Spindle_velocity),
            Value(valid.Finished_packet_index, () => message.Finished_packet_index),
            Value(valid.Completed_gcode_line, () => message.Completed_gcode_line),
            ToUInt32(Value(valid.Completed_line_number, () => message.Completed_line_number)),
            Value(valid.Executing_gcode_line, () => message.Executing_gcode_line),
            ToUInt32(Value(valid.Executing_line_number, () => message.Executing_line_number)),
            Value(valid.Homing_status_x, () => message.Homing_status_x),
            Value(valid.Homing_status_y, () => message.Homing_status_y),
            Value(valid.Homing_status_z, () => message.Homing_status_z),
            Value(valid.Homing_status_a, () => message.Homing_status_a),
            now,
            true,
            MovementFeedbackSnapshot.Empty.Source);
        Store(generation, "movement-feedback", snapshot, () => _movementFeedback = snapshot);
    }

    private void OnCoolingStatus(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = CoolingStatus.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // Example: 125000 gives 12.5, rounded away from zero to 13, and 124999 gives 12; the raw
        // scaled value is kept beside the rounded percent.
        var strengthX10000 = Value(valid.Strength_percent_x10000, () => message.Strength_percent_x10000);
        var snapshot = new CoolingStatusSnapshot(
            Value(valid.Cooling_type, () => message.Cooling_type),
            Value(valid.State, () => message.State),
            Value(valid.Working, () => message.Working),
            Value(valid.Ready, () => message.Ready),
            // The wire value is the percentage scaled by 10000, e.g. 125000 is 12.5 %.
            strengthX10000 is null ? null : (int)Math.Round(strengthX10000.Value / 10_000d, MidpointRounding.AwayFromZero),
            strengthX10000,
            Value(valid.Status_message, () => message.Status_message),
            Value(valid.Source, () => message.Source),
            now,
            true,
            CoolingStatusSnapshot.Empty.Source);
        Store(generation, "cooling-status", snapshot, () => _coolingStatus = snapshot);
    }

    private void OnPeripheralStatus(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = PeripheralStatus.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // This snapshot takes no receipt time, so now goes unused here.
        var snapshot = new PeripheralStatusSnapshot(
            Value(valid.Main_light_available, () => message.Main_light_available),
            Value(valid.Main_light_enabled, () => message.Main_light_enabled),
            Value(valid.Main_light_level, () => message.Main_light_level),
            Value(valid.Air_cooling_available, () => message.Air_cooling_available),
            Value(valid.Air_cooling_enabled, () => message.Air_cooling_enabled),
            Value(valid.Air_cooling_level, () => message.Air_cooling_level),
            Value(valid.Liquid_cooling_available, () => message.Liquid_cooling_available),
            Value(valid.Liquid_cooling_enabled, () => message.Liquid_cooling_enabled),
            Value(valid.Liquid_cooling_level, () => message.Liquid_cooling_level),
            Value(valid.Cooling_type, () => message.Cooling_type),
            Value(valid.Cooling_state, () => message.Cooling_state),
            Value(valid.Cooling_level, () => message.Cooling_level));
        Store(generation, "peripheral-status", snapshot, () => _peripheralStatus = snapshot);
    }

    private void OnAccessoryReadiness(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = AccessoryReadiness.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // An absent accessory list becomes empty, and each accessory's fields are read through
        // that accessory's own presence flags.
        var accessories = Value(valid.Accessories, () => message.Accessories) ?? [];
        var snapshot = new AccessoryReadinessSnapshot(
            Value(valid.Overall_state, () => message.Overall_state),
            Value(valid.Ready, () => message.Ready),
            Value(valid.Matched, () => message.Matched),
            accessories.Select(accessory => new AccessoryStatusSnapshot(
                Value(accessory.IsValid.Accessory_id, () => accessory.Accessory_id),
                Value(accessory.IsValid.Display_name, () => accessory.Display_name),
                Value(accessory.IsValid.Required, () => accessory.Required),
                Value(accessory.IsValid.Installed, () => accessory.Installed),
                Value(accessory.IsValid.Connected, () => accessory.Connected),
                Value(accessory.IsValid.Matched, () => accessory.Matched),
                Value(accessory.IsValid.Ready, () => accessory.Ready),
                Value(accessory.IsValid.Status_message, () => accessory.Status_message))).ToArray(),
            Value(valid.Status_message, () => message.Status_message),
            Value(valid.Source, () => message.Source),
            now,
            true,
            AccessoryReadinessSnapshot.Empty.Source);
        Store(generation, "accessory-readiness", snapshot, () => _accessoryReadiness = snapshot);
    }

    private void OnReconstructionStatus(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = ReconstructionStatus.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        var stateCode = Value(valid.State, () => message.State);
        var stageCode = Value(valid.Stage, () => message.Stage);
        // Example: state 2 gives "ready" and terminal true, state 1 gives "running" and not
        // terminal, and an absent state gives "unknown" and not terminal; the raw codes are kept
        // beside their text.
        var snapshot = new ReconstructionStatusSnapshot(
            NormalizeReconstructionState(stateCode),
            stateCode,
            stageCode?.ToString(CultureInfo.InvariantCulture),
            stageCode,
            Value(valid.Progress_percentage, () => message.Progress_percentage),
            Value(valid.Setup_id, () => message.Setup_id),
            Value(valid.Source, () => message.Source),
            Value(valid.Result_code, () => message.Result_code),
            Value(valid.Message, () => message.Message),
            IsTerminalReconstructionState(stateCode),
            now,
            true,
            Value(valid.Operation_id, () => message.Operation_id));
        Store(generation, "reconstruction-status", snapshot, () => _reconstructionStatus = snapshot);
    }

    private void OnDeviceInfo(ulong generation, byte[] payload, DateTimeOffset now)
    {
        var message = Dorrono.Generated.DeviceInfo.FromDorronoPayloadBytes(payload);
        if (message is null)
        {
            return;
        }

        var valid = message.IsValid;
        // Usage stats absent from the payload give null instead of a snapshot full of nulls.
        var usage = Value(valid.Usage_stats, () => message.Usage_stats);
        var snapshot = new DeviceInfoSnapshot(
            Value(valid.Device_name, () => message.Device_name),
            Value(valid.Model, () => message.Model),
            Value(valid.Serial_number, () => message.Serial_number),
            Value(valid.Mac_address, () => message.Mac_address),
            Value(valid.Storage_used_bytes, () => message.Storage_used_bytes),
            Value(valid.Storage_total_bytes, () => message.Storage_total_bytes),
            Value(valid.X_max_travel_mm, () => message.X_max_travel_mm),
            Value(valid.Y_max_travel_mm, () => message.Y_max_travel_mm),
            Value(valid.Z_max_travel_mm, () => message.Z_max_travel_mm),
            usage is null
                ? null
                : new DeviceUsageStatsSnapshot(
                    Value(usage.IsValid.Total_machining_time_seconds, () => usage.Total_machining_time_seconds),
                    Value(usage.IsValid.Machining_count, () => usage.Machining_count),
                    Value(usage.IsValid.Standby_time_seconds, () => usage.Standby_time_seconds)),
            now,
            true,
            DeviceInfoSnapshot.Empty.Source);
        // Stored under _gate with the same check as Store, but announced only on DeviceInfoEvents,
        // not on Events.
        lock (_gate)
        {
            if (!ShouldAcceptCore(generation))
            {
                return;
            }

            _deviceInfo = snapshot;
            _deviceInfoEvents.OnNext(snapshot);
        }
    }

    /// <summary>
    /// Stores and announces a value under the gate, so a detach that ran since the callback began
    /// drops it and events leave in the order the values were stored.
    /// </summary>
    private void Store(ulong generation, string eventName, object snapshot, Action store)
    {
        lock (_gate)
        {
            // Rechecked here because the generation may have moved on while the payload was
            // decoded.
            if (!ShouldAcceptCore(generation))
            {
                return;
            }

            store();
            // The event carries the snapshot as object, so subscribers tell categories apart by
            // the event name.
            _events.OnNext(new DeviceTelemetryEvent(eventName, snapshot));
        }
    }

    /// <summary>
    /// Resets every value and announces the reset once per category that held a value.
    /// </summary>
    private void ClearSnapshotsCore()
    {
        // Runs under _gate from OnConnectionStateChanged. Example: if only spindle feedback and
        // device info held values, Events gets one spindle-feedback event with the Empty snapshot,
        // DeviceInfoEvents gets the Empty device info, and nothing else is announced.
        ClearCore(ref _planTaskStatus, PlanTaskStatusSnapshot.Empty, "plan-task-status");
        ClearCore(ref _spindleFeedback, SpindleFeedbackSnapshot.Empty, "spindle-feedback");
        ClearCore(ref _movementFeedback, MovementFeedbackSnapshot.Empty, "movement-feedback");
        ClearCore(ref _coolingStatus, CoolingStatusSnapshot.Empty, "cooling-status");
        ClearCore(ref _peripheralStatus, PeripheralStatusSnapshot.Empty, "peripheral-status");
        ClearCore(ref _accessoryReadiness, AccessoryReadinessSnapshot.Empty, "accessory-readiness");
        ClearCore(ref _reconstructionStatus, ReconstructionStatusSnapshot.Empty, "reconstruction-status");
        if (!ReferenceEquals(_deviceInfo, DeviceInfoSnapshot.Empty))
        {
            _deviceInfo = DeviceInfoSnapshot.Empty;
            _deviceInfoEvents.OnNext(_deviceInfo);
        }
    }

    private void ClearCore<T>(ref T field, T empty, string eventName)
        where T : class
    {
        // Already at the Empty instance: nothing changes and nothing is announced.
        if (ReferenceEquals(field, empty))
        {
            return;
        }

        field = empty;
        _events.OnNext(new DeviceTelemetryEvent(eventName, empty));
    }

    private bool ShouldAcceptCore(ulong generation)
    {
        // The caller holds _gate. All four must hold: not disposed, not paused, a session
        // subscribed, and the callback's generation still current.
        return !_disposed
            && _acceptingCallbacks
            && _subscribedSession is not null
            && generation == _subscriptionGeneration;
    }

    private IReadOnlyList<IDisposable> DetachCore(IDorronoSdkSession? session)
    {
        // With a session argument only that session's subscriptions are detached.
        if (session is not null && !ReferenceEquals(session, _subscribedSession))
        {
            return Array.Empty<IDisposable>();
        }

        var subscriptions = _topicSubscriptions;
        // The generation advances only when something was attached, so detaching an idle service
        // leaves it unchanged.
        if (_subscribedSession is not null || subscriptions.Count > 0)
        {
            _subscriptionGeneration++;
        }

        _topicSubscriptions = Array.Empty<IDisposable>();
        _subscribedSession = null;
        _subscribedSessionGeneration = 0;
        _acceptingCallbacks = false;
        // The caller releases the returned list through QueueDispose, outside _gate.
        return subscriptions;
    }

    private void DisposeSubscriptions()
    {
        IDisposable? connectionSubscription;
        IReadOnlyList<IDisposable> subscriptions;
        lock (_gate)
        {
            // Taken and cleared under _gate, so a second call sees null and can't dispose the feed
            // subscription twice; both are released after the lock.
            connectionSubscription = _connectionSubscription;
            _connectionSubscription = null;
            subscriptions = DetachCore(session: null);
        }

        connectionSubscription?.Dispose();
        QueueDispose(subscriptions, "device telemetry subscription shutdown");
    }

    /// <summary>
    /// Releases run one at a time, in queue order and off the caller's thread, as in
    /// MachineStatusSubscriptionService.
    /// </summary>
    private void QueueDispose(IReadOnlyList<IDisposable> subscriptions, string reason)
    {
        // Nothing to release, so the chain is left as it is.
        if (subscriptions.Count == 0)
        {
            return;
        }

        lock (_disposeGate)
        {
            // ContinueWith runs whatever the previous release's outcome, and each Dispose failure
            // is caught and logged, so one bad subscription doesn't stop the rest. For example,
            // with lists A then B queued, every subscription in A is disposed before any in B, on
            // the thread pool.
            _disposeTail = _disposeTail.ContinueWith(
                _ =>
                {
                    foreach (var subscription in subscriptions)
                    {
                        try
                        {
                            subscription.Dispose();
                        }
                        catch (Exception exception)
                        {
                            _logger.LogWarning(exception, "Failed to dispose {Reason}.", reason);
                        }
                    }
                },
                CancellationToken.None,
                TaskContinuationOptions.None,
                TaskScheduler.Default);
        }
    }

    /// <summary>
    /// Used by the Current properties and by OnTopicRaw's early check.
    /// </summary>
    private T Read<T>(Func<T> read)
    {
        lock (_gate)
        {
            return read();
        }
    }

    /// <summary>
    /// The SDK's getters throw for a field the payload did not carry, so each is read only when its
    /// presence flag is set; an absent field becomes null.
    /// </summary>
    private static T? Value<T>(bool present, Func<T?> read) => present ? read() : default;

    /// <summary>
    /// Example: -1 becomes null, 0 becomes 0, and null stays null.
    /// </summary>
    private static uint? ToUInt32(int? value) => value is >= 0 ? (uint)value.Value : null;

    private static bool IsReadyForSubscriptions(EmbeddedConnectionSnapshot snapshot)
    {
        // Both the connected flag and the Connected lifecycle state must agree.
        return snapshot.IsConnected && snapshot.LifecycleState == EmbeddedConnectionLifecycleState.Connected;
    }

    private static bool IsConnectedButWarmingUp(EmbeddedConnectionSnapshot snapshot, out TimeSpan remaining)
    {
        remaining = TimeSpan.Zero;
        // False for a session that isn't ready at all, with remaining zero, so callers fall
        // through to their other checks.
        return IsReadyForSubscriptions(snapshot)
               && !EmbeddedSessionReadiness.IsNativeSessionWarmupComplete(snapshot, out remaining);
    }

    /// <summary>
    /// Codes follow the reconstruction states of the project's mock device (pending, running,
    /// ready, failed, cancelled); any other code is "unknown".
    /// </summary>
    private static string NormalizeReconstructionState(uint? stateCode)
    {
        // Example: 3 gives "failed"; 7 or null gives "unknown".
        return stateCode switch
        {
            0 => "pending",
            1 => "running",
            2 => "ready",
            3 => "failed",
            4 => "cancelled",
            _ => "unknown"
        };
    }

    /// <summary>
    /// Ready, failed and cancelled are terminal; pending, running, any other code and null are not.
    /// </summary>
    private static bool IsTerminalReconstructionState(uint? stateCode) => stateCode is 2 or 3 or 4;

    /// <summary>
    /// One entry per topic: the message name and route scope passed to SubscribeRawName, and the
    /// decoder that takes the generation, payload and receipt time.
    /// </summary>
    private sealed record TopicHandler(
        string Name,
        dorrono_topic_route_scope_t RouteScope,
        Action<ulong, byte[], DateTimeOffset> Handle);
}
