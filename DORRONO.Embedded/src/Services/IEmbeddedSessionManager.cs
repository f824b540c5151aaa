/*
 * Declares two contracts: a high-level session manager and a low-level SDK session. The session
 * manager covers connecting, pairing, listing devices, reconnecting and a stream of
 * connection-state snapshots. The SDK session covers RPC calls, publishing, subscriptions, file
 * transfer and the session lifecycle. Default interface methods supply fallbacks: some throw
 * NotSupportedException, some forward to another member, and some return empty results or do
 * nothing. The LocalOnly subscription overloads wrap a shared subscription in a gate, so disposing
 * the gate silences only that caller's callback.
 */
using Google.Protobuf;
using Dorrono;
using Dorrono.Generated;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;

namespace DORRONO.Embedded.Services;

public interface IEmbeddedSessionManager
{
    Task ConnectAsync(CancellationToken ct = default);

    Task ConnectAsync(string deviceId, CancellationToken ct = default);

    Task<EmbeddedPairCodeConnectionResult> ConnectByPairCodeAsync(
        string pairCode,
        CancellationToken ct = default);

    Task<EmbeddedPairCodeConnectionResult> AddDeviceByPairCodeAsync(
        string pairCode,
        CancellationToken ct = default)
    {
        // Throws by default, so a manager that supports adding devices must override this method.
        throw new NotSupportedException(
            "Adding a device by pair code is not supported by this session manager.");
    }

    Task<EmbeddedPairCodeConnectionResult> ConnectByPairCodeAsync(
        string pairCode,
        string deviceId,
        CancellationToken ct = default)
    {
        // The default drops deviceId and falls back to the pair-code-only overload.
        return ConnectByPairCodeAsync(pairCode, ct);
    }

    Task DisconnectAsync(CancellationToken ct = default);

    Task<IReadOnlyList<EmbeddedDeviceInfo>> ListDevicesAsync(CancellationToken ct = default);

    async Task<EmbeddedDeviceListV2> ListDevicesV2Async(CancellationToken ct = default)
    {
        // Builds the V2 list from the ListDevicesAsync results; ConfigureAwait(false) means the
        // conversion does not resume on a captured context.
        return EmbeddedDeviceListV2.FromDeviceInfos(await ListDevicesAsync(ct).ConfigureAwait(false));
    }

    Task<SavedLanDeviceList> ListSavedDevicesAsync(CancellationToken ct = default)
    {
        // Returns an empty list by default instead of throwing, so callers need no special case
        // for managers without saved devices.
        return Task.FromResult(SavedLanDeviceList.Empty);
    }

    Task ReconnectAsync(CancellationToken ct = default);

    bool IsConnected { get; }

    IObservable<Diagnostics.EmbeddedConnectionSnapshot> ConnectionStates { get; }
}

public sealed record SdkLogPackageResult(string? ArchivePath, string? SkippedReason);

public interface IDorronoSdkSession : IDisposable
{
    EmbeddedPairCodeInfo ApplyPairingCode(string pairingCode);

    dorrono_link_type_t GetActiveLink();

    DORRONO.Embedded.Diagnostics.EmbeddedCommunicationMetrics GetReliabilityStats();

    dorrono_session_state_t GetSessionState();

    EmbeddedDeviceInfo GetConnectedDeviceInfo();

    TResponse Call<TRequest, TResponse>(TRequest request, uint timeoutMs)
        where TRequest : class, IDorronoServiceRequest<TRequest, TResponse>
        where TResponse : class, IDorronoJsonPayload<TResponse>, IDorronoPayload<TResponse>;

    void Publish<TMessage>(TMessage message)
        where TMessage : class, IDorronoTopicMessage<TMessage>;

    IDisposable SubscribeRawName(
        string messageName,
        dorrono_topic_route_scope_t routeScope,
        Action<string, byte[]> callback);

    string ListDevices();

    void PrepareSession();

    void SetDeviceId(string deviceId);

    void SetLinkEnabled(dorrono_link_type_t linkType, bool enabled);

    void SetSessionStatusCallback(Action<dorrono_session_state_t, dorrono_link_type_t> callback);

    void StartSession();

    void StopSession();

    string DownloadTextFile(string remotePath);

    FileTransferResult UploadFile(FileUploadRequest request, string localPath);

    FileTransferResult UploadFileByTicket(FileTransferTicket ticket, string localPath);

    void WaitForConnected(uint timeoutMs);

    public EmbeddedDeviceInfo GetConnectedDeviceInfoV2() => GetConnectedDeviceInfo();

    public IDisposable RegisterEnsureSkuAssets(
        Func<Dorrono.Generated.EnsureSkuAssetsRequest, Dorrono.Generated.EnsureSkuAssetsResponse> handler)
    {
        throw new NotSupportedException("Fixture ensure registration is not supported by this session.");
    }

    /// <summary>
    /// Throws by default. The LocalOnly overload below calls this method, so a session must
    /// override it before either dispose mode works for typed topics.
    /// </summary>
    public IDisposable Subscribe<TMessage>(Action<TMessage> callback)
        where TMessage : class, IDorronoTopicMessage<TMessage> =>
        throw new NotSupportedException(
            $"Typed topic subscription is not implemented for {typeof(TMessage).FullName}.");

    public IDisposable Subscribe<TMessage>(
        Action<TMessage> callback,
        DorronoSubscriptionDisposeMode disposeMode)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        ArgumentNullException.ThrowIfNull(callback);
        // Broadcast passes straight through and returns the shared subscription's own disposable.
        if (disposeMode == DorronoSubscriptionDisposeMode.Broadcast)
        {
            return Subscribe(callback);
        }
        // Any other enum value is rejected.
        if (disposeMode != DorronoSubscriptionDisposeMode.LocalOnly)
        {
            throw new ArgumentOutOfRangeException(nameof(disposeMode), disposeMode, null);
        }

        // The gate is created before subscribing so the lambda can capture it. A message that
        // arrives before Attach is still delivered, because IsDisposed is false until Dispose
        // runs.
        var localOnlyGate = new DorronoLocalOnlySubscriptionProxy();
        IDisposable shared = Subscribe<TMessage>(message =>
        {
            if (!localOnlyGate.IsDisposed)
            {
                callback(message);
            }
        });
        // The caller gets the gate, not the shared subscription. Disposing the gate sets its flag
        // and stops this callback, but the shared subscription is never disposed through it.
        localOnlyGate.Attach(shared);
        return localOnlyGate;
    }

    public IDisposable SubscribeRawName(
        string messageName,
        dorrono_topic_route_scope_t routeScope,
        Action<string, byte[]> callback,
        DorronoSubscriptionDisposeMode disposeMode)
    {
        ArgumentNullException.ThrowIfNull(callback);
        if (disposeMode == DorronoSubscriptionDisposeMode.Broadcast)
        {
            return SubscribeRawName(messageName, routeScope, callback);
        }
        if (disposeMode != DorronoSubscriptionDisposeMode.LocalOnly)
        {
            throw new ArgumentOutOfRangeException(nameof(disposeMode), disposeMode, null);
        }

        var localOnlyGate = new DorronoLocalOnlySubscriptionProxy();
        // Same gating pattern as the typed LocalOnly overload, applied to raw name-based topics.
        IDisposable shared = SubscribeRawName(messageName, routeScope, (topicName, payload) =>
        {
            if (!localOnlyGate.IsDisposed)
            {
                callback(topicName, payload);
            }
        });
        localOnlyGate.Attach(shared);
        return localOnlyGate;
    }

    string ListDevicesV2()
    {
        return ListDevices();
    }

    /// <summary>
    /// Does nothing by default; a session with no credential storage ignores the path.
    /// </summary>
    public void LoadCredentials(string path)
    {
    }

    public void SetDeviceInfoV2(string deviceId)
    {
        SetDeviceId(deviceId);
    }

    /// <summary>
    /// Fixes the required order: set the device id first, then PrepareSession, then StartSession.
    /// </summary>
    public void ConnectDeviceInfoV2(string deviceId)
    {
        SetDeviceInfoV2(deviceId);
        PrepareSession();
        StartSession();
    }

    /// <summary>
    /// Does nothing by default, matching LoadCredentials.
    /// </summary>
    public void SaveCredentials(string path)
    {
    }
}

/// <summary>
/// One-way gate: once disposed it stays disposed, and nothing resets it.
/// </summary>
internal sealed class DorronoLocalOnlySubscriptionProxy : IDisposable
{
    private IDisposable? _subscription;
    private int _disposed;

    /// <summary>
    /// A volatile read, so a callback running on another thread sees the flag that Dispose sets.
    /// </summary>
    public bool IsDisposed => Volatile.Read(ref _disposed) != 0;

    public void Attach(IDisposable subscription)
    {
        ArgumentNullException.ThrowIfNull(subscription);
        _subscription = subscription;
    }

    public void Dispose()
    {
        // Writes 1 atomically. Calling Dispose again just writes 1 again, so repeated disposal has
        // no further effect.
        Interlocked.Exchange(ref _disposed, 1);
        // Only keeps the wrapped subscription reachable up to this point. It is not disposed, so
        // the shared source keeps delivering and the gate filters the messages out.
        GC.KeepAlive(_subscription);
    }
}

public sealed record MachineStateQueryResult(
    bool? Success,
    string Message,
    MachineStateSnapshotResult Snapshot);

public sealed record CenteringCapabilitiesResult(
    uint? AutoMask,
    uint? SemiAutoMask,
    uint? ManualMask);
