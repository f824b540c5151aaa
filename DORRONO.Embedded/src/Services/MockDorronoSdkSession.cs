/*
 * Implements the SDK session interface against an in-process MockMachineRuntime instead of real
 * hardware. StartSession attaches to the runtime and keeps the lease id it returns. Call, the
 * subscribe methods and ticket uploads all read that lease under a lock, so they fail before start
 * and after dispose. Subscriptions are wrapped and tracked so that StopSession can dispose them,
 * detach the lease and report STOPPED through the status callback. A second lock guards the single
 * ensure-SKU-assets handler, and operations the mock lacks throw NotSupportedException.
 */
using System.Reactive.Subjects;
using System.Text.Json;
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Mocks.Runtime;
using DORRONO.Embedded.Services;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging.Abstractions;

namespace DORRONO.Embedded.Services;

public sealed class MockDorronoSdkSession : IDorronoSdkSession
{
    /// <summary>
    /// Shared with other sessions when injected through the internal constructor; disposed here
    /// only when _ownsRuntime is set.
    /// </summary>
    private readonly MockMachineRuntime _runtime;
    private readonly object _ensureSkuAssetsGate = new();
    private readonly bool _ownsRuntime;
    /// <summary>
    /// Guards _started, _runtimeLeaseId and _runtimeSubscriptions together, so a lease is never
    /// seen without the started flag.
    /// </summary>
    private readonly object _runtimeSubscriptionsGate = new();
    private readonly HashSet<TrackedRuntimeSubscription> _runtimeSubscriptions = [];
    /// <summary>
    /// Only one handler is held at a time; a new registration overwrites the previous one.
    /// </summary>
    private Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse>? _ensureSkuAssetsHandler;
    private Action<dorrono_session_state_t, dorrono_link_type_t>? _sessionStatusCallback;
    private Guid? _runtimeLeaseId;
    private bool _started;
    private bool _disposed;

    /// <summary>
    /// Builds and owns a runtime on the system clock with a no-op logger, so Dispose also disposes
    /// that runtime.
    /// </summary>
    public MockDorronoSdkSession(MockOptions options)
        : this(
            options,
            new MockMachineRuntime(options, TimeProvider.System, NullLogger<MockMachineRuntime>.Instance),
            ownsRuntime: true)
    {
    }

    internal MockDorronoSdkSession(
        MockOptions options,
        MockMachineRuntime runtime,
        bool ownsRuntime = false)
    {
        _runtime = runtime;
        _ownsRuntime = ownsRuntime;
    }

    public EmbeddedPairCodeInfo ApplyPairingCode(string pairingCode)
    {
        throw new NotSupportedException("Mock device does not support pair-code connection.");
    }

    /// <summary>
    /// Reports USB whenever started, whatever SourceLink the options name.
    /// </summary>
    public dorrono_link_type_t GetActiveLink() => _started
        ? dorrono_link_type_t.DORRONO_LINK_USB
        : dorrono_link_type_t.DORRONO_LINK_NONE;

    /// <summary>
    /// LastConnectedAtUtc is the time of this call, not the time StartSession ran.
    /// </summary>
    public EmbeddedCommunicationMetrics GetReliabilityStats()
    {
        return new EmbeddedCommunicationMetrics
        {
            MqttConnectedCount = _started ? 1U : 0U,
            MqttIsConnected = _started,
            LastConnectedAtUtc = _started ? DateTimeOffset.UtcNow : null,
        };
    }

    public dorrono_session_state_t GetSessionState() => _started
        ? dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED
        : dorrono_session_state_t.DORRONO_SESSION_STATE_IDLE;

    /// <summary>
    /// Tells the runtime snapshot whether the session is currently started.
    /// </summary>
    public EmbeddedDeviceInfo GetConnectedDeviceInfo()
    {
        return _runtime.CreateEmbeddedDeviceInfoSnapshot(_started);
    }

    public EmbeddedDeviceInfo GetConnectedDeviceInfoV2()
    {
        return GetConnectedDeviceInfo();
    }

    /// <summary>
    /// Checks the known request types in a fixed order. A branch returns only when the type matches
    /// and the runtime result is a TResponse. A null or differently typed result falls through to
    /// the later checks and ends in NotSupportedException. The lease is fetched first, so a session
    /// that was never started throws InvalidOperationException even for request types the mock does
    /// not handle.
    /// </summary>
    public TResponse Call<TRequest, TResponse>(TRequest request, uint timeoutMs)
        where TRequest : class, IDorronoServiceRequest<TRequest, TResponse>
        where TResponse : class, IDorronoJsonPayload<TResponse>, IDorronoPayload<TResponse>
    {
        ObjectDisposedException.ThrowIf(_disposed, this);
        var leaseId = GetActiveLease();

        if (request is GetToolInfoRequest getToolInfoRequest &&
            _runtime.GetToolInfo(leaseId, getToolInfoRequest) is TResponse toolInfoResponse)
        {
            return toolInfoResponse;
        }

        if (request is SetToolInfoRequest setToolInfoRequest &&
            _runtime.SetToolInfo(leaseId, setToolInfoRequest) is TResponse toolInfoSetResponse)
        {
            return toolInfoSetResponse;
        }

        if (request is InvokeSchedulerCommandRequest schedulerCommandRequest &&
            _runtime.InvokeScheduler(leaseId, schedulerCommandRequest) is TResponse schedulerResponse)
        {
            return schedulerResponse;
        }

        if (request is GetMachineStateRequest &&
            _runtime.GetMachineState(leaseId) is TResponse machineStateResponse)
        {
            return machineStateResponse;
        }

        if (request is SyncReconstructionResultRequest reconstructionRequest &&
            _runtime.GetReconstructionResult(leaseId, reconstructionRequest) is TResponse reconstructionResponse)
        {
            return reconstructionResponse;
        }

        if (request is RequestFileTransferRequest fileTransferRequest &&
            _runtime.CreateTaskUploadTicket(leaseId, fileTransferRequest) is TResponse uploadResponse)
        {
            return uploadResponse;
        }

        if (request is GetCurrentTaskPlanInfoRequest &&
            _runtime.GetCurrentTaskPlanInfo(leaseId) is TResponse currentTaskPlanInfoResponse)
        {
            return currentTaskPlanInfoResponse;
        }

        if (request is ListTaskPackagesRequest &&
            _runtime.ListTaskPackages(leaseId) is TResponse taskPackagesResponse)
        {
            return taskPackagesResponse;
        }

        if (request is ConfirmMachiningStartRequest confirmMachiningStartRequest &&
            _runtime.ConfirmMachiningStart(leaseId, confirmMachiningStartRequest) is TResponse confirmMachiningStartResponse)
        {
            return confirmMachiningStartResponse;
        }

        if (request is DeviceInfoRequest deviceInfoRequest &&
            _runtime.HandleDeviceInfo(leaseId, deviceInfoRequest) is TResponse deviceInfoResponse)
        {
            return deviceInfoResponse;
        }

        if (request is ExecutePeripheralActionRequest executePeripheralActionRequest &&
            _runtime.ExecutePeripheralAction(leaseId, executePeripheralActionRequest) is TResponse executePeripheralActionResponse)
        {
            return executePeripheralActionResponse;
        }

        if (request is GetPeripheralValuesRequest getPeripheralValuesRequest &&
            _runtime.GetPeripheralValues(leaseId, getPeripheralValuesRequest) is TResponse getPeripheralValuesResponse)
        {
            return getPeripheralValuesResponse;
        }

        throw new NotSupportedException($"Mock device does not support SDK request type '{typeof(TRequest).Name}'.");
    }

    public void Publish<TMessage>(TMessage message)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        throw new NotSupportedException($"Mock device does not support publishing topic message '{typeof(TMessage).Name}'.");
    }

    /// <summary>
    /// Last registration wins: registering B after A replaces A, and the returned token clears the
    /// handler only while it is still the one it registered.
    /// </summary>
    public IDisposable RegisterEnsureSkuAssets(Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);

        lock (_ensureSkuAssetsGate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            _ensureSkuAssetsHandler = handler;
        }

        return new MockEnsureSkuAssetsRegistration(this, handler);
    }

    /// <summary>
    /// The handler is read under the lock but invoked outside it, so other register or invoke calls
    /// are not held up while it runs.
    /// </summary>
    public EnsureSkuAssetsResponse InvokeEnsureSkuAssets(EnsureSkuAssetsRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);

        Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler;
        lock (_ensureSkuAssetsGate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            handler = _ensureSkuAssetsHandler
                ?? throw new InvalidOperationException("No mock ensure-SKU-assets handler is registered.");
        }

        return handler(request);
    }

    /// <summary>
    /// The lease is taken before the runtime subscription is created. If the session stops in
    /// between, TrackRuntimeSubscription disposes the new subscription and throws.
    /// </summary>
    public IDisposable SubscribeRawName(
        string messageName,
        dorrono_topic_route_scope_t routeScope,
        Action<string, byte[]> callback)
    {
        return TrackRuntimeSubscription(_runtime.SubscribeRaw(
            GetActiveLease(),
            messageName,
            routeScope,
            callback));
    }

    public IDisposable Subscribe<TMessage>(Action<TMessage> callback)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        return TrackRuntimeSubscription(_runtime.Subscribe(GetActiveLease(), callback));
    }

    /// <summary>
    /// Returns a JSON array holding one entry for the mock device.
    /// </summary>
    public string ListDevices()
    {
        return SerializeDeviceDiscovery(includeTopologyFields: false);
    }

    public string ListDevicesV2()
    {
        return SerializeDeviceDiscovery(includeTopologyFields: true);
    }

    public void LoadCredentials(string path)
    {
        // The mock device has no persistent connection credential to load.
    }

    /// <summary>
    /// Always asks for a started snapshot, so discovery gives the same entry before and after
    /// StartSession.
    /// </summary>
    private string SerializeDeviceDiscovery(bool includeTopologyFields)
    {
        var deviceInfo = _runtime.CreateEmbeddedDeviceInfoSnapshot(started: true);
        var entry = new Dictionary<string, object?>
        {
            ["device_id"] = deviceInfo.DeviceId,
            ["model"] = deviceInfo.Model,
            ["serial_number"] = deviceInfo.SerialNumber,
            ["source_link"] = deviceInfo.SourceLink,
            ["ipv4_addr"] = deviceInfo.Ipv4Addr,
            ["mqtt_port"] = deviceInfo.MqttPort,
            ["bootstrap_port"] = deviceInfo.BootstrapPort,
            ["online"] = deviceInfo.Online,
        };

        if (includeTopologyFields)
        {
            entry["local_device_id"] = deviceInfo.DeviceId;
            // Falls back to Model when the runtime gives no device name.
            entry["device_name"] = deviceInfo.DeviceName ?? deviceInfo.Model;
            // The address and port go only into the USB or LAN columns that SourceLink names; for
            // example "DORRONO_LINK_USB" fills the USB columns and leaves the LAN ones as "" and 0.
            entry["usb_ipv4_addr"] = deviceInfo.SourceLink.Contains("USB", StringComparison.OrdinalIgnoreCase)
                ? deviceInfo.Ipv4Addr
                : string.Empty;
            entry["lan_ipv4_addr"] = deviceInfo.SourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase)
                ? deviceInfo.Ipv4Addr
                : string.Empty;
            entry["usb_mqtt_port"] = deviceInfo.SourceLink.Contains("USB", StringComparison.OrdinalIgnoreCase)
                ? deviceInfo.MqttPort
                : (ushort)0;
            entry["lan_mqtt_port"] = deviceInfo.SourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase)
                ? deviceInfo.MqttPort
                : (ushort)0;
            // Set to 1 when online, whichever link SourceLink names.
            entry["online_links_mask"] = deviceInfo.Online ? 1 : 0;
        }

        // Wrapped in a one-element array so callers always get a list.
        return JsonSerializer.Serialize(new[] { entry });
    }

    /// <summary>
    /// Has nothing to prepare; it only rejects a disposed session.
    /// </summary>
    public void PrepareSession()
    {
        ObjectDisposedException.ThrowIf(_disposed, this);
    }

    public void SetDeviceId(string deviceId)
    {
        SetDeviceInfoV2(deviceId);
    }

    /// <summary>
    /// Only validates and stores nothing. The match ignores case, so "DORRONO-MOCK-USB-001" passes
    /// when the runtime reports the default id.
    /// </summary>
    public void SetDeviceInfoV2(string deviceId)
    {
        var expectedDeviceId = _runtime.CreateEmbeddedDeviceInfoSnapshot(started: true).DeviceId;
        if (!string.Equals(deviceId, expectedDeviceId, StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException($"Mock device id must be '{expectedDeviceId}'.", nameof(deviceId));
        }
    }

    /// <summary>
    /// A wrong id throws before any runtime attach happens.
    /// </summary>
    public void ConnectDeviceInfoV2(string deviceId)
    {
        SetDeviceInfoV2(deviceId);
        StartSession();
    }

    public void SetLinkEnabled(dorrono_link_type_t linkType, bool enabled)
    {
        // The mock device is connected through USB only. Other links are intentionally inactive.
    }

    /// <summary>
    /// Stored without a lock; passing null stops the notifications. StartSession and StopSession
    /// call it outside any lock.
    /// </summary>
    public void SetSessionStatusCallback(Action<dorrono_session_state_t, dorrono_link_type_t>? callback)
    {
        _sessionStatusCallback = callback;
    }

    /// <summary>
    /// Calling it again while started returns early and sends no second CONNECTED notification.
    /// </summary>
    public void StartSession()
    {
        ObjectDisposedException.ThrowIf(_disposed, this);

        lock (_runtimeSubscriptionsGate)
        {
            if (_started)
            {
                return;
            }
        }

        // Attaching runs outside the lock. The lease and the started flag are then set in one
        // locked step, so GetActiveLease sees both or neither.
        var leaseId = _runtime.AttachSession();
        lock (_runtimeSubscriptionsGate)
        {
            _runtimeLeaseId = leaseId;
            _started = true;
        }

        NotifyConnected();
    }

    /// <summary>
    /// State is taken and cleared in one locked step, and the cleanup runs outside the lock. A
    /// second call finds nothing started and does nothing.
    /// </summary>
    public void StopSession()
    {
        if (_disposed)
        {
            return;
        }

        bool wasStarted;
        Guid? leaseId;
        TrackedRuntimeSubscription[] runtimeSubscriptions;
        lock (_runtimeSubscriptionsGate)
        {
            wasStarted = _started;
            _started = false;
            leaseId = _runtimeLeaseId;
            _runtimeLeaseId = null;
            // Copied to an array because each wrapper's Dispose removes itself from this set.
            runtimeSubscriptions = _runtimeSubscriptions.ToArray();
            _runtimeSubscriptions.Clear();
        }

        // Removal finds the set already empty, so each call only disposes the runtime
        // subscription.
        foreach (var subscription in runtimeSubscriptions)
        {
            subscription.Dispose();
        }

        // Detaches only when a lease was held, so stopping an unstarted session leaves the runtime
        // alone.
        if (leaseId.HasValue)
        {
            _runtime.DetachSession(leaseId.Value);
        }

        // STOPPED is reported only on a real started-to-stopped change, so repeated stops send no
        // extra notices.
        if (wasStarted)
        {
            _sessionStatusCallback?.Invoke(
                dorrono_session_state_t.DORRONO_SESSION_STATE_STOPPED,
                dorrono_link_type_t.DORRONO_LINK_NONE);
        }
    }

    public void SaveCredentials(string path)
    {
        // The mock device has no persistent connection credential to save.
    }

    public string DownloadTextFile(string remotePath)
    {
        throw new NotSupportedException("Mock device does not support file download.");
    }

    public FileTransferResult UploadFile(FileUploadRequest request, string localPath)
    {
        throw new NotSupportedException("Mock device does not support file upload.");
    }

    /// <summary>
    /// Needs a started session for the lease; the runtime handles the ticket and file.
    /// </summary>
    public FileTransferResult UploadFileByTicket(FileTransferTicket ticket, string localPath)
    {
        return _runtime.UploadTaskPackage(GetActiveLease(), ticket, localPath);
    }

    /// <summary>
    /// Does not block: StartSession finishes synchronously, so this only checks the flag, and
    /// timeoutMs has no effect.
    /// </summary>
    public void WaitForConnected(uint timeoutMs)
    {
        ObjectDisposedException.ThrowIf(_disposed, this);
        lock (_runtimeSubscriptionsGate)
        {
            if (!_started)
            {
                throw new InvalidOperationException("Mock device session has not been started.");
            }
        }
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        // Runs before _disposed is set, because StopSession returns at once on a disposed session.
        StopSession();
        lock (_ensureSkuAssetsGate)
        {
            _ensureSkuAssetsHandler = null;
            // Set under the ensure-SKU lock so RegisterEnsureSkuAssets and InvokeEnsureSkuAssets
            // see it together with the cleared handler.
            _disposed = true;
        }

        if (_ownsRuntime)
        {
            _runtime.Dispose();
        }
    }

    /// <summary>
    /// Blank or whitespace-only text falls back to the built-in default and other text is trimmed,
    /// so "  X  " becomes "X". Ports are copied unchanged and Online is always true.
    /// </summary>
    internal static EmbeddedDeviceInfo CreateDeviceInfo(MockDeviceOptions options)
    {
        return new EmbeddedDeviceInfo(
            DeviceId: Normalize(options.DeviceId, "dorrono-mock-usb-001"),
            Model: Normalize(options.Model, "DORRONO Mock USB Device"),
            SerialNumber: Normalize(options.SerialNumber, "MOCK-USB-001"),
            SourceLink: Normalize(options.SourceLink, "DORRONO_LINK_USB"),
            Ipv4Addr: Normalize(options.Ipv4Addr, "192.168.7.2"),
            MqttPort: options.MqttPort,
            BootstrapPort: options.BootstrapPort,
            Online: true);
    }

    /// <summary>
    /// Null counts as blank, since IsNullOrWhiteSpace accepts it.
    /// </summary>
    private static string Normalize(string value, string fallback) =>
        string.IsNullOrWhiteSpace(value) ? fallback : value.Trim();

    private void NotifyConnected()
    {
        _sessionStatusCallback?.Invoke(
            dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED,
            dorrono_link_type_t.DORRONO_LINK_USB);
    }

    /// <summary>
    /// A disposed session throws ObjectDisposedException before the started check can throw
    /// InvalidOperationException.
    /// </summary>
    private Guid GetActiveLease()
    {
        lock (_runtimeSubscriptionsGate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            if (!_started || !_runtimeLeaseId.HasValue)
            {
                throw new InvalidOperationException("Mock device session has not been started.");
            }

            return _runtimeLeaseId.Value;
        }
    }

    /// <summary>
    /// The wrapper is built before taking the lock. If the session is no longer active, disposing
    /// it releases the runtime subscription before the throw.
    /// </summary>
    private IDisposable TrackRuntimeSubscription(IDisposable subscription)
    {
        var trackedSubscription = new TrackedRuntimeSubscription(this, subscription);
        lock (_runtimeSubscriptionsGate)
        {
            if (!_started || _disposed)
            {
                // This re-enters the same lock through RemoveRuntimeSubscription, which the
                // reentrant lock allows; the removal then finds nothing.
                trackedSubscription.Dispose();
                throw new InvalidOperationException("Mock device session is not active.");
            }

            _runtimeSubscriptions.Add(trackedSubscription);
        }

        return trackedSubscription;
    }

    private void RemoveRuntimeSubscription(TrackedRuntimeSubscription subscription)
    {
        lock (_runtimeSubscriptionsGate)
        {
            _runtimeSubscriptions.Remove(subscription);
        }
    }

    /// <summary>
    /// Compares by reference, so if A was registered, then B, disposing A's token leaves B in
    /// place.
    /// </summary>
    private void UnregisterEnsureSkuAssets(Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler)
    {
        lock (_ensureSkuAssetsGate)
        {
            if (ReferenceEquals(_ensureSkuAssetsHandler, handler))
            {
                _ensureSkuAssetsHandler = null;
            }
        }
    }

    private sealed class MockEnsureSkuAssetsRegistration : IDisposable
    {
        private readonly Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> _handler;
        private MockDorronoSdkSession? _session;

        public MockEnsureSkuAssetsRegistration(
            MockDorronoSdkSession session,
            Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler)
        {
            _session = session;
            _handler = handler;
        }

        public void Dispose()
        {
            // The exchange lets only the first Dispose reach the session; later calls find null,
            // and the session reference is dropped.
            Interlocked.Exchange(ref _session, null)?.UnregisterEnsureSkuAssets(_handler);
        }
    }

    private sealed class TrackedRuntimeSubscription : IDisposable
    {
        private readonly MockDorronoSdkSession _session;
        private IDisposable? _subscription;

        public TrackedRuntimeSubscription(MockDorronoSdkSession session, IDisposable subscription)
        {
            _session = session;
            _subscription = subscription;
        }

        public void Dispose()
        {
            // The first Dispose takes the inner subscription, and any later or concurrent call
            // gets null and returns.
            var subscription = Interlocked.Exchange(ref _subscription, null);
            if (subscription is null)
            {
                return;
            }

            // Leaves the tracking set before the inner subscription is disposed.
            _session.RemoveRuntimeSubscription(this);
            subscription.Dispose();
        }
    }
}
