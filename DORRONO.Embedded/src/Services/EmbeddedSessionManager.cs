/*
 * Owns the one active embedded SDK session. It connects by device ID, by pair code or to an
 * enabled mock device, and it also disconnects, reconnects and lists discovered and saved LAN
 * devices. Every state change goes out as an immutable snapshot on a behavior subject. Connect,
 * discovery, saved-device and disconnect work run one at a time on the thread pool behind a
 * one-slot semaphore, and a lifecycle field refuses requests that conflict. A generation counter,
 * bumped on each session install or removal, lets status callbacks from a replaced session be
 * dropped. PublishSnapshot also maintains the status version and the connected lease.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Mocks;
using DORRONO.Embedded.Mocks.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// One shared set of fields serves all three interfaces, so the snapshot observers see and the
/// session TryGetConnectedSession hands out are updated in the same publish step.
/// </summary>
public sealed class EmbeddedSessionManager : IEmbeddedSessionManager, IEmbeddedSessionStateSource, IEmbeddedSessionLeaseSource, IDisposable
{
    private readonly IDorronoSessionFactory _sessionFactory;
    private readonly EmbeddedConfigLoader _configLoader;
    private readonly IOptions<EmbeddedSdkOptions> _embeddedOptions;
    private readonly IOptions<DeviceCommunicationOptions> _deviceCommunicationOptions;
    private readonly IRuntimeMockOptionsAccessor _mockOptions;
    private readonly IDorronoLanCredentialStore _lanCredentialStore;
    private readonly ILogger<EmbeddedSessionManager> _logger;
    private readonly IServiceProvider? _serviceProvider;
    /// <summary>
    /// Starts with a default snapshot, so subscribers get a value at once and CurrentSnapshot never
    /// needs a null check. Its latest value is what every snapshot `with` expression builds on.
    /// </summary>
    private readonly BehaviorSubject<EmbeddedConnectionSnapshot> _connectionStates = new(new EmbeddedConnectionSnapshot());
    /// <summary>
    /// Guards the session, generation, lifecycle, lease, metrics and discovery-cache fields. Code
    /// that publishes must release this lock first. PublishSnapshot takes _snapshotPublishGate
    /// before _syncRoot, so taking them in the other order on two threads could deadlock.
    /// </summary>
    private readonly object _syncRoot = new();
    /// <summary>
    /// Makes the generation check, version bump, lease update and OnNext one step per snapshot, so
    /// observers see snapshots in publish order. CompleteConnectionBootstrap holds it from its
    /// check to its publish so no status callback can publish in between.
    /// </summary>
    private readonly object _snapshotPublishGate = new();
    /// <summary>
    /// One-slot gate taken by RunSdkLifecycleOperation, so connect, discovery, saved-device listing
    /// and disconnect never overlap on the SDK. Dispose and ReconnectAsync do not take it directly.
    /// </summary>
    private readonly SemaphoreSlim _sdkLifecycleGate = new(initialCount: 1, maxCount: 1);
    private IDorronoSdkSession? _currentSession;
    /// <summary>
    /// Session and snapshot returned by TryGetConnectedSession. PublishSnapshot sets them only when
    /// the published snapshot is connected with a device ID while the lifecycle is Connected and a
    /// session is installed. Any other publish clears them.
    /// </summary>
    private IDorronoSdkSession? _connectedLeaseSession;
    private EmbeddedConnectionSnapshot? _connectedLeaseSnapshot;
    /// <summary>
    /// Kept apart from the snapshot's LifecycleState so the Begin methods can claim a state under
    /// the lock before anything is published.
    /// </summary>
    private EmbeddedConnectionLifecycleState _lifecycleState = EmbeddedConnectionLifecycleState.Idle;
    /// <summary>
    /// Set when a connect attempt is claimed and cleared when the lifecycle leaves Connecting.
    /// Status callbacks use it to turn an overlong non-connected Connecting phase into Lost.
    /// </summary>
    private DateTimeOffset? _connectStartedAtUtc;
    /// <summary>
    /// Incremented on every session replace, detach, disconnect and dispose. A status callback
    /// carries the value current when its session was installed; once that differs, the callback
    /// and its publish are ignored.
    /// </summary>
    private long _currentSessionGeneration;
    /// <summary>
    /// Incremented on every snapshot that is actually published. Connect bootstrap records it
    /// before reading SDK state and compares it later to learn whether a status callback published
    /// in between.
    /// </summary>
    private long _sessionStatusVersion;

    /// <summary>
    /// Flat list from the latest discovery, replaced as a whole. ResolveConnectedDeviceIpv4Addr
    /// searches it for an address after a connect.
    /// </summary>
    private IReadOnlyList<EmbeddedDeviceInfo> _lastDiscoveredDevices = Array.Empty<EmbeddedDeviceInfo>();
    private EmbeddedDeviceListV2 _lastDiscoveredDevicesV2 = EmbeddedDeviceListV2.Empty;

    /// <summary>
    /// Reliability statistics from the SDK. Its ReconnectCount is overwritten from the current
    /// snapshot every time metrics are refreshed or read.
    /// </summary>
    private EmbeddedCommunicationMetrics _currentMetrics = new();
    private bool _disposed;

    /// <summary>
    /// Only the factory, config loader, both option sets and the logger are required. Mock options
    /// default to an empty MockOptions wrapped in a runtime accessor, and the LAN credential store
    /// defaults to one built from the SDK options. Without a service provider there is no shared
    /// mock runtime and no subscription coordinators.
    /// </summary>
    public EmbeddedSessionManager(
        IDorronoSessionFactory sessionFactory,
        EmbeddedConfigLoader configLoader,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        IOptions<DeviceCommunicationOptions> deviceCommunicationOptions,
        ILogger<EmbeddedSessionManager> logger,
        IServiceProvider? serviceProvider = null,
        IOptions<MockOptions>? mockOptions = null,
        IRuntimeMockOptionsAccessor? runtimeMockOptions = null,
        IDorronoLanCredentialStore? lanCredentialStore = null)
    {
        _sessionFactory = sessionFactory;
        _configLoader = configLoader;
        _embeddedOptions = embeddedOptions;
        _deviceCommunicationOptions = deviceCommunicationOptions;
        _mockOptions = runtimeMockOptions ?? new RuntimeMockOptionsAccessor(mockOptions ?? Options.Create(new MockOptions()));
        _lanCredentialStore = lanCredentialStore ?? new DorronoLanCredentialStore(embeddedOptions);
        _logger = logger;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Reads the published snapshot, not _lifecycleState, so it lags the lifecycle field between a
    /// claim under the lock and the publish that follows it.
    /// </summary>
    public bool IsConnected => CurrentSnapshot.IsConnected;

    public IObservable<EmbeddedConnectionSnapshot> ConnectionStates => _connectionStates;

    public EmbeddedConnectionSnapshot CurrentSnapshot => _connectionStates.Value;

    /// <summary>
    /// Returns whatever session is installed, including while Connecting or Lost. Callers that need
    /// a connected session with a device ID use TryGetConnectedSession instead.
    /// </summary>
    public IDorronoSdkSession? CurrentSession
    {
        get
        {
            lock (_syncRoot)
            {
                return _currentSession;
            }
        }
    }

    /// <summary>
    /// With no argument, the configured DeviceId decides the target, or failing that the configured
    /// pairing code.
    /// </summary>
    public Task ConnectAsync(CancellationToken ct = default)
    {
        return ConnectAsync(null, ct);
    }

    /// <summary>
    /// Runs the connect flow on the lifecycle gate: a mock shortcut, then claim Connecting and
    /// create a candidate session. It loads saved LAN credentials for a discovered LAN device and
    /// applies a pairing code when no device ID is known. Next it installs the session with a
    /// generation-bound callback and disposes the old one. Last it connects, waits and finishes
    /// through CompleteConnectionBootstrap.
    /// </summary>
    public Task ConnectAsync(string? deviceId, CancellationToken ct = default)
    {
        return RunSdkLifecycleOperation(() =>
        {
            ct.ThrowIfCancellationRequested();
            ThrowIfUnsupportedProvider();
            ThrowIfDisposed();
            // Declared outside the try so the catch can tell how far the attempt got: whether the
            // session was installed, whether Lost was already published, and whether this call
            // owns the lifecycle.
            EmbeddedSdkOptions? options = null;
            string? configPath = null;
            string? requestedDeviceId = null;
            var pairCodeInfo = new EmbeddedPairCodeInfo(null, null, null);
            IDorronoSdkSession? candidateSession = null;
            EmbeddedDeviceTopology? selectedTopology = null;
            LanCredentialTarget? lanCredentialTarget = null;
            var sessionInstalled = false;
            var lifecycleCompleted = false;
            var terminalLifecycleState = false;
            var lifecycleBegun = false;

            try
            {
                options = _embeddedOptions.Value;
                configPath = _configLoader.ResolveSdkConfigPath();
                // An explicit argument beats the configured DeviceId, and whitespace counts as
                // absent. Example: deviceId "  " with a configured DeviceId of "dev-1" targets
                // "dev-1".
                requestedDeviceId = NormalizeOptionValue(deviceId) ?? NormalizeOptionValue(options.DeviceId);
                // The configured pairing code is read only when no device ID is known. With a
                // device ID it is ignored, even if set.
                var pairingCode = requestedDeviceId is null ? NormalizeOptionValue(options.PairingCode) : null;
                if (requestedDeviceId is null && pairingCode is null)
                {
                    throw new ArgumentException("Device ID is required. Call list devices and pass a deviceId to connect.");
                }

                // An enabled mock whose ID matches, ignoring case, bypasses the SDK.
                // ConnectMockDevice claims and settles the lifecycle itself, which is why
                // lifecycleBegun is still false at this point.
                if (requestedDeviceId is not null && TryGetEnabledMockDevice(requestedDeviceId, out var connectMockDevice))
                {
                    ConnectMockDevice(connectMockDevice!);
                    return;
                }

                // Throws a lifecycle exception while another attempt runs, a session is connected
                // or a disconnect is in progress. lifecycleBegun is set only after a successful
                // claim.
                BeginConnectLifecycle();
                lifecycleBegun = true;
                _logger.LogInformation(
                    "Starting embedded SDK session bootstrap. Provider={Provider} ConfigPath={ConfigPath} DeviceId={DeviceId}",
                    _deviceCommunicationOptions.Value.Provider,
                    configPath ?? "<default-search>",
                    requestedDeviceId ?? "<unset>");

                _logger.LogDebug("Creating embedded SDK session instance.");
                candidateSession = _sessionFactory.Create(configPath);
                _logger.LogDebug("Embedded SDK session instance created.");
                if (requestedDeviceId is not null)
                {
                    // Topology lookup is best effort; null just means no LAN credentials are
                    // loaded. For a LAN device, missing or unloadable saved credentials end the
                    // attempt here with a pair-code-required error, before the session is
                    // installed.
                    selectedTopology = TryDiscoverDeviceTopologyForConnect(candidateSession, requestedDeviceId);
                    if (selectedTopology?.HasLan == true)
                    {
                        lanCredentialTarget = PrepareLanCredentials(selectedTopology, candidateSession);
                    }
                }

                if (pairingCode is not null)
                {
                    _logger.LogDebug("Applying embedded SDK pairing code.");
                    pairCodeInfo = candidateSession.ApplyPairingCode(pairingCode);
                    _logger.LogDebug("Embedded SDK pairing code applied.");
                }

                (var previousSession, var sessionGeneration) = ReplaceCurrentSession(candidateSession);
                // From here on the candidate is the current session, so failure cleanup must
                // detach it through DetachCurrentSessionIfSame rather than dispose it directly.
                sessionInstalled = true;
                _logger.LogDebug("Registering embedded SDK session status callback. SessionGeneration={SessionGeneration}", sessionGeneration);
                // The callback closes over this attempt's generation. After any later replace or
                // detach, OnSessionStatusChanged treats it as stale and ignores it.
                candidateSession.SetSessionStatusCallback(
                    (state, link) => OnSessionStatusChanged(sessionGeneration, state, link));
                _logger.LogDebug("Embedded SDK session status callback registered. SessionGeneration={SessionGeneration}", sessionGeneration);
                // The previous session is disposed only after the new one is installed and its
                // callback registered. By then its generation is stale, so late callbacks from it
                // are dropped.
                DisposeSession(previousSession);

                // Publishes Connecting for the new target with name, address, state, link and
                // error cleared. RequiresNativeWarmup is raised only on the pairing-code path.
                PublishSnapshot(CurrentSnapshot with
                {
                    Provider = _deviceCommunicationOptions.Value.Provider,
                    DeviceId = requestedDeviceId,
                    DeviceName = null,
                    DeviceIpv4Addr = null,
                    SdkConfigPath = configPath,
                    IsConnected = false,
                    LifecycleState = EmbeddedConnectionLifecycleState.Connecting,
                    SessionState = default,
                    ActiveLink = default,
                    RequiresNativeWarmup = pairingCode is not null,
                    LastError = null
                });

                // With a device ID the SDK connects through device info V2. The pairing-code path
                // instead prepares and starts the session explicitly.
                if (requestedDeviceId is not null)
                {
                    _logger.LogDebug("Connecting embedded SDK device info V2.");
                    try
                    {
                        candidateSession.ConnectDeviceInfoV2(requestedDeviceId);
                    }
                    catch (Exception exception) when (lanCredentialTarget is not null)
                    {
                        // When saved LAN credentials were loaded, a connect failure is taken to
                        // mean they no longer work. The credential entry is marked failed, and a
                        // pair-code-required error replaces the original, which is kept as the
                        // inner exception.
                        throw CreatePairCodeRequiredForCredentialFailure(selectedTopology, lanCredentialTarget, exception);
                    }
                    _logger.LogDebug("Embedded SDK device info V2 connect requested.");
                }
                else
                {
                    _logger.LogDebug("Preparing embedded SDK session.");
                    candidateSession.PrepareSession();
                    _logger.LogDebug("Embedded SDK session prepared.");
                    _logger.LogDebug("Starting embedded SDK session.");
                    candidateSession.StartSession();
                    _logger.LogDebug("Embedded SDK session started.");
                }

                _logger.LogDebug(
                    "Waiting for embedded SDK connected state with timeout {TimeoutMs}ms.",
                    options.ConnectTimeoutMs);
                try
                {
                    // Negative timeouts are clamped to 0 before the uint cast, so -1 becomes 0
                    // rather than wrapping to 4294967295.
                    candidateSession.WaitForConnected((uint)Math.Max(0, options.ConnectTimeoutMs));
                    _logger.LogDebug("Embedded SDK session WaitForConnected returned.");
                }
                catch (Exception exception) when (lanCredentialTarget is not null)
                {
                    throw CreatePairCodeRequiredForCredentialFailure(selectedTopology, lanCredentialTarget, exception);
                }
                catch (Exception exception)
                {
                    // Without saved credentials, a wait failure is published as Lost here.
                    // terminalLifecycleState makes the outer catch leave the installed session in
                    // place, and lifecycleCompleted stops a second Lost publish.
                    terminalLifecycleState = true;
                    MarkConnectionLost(exception.Message);
                    lifecycleCompleted = true;
                    _logger.LogWarning(
                        "Embedded SDK session did not reach connected state. DeviceId={DeviceId} ConfigPath={ConfigPath} Reason={Reason}",
                        requestedDeviceId ?? "<unset>",
                        configPath ?? "<default-search>",
                        exception.Message);
                    throw new EmbeddedSessionConnectionException(exception.Message, exception);
                }

                _logger.LogDebug("Refreshing embedded SDK reliability metrics after connection.");
                // Metrics and LAN credentials are refreshed before the final snapshot. A
                // credential save failure on this path is only logged.
                RefreshMetrics(candidateSession);
                _logger.LogDebug("Embedded SDK reliability metrics refreshed.");
                SaveLanCredentialsIfNeeded(candidateSession, lanCredentialTarget);
                // Records the status version before reading SDK state. If a status callback
                // publishes after this point, CompleteConnectionBootstrap uses the published state
                // instead of the reads below.
                var observedStatusVersion = CaptureSessionStatusVersion(sessionGeneration);
                // Both reads log and return the enum default if the SDK throws, so bootstrap
                // continues.
                var sessionState = GetSessionStateOrDefault(candidateSession, default);
                var activeLink = GetActiveLinkOrDefault(candidateSession, default);
                // Address priority is the pairing-code address, then the last discovered entry for
                // the device ID, then the SDK's connected device info.
                var connectedDeviceIpv4Addr = ResolveConnectedDeviceIpv4Addr(candidateSession, requestedDeviceId, pairCodeInfo.Ipv4Addr);
                // Throws InvalidOperationException if another operation replaced or detached the
                // session since install. Otherwise it publishes Connected, or Lost when the final
                // session state is not connected.
                var connectedSnapshot = CompleteConnectionBootstrap(
                    sessionGeneration,
                    observedStatusVersion,
                    sessionState,
                    activeLink,
                    requestedDeviceId,
                    null,
                    connectedDeviceIpv4Addr,
                    pairingCode is not null);
                _logger.LogInformation(
                    "Embedded SDK session connected. State={State} ActiveLink={ActiveLink}",
                    connectedSnapshot.SessionState,
                    connectedSnapshot.ActiveLink);
            }
            catch (Exception ex)
            {
                // Lifecycle exceptions come from BeginConnectLifecycle while another operation
                // owns the state, and a failure before this call claimed the lifecycle (or inside
                // the mock branch, which settles its own) belongs to no attempt of this call, so
                // nothing here may be detached or republished.
                if (ex is EmbeddedSessionLifecycleException || !lifecycleBegun)
                {
                    throw;
                }

                // Before install the candidate is private and is disposed directly. After install
                // it is detached only if it is still current. After a published Lost it stays
                // installed, because detachedSession is null.
                var detachedSession = sessionInstalled
                    ? terminalLifecycleState
                        ? null
                        : DetachCurrentSessionIfSame(candidateSession)
                    : candidateSession;
                DisposeSession(detachedSession);
                // A pair-code-required failure ends in Idle rather than Lost. It keeps the
                // requested device ID and any discovered address, and it sets RequiresNativeWarmup
                // with the error message for the caller.
                if (ex is EmbeddedPairCodeRequiredException)
                {
                    CompleteLifecycle(EmbeddedConnectionLifecycleState.Idle, CurrentSnapshot with
                    {
                        IsConnected = false,
                        LifecycleState = EmbeddedConnectionLifecycleState.Idle,
                        DeviceId = requestedDeviceId,
                        DeviceIpv4Addr = selectedTopology?.ToDeviceInfo().Ipv4Addr,
                        RequiresNativeWarmup = true,
                        LastError = ex.Message
                    });
                    throw;
                }

                // For a wrapped connection failure the inner message is used, which matches what
                // the wait-failure branch already published.
                var message = ex is EmbeddedSessionConnectionException connectionException
                    ? connectionException.InnerException?.Message ?? connectionException.Message
                    : ex.Message;
                // Skipped when the wait-failure branch already published Lost, so one failure
                // produces one Lost snapshot.
                if (!lifecycleCompleted)
                {
                    MarkConnectionLost(message);
                }

                // Wrapped connection failures were already logged as warnings. Only other failures
                // are logged here as errors before being rethrown.
                if (ex is not EmbeddedSessionConnectionException)
                {
                    _logger.LogError(ex, "Embedded SDK session bootstrap failed.");
                }

                throw;
            }
        }, ct);
    }

    /// <summary>
    /// Discovers devices under the lifecycle gate. A connected non-mock session is reused.
    /// Otherwise a temporary session is created from the resolved config and disposed when
    /// discovery ends. The enabled mock is appended unless discovery already lists its ID.
    /// </summary>
    public Task<IReadOnlyList<EmbeddedDeviceInfo>> ListDevicesAsync(CancellationToken ct = default)
    {
        return RunSdkLifecycleOperation(() =>
        {
            ct.ThrowIfCancellationRequested();
            ThrowIfUnsupportedProvider();
            ThrowIfDisposed();
            var mockDevice = GetEnabledMockDevice();
            // CanUseConnectedSessionForDiscovery rejects a connected mock session. Discovery then
            // runs on a temporary SDK session instead.
            if (TryGetCurrentConnectedSession(out var connectedSession) && CanUseConnectedSessionForDiscovery(connectedSession!))
            {
                _logger.LogInformation(
                    "Starting embedded SDK device discovery V2 on current connected session. Provider={Provider}",
                    _deviceCommunicationOptions.Value.Provider);
                var connectedResult = DiscoverDevicesV2FromSession(connectedSession!, mockDevice);
                StoreDiscoveredDevices(connectedResult.Devices);
                StoreDiscoveredDevicesV2(connectedResult.DeviceList);
                _logger.LogInformation(
                    "Embedded SDK device discovery V2 on current connected session completed. Devices={DeviceCount}",
                    connectedResult.Devices.Count);
                return connectedResult.Devices;
            }

            var configPath = _configLoader.ResolveSdkConfigPath();
            _logger.LogInformation(
                "Starting embedded SDK device discovery. Provider={Provider} ConfigPath={ConfigPath}",
                _deviceCommunicationOptions.Value.Provider,
                configPath ?? "<default-search>");

            IReadOnlyList<EmbeddedDeviceInfo> discovered;
            try
            {
                using var session = _sessionFactory.Create(configPath);
                var result = DiscoverDevicesV2FromSession(session, mockDevice);
                discovered = result.Devices;
                StoreDiscoveredDevicesV2(result.DeviceList);
            }
            catch (Exception exception) when (mockDevice is not null)
            {
                _logger.LogWarning(
                    exception,
                    "Embedded SDK device discovery failed while mock device is enabled; returning mock device only.");
                // With a mock enabled, a failed SDK discovery degrades to a list holding only the
                // mock. Without one, the exception reaches the caller.
                discovered = new[] { mockDevice };
            }

            // The flat cache is replaced by whatever is returned, including a mock-only list.
            StoreDiscoveredDevices(discovered);

            _logger.LogInformation("Embedded SDK device discovery completed. Devices={DeviceCount}", discovered.Count);
            return discovered;
        }, ct);
    }

    /// <summary>
    /// Follows the same reuse, temporary-session and mock-fallback rules as ListDevicesAsync but
    /// returns the raw V2 list. On fallback the V2 list is built from the mock's device info.
    /// </summary>
    public Task<EmbeddedDeviceListV2> ListDevicesV2Async(CancellationToken ct = default)
    {
        return RunSdkLifecycleOperation(() =>
        {
            ct.ThrowIfCancellationRequested();
            ThrowIfUnsupportedProvider();
            ThrowIfDisposed();
            var mockDevice = GetEnabledMockDevice();
            if (TryGetCurrentConnectedSession(out var connectedSession) && CanUseConnectedSessionForDiscovery(connectedSession!))
            {
                _logger.LogInformation(
                    "Starting embedded SDK device discovery V2 on current connected session. Provider={Provider}",
                    _deviceCommunicationOptions.Value.Provider);
                var connectedResult = DiscoverDevicesV2FromSession(connectedSession!, mockDevice);
                StoreDiscoveredDevices(connectedResult.Devices);
                StoreDiscoveredDevicesV2(connectedResult.DeviceList);
                _logger.LogInformation(
                    "Embedded SDK device discovery V2 on current connected session completed. Devices={DeviceCount}",
                    connectedResult.DeviceList.Devices.Count);
                return connectedResult.DeviceList;
            }

            var configPath = _configLoader.ResolveSdkConfigPath();
            _logger.LogInformation(
                "Starting embedded SDK device discovery V2. Provider={Provider} ConfigPath={ConfigPath}",
                _deviceCommunicationOptions.Value.Provider,
                configPath ?? "<default-search>");

            EmbeddedDeviceListV2 deviceList;
            IReadOnlyList<EmbeddedDeviceInfo> discovered;
            try
            {
                using var session = _sessionFactory.Create(configPath);
                var result = DiscoverDevicesV2FromSession(session, mockDevice);
                deviceList = result.DeviceList;
                discovered = result.Devices;
            }
            catch (Exception exception) when (mockDevice is not null)
            {
                _logger.LogWarning(
                    exception,
                    "Embedded SDK device discovery V2 failed while mock device is enabled; returning mock device only.");
                discovered = new[] { mockDevice };
                deviceList = EmbeddedDeviceListV2.FromDeviceInfos(discovered);
            }

            StoreDiscoveredDevices(discovered);
            StoreDiscoveredDevicesV2(deviceList);
            _logger.LogInformation(
                "Embedded SDK device discovery V2 completed. Devices={DeviceCount}",
                deviceList.Devices.Count);
            return deviceList;
        }, ct);
    }

    /// <summary>
    /// Lists stored LAN credentials and annotates each with online status from a fresh discovery.
    /// With no records, discovery is skipped and an empty list comes back with the refresh marked
    /// not attempted and complete.
    /// </summary>
    public Task<SavedLanDeviceList> ListSavedDevicesAsync(CancellationToken ct = default)
    {
        return RunSdkLifecycleOperation(() =>
        {
            ct.ThrowIfCancellationRequested();
            ThrowIfUnsupportedProvider();
            ThrowIfDisposed();

            var records = _lanCredentialStore.ListSaved();
            var onlineRefreshedAt = DateTimeOffset.UtcNow;
            if (records.Count == 0)
            {
                return new SavedLanDeviceList(
                    Array.Empty<SavedLanDevice>(),
                    new SavedLanDeviceOnlineRefresh(false, true, true, onlineRefreshedAt, null));
            }

            SavedDeviceOnlineRefreshSnapshot refreshSnapshot;
            SavedLanDeviceOnlineRefresh onlineRefresh;
            try
            {
                // A discovery failure is logged, not thrown. Records still come back, matched
                // against no candidates. Because the refresh is then incomplete, each record reads
                // Unknown and the error message is attached.
                refreshSnapshot = DiscoverDevicesForSavedDeviceRefresh();
                onlineRefresh = new SavedLanDeviceOnlineRefresh(
                    refreshSnapshot.Attempted,
                    true,
                    refreshSnapshot.Complete,
                    onlineRefreshedAt,
                    null);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Embedded SDK saved device online refresh failed.");
                refreshSnapshot = SavedDeviceOnlineRefreshSnapshot.Empty;
                onlineRefresh = new SavedLanDeviceOnlineRefresh(
                    true,
                    false,
                    false,
                    onlineRefreshedAt,
                    exception.Message);
            }

            return new SavedLanDeviceList(
                records.Select(record => BuildSavedLanDevice(record, refreshSnapshot, onlineRefresh)).ToArray(),
                onlineRefresh);
        }, ct);
    }

    public Task<EmbeddedPairCodeConnectionResult> ConnectByPairCodeAsync(
        string pairCode,
        CancellationToken ct = default)
    {
        return ConnectByPairCodeAsync(pairCode, null, ct);
    }

    public Task<EmbeddedPairCodeConnectionResult> ConnectByPairCodeAsync(
        string pairCode,
        string? deviceId,
        CancellationToken ct = default)
    {
        // Without deviceId nothing is saved. With deviceId the target must be a discovered LAN
        // device, and its credentials are saved on a best-effort basis.
        return ConnectByPairCodeCoreAsync(pairCode, deviceId, saveCredentialsForResolvedDevice: false, ct);
    }

    public Task<EmbeddedPairCodeConnectionResult> AddDeviceByPairCodeAsync(
        string pairCode,
        CancellationToken ct = default)
    {
        // Adds a device. The connection must resolve to exactly one discovered LAN device at the
        // pair-code address, and saving its credentials must succeed.
        return ConnectByPairCodeCoreAsync(pairCode, null, saveCredentialsForResolvedDevice: true, ct);
    }

    private Task<EmbeddedPairCodeConnectionResult> ConnectByPairCodeCoreAsync(
        string pairCode,
        string? deviceId,
        bool saveCredentialsForResolvedDevice,
        CancellationToken ct)
    {
        // These checks run synchronously, so bad input throws from this call instead of faulting
        // the returned task.
        if (string.IsNullOrWhiteSpace(pairCode))
        {
            throw new ArgumentException("Pair code is required.", nameof(pairCode));
        }

        // A supplied deviceId is trimmed and must not be blank. Null means no specific target.
        var hasTargetDeviceId = deviceId is not null;
        var targetDeviceId = hasTargetDeviceId
            ? deviceId!.Trim()
            : null;
        if (hasTargetDeviceId && string.IsNullOrWhiteSpace(targetDeviceId))
        {
            throw new ArgumentException("deviceId must be a non-empty device identifier.", nameof(deviceId));
        }

        var normalizedPairCode = pairCode.Trim();

        return RunSdkLifecycleOperation(() =>
        {
            ct.ThrowIfCancellationRequested();
            ThrowIfUnsupportedProvider();
            ThrowIfDisposed();
            EmbeddedSdkOptions? options = null;
            string? configPath = null;
            IDorronoSdkSession? candidateSession = null;
            var pairCodeInfo = new EmbeddedPairCodeInfo(null, null, null);
            EmbeddedDeviceTopology? selectedTopology = null;
            var sessionInstalled = false;
            var terminalLifecycleState = false;

            try
            {
                // The claim is the first step in the try. A lifecycle refusal is rethrown by the
                // catch without touching any state.
                BeginConnectLifecycle();
                options = _embeddedOptions.Value;

                configPath = _configLoader.ResolveSdkConfigPath();
                _logger.LogInformation(
                    "Starting embedded SDK session bootstrap by pair code. Provider={Provider} ConfigPath={ConfigPath}",
                    _deviceCommunicationOptions.Value.Provider,
                    configPath ?? "<default-search>");

                candidateSession = _sessionFactory.Create(configPath);
                if (targetDeviceId is not null)
                {
                    // With a target ID, the device must appear in discovery and have a LAN link.
                    // Otherwise an ArgumentException ends the attempt before the session is
                    // installed.
                    selectedTopology = DiscoverRequiredLanDeviceTopologyForPairCode(candidateSession, targetDeviceId);
                }

                // Pair-code connections run over LAN only: USB is disabled and LAN enabled before
                // the pair code is applied.
                candidateSession.SetLinkEnabled(Dorrono.dorrono_link_type_t.DORRONO_LINK_USB, false);
                candidateSession.SetLinkEnabled(Dorrono.dorrono_link_type_t.DORRONO_LINK_LAN, true);
                // Applying the pair code yields the target address and verification data. The log
                // below records whether a verify code exists but never its value.
                pairCodeInfo = candidateSession.ApplyPairingCode(normalizedPairCode);
                _logger.LogInformation(
                    "Embedded SDK pair-code target resolved. Ipv4Addr={PairCodeIpv4Addr} Ipv4AddrBe={PairCodeIpv4AddrBe} VerifyCode={PairCodeVerifyCode}",
                    pairCodeInfo.Ipv4Addr ?? "<none>",
                    pairCodeInfo.Ipv4AddrBe,
                    pairCodeInfo.VerifyCode is null ? "<none>" : "<redacted>");

                (var previousSession, var sessionGeneration) = ReplaceCurrentSession(candidateSession);
                sessionInstalled = true;
                _logger.LogDebug("Registering embedded SDK session status callback. SessionGeneration={SessionGeneration}", sessionGeneration);
                candidateSession.SetSessionStatusCallback(
                    (state, link) => OnSessionStatusChanged(sessionGeneration, state, link));
                _logger.LogDebug("Embedded SDK session status callback registered. SessionGeneration={SessionGeneration}", sessionGeneration);
                DisposeSession(previousSession);

                // RequiresNativeWarmup is raised for pair-code connections both here and in the
                // completed snapshot.
                PublishSnapshot(CurrentSnapshot with
                {
                    Provider = _deviceCommunicationOptions.Value.Provider,
                    DeviceId = targetDeviceId,
                    DeviceName = null,
                    DeviceIpv4Addr = null,
                    SdkConfigPath = configPath,
                    IsConnected = false,
                    LifecycleState = EmbeddedConnectionLifecycleState.Connecting,
                    SessionState = default,
                    ActiveLink = default,
                    RequiresNativeWarmup = true,
                    LastError = null
                });

                _logger.LogDebug("Preparing embedded SDK pair-code LAN session.");
                candidateSession.PrepareSession();
                _logger.LogDebug("Embedded SDK pair-code LAN session prepared.");
                _logger.LogDebug("Starting embedded SDK pair-code LAN session.");
                candidateSession.StartSession();
                _logger.LogDebug("Embedded SDK pair-code LAN session started.");

                try
                {
                    // The wait is skipped when the state read already shows connected. A failure
                    // publishes Lost and leaves the installed session in place.
                    WaitForConnectedUnlessAlreadyConnected(candidateSession, options.ConnectTimeoutMs);
                    _logger.LogDebug("Embedded SDK pair-code LAN session connected wait completed.");
                }
                catch (Exception exception)
                {
                    MarkConnectionLost(exception.Message);
                    terminalLifecycleState = true;
                    _logger.LogWarning(
                        "Embedded SDK pair-code session did not reach connected state. ConfigPath={ConfigPath} Reason={Reason}",
                        configPath ?? "<default-search>",
                        exception.Message);
                    throw new EmbeddedSessionConnectionException(exception.Message, exception);
                }

                RefreshMetrics(candidateSession);
                // Adding a device needs the real connected identity, so that SDK read may throw. A
                // plain pair-code connect falls back to a placeholder built from the pair-code
                // address.
                var connectedDevice = saveCredentialsForResolvedDevice
                    ? candidateSession.GetConnectedDeviceInfoV2()
                    : GetConnectedDeviceInfoOrFallback(candidateSession, pairCodeInfo);
                var returnedDevice = connectedDevice;
                if (selectedTopology is not null)
                {
                    // A target ID is checked against the connected identity. A mismatch throws
                    // InvalidOperationException, which the catch rethrows unchanged after cleanup.
                    EnsurePairCodeConnectedSelectedDevice(selectedTopology, connectedDevice, targetDeviceId!);
                }

                if (saveCredentialsForResolvedDevice)
                {
                    // For an add, the returned device is the single discovered topology at the
                    // pair-code address, not the SDK's connected info.
                    selectedTopology = ResolveAddedLanDeviceTopology(candidateSession, pairCodeInfo);
                    returnedDevice = selectedTopology.ToDeviceInfo();
                }

                // Credentials are saved only when a device was targeted or is being added. A plain
                // pair-code connect saves nothing. Only the add path requires the save to succeed.
                if (targetDeviceId is not null || saveCredentialsForResolvedDevice)
                {
                    SavePairCodeCredentialsIfNeeded(candidateSession, selectedTopology, connectedDevice, pairCodeInfo, requireSaveSuccess: saveCredentialsForResolvedDevice);
                }

                var observedStatusVersion = CaptureSessionStatusVersion(sessionGeneration);
                // A failed state read here falls back to connected, since the wait above has
                // already completed or been skipped.
                var sessionState = GetSessionStateOrDefault(candidateSession, Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED);
                var activeLink = GetActiveLinkOrDefault(candidateSession, default);
                // The pair-code address wins over the address in the connected device info.
                var deviceIpv4Addr = NormalizeOptionValue(pairCodeInfo.Ipv4Addr) ?? NormalizeOptionValue(connectedDevice.Ipv4Addr);
                CompleteConnectionBootstrap(
                    sessionGeneration,
                    observedStatusVersion,
                    sessionState,
                    activeLink,
                    targetDeviceId ?? NormalizeOptionValue(connectedDevice.DeviceId),
                    NormalizeOptionValue(connectedDevice.DeviceName),
                    deviceIpv4Addr,
                    requiresNativeWarmup: true);

                _logger.LogInformation(
                    "Embedded SDK session connected by pair code. DeviceId={DeviceId} State={State} ActiveLink={ActiveLink}",
                    connectedDevice.DeviceId,
                    sessionState,
                    activeLink);

                // Returns the device (the discovered topology for an add, the connected info
                // otherwise) together with the pair-code address and verification data.
                return new EmbeddedPairCodeConnectionResult(
                    returnedDevice,
                    pairCodeInfo.Ipv4Addr,
                    pairCodeInfo.Ipv4AddrBe,
                    pairCodeInfo.VerifyCode);
            }
            catch (Exception ex)
            {
                if (ex is EmbeddedSessionLifecycleException)
                {
                    throw;
                }

                var detachedSession = sessionInstalled
                    ? terminalLifecycleState
                        ? null
                        : DetachCurrentSessionIfSame(candidateSession)
                    : candidateSession;
                DisposeSession(detachedSession);
                // Publishes Lost for each failure the wait branch did not already publish,
                // including argument and identity failures after the claim.
                if (!terminalLifecycleState)
                {
                    MarkConnectionLost(ex.Message);
                }

                // Argument, invalid-operation and connection exceptions reach the caller as
                // thrown. Anything else is logged and wrapped in
                // EmbeddedSessionConnectionException, with the original kept as the inner
                // exception.
                var preserveOriginalException = ex is ArgumentException or InvalidOperationException ||
                                                ex is EmbeddedSessionConnectionException;
                if (preserveOriginalException)
                {
                    throw;
                }

                _logger.LogError(ex, "Embedded SDK pair-code session bootstrap failed.");
                throw new EmbeddedSessionConnectionException(ex.Message, ex);
            }
        }, ct);
    }

    /// <summary>
    /// Takes the session out under the gate, disposes it outside the lock, then completes to Idle.
    /// Called while Idle with no session, it still publishes an Idle snapshot with a fresh
    /// LastDisconnectedAtUtc.
    /// </summary>
    public Task DisconnectAsync(CancellationToken ct = default)
    {
        return RunSdkLifecycleOperation(() =>
        {
            ct.ThrowIfCancellationRequested();
            ThrowIfDisposed();
            var previousSession = BeginDisconnectLifecycle();
            DisposeSession(previousSession);
            CompleteLifecycle(
                EmbeddedConnectionLifecycleState.Idle,
                CurrentSnapshot with
                {
                    IsConnected = false,
                    DeviceName = null,
                    DeviceIpv4Addr = null,
                    ActiveLink = default,
                    SessionState = default,
                    RequiresNativeWarmup = false,
                    LastDisconnectedAtUtc = DateTimeOffset.UtcNow
                });
            _logger.LogInformation("Embedded SDK session disconnected.");
        }, ct);
    }

    /// <summary>
    /// Publishes an incremented ReconnectCount, disconnects, waits ReconnectDelayMs, then connects
    /// to the device ID captured before the disconnect. Disconnect and connect each take the
    /// lifecycle gate separately, so the gate is not held across the delay.
    /// </summary>
    public async Task ReconnectAsync(CancellationToken ct = default)
    {
        ThrowIfUnsupportedProvider();
        ct.ThrowIfCancellationRequested();

        string? targetDeviceId;
        EmbeddedConnectionSnapshot currentSnapshot;
        lock (_syncRoot)
        {
            ThrowIfDisposedCore();
            ThrowIfLifecycleBusyForReconnect();
            // A null captured ID lets ConnectAsync fall back to the configured DeviceId or pairing
            // code.
            targetDeviceId = CurrentSnapshot.DeviceId;
            currentSnapshot = CurrentSnapshot with
            {
                ReconnectCount = CurrentSnapshot.ReconnectCount + 1,
                LastReconnectAtUtc = DateTimeOffset.UtcNow
            };
        }

        // Published after leaving _syncRoot to keep the lock order. The count survives the
        // disconnect because later snapshots are built from CurrentSnapshot without touching
        // ReconnectCount.
        PublishSnapshot(currentSnapshot);

        await DisconnectAsync(ct).ConfigureAwait(false);

        // A negative delay clamps to 0, which skips the wait.
        var delayMs = Math.Max(0, _embeddedOptions.Value.ReconnectDelayMs);
        if (delayMs > 0)
        {
            await Task.Delay(delayMs, ct).ConfigureAwait(false);
        }

        await ConnectAsync(targetDeviceId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns a copy of the last metrics with ReconnectCount taken from the snapshot, because
    /// ReconnectAsync counts reconnects only there.
    /// </summary>
    public EmbeddedCommunicationMetrics GetMetricsSnapshot()
    {
        lock (_syncRoot)
        {
            return _currentMetrics with
            {
                ReconnectCount = CurrentSnapshot.ReconnectCount
            };
        }
    }

    /// <summary>
    /// Runs the operation on the thread pool behind the one-slot gate. Wait is outside the try, so
    /// a cancelled wait throws before acquiring, and Release runs only for a slot that was taken.
    /// </summary>
    private Task RunSdkLifecycleOperation(Action operation, CancellationToken ct)
    {
        return Task.Run(() =>
        {
            ct.ThrowIfCancellationRequested();
            _sdkLifecycleGate.Wait(ct);
            try
            {
                operation();
            }
            finally
            {
                _sdkLifecycleGate.Release();
            }
        }, ct);
    }

    /// <summary>
    /// Same gating as the void overload, returning the operation's result.
    /// </summary>
    private Task<TResult> RunSdkLifecycleOperation<TResult>(Func<TResult> operation, CancellationToken ct)
    {
        return Task.Run(() =>
        {
            ct.ThrowIfCancellationRequested();
            _sdkLifecycleGate.Wait(ct);
            try
            {
                return operation();
            }
            finally
            {
                _sdkLifecycleGate.Release();
            }
        }, ct);
    }

    /// <summary>
    /// Takes no gate. Under _syncRoot it clears the session and lease, bumps the generation so
    /// pending callbacks go stale, and marks the manager disposed; a second call returns at once.
    /// The session is stopped and disposed outside the lock. The snapshot subject is disposed last,
    /// and any error from that is only logged.
    /// </summary>
    public void Dispose()
    {
        IDorronoSdkSession? session;
        lock (_syncRoot)
        {
            if (_disposed)
            {
                return;
            }

            session = _currentSession;
            _currentSession = null;
            _connectedLeaseSession = null;
            _connectedLeaseSnapshot = null;
            _currentSessionGeneration++;
            _lifecycleState = EmbeddedConnectionLifecycleState.Idle;
            _disposed = true;
        }

        DisposeSession(session);
        try
        {
            _connectionStates.Dispose();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Embedded SDK connection state stream dispose raised an error during shutdown.");
        }
    }

    private void DisconnectCore()
    {
        var session = DetachCurrentSession();
        DisposeSession(session);
    }

    /// <summary>
    /// Connects to the mock device without the SDK. It claims Connecting and builds a mock session,
    /// sharing the registered factory's runtime with ownsRuntime false when a factory exists. It
    /// installs the session with a generation-bound callback and waits for it. It completes
    /// Connected over the USB link, caching the mock, marked online, as the only discovered device.
    /// </summary>
    private void ConnectMockDevice(EmbeddedDeviceInfo mockDevice)
    {
        long sessionGeneration;
        MockDorronoSdkSession? session = null;
        var sessionInstalled = false;

        try
        {
            BeginConnectLifecycle();
            var runtimeFactory = _serviceProvider?.GetService<MockMachineRuntimeFactory>();
            var mockOptions = _mockOptions.Current;
            session = runtimeFactory is null
                ? new MockDorronoSdkSession(mockOptions)
                : new MockDorronoSdkSession(mockOptions, runtimeFactory.GetOrCreate(mockOptions), ownsRuntime: false);
            session.SetDeviceInfoV2(mockDevice.DeviceId);
            (var previousSession, sessionGeneration) = ReplaceCurrentSession(session);
            sessionInstalled = true;
            session.SetSessionStatusCallback(
                (state, link) => OnSessionStatusChanged(sessionGeneration, state, link));
            DisposeSession(previousSession);

            PublishSnapshot(CurrentSnapshot with
            {
                Provider = _deviceCommunicationOptions.Value.Provider,
                DeviceId = mockDevice.DeviceId,
                DeviceName = NormalizeOptionValue(mockDevice.DeviceName),
                DeviceIpv4Addr = null,
                SdkConfigPath = null,
                IsConnected = false,
                LifecycleState = EmbeddedConnectionLifecycleState.Connecting,
                SessionState = default,
                ActiveLink = default,
                LastError = null
            });

            session.PrepareSession();
            session.StartSession();
            session.WaitForConnected((uint)Math.Max(0, _embeddedOptions.Value.ConnectTimeoutMs));
            RefreshMetrics(session);
            StoreDiscoveredDevices(new[] { mockDevice with { Online = true } });

            CompleteLifecycle(
                EmbeddedConnectionLifecycleState.Connected,
                CurrentSnapshot with
                {
                    IsConnected = true,
                    DeviceId = mockDevice.DeviceId,
                    DeviceName = NormalizeOptionValue(mockDevice.DeviceName),
                    DeviceIpv4Addr = NormalizeOptionValue(mockDevice.Ipv4Addr),
                    SessionState = Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED,
                    ActiveLink = Dorrono.dorrono_link_type_t.DORRONO_LINK_USB,
                    LastConnectedAtUtc = DateTimeOffset.UtcNow,
                    LastError = null
                });

            _logger.LogInformation(
                "Mock embedded SDK session connected. DeviceId={DeviceId} ActiveLink={ActiveLink}",
                mockDevice.DeviceId,
                Dorrono.dorrono_link_type_t.DORRONO_LINK_USB);
        }
        // As in ConnectAsync, a lifecycle refusal means another operation owns the state, so
        // nothing here may be detached or republished.
        catch (Exception exception) when (exception is not EmbeddedSessionLifecycleException)
        {
            // The mock session is detached only if still current. Then an Idle snapshot with a
            // fixed error is published before the lifecycle field is reset to Idle.
            var detachedSession = sessionInstalled
                ? DetachCurrentSessionIfSame(session)
                : session;
            DisposeSession(detachedSession);
            PublishSnapshot(CurrentSnapshot with
            {
                IsConnected = false,
                LifecycleState = EmbeddedConnectionLifecycleState.Idle,
                DeviceName = null,
                DeviceIpv4Addr = null,
                LastError = "Mock device connection failed."
            });
            SetLifecycleState(EmbeddedConnectionLifecycleState.Idle);
            throw;
        }
    }

    /// <summary>
    /// Returns the leased session only when the lifecycle is Connected, the lease still refers to
    /// the current session, and the leased snapshot is connected with a device ID. After dispose it
    /// returns false with a new default snapshot. On other refusals the snapshot out-value still
    /// holds the lease or current snapshot.
    /// </summary>
    public bool TryGetConnectedSession(out IDorronoSdkSession? session, out EmbeddedConnectionSnapshot? snapshot)
    {
        lock (_syncRoot)
        {
            if (_disposed)
            {
                session = null;
                snapshot = new EmbeddedConnectionSnapshot();
                return false;
            }

            snapshot = _connectedLeaseSnapshot ?? CurrentSnapshot;
            session = _connectedLeaseSession;

            if (_lifecycleState != EmbeddedConnectionLifecycleState.Connected ||
                session is null ||
                !ReferenceEquals(session, _currentSession) ||
                !snapshot.IsConnected ||
                string.IsNullOrWhiteSpace(snapshot.DeviceId))
            {
                session = null;
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Tears down in order: subscription coordinators detach first, then StopSession, then Dispose.
    /// Stop and dispose exceptions are logged, so a failing stop still lets Dispose run.
    /// </summary>
    private void DisposeSession(IDorronoSdkSession? session)
    {
        if (session is null)
        {
            return;
        }

        DetachSessionSubscriptions(session, "embedded session shutdown");
        try
        {
            session.StopSession();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Embedded SDK session stop raised an error during shutdown.");
        }

        try
        {
            session.Dispose();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Embedded SDK session dispose raised an error during shutdown.");
        }
    }

    /// <summary>
    /// Handles SDK status callbacks. Stale generations are dropped. Otherwise the next lifecycle
    /// state is derived from the native state and the previous lifecycle, metrics are refreshed,
    /// and a snapshot is built under the lock. It is published outside the lock with the same
    /// generation check. Exceptions are logged instead of propagating to the SDK.
    /// </summary>
    private void OnSessionStatusChanged(long sessionGeneration, Dorrono.dorrono_session_state_t sessionState, Dorrono.dorrono_link_type_t activeLink)
    {
        try
        {
            EmbeddedConnectionSnapshot nextSnapshot;
            var requiresDeviceIdentityRefresh = false;
            lock (_syncRoot)
            {
                if (sessionGeneration != _currentSessionGeneration || _currentSession is null)
                {
                    _logger.LogDebug(
                        "Ignoring stale embedded SDK session status callback. CallbackGeneration={CallbackGeneration} CurrentGeneration={CurrentGeneration} State={SessionState} ActiveLink={ActiveLink}",
                        sessionGeneration,
                        _currentSessionGeneration,
                        sessionState,
                        activeLink);
                    return;
                }

                var now = DateTimeOffset.UtcNow;
                var wasConnected = CurrentSnapshot.IsConnected;
                var previousLifecycleState = _lifecycleState;
                var nativeConnected = sessionState == Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED;
                // A connected report leaves Connecting and Disconnecting unchanged, since
                // bootstrap and disconnect finish those phases; from Idle or Lost it means
                // Connected. A non-connected report turns Connected into Lost. It turns Connecting
                // into Lost only after the timeout: with 5000 ms and an attempt started 6 s ago,
                // 6000 >= 5000 gives Lost.
                var nextLifecycleState = nativeConnected
                    ? previousLifecycleState switch
                    {
                        EmbeddedConnectionLifecycleState.Connecting => EmbeddedConnectionLifecycleState.Connecting,
                        EmbeddedConnectionLifecycleState.Connected => EmbeddedConnectionLifecycleState.Connected,
                        EmbeddedConnectionLifecycleState.Disconnecting => EmbeddedConnectionLifecycleState.Disconnecting,
                        _ => EmbeddedConnectionLifecycleState.Connected
                    }
                    : previousLifecycleState switch
                    {
                        EmbeddedConnectionLifecycleState.Connecting => HasConnectAttemptTimedOut(now)
                            ? EmbeddedConnectionLifecycleState.Lost
                            : EmbeddedConnectionLifecycleState.Connecting,
                        EmbeddedConnectionLifecycleState.Disconnecting => EmbeddedConnectionLifecycleState.Disconnecting,
                        EmbeddedConnectionLifecycleState.Connected => EmbeddedConnectionLifecycleState.Lost,
                        EmbeddedConnectionLifecycleState.Lost => EmbeddedConnectionLifecycleState.Lost,
                        _ => EmbeddedConnectionLifecycleState.Idle
                    };
                var isConnected = nativeConnected && nextLifecycleState == EmbeddedConnectionLifecycleState.Connected;
                // Identity is re-read from the SDK after recovering from Lost, or when the
                // snapshot lacks a device ID or address. The SDK call happens after the lock is
                // released.
                requiresDeviceIdentityRefresh = isConnected &&
                                                (previousLifecycleState == EmbeddedConnectionLifecycleState.Lost ||
                                                 string.IsNullOrWhiteSpace(CurrentSnapshot.DeviceId) ||
                                                 string.IsNullOrWhiteSpace(CurrentSnapshot.DeviceIpv4Addr));
                _lifecycleState = nextLifecycleState;
                // Runs with _syncRoot held, so its read of _currentSession cannot race a replace
                // or detach.
                RefreshMetricsCore();

                // Name and address are cleared while not connected. Connect and disconnect times
                // change only on a transition, and LastError is cleared by a connected report.
                nextSnapshot = CurrentSnapshot with
                {
                    IsConnected = isConnected,
                    LifecycleState = nextLifecycleState,
                    SessionState = sessionState,
                    ActiveLink = activeLink,
                    DeviceName = isConnected ? CurrentSnapshot.DeviceName : null,
                    DeviceIpv4Addr = isConnected ? CurrentSnapshot.DeviceIpv4Addr : null,
                    LastConnectedAtUtc = !wasConnected && isConnected ? now : CurrentSnapshot.LastConnectedAtUtc,
                    LastDisconnectedAtUtc = wasConnected && !isConnected ? now : CurrentSnapshot.LastDisconnectedAtUtc,
                    LastError = isConnected ? null : CurrentSnapshot.LastError
                };
            }

            if (nextSnapshot.IsConnected && requiresDeviceIdentityRefresh)
            {
                var connectedDevice = TryGetConnectedDeviceInfoForStatusCallback(sessionGeneration);
                if (connectedDevice is not null)
                {
                    var deviceId = NormalizeOptionValue(connectedDevice.DeviceId);
                    var deviceName = NormalizeOptionValue(connectedDevice.DeviceName);
                    var deviceIpv4Addr = NormalizeOptionValue(connectedDevice.Ipv4Addr);
                    // Only non-blank SDK values override the snapshot; blank ones keep the
                    // existing values.
                    nextSnapshot = nextSnapshot with
                    {
                        DeviceId = deviceId ?? nextSnapshot.DeviceId,
                        DeviceName = deviceName ?? nextSnapshot.DeviceName,
                        DeviceIpv4Addr = deviceIpv4Addr ?? nextSnapshot.DeviceIpv4Addr
                    };
                }
            }

            _logger.LogTrace(
                "Publishing embedded SDK session status snapshot. SessionGeneration={SessionGeneration}",
                sessionGeneration);
            // Passing the generation makes PublishSnapshot drop this snapshot if the session was
            // replaced while the identity lookup ran.
            PublishSnapshot(nextSnapshot, sessionGeneration);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Embedded SDK session status callback failed. State={SessionState} ActiveLink={ActiveLink}",
                sessionState,
                activeLink);
        }
    }

    /// <summary>
    /// Looser than TryGetConnectedSession: either the lifecycle field or the snapshot showing
    /// connected is enough, with no device-ID check, and mock sessions are not filtered here.
    /// </summary>
    private bool TryGetCurrentConnectedSession(out IDorronoSdkSession? session)
    {
        lock (_syncRoot)
        {
            var snapshot = CurrentSnapshot;
            if ((_lifecycleState == EmbeddedConnectionLifecycleState.Connected || snapshot.IsConnected) &&
                _currentSession is not null)
            {
                session = _currentSession;
                return true;
            }
        }

        session = null;
        return false;
    }

    /// <summary>
    /// Parses the SDK's V2 JSON twice, into topologies for the flat list and into the raw V2 list.
    /// The mock is appended to each unless its ID is already present.
    /// </summary>
    private static EmbeddedDeviceDiscoveryV2Result DiscoverDevicesV2FromSession(
        IDorronoSdkSession session,
        EmbeddedDeviceInfo? mockDevice)
    {
        var json = session.ListDevicesV2();
        var topologies = ParseDeviceTopologies(json);
        var deviceList = AppendMockDeviceV2(EmbeddedDeviceListV2.FromJson(json), mockDevice);
        var devices = AppendMockDevice(topologies.Select(device => device.ToDeviceInfo()).ToArray(), mockDevice);
        return new EmbeddedDeviceDiscoveryV2Result(deviceList, devices);
    }

    private static bool CanUseConnectedSessionForDiscovery(IDorronoSdkSession session)
    {
        return session is not MockDorronoSdkSession;
    }

    /// <summary>
    /// Copies the input before locking, so later changes to the caller's list cannot reach the
    /// cache.
    /// </summary>
    private void StoreDiscoveredDevices(IReadOnlyList<EmbeddedDeviceInfo> devices)
    {
        var snapshot = devices.ToArray();
        lock (_syncRoot)
        {
            _lastDiscoveredDevices = snapshot;
        }
    }

    private void StoreDiscoveredDevicesV2(EmbeddedDeviceListV2 devices)
    {
        lock (_syncRoot)
        {
            _lastDiscoveredDevicesV2 = devices;
        }
    }

    /// <summary>
    /// Uses the connected non-mock session when possible, otherwise a temporary one, and never
    /// includes the mock. Exceptions propagate to ListSavedDevicesAsync, which reports the refresh
    /// as failed.
    /// </summary>
    private SavedDeviceOnlineRefreshSnapshot DiscoverDevicesForSavedDeviceRefresh()
    {
        if (TryGetCurrentConnectedSession(out var connectedSession) &&
            CanUseConnectedSessionForDiscovery(connectedSession!))
        {
            _logger.LogInformation(
                "Starting saved device online refresh through current connected session discovery. Provider={Provider}",
                _deviceCommunicationOptions.Value.Provider);
            var connectedResult = DiscoverDevicesV2FromSession(connectedSession!, mockDevice: null);
            StoreDiscoveredDevices(connectedResult.Devices);
            StoreDiscoveredDevicesV2(connectedResult.DeviceList);
            return new SavedDeviceOnlineRefreshSnapshot(
                Attempted: true,
                Complete: true,
                BuildSavedDeviceDiscoveryCandidates(connectedResult.DeviceList));
        }

        var configPath = _configLoader.ResolveSdkConfigPath();
        using var session = _sessionFactory.Create(configPath);
        var result = DiscoverDevicesV2FromSession(session, mockDevice: null);
        var candidates = BuildSavedDeviceDiscoveryCandidates(result.DeviceList);
        StoreDiscoveredDevices(result.Devices);
        StoreDiscoveredDevicesV2(result.DeviceList);
        return new SavedDeviceOnlineRefreshSnapshot(Attempted: true, Complete: true, candidates);
    }

    /// <summary>
    /// Keeps only JSON objects and pairs each with its parsed topology. Matching uses the typed
    /// fields, while the raw element is returned to callers.
    /// </summary>
    private static IReadOnlyList<SavedDeviceDiscoveryCandidate> BuildSavedDeviceDiscoveryCandidates(EmbeddedDeviceListV2 deviceList)
    {
        return deviceList.Devices
            .Where(device => device.ValueKind == JsonValueKind.Object)
            .Select(device => new SavedDeviceDiscoveryCandidate(device, ParseDeviceTopology(device)))
            .ToArray();
    }

    /// <summary>
    /// Merges a saved record with its discovered match. Status is Online or Offline from the
    /// match's topology. With no match it is Offline after a complete refresh and Unknown
    /// otherwise, so every record reads Unknown when discovery threw. PrimaryKey, name, model and
    /// LAN address prefer discovery. DeviceId, LocalDeviceId and serial prefer the record.
    /// </summary>
    private static SavedLanDevice BuildSavedLanDevice(
        LanCredentialRecord record,
        SavedDeviceOnlineRefreshSnapshot refreshSnapshot,
        SavedLanDeviceOnlineRefresh onlineRefresh)
    {
        var match = FindSavedDeviceMatch(record, refreshSnapshot.Devices);
        var topology = match?.Candidate.Topology;
        var online = topology?.Online ?? false;
        var onlineStatus = match is null
            ? onlineRefresh.Complete ? "Offline" : "Unknown"
            : online
                ? "Online"
                : "Offline";
        var deviceId = FirstNonEmpty(topology?.DeviceId, record.DeviceId, record.PrimaryKey);
        // The name falls through the discovered name, saved name, both models, serial and finally
        // the chosen ID. It is empty only when all of these are blank.
        var deviceName = FirstNonEmpty(topology?.DeviceName, record.DeviceName, topology?.Model, record.Model, record.SerialNumber, deviceId);

        return new SavedLanDevice(
            CredentialId: record.CredentialId,
            PrimaryKey: deviceId,
            DeviceId: FirstNonEmpty(record.DeviceId, topology?.DeviceId),
            LocalDeviceId: FirstNonEmpty(record.LocalDeviceId, topology?.LocalDeviceId),
            DeviceName: deviceName,
            Model: FirstNonEmpty(topology?.Model, record.Model),
            SerialNumber: FirstNonEmpty(record.SerialNumber, topology?.SerialNumber),
            LanIpv4Addr: FirstNonEmpty(topology?.LanIpv4Addr, record.LanIpv4Addr, topology?.Ipv4Addr),
            LanMqttPort: topology?.LanMqttPort is > 0 ? topology.LanMqttPort : record.LanMqttPort,
            Online: online,
            OnlineStatus: onlineStatus,
            MatchedBy: match?.MatchedBy,
            LastSavedAtUtc: record.LastSavedAtUtc,
            LastFailureAtUtc: record.LastFailureAtUtc,
            LastFailureReason: record.LastFailureReason,
            Device: match?.Candidate.Device);
    }

    /// <summary>
    /// Tries device ID, then serial, then LAN address, then each candidate key against ID, serial,
    /// LAN and general address. The first hit wins, and MatchedBy records which rule produced it.
    /// </summary>
    private static SavedDeviceDiscoveryMatch? FindSavedDeviceMatch(
        LanCredentialRecord record,
        IReadOnlyList<SavedDeviceDiscoveryCandidate> candidates)
    {
        var match = FindSavedDeviceMatch(candidates, record.DeviceId, device => device.Topology.DeviceId);
        if (match is not null)
        {
            return match with { MatchedBy = "device_id" };
        }

        match = FindSavedDeviceMatch(candidates, record.SerialNumber, device => device.Topology.SerialNumber);
        if (match is not null)
        {
            return match with { MatchedBy = "serial_number" };
        }

        match = FindSavedDeviceMatch(candidates, record.LanIpv4Addr, device => device.Topology.LanIpv4Addr);
        if (match is not null)
        {
            return match with { MatchedBy = "lan_ipv4_addr" };
        }

        foreach (var key in record.CandidateKeys)
        {
            match = FindSavedDeviceByCredentialKey(candidates, key);
            if (match is not null)
            {
                return match with { MatchedBy = "credential_key" };
            }
        }

        return null;
    }

    /// <summary>
    /// Compares the trimmed key, ignoring case, with the candidate value as stored. Blank keys
    /// never match, and the first matching candidate is taken.
    /// </summary>
    private static SavedDeviceDiscoveryMatch? FindSavedDeviceMatch(
        IReadOnlyList<SavedDeviceDiscoveryCandidate> candidates,
        string? key,
        Func<SavedDeviceDiscoveryCandidate, string?> valueSelector)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            return null;
        }

        var trimmedKey = key.Trim();
        var matched = candidates.FirstOrDefault(candidate => string.Equals(trimmedKey, valueSelector(candidate), StringComparison.OrdinalIgnoreCase));
        return matched is null ? null : new SavedDeviceDiscoveryMatch(matched, string.Empty);
    }

    private static SavedDeviceDiscoveryMatch? FindSavedDeviceByCredentialKey(
        IReadOnlyList<SavedDeviceDiscoveryCandidate> candidates,
        string? key)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            return null;
        }

        var normalizedKey = key.Trim();
        var matched = candidates.FirstOrDefault(candidate =>
            string.Equals(normalizedKey, candidate.Topology.DeviceId, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(normalizedKey, candidate.Topology.SerialNumber, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(normalizedKey, candidate.Topology.LanIpv4Addr, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(normalizedKey, candidate.Topology.Ipv4Addr, StringComparison.OrdinalIgnoreCase));
        return matched is null ? null : new SavedDeviceDiscoveryMatch(matched, string.Empty);
    }

    /// <summary>
    /// Returns the first non-blank value, trimmed, or an empty string rather than null when all
    /// values are blank.
    /// </summary>
    private static string FirstNonEmpty(params string?[] values)
    {
        foreach (var value in values)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value.Trim();
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Stores the flat list only when at least one device was found, so an empty discovery leaves
    /// the previous cache in place.
    /// </summary>
    private IReadOnlyList<EmbeddedDeviceTopology> DiscoverDeviceTopologies(IDorronoSdkSession session)
    {
        var topologies = ParseDeviceTopologies(session.ListDevicesV2());
        if (topologies.Count > 0)
        {
            StoreDiscoveredDevices(topologies.Select(device => device.ToDeviceInfo()).ToArray());
        }

        return topologies;
    }

    /// <summary>
    /// Discovery failures are logged at debug level and yield null, so the connect continues
    /// without saved LAN credentials.
    /// </summary>
    private EmbeddedDeviceTopology? TryDiscoverDeviceTopologyForConnect(IDorronoSdkSession session, string deviceId)
    {
        try
        {
            return FindDeviceTopology(DiscoverDeviceTopologies(session), deviceId);
        }
        catch (Exception exception)
        {
            _logger.LogDebug(
                exception,
                "Embedded SDK selected-device topology lookup failed; continuing direct V2 connect. DeviceId={DeviceId}",
                deviceId);
            return null;
        }
    }

    private EmbeddedDeviceTopology DiscoverRequiredLanDeviceTopologyForPairCode(IDorronoSdkSession session, string deviceId)
    {
        var device = FindDeviceTopology(DiscoverDeviceTopologies(session), deviceId);
        if (device is null)
        {
            throw new ArgumentException($"deviceId '{deviceId}' was not found in SDK device discovery.", nameof(deviceId));
        }

        if (!device.HasLan)
        {
            throw new ArgumentException($"deviceId '{deviceId}' must identify a LAN device.", nameof(deviceId));
        }

        return device;
    }

    /// <summary>
    /// Loads saved credentials into the session for a LAN device. No saved entry throws
    /// pair-code-required with reason MissingCredentials. A load failure marks the entry failed and
    /// throws with reason CredentialLoadFailed. The returned target ties later connect failures to
    /// these credentials.
    /// </summary>
    private LanCredentialTarget? PrepareLanCredentials(
        EmbeddedDeviceTopology selectedTopology,
        IDorronoSdkSession session)
    {
        var lookup = _lanCredentialStore.Lookup(selectedTopology);
        if (!lookup.Exists)
        {
            throw new EmbeddedPairCodeRequiredException(
                "MissingCredentials",
                selectedTopology.ToDeviceInfo(),
                "Pair code is required to connect this LAN device.");
        }

        try
        {
            session.LoadCredentials(lookup.Target!.CredentialPath);
            return lookup.Target;
        }
        catch (Exception exception)
        {
            _lanCredentialStore.MarkFailed(lookup.Target!, "CredentialLoadFailed");
            throw new EmbeddedPairCodeRequiredException(
                "CredentialLoadFailed",
                selectedTopology.ToDeviceInfo(),
                "Pair code is required because saved LAN credentials could not be loaded.",
                exception);
        }
    }

    /// <summary>
    /// Marks the credentials failed and returns, without throwing, a pair-code-required error. The
    /// device info comes from the topology, or from the credential target when there is none.
    /// </summary>
    private EmbeddedPairCodeRequiredException CreatePairCodeRequiredForCredentialFailure(
        EmbeddedDeviceTopology? selectedTopology,
        LanCredentialTarget target,
        Exception exception)
    {
        _lanCredentialStore.MarkFailed(target, "CredentialConnectionFailed");
        return new EmbeddedPairCodeRequiredException(
            "CredentialConnectionFailed",
            selectedTopology?.ToDeviceInfo() ?? target.Device.ToDeviceInfo(),
            "Pair code is required because saved LAN credentials failed to connect this device.",
            exception);
    }

    /// <summary>
    /// A null target means there is nothing to save. With requireSuccess, save errors propagate;
    /// otherwise they are logged and the operation continues.
    /// </summary>
    private void SaveLanCredentialsIfNeeded(
        IDorronoSdkSession session,
        LanCredentialTarget? target,
        bool requireSuccess = false)
    {
        if (target is null)
        {
            return;
        }

        if (requireSuccess)
        {
            SaveLanCredentials(session, target);
            return;
        }

        try
        {
            SaveLanCredentials(session, target);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Failed to save embedded SDK LAN credentials.");
        }
    }

    /// <summary>
    /// Creates the credential directory, has the SDK write the file, then records the save. The
    /// store is updated only after the SDK write returns.
    /// </summary>
    private void SaveLanCredentials(
        IDorronoSdkSession session,
        LanCredentialTarget target)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(target.CredentialPath)!);
        session.SaveCredentials(target.CredentialPath);
        _lanCredentialStore.MarkSaved(target);
    }

    /// <summary>
    /// Builds the target from the selected topology or from the connected device. If that has no
    /// LAN link but the pair code supplied an address, it is rewritten as an online LAN topology at
    /// that address before the target is created.
    /// </summary>
    private void SavePairCodeCredentialsIfNeeded(
        IDorronoSdkSession session,
        EmbeddedDeviceTopology? selectedTopology,
        EmbeddedDeviceInfo connectedDevice,
        EmbeddedPairCodeInfo pairCodeInfo,
        bool requireSaveSuccess)
    {
        var topology = selectedTopology ?? EmbeddedDeviceTopology.FromDeviceInfo(connectedDevice);
        var pairCodeIpv4Addr = NormalizeOptionValue(pairCodeInfo.Ipv4Addr);
        if (!topology.HasLan && pairCodeIpv4Addr is not null)
        {
            topology = topology with
            {
                SourceLink = "DORRONO_LINK_LAN",
                Ipv4Addr = pairCodeIpv4Addr,
                LanIpv4Addr = pairCodeIpv4Addr,
                Online = true,
                OnlineLinksMask = 1u
            };
        }

        var target = _lanCredentialStore.CreateTarget(topology, connectedDevice);
        SaveLanCredentialsIfNeeded(session, target, requireSuccess: requireSaveSuccess);
    }

    /// <summary>
    /// Accepts a connected ID that equals, ignoring case, the topology's device ID, its local
    /// device ID or the requested ID. Any other ID throws.
    /// </summary>
    private static void EnsurePairCodeConnectedSelectedDevice(
        EmbeddedDeviceTopology selectedTopology,
        EmbeddedDeviceInfo connectedDevice,
        string requestedDeviceId)
    {
        if (string.Equals(connectedDevice.DeviceId, selectedTopology.DeviceId, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(connectedDevice.DeviceId, selectedTopology.LocalDeviceId, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(connectedDevice.DeviceId, requestedDeviceId, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        throw new InvalidOperationException(
            $"Pair-code connection resolved device '{connectedDevice.DeviceId}' instead of requested device '{requestedDeviceId}'.");
    }

    /// <summary>
    /// Matches on device ID or local device ID, ignoring case. The first match in discovery order
    /// wins.
    /// </summary>
    private static EmbeddedDeviceTopology? FindDeviceTopology(
        IReadOnlyList<EmbeddedDeviceTopology> devices,
        string deviceId) =>
        devices.FirstOrDefault(device =>
            string.Equals(device.DeviceId, deviceId, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(device.LocalDeviceId, deviceId, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Publishes under _snapshotPublishGate, then _syncRoot. With an expected generation, a
    /// snapshot from a replaced session is dropped with no version bump. Otherwise it is stamped
    /// with the current generation, the status version is bumped, and the lease is set or cleared.
    /// </summary>
    private void PublishSnapshot(EmbeddedConnectionSnapshot snapshot, long? expectedSessionGeneration = null)
    {
        lock (_snapshotPublishGate)
        {
            EmbeddedConnectionSnapshot snapshotToPublish;
            lock (_syncRoot)
            {
                if (expectedSessionGeneration.HasValue && expectedSessionGeneration.Value != _currentSessionGeneration)
                {
                    return;
                }

                snapshotToPublish = snapshot with { SessionGeneration = _currentSessionGeneration };
                _sessionStatusVersion++;
                if (!_disposed &&
                    _lifecycleState == EmbeddedConnectionLifecycleState.Connected &&
                    _currentSession is not null &&
                    snapshotToPublish.IsConnected &&
                    !string.IsNullOrWhiteSpace(snapshotToPublish.DeviceId))
                {
                    _connectedLeaseSession = _currentSession;
                    _connectedLeaseSnapshot = snapshotToPublish;
                }
                else
                {
                    _connectedLeaseSession = null;
                    _connectedLeaseSnapshot = null;
                }
            }

            try
            {
                // OnNext runs outside _syncRoot but inside the publish gate. An observer exception
                // is logged and does not undo the version or lease update.
                _connectionStates.OnNext(snapshotToPublish);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(
                    exception,
                    "Embedded SDK connection state observer failed. Connected={Connected} SessionState={SessionState} ActiveLink={ActiveLink}",
                    snapshotToPublish.IsConnected,
                    snapshotToPublish.SessionState,
                    snapshotToPublish.ActiveLink);
            }
        }
    }

    /// <summary>
    /// Asks each registered subscription coordinator to drop subscriptions on the session being
    /// torn down. A disposed service provider ends the step quietly. A failing coordinator is
    /// logged and does not stop the others.
    /// </summary>
    private void DetachSessionSubscriptions(IDorronoSdkSession session, string reason)
    {
        IEnumerable<IEmbeddedSessionSubscriptionCoordinator> coordinators;
        try
        {
            coordinators = _serviceProvider?.GetServices<IEmbeddedSessionSubscriptionCoordinator>()
                ?? Array.Empty<IEmbeddedSessionSubscriptionCoordinator>();
        }
        catch (ObjectDisposedException)
        {
            return;
        }

        foreach (var coordinator in coordinators)
        {
            try
            {
                coordinator.DetachSubscriptions(session, reason);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(
                    exception,
                    "Embedded SDK subscription coordinator detach failed. Reason={Reason}",
                    reason);
            }
        }
    }

    /// <summary>
    /// Claims Connecting under the lock and starts the timeout clock. After leaving the lock it
    /// publishes a Connecting snapshot with name, address and error cleared.
    /// </summary>
    private void BeginConnectLifecycle()
    {
        EmbeddedConnectionSnapshot snapshotToPublish;
        lock (_syncRoot)
        {
            ThrowIfDisposedCore();
            ThrowIfLifecycleBusyForConnect();
            _lifecycleState = EmbeddedConnectionLifecycleState.Connecting;
            _connectStartedAtUtc = DateTimeOffset.UtcNow;
            snapshotToPublish = CurrentSnapshot with
            {
                LifecycleState = EmbeddedConnectionLifecycleState.Connecting,
                DeviceName = null,
                DeviceIpv4Addr = null,
                LastError = null
            };
        }

        PublishSnapshot(snapshotToPublish);
    }

    /// <summary>
    /// Idle with no session returns null without publishing. Otherwise it takes the session out,
    /// bumps the generation so its callbacks go stale, and publishes Disconnecting. The caller
    /// disposes the returned session.
    /// </summary>
    private IDorronoSdkSession? BeginDisconnectLifecycle()
    {
        IDorronoSdkSession? session;
        EmbeddedConnectionSnapshot snapshotToPublish;
        lock (_syncRoot)
        {
            ThrowIfDisposedCore();
            ThrowIfLifecycleBusyForDisconnect();
            if (_lifecycleState == EmbeddedConnectionLifecycleState.Idle && _currentSession is null)
            {
                return null;
            }

            _lifecycleState = EmbeddedConnectionLifecycleState.Disconnecting;
            session = _currentSession;
            _currentSession = null;
            _currentSessionGeneration++;
            snapshotToPublish = CurrentSnapshot with
            {
                IsConnected = false,
                LifecycleState = EmbeddedConnectionLifecycleState.Disconnecting,
                DeviceName = null,
                DeviceIpv4Addr = null,
                ActiveLink = default,
                SessionState = default,
                RequiresNativeWarmup = false,
                LastDisconnectedAtUtc = DateTimeOffset.UtcNow
            };
        }

        PublishSnapshot(snapshotToPublish);
        return session;
    }

    /// <summary>
    /// Sets the lifecycle field and stops the connect clock unless still Connecting. It then
    /// publishes the snapshot with LifecycleState forced to match.
    /// </summary>
    private void CompleteLifecycle(
        EmbeddedConnectionLifecycleState lifecycleState,
        EmbeddedConnectionSnapshot snapshot)
    {
        lock (_syncRoot)
        {
            _lifecycleState = lifecycleState;
            if (lifecycleState != EmbeddedConnectionLifecycleState.Connecting)
            {
                _connectStartedAtUtc = null;
            }
        }

        PublishSnapshot(snapshot with { LifecycleState = lifecycleState });
    }

    /// <summary>
    /// Throws if the session changed since install. Otherwise it returns the current publish count
    /// for later comparison.
    /// </summary>
    private long CaptureSessionStatusVersion(long sessionGeneration)
    {
        lock (_syncRoot)
        {
            if (sessionGeneration != _currentSessionGeneration || _currentSession is null)
            {
                throw new InvalidOperationException("The embedded SDK session changed during connection bootstrap.");
            }

            return _sessionStatusVersion;
        }
    }

    /// <summary>
    /// Holds the publish gate from the check to the publish. If anything was published since
    /// capture (captured 7, now 8), state and link come from that snapshot instead of the earlier
    /// SDK reads. The final state decides Connected or Lost. Name, address and warm-up are kept
    /// only when connected.
    /// </summary>
    private EmbeddedConnectionSnapshot CompleteConnectionBootstrap(
        long sessionGeneration,
        long observedStatusVersion,
        Dorrono.dorrono_session_state_t sessionState,
        Dorrono.dorrono_link_type_t activeLink,
        string? deviceId,
        string? deviceName,
        string? deviceIpv4Addr,
        bool requiresNativeWarmup)
    {
        lock (_snapshotPublishGate)
        {
            lock (_syncRoot)
            {
                if (sessionGeneration != _currentSessionGeneration || _currentSession is null)
                {
                    throw new InvalidOperationException("The embedded SDK session changed during connection bootstrap.");
                }

                if (_sessionStatusVersion != observedStatusVersion)
                {
                    sessionState = CurrentSnapshot.SessionState;
                    activeLink = CurrentSnapshot.ActiveLink;
                }
            }

            var currentSnapshot = CurrentSnapshot;
            var isConnected = sessionState == Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED;
            var lifecycleState = isConnected
                ? EmbeddedConnectionLifecycleState.Connected
                : EmbeddedConnectionLifecycleState.Lost;
            var snapshot = currentSnapshot with
            {
                IsConnected = isConnected,
                DeviceId = deviceId,
                DeviceName = isConnected ? NormalizeOptionValue(deviceName) : null,
                DeviceIpv4Addr = isConnected ? NormalizeOptionValue(deviceIpv4Addr) : null,
                SessionState = sessionState,
                ActiveLink = activeLink,
                RequiresNativeWarmup = isConnected && requiresNativeWarmup,
                LastConnectedAtUtc = isConnected && !currentSnapshot.IsConnected ? DateTimeOffset.UtcNow : currentSnapshot.LastConnectedAtUtc,
                LastError = null
            };

            CompleteLifecycle(lifecycleState, snapshot);
            return snapshot with { LifecycleState = lifecycleState };
        }
    }

    /// <summary>
    /// Does nothing after dispose. Leaving Connecting clears the connect clock.
    /// </summary>
    private void SetLifecycleState(EmbeddedConnectionLifecycleState lifecycleState)
    {
        lock (_syncRoot)
        {
            if (_disposed)
            {
                return;
            }

            _lifecycleState = lifecycleState;
            if (lifecycleState != EmbeddedConnectionLifecycleState.Connecting)
            {
                _connectStartedAtUtc = null;
            }
        }
    }

    /// <summary>
    /// Reads identity only while the generation is still current, calling the SDK outside the lock.
    /// An empty device ID or any error yields null, so the snapshot keeps its values.
    /// </summary>
    private EmbeddedDeviceInfo? TryGetConnectedDeviceInfoForStatusCallback(long sessionGeneration)
    {
        IDorronoSdkSession? session;
        lock (_syncRoot)
        {
            if (_disposed || sessionGeneration != _currentSessionGeneration || _currentSession is null)
            {
                return null;
            }

            session = _currentSession;
        }

        try
        {
            var device = session.GetConnectedDeviceInfoV2();
            return string.IsNullOrWhiteSpace(device.DeviceId) ? null : device;
        }
        catch (Exception exception)
        {
            _logger.LogDebug(exception, "Embedded SDK connected device lookup failed while restoring session status.");
            return null;
        }
    }

    /// <summary>
    /// Sets Lost and publishes a disconnected snapshot. A blank error message is stored as null.
    /// </summary>
    private void MarkConnectionLost(string? lastError)
    {
        SetLifecycleState(EmbeddedConnectionLifecycleState.Lost);
        PublishSnapshot(CurrentSnapshot with
        {
            IsConnected = false,
            LifecycleState = EmbeddedConnectionLifecycleState.Lost,
            DeviceName = null,
            DeviceIpv4Addr = null,
            ActiveLink = default,
            RequiresNativeWarmup = false,
            LastDisconnectedAtUtc = DateTimeOffset.UtcNow,
            LastError = NormalizeOptionValue(lastError)
        });
    }

    /// <summary>
    /// A timeout of 0 or less never expires, and without a recorded start time nothing times out.
    /// </summary>
    private bool HasConnectAttemptTimedOut(DateTimeOffset now)
    {
        var timeoutMs = _embeddedOptions.Value.ConnectTimeoutMs;
        return timeoutMs > 0 &&
               _connectStartedAtUtc.HasValue &&
               now - _connectStartedAtUtc.Value >= TimeSpan.FromMilliseconds(timeoutMs);
    }

    /// <summary>
    /// The thrown exception carries the state that blocked the connect.
    /// </summary>
    private void ThrowIfLifecycleBusyForConnect()
    {
        switch (_lifecycleState)
        {
            case EmbeddedConnectionLifecycleState.Connecting:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is already connecting. Wait for the current connection attempt to complete.",
                    _lifecycleState);

            case EmbeddedConnectionLifecycleState.Connected:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is already connected. Disconnect before starting another connection.",
                    _lifecycleState);

            case EmbeddedConnectionLifecycleState.Disconnecting:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is disconnecting. Wait for disconnect to complete before connecting again.",
                    _lifecycleState);
        }
    }

    /// <summary>
    /// Disconnect is refused only while connecting or already disconnecting.
    /// </summary>
    private void ThrowIfLifecycleBusyForDisconnect()
    {
        switch (_lifecycleState)
        {
            case EmbeddedConnectionLifecycleState.Connecting:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is connecting. Wait for the connection attempt to complete before disconnecting.",
                    _lifecycleState);

            case EmbeddedConnectionLifecycleState.Disconnecting:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is already disconnecting.",
                    _lifecycleState);
        }
    }

    private void ThrowIfLifecycleBusyForReconnect()
    {
        switch (_lifecycleState)
        {
            case EmbeddedConnectionLifecycleState.Connecting:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is connecting. Wait for the connection attempt to complete before reconnecting.",
                    _lifecycleState);

            case EmbeddedConnectionLifecycleState.Disconnecting:
                throw new EmbeddedSessionLifecycleException(
                    "Machine is disconnecting. Wait for disconnect to complete before reconnecting.",
                    _lifecycleState);
        }
    }

    /// <summary>
    /// Called with _syncRoot held, from the status callback. With no session, metrics reset to just
    /// the reconnect count. A stats failure keeps the previous metrics with the count updated.
    /// </summary>
    private void RefreshMetricsCore()
    {
        if (_currentSession is null)
        {
            _currentMetrics = new EmbeddedCommunicationMetrics
            {
                ReconnectCount = CurrentSnapshot.ReconnectCount
            };
            return;
        }

        try
        {
            _currentMetrics = _currentSession.GetReliabilityStats() with
            {
                ReconnectCount = CurrentSnapshot.ReconnectCount
            };
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Failed to refresh embedded SDK reliability metrics from session status callback.");
            _currentMetrics = _currentMetrics with
            {
                ReconnectCount = CurrentSnapshot.ReconnectCount
            };
        }
    }

    /// <summary>
    /// Reads stats from the given session outside the lock and stores them under it. On failure the
    /// previous metrics are kept with the current reconnect count.
    /// </summary>
    private void RefreshMetrics(IDorronoSdkSession session)
    {
        var reconnectCount = CurrentSnapshot.ReconnectCount;
        EmbeddedCommunicationMetrics metrics;
        try
        {
            metrics = session.GetReliabilityStats() with
            {
                ReconnectCount = reconnectCount
            };
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Failed to refresh embedded SDK reliability metrics after connection.");
            metrics = _currentMetrics with
            {
                ReconnectCount = reconnectCount
            };
        }

        lock (_syncRoot)
        {
            _currentMetrics = metrics;
        }
    }

    /// <summary>
    /// SDK read errors are logged and the caller's fallback is returned.
    /// </summary>
    private Dorrono.dorrono_session_state_t GetSessionStateOrDefault(IDorronoSdkSession session, Dorrono.dorrono_session_state_t fallback)
    {
        try
        {
            return session.GetSessionState();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Failed to read embedded SDK session state.");
            return fallback;
        }
    }

    /// <summary>
    /// Waits only when the state read does not already show connected, with a negative timeout
    /// clamped to 0.
    /// </summary>
    private void WaitForConnectedUnlessAlreadyConnected(IDorronoSdkSession session, int connectTimeoutMs)
    {
        if (GetSessionStateOrDefault(session, default) == Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED)
        {
            _logger.LogDebug("Embedded SDK session is already connected; skipping WaitForConnected.");
            return;
        }

        session.WaitForConnected((uint)Math.Max(0, connectTimeoutMs));
    }

    private Dorrono.dorrono_link_type_t GetActiveLinkOrDefault(IDorronoSdkSession session, Dorrono.dorrono_link_type_t fallback)
    {
        try
        {
            return session.GetActiveLink();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Failed to read embedded SDK active link.");
            return fallback;
        }
    }

    /// <summary>
    /// Requires a pair-code address, then keeps discovered LAN devices with a non-blank ID whose
    /// LAN or general address equals it. Entries sharing an ID, trimmed and compared ignoring case,
    /// collapse to the first, and any count but one throws. Example: "A " and "a" at that address
    /// collapse to one result with ID "A".
    /// </summary>
    private EmbeddedDeviceTopology ResolveAddedLanDeviceTopology(
        IDorronoSdkSession session,
        EmbeddedPairCodeInfo pairCodeInfo)
    {
        var pairCodeIpv4Addr = NormalizeOptionValue(pairCodeInfo.Ipv4Addr);
        if (pairCodeIpv4Addr is null)
        {
            throw new EmbeddedDeviceIdentityResolutionException(
                "Cannot add the paired device because the pair-code target address is unavailable.");
        }

        var matches = DiscoverDeviceTopologies(session)
            .Where(device =>
                device.HasLan &&
                NormalizeOptionValue(device.DeviceId) is not null &&
                (string.Equals(device.LanIpv4Addr, pairCodeIpv4Addr, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(device.Ipv4Addr, pairCodeIpv4Addr, StringComparison.OrdinalIgnoreCase)))
            .GroupBy(device => device.DeviceId.Trim(), StringComparer.OrdinalIgnoreCase)
            .Select(group => group.First())
            .ToArray();

        if (matches.Length != 1)
        {
            throw new EmbeddedDeviceIdentityResolutionException(
                "Cannot add the paired device because SDK discovery did not return exactly one LAN device with a stable deviceId for the pair-code target.");
        }

        return matches[0] with { DeviceId = matches[0].DeviceId.Trim() };
    }

    /// <summary>
    /// Falls back to a placeholder with empty ID, name and model, the pair-code address and online
    /// set, so a connect without a target survives a failed identity read.
    /// </summary>
    private EmbeddedDeviceInfo GetConnectedDeviceInfoOrFallback(
        IDorronoSdkSession session,
        EmbeddedPairCodeInfo pairCodeInfo)
    {
        try
        {
            return session.GetConnectedDeviceInfoV2();
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Failed to read embedded SDK connected device info after pair-code connection.");
            return new EmbeddedDeviceInfo(
                DeviceId: string.Empty,
                DeviceName: string.Empty,
                Model: string.Empty,
                SerialNumber: "pairing-code",
                SourceLink: Dorrono.dorrono_link_type_t.DORRONO_LINK_LAN.ToString(),
                Ipv4Addr: pairCodeInfo.Ipv4Addr ?? string.Empty,
                BootstrapPort: 0,
                MqttPort: 0,
                Online: true);
        }
    }

    /// <summary>
    /// When it reaches the SDK and the connected device has an ID, it also caches that device,
    /// marked online, as the entire flat discovery list.
    /// </summary>
    private string? ResolveConnectedDeviceIpv4Addr(IDorronoSdkSession session, string? deviceId, string? preferredIpv4Addr)
    {
        var preferred = NormalizeOptionValue(preferredIpv4Addr);
        if (preferred is not null)
        {
            return preferred;
        }

        var normalizedDeviceId = NormalizeOptionValue(deviceId);
        if (normalizedDeviceId is not null)
        {
            EmbeddedDeviceInfo? knownDevice;
            lock (_syncRoot)
            {
                knownDevice = _lastDiscoveredDevices.FirstOrDefault(device =>
                    string.Equals(device.DeviceId, normalizedDeviceId, StringComparison.OrdinalIgnoreCase));
            }

            var knownIpv4Addr = NormalizeOptionValue(knownDevice?.Ipv4Addr);
            if (knownIpv4Addr is not null)
            {
                return knownIpv4Addr;
            }
        }

        try
        {
            var connectedDevice = session.GetConnectedDeviceInfoV2();
            if (!string.IsNullOrWhiteSpace(connectedDevice.DeviceId))
            {
                StoreDiscoveredDevices(new[] { connectedDevice with { Online = true } });
            }

            var sdkIpv4Addr = NormalizeOptionValue(connectedDevice.Ipv4Addr);
            if (sdkIpv4Addr is not null)
            {
                return sdkIpv4Addr;
            }
        }
        catch (Exception exception)
        {
            _logger.LogDebug(exception, "Embedded SDK connected device IPv4 lookup failed after connection.");
        }

        return null;
    }

    private static IReadOnlyList<EmbeddedDeviceInfo> ParseDeviceList(string? devicesJson)
    {
        return ParseDeviceTopologies(devicesJson)
            .Select(device => device.ToDeviceInfo())
            .ToArray();
    }

    /// <summary>
    /// Accepts an object with a devices array, a single device object, or a bare array, and skips
    /// non-object array items. For an object whose devices value is not an array, the whole root is
    /// parsed as one device. Blank input or a scalar root gives an empty list, and invalid JSON
    /// throws from JsonDocument.Parse.
    /// </summary>
    private static IReadOnlyList<EmbeddedDeviceTopology> ParseDeviceTopologies(string? devicesJson)
    {
        if (string.IsNullOrWhiteSpace(devicesJson))
        {
            return Array.Empty<EmbeddedDeviceTopology>();
        }

        using var document = JsonDocument.Parse(devicesJson);
        var root = document.RootElement;
        if (root.ValueKind == JsonValueKind.Object &&
            TryGetProperty(root, "devices", out var nestedDevices) &&
            nestedDevices.ValueKind == JsonValueKind.Array)
        {
            root = nestedDevices;
        }
        else if (root.ValueKind == JsonValueKind.Object)
        {
            return new[] { ParseDeviceTopology(root) };
        }

        if (root.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<EmbeddedDeviceTopology>();
        }

        var devices = new List<EmbeddedDeviceTopology>();
        foreach (var item in root.EnumerateArray())
        {
            if (item.ValueKind != JsonValueKind.Object)
            {
                continue;
            }

            devices.Add(ParseDeviceTopology(item));
        }

        return devices;
    }

    private static EmbeddedDeviceInfo ParseDeviceInfo(JsonElement item)
    {
        return ParseDeviceTopology(item).ToDeviceInfo();
    }

    /// <summary>
    /// The source link is resolved first so the generic address and port can fall back to the USB
    /// or LAN values. Model falls back to the device-name keys, and a missing link mask reads as 0.
    /// </summary>
    private static EmbeddedDeviceTopology ParseDeviceTopology(JsonElement item)
    {
        var sourceLink = ReadSourceLink(item);
        var ipv4Addr = ReadIpv4Addr(item, sourceLink);
        var mqttPort = ReadMqttPort(item, sourceLink);
        var usbIpv4Addr = ReadString(item, "usb_ipv4_addr", "usbIpv4Addr", "UsbIpv4Addr");
        var lanIpv4Addr = ReadString(item, "lan_ipv4_addr", "lanIpv4Addr", "LanIpv4Addr");
        var usbMqttPort = ReadUInt16(item, "usb_mqtt_port", "usbMqttPort", "UsbMqttPort");
        var lanMqttPort = ReadUInt16(item, "lan_mqtt_port", "lanMqttPort", "LanMqttPort");
        _ = TryReadUInt32(item, out var onlineLinksMask, "online_links_mask", "onlineLinksMask", "OnlineLinksMask");

        return new EmbeddedDeviceTopology(
            DeviceId: ReadString(item, "device_id", "deviceId", "DeviceId"),
            LocalDeviceId: ReadString(item, "local_device_id", "localDeviceId", "LocalDeviceId"),
            DeviceName: ReadString(item, "device_name", "deviceName", "DeviceName"),
            Model: ReadString(item, "model", "Model", "device_name", "deviceName", "DeviceName"),
            SerialNumber: ReadString(item, "serial_number", "serialNumber", "SerialNumber"),
            SourceLink: sourceLink,
            Ipv4Addr: ipv4Addr,
            MqttPort: mqttPort,
            BootstrapPort: ReadUInt16(item, "bootstrap_port", "bootstrapPort", "BootstrapPort"),
            Online: ReadOnline(item),
            UsbIpv4Addr: usbIpv4Addr,
            UsbMqttPort: usbMqttPort,
            LanIpv4Addr: lanIpv4Addr,
            LanMqttPort: lanMqttPort,
            OnlineLinksMask: onlineLinksMask);
    }

    /// <summary>
    /// Returns null when mock devices are disabled. With a registered runtime factory the device
    /// comes from the shared runtime's snapshot; otherwise it comes from the accessor's configured
    /// device.
    /// </summary>
    private EmbeddedDeviceInfo? GetEnabledMockDevice()
    {
        var mockOptions = _mockOptions.Current;
        if (!mockOptions.IsDeviceEnabled)
        {
            return null;
        }

        var runtimeFactory = _serviceProvider?.GetService<MockMachineRuntimeFactory>();
        if (runtimeFactory is not null)
        {
            return runtimeFactory.GetOrCreate(mockOptions).CreateEmbeddedDeviceInfoSnapshot(includeEnabledState: true);
        }

        return _mockOptions.Device;
    }

    private bool TryGetEnabledMockDevice(string deviceId, out EmbeddedDeviceInfo? mockDevice)
    {
        var candidate = GetEnabledMockDevice();
        if (candidate is not null &&
            string.Equals(candidate.DeviceId, deviceId, StringComparison.OrdinalIgnoreCase))
        {
            mockDevice = candidate;
            return true;
        }

        mockDevice = null;
        return false;
    }

    /// <summary>
    /// Returns the input unchanged when the mock is null or an entry already has its ID, ignoring
    /// case.
    /// </summary>
    private static IReadOnlyList<EmbeddedDeviceInfo> AppendMockDevice(
        IReadOnlyList<EmbeddedDeviceInfo> devices,
        EmbeddedDeviceInfo? mockDevice)
    {
        if (mockDevice is null || devices.Any(device =>
                string.Equals(device.DeviceId, mockDevice.DeviceId, StringComparison.OrdinalIgnoreCase)))
        {
            return devices;
        }

        return devices.Concat(new[] { mockDevice }).ToArray();
    }

    /// <summary>
    /// Same rule as AppendMockDevice, comparing the ID read from each raw V2 element.
    /// </summary>
    private static EmbeddedDeviceListV2 AppendMockDeviceV2(
        EmbeddedDeviceListV2 devices,
        EmbeddedDeviceInfo? mockDevice)
    {
        if (mockDevice is null || devices.Devices.Any(device =>
                string.Equals(EmbeddedDeviceListV2.GetDeviceId(device), mockDevice.DeviceId, StringComparison.OrdinalIgnoreCase)))
        {
            return devices;
        }

        return new EmbeddedDeviceListV2(devices.Devices.Concat(new[]
        {
            EmbeddedDeviceListV2.ToJsonElement(mockDevice)
        }).ToArray());
    }

    /// <summary>
    /// A string value is used as given, unless it parses as an integer, in which case it is cast to
    /// the link enum and named. A JSON number is cast the same way. Otherwise the link is inferred
    /// from which address is present, USB before LAN, and is empty when neither is.
    /// </summary>
    private static string ReadSourceLink(JsonElement item)
    {
        var sourceLink = ReadString(item, "source_link", "sourceLink", "SourceLink");
        if (!string.IsNullOrWhiteSpace(sourceLink))
        {
            return int.TryParse(sourceLink, out var numericSourceLink)
                ? ((Dorrono.dorrono_link_type_t)numericSourceLink).ToString()
                : sourceLink;
        }

        if (TryReadInt32(item, out var value, "source_link", "sourceLink", "SourceLink"))
        {
            return ((Dorrono.dorrono_link_type_t)value).ToString();
        }

        var usbIpv4Addr = ReadString(item, "usb_ipv4_addr", "usbIpv4Addr", "UsbIpv4Addr");
        var lanIpv4Addr = ReadString(item, "lan_ipv4_addr", "lanIpv4Addr", "LanIpv4Addr");
        if (!string.IsNullOrWhiteSpace(usbIpv4Addr))
        {
            return Dorrono.dorrono_link_type_t.DORRONO_LINK_USB.ToString();
        }

        if (!string.IsNullOrWhiteSpace(lanIpv4Addr))
        {
            return Dorrono.dorrono_link_type_t.DORRONO_LINK_LAN.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// An explicit address wins. Otherwise the source link picks USB or LAN by substring, so a link
    /// containing LAN with only a USB address set yields an empty string. With no recognisable
    /// link, the USB address is preferred, then LAN.
    /// </summary>
    private static string ReadIpv4Addr(JsonElement item, string sourceLink)
    {
        var ipv4Addr = ReadString(item, "ipv4_addr", "ipv4Addr", "Ipv4Addr");
        if (!string.IsNullOrWhiteSpace(ipv4Addr))
        {
            return ipv4Addr;
        }

        var usbIpv4Addr = ReadString(item, "usb_ipv4_addr", "usbIpv4Addr", "UsbIpv4Addr");
        var lanIpv4Addr = ReadString(item, "lan_ipv4_addr", "lanIpv4Addr", "LanIpv4Addr");
        if (sourceLink.Contains("USB", StringComparison.OrdinalIgnoreCase))
        {
            return usbIpv4Addr;
        }

        if (sourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase))
        {
            return lanIpv4Addr;
        }

        return !string.IsNullOrWhiteSpace(usbIpv4Addr) ? usbIpv4Addr : lanIpv4Addr;
    }

    /// <summary>
    /// Same precedence as ReadIpv4Addr, with 0 meaning absent. A link naming USB returns the USB
    /// port even when that port is 0.
    /// </summary>
    private static ushort ReadMqttPort(JsonElement item, string sourceLink)
    {
        var mqttPort = ReadUInt16(item, "mqtt_port", "mqttPort", "MqttPort");
        if (mqttPort != 0)
        {
            return mqttPort;
        }

        var usbMqttPort = ReadUInt16(item, "usb_mqtt_port", "usbMqttPort", "UsbMqttPort");
        var lanMqttPort = ReadUInt16(item, "lan_mqtt_port", "lanMqttPort", "LanMqttPort");
        if (sourceLink.Contains("USB", StringComparison.OrdinalIgnoreCase))
        {
            return usbMqttPort;
        }

        if (sourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase))
        {
            return lanMqttPort;
        }

        return usbMqttPort != 0 ? usbMqttPort : lanMqttPort;
    }

    /// <summary>
    /// A present online property decides, even if its value is unusable, which reads as false.
    /// Otherwise any non-zero link mask means online.
    /// </summary>
    private static bool ReadOnline(JsonElement item)
    {
        if (TryReadBool(item, out var value, "online", "Online"))
        {
            return value;
        }

        return TryReadUInt32(item, out var mask, "online_links_mask", "onlineLinksMask", "OnlineLinksMask") && mask != 0;
    }

    /// <summary>
    /// Checks the spellings in order and returns the first string-valued one. Present but
    /// non-string values are skipped, and if nothing is found the result is an empty string, not
    /// null.
    /// </summary>
    private static string ReadString(JsonElement item, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (TryGetProperty(item, propertyName, out var value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString() ?? string.Empty;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Takes the first numeric value that fits 0 to 65535. A value such as 70000 or -1 fails, the
    /// next spelling is tried, and the result ends as 0.
    /// </summary>
    private static ushort ReadUInt16(JsonElement item, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (TryGetProperty(item, propertyName, out var value) &&
                value.ValueKind == JsonValueKind.Number &&
                value.TryGetUInt16(out var number))
            {
                return number;
            }
        }

        return 0;
    }

    /// <summary>
    /// The first present spelling decides: true and false literals, non-zero integers, or strings
    /// that bool.TryParse reads as true. Any other kind reads false. The method returns false only
    /// when no spelling is present.
    /// </summary>
    private static bool TryReadBool(JsonElement item, out bool result, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (!TryGetProperty(item, propertyName, out var value))
            {
                continue;
            }

            result = value.ValueKind switch
            {
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Number => value.TryGetInt32(out var number) && number != 0,
                JsonValueKind.String => bool.TryParse(value.GetString(), out var boolValue) && boolValue,
                _ => false
            };
            return true;
        }

        result = false;
        return false;
    }

    private static bool TryReadInt32(JsonElement item, out int result, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (TryGetProperty(item, propertyName, out var value) &&
                value.ValueKind == JsonValueKind.Number &&
                value.TryGetInt32(out result))
            {
                return true;
            }
        }

        result = 0;
        return false;
    }

    private static bool TryReadUInt32(JsonElement item, out uint result, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (TryGetProperty(item, propertyName, out var value) &&
                value.ValueKind == JsonValueKind.Number &&
                value.TryGetUInt32(out result))
            {
                return true;
            }
        }

        result = 0;
        return false;
    }

    /// <summary>
    /// Guards against non-object elements, on which JsonElement.TryGetProperty throws. The lookup
    /// is case-sensitive, which is why callers pass several spellings.
    /// </summary>
    private static bool TryGetProperty(JsonElement item, string propertyName, out JsonElement value)
    {
        if (item.ValueKind == JsonValueKind.Object &&
            item.TryGetProperty(propertyName, out value))
        {
            return true;
        }

        value = default;
        return false;
    }

    /// <summary>
    /// Blank becomes null and anything else is trimmed, so ?? chains treat whitespace as missing.
    /// </summary>
    private static string? NormalizeOptionValue(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        return value.Trim();
    }

    private void ThrowIfDisposed()
    {
        lock (_syncRoot)
        {
            ThrowIfDisposedCore();
        }
    }

    /// <summary>
    /// Connect, discovery, saved-device and reconnect entry points check this first. The provider
    /// name is compared ignoring case.
    /// </summary>
    private void ThrowIfUnsupportedProvider()
    {
        if (!string.Equals(_deviceCommunicationOptions.Value.Provider, "EmbeddedSdk", StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidOperationException(
                $"EmbeddedSessionManager only supports Provider='EmbeddedSdk'. Current provider is '{_deviceCommunicationOptions.Value.Provider}'.");
        }
    }

    /// <summary>
    /// Swaps in the new session and returns the old one for the caller to dispose. It also returns
    /// the new generation, which the session's status callback must capture.
    /// </summary>
    private (IDorronoSdkSession? PreviousSession, long SessionGeneration) ReplaceCurrentSession(IDorronoSdkSession session)
    {
        lock (_syncRoot)
        {
            ThrowIfDisposedCore();
            var previousSession = _currentSession;
            _currentSession = session;
            _currentSessionGeneration++;
            return (previousSession, _currentSessionGeneration);
        }
    }

    private IDorronoSdkSession? DetachCurrentSession()
    {
        lock (_syncRoot)
        {
            var session = _currentSession;
            _currentSession = null;
            _currentSessionGeneration++;
            return session;
        }
    }

    /// <summary>
    /// Detaches only when the given session is still current. Otherwise it returns null, so the
    /// caller does not dispose a session that another operation installed.
    /// </summary>
    private IDorronoSdkSession? DetachCurrentSessionIfSame(IDorronoSdkSession? session)
    {
        if (session is null)
        {
            return null;
        }

        lock (_syncRoot)
        {
            if (!ReferenceEquals(_currentSession, session))
            {
                return null;
            }

            _currentSession = null;
            _currentSessionGeneration++;
            return session;
        }
    }

    private void ThrowIfDisposedCore()
    {
        ObjectDisposedException.ThrowIf(_disposed, this);
    }

    private sealed record EmbeddedDeviceDiscoveryV2Result(
        EmbeddedDeviceListV2 DeviceList,
        IReadOnlyList<EmbeddedDeviceInfo> Devices);

    /// <summary>
    /// Empty marks a refresh as not attempted and incomplete. ListSavedDevicesAsync uses it when
    /// saved-device discovery throws.
    /// </summary>
    private sealed record SavedDeviceOnlineRefreshSnapshot(
        bool Attempted,
        bool Complete,
        IReadOnlyList<SavedDeviceDiscoveryCandidate> Devices)
    {
        public static SavedDeviceOnlineRefreshSnapshot Empty { get; } = new(
            Attempted: false,
            Complete: false,
            Devices: Array.Empty<SavedDeviceDiscoveryCandidate>());
    }

    private sealed record SavedDeviceDiscoveryCandidate(
        JsonElement Device,
        EmbeddedDeviceTopology Topology);

    /// <summary>
    /// FindSavedDeviceMatch fills in MatchedBy after a rule succeeds; the lookup helpers leave it
    /// empty.
    /// </summary>
    private sealed record SavedDeviceDiscoveryMatch(
        SavedDeviceDiscoveryCandidate Candidate,
        string MatchedBy);
}
