/*
 * Builds DorronoSdkSession wrappers over native SDK Session objects. Create loads the native
 * library once per process and initializes SDK file logging when a log path is configured. It then
 * creates the native session and wraps it. The library path comes from an environment override or
 * from bundled runtime folders, and on Windows that folder is prepended to PATH. The wrapper
 * routes nearly every native call through TraceNative, which logs enter, exit and throw events
 * with redacted detail; each event is tagged with the session's identity hash and an operation ID
 * from a process-wide counter it shares with Create. Subscriptions are returned either as
 * native-destroy handles or as local-only proxies, which the session keeps and releases when it is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Diagnostics;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Creates session wrappers around the DORRONO C#-owned DorronoSdk native session layer.
/// </summary>
public sealed class DorronoSessionFactory : IDorronoSessionFactory
{
    /// <summary>
    /// Loaded on the first Create and shared by every factory instance in the process.
    /// ExecutionAndPublication lets only one thread run LoadSdkLibrary. Lazy caches an exception
    /// thrown by its factory, so a failed load makes every later Create rethrow that same failure.
    /// </summary>
    private static readonly Lazy<DorronoSdkLibrary> SdkLibrary =
        new(LoadSdkLibrary, LazyThreadSafetyMode.ExecutionAndPublication);

    private readonly IDorronoSdkLogService _sdkLogService;
    private readonly IOptions<DorronoSdkLogOptions> _sdkLogOptions;
    private readonly ILogger<DorronoSessionFactory> _logger;

    /// <summary>
    /// Both optional dependencies fall back to defaults, so the factory can be built with only a
    /// logger. The defaults are a log service writing through NullLogger and a fresh
    /// DorronoSdkLogOptions. SDK file logging then happens only if that default carries a non-blank
    /// FilePath.
    /// </summary>
    public DorronoSessionFactory(
        ILogger<DorronoSessionFactory> logger,
        IDorronoSdkLogService? sdkLogService = null,
        IOptions<DorronoSdkLogOptions>? sdkLogOptions = null)
    {
        _logger = logger;
        _sdkLogService = sdkLogService ?? new DorronoSdkLogService(Microsoft.Extensions.Logging.Abstractions.NullLogger<DorronoSdkLogService>.Instance);
        _sdkLogOptions = sdkLogOptions ?? Options.Create(new DorronoSdkLogOptions());
    }

    /// <summary>
    /// Steps run in a fixed order: library load, SDK log setup, then native Session.Create. Any
    /// failure among them is logged with its elapsed time and rethrown, and no wrapper is returned.
    /// A null or whitespace config path creates the session with null options.
    /// </summary>
    public IDorronoSdkSession Create(string? sdkConfigPath)
    {
        var sessionOptions = CreateSessionOptions(sdkConfigPath);

        // The ID comes from the same static counter that TraceNative uses. Create and every call
        // on every session therefore share one increasing sequence, starting at 1 in the process,
        // and Interlocked keeps IDs distinct across threads.
        var operationId = Interlocked.Increment(ref DorronoSdkSession.NativeOperationSequence);
        var stopwatch = Stopwatch.StartNew();
        // SessionHash is logged as 0 because no native session exists yet. Only whether a config
        // path was given is logged, never the path itself.
        _logger.LogDebug(
            "DORRONO_NATIVE_ENTER OperationId={OperationId} Operation=Session.Create SessionHash=0 ThreadId={ThreadId} Detail=HasConfigPath={HasConfigPath}",
            operationId,
            Environment.CurrentManagedThreadId,
            !string.IsNullOrWhiteSpace(sdkConfigPath));
        Session session;
        try
        {
            // Reading Value runs LoadSdkLibrary on the first call. It sits inside the try so that
            // a load failure is logged as a THROW for this operation.
            var sdkLibrary = SdkLibrary.Value;
            EnsureSdkLogInitialized();
            session = Session.Create(sdkLibrary, sessionOptions);
            // This identity hash equals the _sessionHash the wrapper computes from the same
            // object, so this EXIT line links to that session's later log lines.
            _logger.LogDebug(
                "DORRONO_NATIVE_EXIT OperationId={OperationId} Operation=Session.Create SessionHash={SessionHash} DurationMs={DurationMs}",
                operationId,
                RuntimeHelpers.GetHashCode(session),
                stopwatch.ElapsedMilliseconds);
        }
        catch (Exception ex)
        {
            _logger.LogError(
                ex,
                "DORRONO_NATIVE_THROW OperationId={OperationId} Operation=Session.Create SessionHash=0 DurationMs={DurationMs}",
                operationId,
                stopwatch.ElapsedMilliseconds);
            throw;
        }
        finally
        {
            stopwatch.Stop();
        }

        return new DorronoSdkSession(session, _logger);
    }

    /// <summary>
    /// Does nothing when FilePath is null or whitespace. Otherwise it runs on every Create, after
    /// the library load and before the native session is created.
    /// </summary>
    private void EnsureSdkLogInitialized()
    {
        var logPath = _sdkLogOptions.Value.FilePath;
        if (!string.IsNullOrWhiteSpace(logPath))
        {
            _sdkLogService.EnsureInitialized(logPath);
        }
    }

    /// <summary>
    /// Runs at most once, through SdkLibrary. The resolved path is null when no override is set and
    /// no bundled candidate exists, and it is passed to GetDefaultLibrary as is. PATH is updated
    /// before the load because Windows searches PATH folders when it resolves DLLs.
    /// </summary>
    private static DorronoSdkLibrary LoadSdkLibrary()
    {
        var nativeLibraryPath = ResolveNativeLibraryPath(AppContext.BaseDirectory);
        EnsureNativeLibrarySearchPath(nativeLibraryPath);
        return DorronoSdk.GetDefaultLibrary(nativeLibraryPath);
    }

    /// <summary>
    /// Whitespace-only paths count as absent, giving null options rather than an options object
    /// holding a blank path.
    /// </summary>
    private static SessionCreateOptions? CreateSessionOptions(string? sdkConfigPath)
        => string.IsNullOrWhiteSpace(sdkConfigPath)
            ? null
            : new SessionCreateOptions(sdkConfigPath);

    /// <summary>
    /// Wraps the caller's handler so the callback never throws. Any exception is logged and turned
    /// into a response with Ret -1, an empty Results list and a fixed message. The null check runs
    /// when the wrapper is built, not when a request arrives.
    /// </summary>
    private static Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> CreateEnsureSkuAssetsCallback(
        Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler,
        ILogger logger)
    {
        ArgumentNullException.ThrowIfNull(handler);

        return request =>
        {
            try
            {
                return handler(request);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Embedded SDK ensure-SKU-assets callback failed.");
                return new EnsureSkuAssetsResponse
                {
                    Ret = -1,
                    Results = [],
                    Message = "Fixture ensure handler failed."
                };
            }
        };
    }

    /// <summary>
    /// Without an override, returns null when the base directory is blank or when no bundled
    /// candidate exists on disk. Otherwise the first existing candidate, in list order, wins.
    /// </summary>
    private static string? ResolveNativeLibraryPath(string? baseDirectory)
    {
        // The DORRONO_SDK_NATIVE_DLL environment variable takes priority over bundled candidates and
        // is made absolute relative to the current directory, without checking that the file
        // exists.
        var overridePath = Environment.GetEnvironmentVariable("DORRONO_SDK_NATIVE_DLL");
        if (!string.IsNullOrWhiteSpace(overridePath))
        {
            return Path.GetFullPath(overridePath);
        }

        if (string.IsNullOrWhiteSpace(baseDirectory))
        {
            return null;
        }

        return GetBundledNativeLibraryCandidates(baseDirectory)
            .FirstOrDefault(File.Exists);
    }

    /// <summary>
    /// Candidate order sets precedence: the dorrono-sdk-native folder is tried before
    /// runtimes/&lt;rid&gt;/native, and on Windows libimos_sdk.dll comes before dorrono_sdk.dll in
    /// each folder. Only x64 is listed for Windows and Linux. macOS chooses osx-arm64 or osx-x64
    /// from the process architecture. Any platform that is neither Windows nor macOS gets the
    /// linux-x64 list.
    /// </summary>
    private static string[] GetBundledNativeLibraryCandidates(string baseDirectory)
    {
        if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
        {
            return
            [
                Path.Combine(baseDirectory, "dorrono-sdk-native", "win-x64", "libimos_sdk.dll"),
                Path.Combine(baseDirectory, "dorrono-sdk-native", "win-x64", "dorrono_sdk.dll"),
                Path.Combine(baseDirectory, "runtimes", "win-x64", "native", "libimos_sdk.dll"),
                Path.Combine(baseDirectory, "runtimes", "win-x64", "native", "dorrono_sdk.dll")
            ];
        }

        if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
        {
            var runtimeIdentifier = System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture == System.Runtime.InteropServices.Architecture.Arm64
                ? "osx-arm64"
                : "osx-x64";
            return
            [
                Path.Combine(baseDirectory, "dorrono-sdk-native", runtimeIdentifier, "libimos_sdk.dylib"),
                Path.Combine(baseDirectory, "runtimes", runtimeIdentifier, "native", "libimos_sdk.dylib")
            ];
        }

        return
        [
            Path.Combine(baseDirectory, "dorrono-sdk-native", "linux-x64", "libimos_sdk.so"),
            Path.Combine(baseDirectory, "runtimes", "linux-x64", "native", "libimos_sdk.so")
        ];
    }

    /// <summary>
    /// Acts only on Windows. It does nothing when the path is blank or its folder does not exist,
    /// and otherwise prepends the folder to this process's PATH unless it is already present.
    /// Example: PATH "C:\Tools" and library "C:\app\runtimes\win-x64\native\x.dll" give
    /// "C:\app\runtimes\win-x64\native;C:\Tools".
    /// </summary>
    private static void EnsureNativeLibrarySearchPath(string? nativeLibraryPath)
    {
        if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows)
            || string.IsNullOrWhiteSpace(nativeLibraryPath))
        {
            return;
        }

        var nativeDirectory = Path.GetDirectoryName(nativeLibraryPath);
        if (string.IsNullOrWhiteSpace(nativeDirectory) || !Directory.Exists(nativeDirectory))
        {
            return;
        }

        var normalizedNativeDirectory = Path.GetFullPath(nativeDirectory);
        var currentPath = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
        // Entries are trimmed, empty ones are dropped, and each is expanded with GetFullPath
        // before a case-insensitive comparison. A relative or differently cased entry naming the
        // same folder therefore still counts as present.
        var alreadyPresent = currentPath
            .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Any(entry => string.Equals(Path.GetFullPath(entry), normalizedNativeDirectory, StringComparison.OrdinalIgnoreCase));
        if (alreadyPresent)
        {
            return;
        }

        // An empty PATH is replaced by the folder alone, so no stray separator is left after it.
        var updatedPath = string.IsNullOrWhiteSpace(currentPath)
            ? normalizedNativeDirectory
            : string.Join(Path.PathSeparator, normalizedNativeDirectory, currentPath);
        // Only the current process's environment changes. The folder goes first, so it is searched
        // before the existing entries.
        Environment.SetEnvironmentVariable("PATH", updatedPath);
    }

    /// <summary>
    /// Wraps one native Session. Public members validate their arguments, call native through
    /// TraceNative, and convert results to the embedded types. It also owns the local-only
    /// subscription proxies it hands out and disposes them with the session.
    /// </summary>
    private sealed class DorronoSdkSession : IDorronoSdkSession, IDorronoRawServiceSession
    {
        /// <summary>
        /// Process-wide operation counter, also incremented by the factory's Create. It is internal
        /// so the outer class can pass it by ref to Interlocked.
        /// </summary>
        internal static long NativeOperationSequence;

        private readonly Session _session;
        private readonly ILogger _logger;
        /// <summary>
        /// Identity hash of the native session object, computed once and stamped on this wrapper's
        /// log lines. It correlates log lines but is not guaranteed unique across sessions.
        /// </summary>
        private readonly int _sessionHash;
        /// <summary>
        /// Receives the native session and the wrapped callback and returns an IDisposable, which
        /// is handed back to the caller. It defaults to EnsureSkuAssetsRequestService.Register, and
        /// the constructor parameter allows another registrar to be supplied.
        /// </summary>
        private readonly Func<Session, Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse>, IDisposable> _ensureSkuAssetsRegistrar;

        internal DorronoSdkSession(
            Session session,
            ILogger logger,
            Func<Session, Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse>, IDisposable>? ensureSkuAssetsRegistrar = null)
        {
            _session = session;
            _logger = logger;
            _sessionHash = RuntimeHelpers.GetHashCode(session);
            _ensureSkuAssetsRegistrar = ensureSkuAssetsRegistrar
                ?? ((sdkSession, callback) => EnsureSkuAssetsRequestService.Register(sdkSession, callback));
        }

        /// <summary>
        /// Blank codes are rejected before any native call. Native receives the code untrimmed,
        /// while the trace detail records only the trimmed length, never the code.
        /// </summary>
        public EmbeddedPairCodeInfo ApplyPairingCode(string pairingCode)
        {
            if (string.IsNullOrWhiteSpace(pairingCode))
            {
                throw new ArgumentException("Pairing code is required.", nameof(pairingCode));
            }

            var info = TraceNative(
                "ApplyPairingCode",
                () => _session.ApplyPairingCode(pairingCode),
                detail: $"PairCodeLength={pairingCode.Trim().Length}");
            return ToEmbeddedPairCodeInfo(info);
        }

        private static string FormatIpv4Be(uint value)
            => string.Join(".", (value >> 24) & 0xFF, (value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF);

        /// <summary>
        /// The native address string is preferred, and the address is rebuilt from Ipv4AddrBe only
        /// when that string is null or whitespace. The raw big-endian value is passed along as
        /// well, and VerifyCode becomes its string form.
        /// </summary>
        private static EmbeddedPairCodeInfo ToEmbeddedPairCodeInfo(PairingCodeInfo info)
            => new(
                string.IsNullOrWhiteSpace(info.Ipv4Addr) ? FormatIpv4Be(info.Ipv4AddrBe) : info.Ipv4Addr,
                info.Ipv4AddrBe,
                info.VerifyCode.ToString());

        /// <summary>
        /// A native dispose failure is logged as a warning and not rethrown. The finally releases
        /// local-only subscriptions even when native dispose fails, and always after the native
        /// session has been disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                TraceNative("Dispose", _session.Dispose);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Embedded SDK native session dispose failed.");
            }
            finally
            {
                ReleaseLocalOnlySubscriptions();
            }
        }

        public dorrono_link_type_t GetActiveLink()
            => TraceNative("GetActiveLink", _session.GetActiveLink);

        /// <summary>
        /// Counters are copied one to one. The native nonzero flag becomes a bool, and each
        /// Unix-millisecond timestamp goes through ToNullableTimestamp, so 0 reads as null.
        /// </summary>
        public EmbeddedCommunicationMetrics GetReliabilityStats()
        {
            var stats = TraceNative("GetReliabilityStats", _session.GetReliabilityStats);
            return new EmbeddedCommunicationMetrics
            {
                Qos0Published = stats.Qos0Published,
                Qos1Published = stats.Qos1Published,
                Qos1Completed = stats.Qos1Completed,
                Qos1Failed = stats.Qos1Failed,
                Qos1Inflight = stats.Qos1Inflight,
                Qos1RetryAttempts = stats.Qos1RetryAttempts,
                Qos1Expired = stats.Qos1Expired,
                Qos1QueueDepth = stats.Qos1QueueDepth,
                IncomingMessagesReceived = stats.IncomingMessagesReceived,
                IncomingBytesReceived = stats.IncomingBytesReceived,
                IncomingCallbacksDelivered = stats.IncomingCallbacksDelivered,
                MqttConnectedCount = stats.MqttConnectedCount,
                MqttConnectionLostCount = stats.MqttConnectionLostCount,
                WatchdogReconnectCount = stats.WatchdogReconnectCount,
                MqttIsConnected = stats.MqttIsConnected != 0,
                LastConnectedAtUtc = ToNullableTimestamp(stats.LastConnectedUnixMs),
                LastConnectionLostAtUtc = ToNullableTimestamp(stats.LastConnectionLostUnixMs),
                LastIncomingMessageAtUtc = ToNullableTimestamp(stats.LastIncomingMessageUnixMs),
                LastWatchdogTriggerAtUtc = ToNullableTimestamp(stats.LastWatchdogTriggerUnixMs)
            };
        }

        public dorrono_session_state_t GetSessionState()
            => TraceNative("GetSessionState", _session.GetSessionState);

        /// <summary>
        /// Returns exactly what GetConnectedDeviceInfoV2 returns.
        /// </summary>
        public EmbeddedDeviceInfo? GetConnectedDeviceInfo()
        {
            return GetConnectedDeviceInfoV2();
        }

        /// <summary>
        /// The native V2 record is mapped by the DeviceInfoV2 overload of ToEmbeddedDeviceInfo,
        /// which fills the address and port from link-specific fields when the primary ones are
        /// empty.
        /// </summary>
        public EmbeddedDeviceInfo? GetConnectedDeviceInfoV2()
        {
            var device = TraceNative("GetConnectedDeviceInfoV2", _session.GetConnectedDeviceInfoV2);
            return ToEmbeddedDeviceInfo(device);
        }

        /// <summary>
        /// The trace detail holds the request and response type names and the timeout. The
        /// sanitizer redacts the whole detail if a type name contains "Credential".
        /// </summary>
        public TResponse Call<TRequest, TResponse>(TRequest request, uint timeoutMs)
            where TRequest : class, IDorronoServiceRequest<TRequest, TResponse>
            where TResponse : class, IDorronoJsonPayload<TResponse>, IDorronoPayload<TResponse>
            => TraceNative(
                "Call",
                () => _session.Call<TRequest, TResponse>(request, timeoutMs),
                detail: $"RequestType={typeof(TRequest).FullName} ResponseType={typeof(TResponse).FullName} TimeoutMs={timeoutMs}");

        public ServiceResponse CallRawServiceName(
            string serviceName,
            dorrono_topic_route_scope_t routeScope,
            byte[] requestPayload,
            dorrono_encoding_t encoding,
            uint timeoutMs)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(serviceName);
            ArgumentNullException.ThrowIfNull(requestPayload);
            throw new NotSupportedException("The active DORRONO SDK version does not expose raw named-service calls through the C# session API.");
        }

        public void PrepareSession()
            => TraceNative("PrepareSession", _session.PrepareSession);

        /// <summary>
        /// Only the message type name is traced, never the message content.
        /// </summary>
        public void Publish<TMessage>(TMessage message)
            where TMessage : class, IDorronoTopicMessage<TMessage>
            => TraceNative("Publish", () => _session.Publish(message), detail: $"MessageType={typeof(TMessage).FullName}");

        /// <summary>
        /// The registrar receives the wrapped callback, so a throwing handler reaches native code
        /// as a Ret -1 response instead of an exception. Whatever the registrar returns goes to the
        /// caller unchanged.
        /// </summary>
        public IDisposable RegisterEnsureSkuAssets(Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);

            return TraceNative(
                "RegisterEnsureSkuAssets",
                () => _ensureSkuAssetsRegistrar(_session, CreateEnsureSkuAssetsCallback(handler, _logger)));
        }

        /// <summary>
        /// Defaults to NativeDestroy, in which case the caller receives the native Subscription
        /// itself.
        /// </summary>
        public IDisposable Subscribe<TMessage>(Action<TMessage> callback)
            where TMessage : class, IDorronoTopicMessage<TMessage>
            => Subscribe(callback, DorronoSubscriptionDisposeMode.NativeDestroy);

        /// <summary>
        /// The proxy must exist before the native subscribe because the message lambda captures it.
        /// Once a LocalOnly proxy is disposed, later messages are dropped before reaching the
        /// callback. For NativeDestroy the proxy is null and the check never drops anything.
        /// Callback exceptions are logged with the message type and swallowed.
        /// </summary>
        public IDisposable Subscribe<TMessage>(Action<TMessage> callback, DorronoSubscriptionDisposeMode disposeMode)
            where TMessage : class, IDorronoTopicMessage<TMessage>
        {
            ArgumentNullException.ThrowIfNull(callback);
            ValidateSubscriptionDisposeMode(disposeMode);
            var localOnlyProxy = disposeMode == DorronoSubscriptionDisposeMode.LocalOnly
                ? new DorronoLocalOnlySubscriptionProxy()
                : null;

            var subscription = TraceNative(
                "Subscribe",
                () => _session.Subscribe<TMessage>(message =>
                {
                    if (localOnlyProxy?.IsDisposed == true)
                    {
                        return;
                    }

                    try
                    {
                        callback(message);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(
                            ex,
                            "Embedded SDK typed subscription callback failed. MessageType={MessageType}",
                            typeof(TMessage).FullName);
                    }
                }),
                detail: $"MessageType={typeof(TMessage).FullName}");
            // Typed subscriptions pass wrapNativeDestroy false. In NativeDestroy mode the caller's
            // Dispose therefore goes straight to the native Subscription, not through
            // SubscriptionHandle's close-then-dispose sequence.
            return CreateSubscriptionHandle(
                subscription,
                typeof(TMessage).FullName ?? typeof(TMessage).Name,
                disposeMode,
                localOnlyProxy,
                wrapNativeDestroy: false);
        }

        public IDisposable SubscribeRawName(
            string messageName,
            dorrono_topic_route_scope_t routeScope,
            Action<string, byte[]> callback)
            => SubscribeRawName(messageName, routeScope, callback, DorronoSubscriptionDisposeMode.NativeDestroy);

        /// <summary>
        /// Same dispose-mode handling and drop-after-dispose check as the typed Subscribe. In
        /// addition, each raw payload is cut to the size native reports before the callback sees
        /// it.
        /// </summary>
        public IDisposable SubscribeRawName(
            string messageName,
            dorrono_topic_route_scope_t routeScope,
            Action<string, byte[]> callback,
            DorronoSubscriptionDisposeMode disposeMode)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(messageName);
            ArgumentNullException.ThrowIfNull(callback);
            ValidateSubscriptionDisposeMode(disposeMode);
            var localOnlyProxy = disposeMode == DorronoSubscriptionDisposeMode.LocalOnly
                ? new DorronoLocalOnlySubscriptionProxy()
                : null;

            var subscription = TraceNative(
                "SubscribeRawName",
                () => _session.SubscribeRawName(messageName, routeScope, (topicName, payload, payloadSize, _) =>
                {
                    if (localOnlyProxy?.IsDisposed == true)
                    {
                        return;
                    }

                    byte[] normalizedPayload;
                    try
                    {
                        normalizedPayload = payload;
                        // Copies only when the array length and the reported size disagree;
                        // otherwise the native array is passed through. With a 10-byte array, size
                        // 6 copies the first 6 bytes, and size 12 gives min(10, 12) = 10 and
                        // copies all 10 into a new array. A size above int.MaxValue also keeps
                        // every byte, since an int cannot hold it.
                        if ((ulong)payload.LongLength != payloadSize)
                        {
                            var boundedLength = payloadSize > (nuint)int.MaxValue
                                ? payload.Length
                                : Math.Min(payload.Length, unchecked((int)payloadSize));
                            normalizedPayload = payload.Take(boundedLength).ToArray();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A null payload throws on LongLength and lands here. The message is
                        // logged and dropped without calling the callback.
                        _logger.LogWarning(
                            ex,
                            "Embedded SDK raw subscription payload normalization failed. MessageName={MessageName} TopicName={TopicName} PayloadSize={PayloadSize}",
                            messageName,
                            topicName,
                            payloadSize);
                        return;
                    }

                    try
                    {
                        // Callback errors are logged with the message name, topic and reported
                        // size, then swallowed, so the lambda returns normally to native code.
                        callback(topicName, normalizedPayload);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(
                            ex,
                            "Embedded SDK raw subscription callback failed. MessageName={MessageName} TopicName={TopicName} PayloadSize={PayloadSize}",
                            messageName,
                            topicName,
                            payloadSize);
                    }
                }, null),
                detail: $"MessageName={messageName} RouteScope={routeScope}");
            // In NativeDestroy mode, raw-name subscriptions are wrapped in SubscriptionHandle, so
            // the caller's Dispose closes and then disposes the native subscription at most once.
            return CreateSubscriptionHandle(subscription, messageName, disposeMode, localOnlyProxy, wrapNativeDestroy: true);
        }

        /// <summary>
        /// Returns exactly what ListDevicesV2 returns.
        /// </summary>
        public string ListDevices()
            => ListDevicesV2();

        public string ListDevicesV2()
            => TraceNative("ListDevicesV2", _session.ListDevicesV2);

        /// <summary>
        /// Rejects blank paths. The trace records only the path length, never the path.
        /// </summary>
        public void LoadCredentials(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Credentials path is required.", nameof(path));
            }

            TraceNative("LoadCredentials", () => _session.LoadCredentials(path), detail: $"PathLength={path.Length}");
        }

        /// <summary>
        /// Same validation and native call as SetDeviceInfoV2.
        /// </summary>
        public void SetDeviceId(string deviceId)
        {
            SetDeviceInfoV2(deviceId);
        }

        public void SetDeviceInfoV2(string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("Device ID is required.", nameof(deviceId));
            }

            // The detail names the device ID, but SanitizeNativeDetail replaces any detail
            // containing "DeviceId=" with a redaction marker, so the ID is not logged.
            TraceNative("SetDeviceInfoV2", () => _session.SetDeviceInfoV2(deviceId), detail: $"DeviceId={deviceId}");
        }

        public void ConnectDeviceInfoV2(string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("Device ID is required.", nameof(deviceId));
            }

            // Redacted the same way as SetDeviceInfoV2, because the detail contains "DeviceId=".
            TraceNative("ConnectDeviceInfoV2", () => _session.ConnectDeviceInfoV2(deviceId), detail: $"DeviceId={deviceId}");
        }

        /// <summary>
        /// Native takes the flag as an int: 1 for enabled, 0 for disabled.
        /// </summary>
        public void SetLinkEnabled(dorrono_link_type_t linkType, bool enabled)
        {
            TraceNative(
                "SetLinkEnabled",
                () => _session.SetLinkEnabled(linkType, enabled ? 1 : 0),
                detail: $"LinkType={linkType} Enabled={enabled}");
        }

        /// <summary>
        /// Each status change is logged at Information with the session hash, thread and both
        /// values, then forwarded to the callback. An exception from either the log call or the
        /// callback is caught and logged as a warning, so nothing escapes to the native caller.
        /// </summary>
        public void SetSessionStatusCallback(Action<dorrono_session_state_t, dorrono_link_type_t> callback)
        {
            ArgumentNullException.ThrowIfNull(callback);
            TraceNative(
                "SetSessionStatusCallback",
                () => _session.SetSessionStatusCallback((sessionState, activeLink) =>
                {
                    try
                    {
                        _logger.LogInformation(
                            "DORRONO_NATIVE_CALLBACK SessionStatus SessionHash={SessionHash} ThreadId={ThreadId} State={SessionState} ActiveLink={ActiveLink}",
                            _sessionHash,
                            Environment.CurrentManagedThreadId,
                            sessionState,
                            activeLink);
                        callback(sessionState, activeLink);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(
                            ex,
                            "Embedded SDK session status callback failed. State={SessionState} ActiveLink={ActiveLink}",
                            sessionState,
                            activeLink);
                    }
                }));
        }

        public void StartSession()
            => TraceNative("StartSession", _session.StartSession);

        public void StopSession()
            => TraceNative("StopSession", _session.StopSession);

        /// <summary>
        /// The remote path is split into a directory with '/' separators and a file name. On
        /// Windows, GetDirectoryName("/var/log/run.txt") returns "\var\log", which becomes
        /// "/var/log", and a bare "run.txt" gives an empty directory. The file is downloaded into a
        /// temp file and read back whole as text. The temp file is deleted in finally, whether the
        /// download and read succeed or throw.
        /// </summary>
        public string DownloadTextFile(string remotePath)
        {
            if (string.IsNullOrWhiteSpace(remotePath))
            {
                throw new ArgumentException("Remote path is required.", nameof(remotePath));
            }

            // The request is immutable, so the remote path goes in through the constructor as the
            // directory the device reads from and the file name in it.
            var request = new FileDownloadRequest(
                dorrono_file_type_t.DORRONO_FILE_TYPE_FILE,
                dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_NONE,
                Path.GetDirectoryName(remotePath)?.Replace('\\', '/') ?? string.Empty,
                Path.GetFileName(remotePath));

            // GetTempFileName creates an empty file under the temp folder, and its path is handed
            // to native as the download target.
            var tempFilePath = Path.GetTempFileName();
            try
            {
                TraceNative("FileDownload", () => _session.FileDownload(request, tempFilePath), detail: $"RemotePath={remotePath}");
                // ReadAllText detects the encoding from a byte order mark and otherwise reads
                // UTF-8.
                return File.ReadAllText(tempFilePath);
            }
            finally
            {
                try
                {
                    File.Delete(tempFilePath);
                }
                catch
                {
                    // Best-effort temporary file cleanup.
                }
            }
        }

        /// <summary>
        /// Only validates the inputs; the request and local path go to native unchanged. The trace
        /// detail is redacted because it contains "Path=".
        /// </summary>
        public FileTransferResult UploadFile(FileUploadRequest request, string localPath)
        {
            ArgumentNullException.ThrowIfNull(request);
            if (string.IsNullOrWhiteSpace(localPath))
            {
                throw new ArgumentException("Local path is required.", nameof(localPath));
            }

            return TraceNative("FileUpload", () => _session.FileUpload(request, localPath), detail: $"LocalPath={localPath}");
        }

        /// <summary>
        /// Same checks and redaction as UploadFile, but the upload is keyed by a transfer ticket
        /// instead of a request.
        /// </summary>
        public FileTransferResult UploadFileByTicket(FileTransferTicket ticket, string localPath)
        {
            ArgumentNullException.ThrowIfNull(ticket);
            if (string.IsNullOrWhiteSpace(localPath))
            {
                throw new ArgumentException("Local path is required.", nameof(localPath));
            }

            return TraceNative("FileUploadByTicket", () => _session.FileUploadByTicket(ticket, localPath), detail: $"LocalPath={localPath}");
        }

        public void WaitForConnected(uint timeoutMs)
            => TraceNative("WaitForConnected", () => _session.WaitForConnected(timeoutMs), detail: $"TimeoutMs={timeoutMs}");

        /// <summary>
        /// Mirrors LoadCredentials: blank paths are rejected and only the length is traced.
        /// </summary>
        public void SaveCredentials(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Credentials path is required.", nameof(path));
            }

            TraceNative("SaveCredentials", () => _session.SaveCredentials(path), detail: $"PathLength={path.Length}");
        }

        /// <summary>
        /// Lets void operations share the generic tracing path. The lambda returns null, and that
        /// result is discarded.
        /// </summary>
        private void TraceNative(string operation, Action action, string? detail = null)
        {
            TraceNative(
                operation,
                () =>
                {
                    action();
                    return (object?)null;
                },
                detail);
        }

        /// <summary>
        /// Each traced call logs ENTER at Debug with the sanitized detail. It then logs EXIT with
        /// elapsed milliseconds on success, or THROW at Error on failure, and all three lines share
        /// one operation ID. The bare throw rethrows the original exception with its stack trace,
        /// so callers see the native error itself.
        /// </summary>
        private T TraceNative<T>(string operation, Func<T> action, string? detail = null)
        {
            var operationId = Interlocked.Increment(ref NativeOperationSequence);
            var stopwatch = Stopwatch.StartNew();
            _logger.LogDebug(
                "DORRONO_NATIVE_ENTER OperationId={OperationId} Operation={Operation} SessionHash={SessionHash} ThreadId={ThreadId} Detail={Detail}",
                operationId,
                operation,
                _sessionHash,
                Environment.CurrentManagedThreadId,
                SanitizeNativeDetail(detail));
            try
            {
                var result = action();
                _logger.LogDebug(
                    "DORRONO_NATIVE_EXIT OperationId={OperationId} Operation={Operation} SessionHash={SessionHash} DurationMs={DurationMs}",
                    operationId,
                    operation,
                    _sessionHash,
                    stopwatch.ElapsedMilliseconds);
                return result;
            }
            catch (Exception ex)
            {
                _logger.LogError(
                    ex,
                    "DORRONO_NATIVE_THROW OperationId={OperationId} Operation={Operation} SessionHash={SessionHash} DurationMs={DurationMs}",
                    operationId,
                    operation,
                    _sessionHash,
                    stopwatch.ElapsedMilliseconds);
                throw;
            }
            finally
            {
                stopwatch.Stop();
            }
        }

        /// <summary>
        /// Redaction replaces the whole detail on any match. Path checks run first: "Path="
        /// anywhere, a drive-style ":\", or a leading "/". Then come identifier and secret keys,
        /// where "Credential" matches even without "=". Examples: "LocalPath=C:\x" becomes
        /// "&lt;redacted-path-detail&gt;". "PathLength=12" passes unchanged, since "Path" there is
        /// followed by "L". "DeviceId=abc" becomes "&lt;redacted-sensitive-detail&gt;". A null or
        /// blank detail becomes an empty string.
        /// </summary>
        private static string? SanitizeNativeDetail(string? detail)
        {
            if (string.IsNullOrWhiteSpace(detail))
            {
                return string.Empty;
            }

            if (detail.Contains("Path=", StringComparison.OrdinalIgnoreCase)
                || detail.Contains(":\\", StringComparison.Ordinal)
                || detail.StartsWith("/", StringComparison.Ordinal))
            {
                return "<redacted-path-detail>";
            }

            if (detail.Contains("DeviceId=", StringComparison.OrdinalIgnoreCase)
                || detail.Contains("SerialNumber=", StringComparison.OrdinalIgnoreCase)
                || detail.Contains("Token=", StringComparison.OrdinalIgnoreCase)
                || detail.Contains("Secret=", StringComparison.OrdinalIgnoreCase)
                || detail.Contains("Credential", StringComparison.OrdinalIgnoreCase))
            {
                return "<redacted-sensitive-detail>";
            }

            return detail;
        }

        /// <summary>
        /// A native value of 0 means no timestamp and maps to null. Any other value becomes a UTC
        /// DateTimeOffset from Unix milliseconds.
        /// </summary>
        private static DateTimeOffset? ToNullableTimestamp(ulong unixMilliseconds)
            => unixMilliseconds == 0
                ? null
                : DateTimeOffset.FromUnixTimeMilliseconds((long)unixMilliseconds);

        private static EmbeddedDeviceInfo ToEmbeddedDeviceInfo(Dorrono.DeviceInfo device)
        {
            return new EmbeddedDeviceInfo(
                device.DeviceId ?? string.Empty,
                device.Model ?? string.Empty,
                device.SerialNumber ?? string.Empty,
                device.SourceLink.ToString(),
                device.Ipv4Addr ?? string.Empty,
                device.MqttPort,
                device.BootstrapPort,
                device.Online != 0);
        }

        /// <summary>
        /// Model falls back to the device name when blank, then to empty. BootstrapPort is always 0
        /// for V2. The device counts as online if either the Online flag or any bit of
        /// OnlineLinksMask is set.
        /// </summary>
        private static EmbeddedDeviceInfo ToEmbeddedDeviceInfo(Dorrono.DeviceInfoV2 device)
        {
            var deviceName = NormalizeDeviceInfoString(device.DeviceName);
            var model = NormalizeDeviceInfoString(device.Model) ?? deviceName ?? string.Empty;
            return new EmbeddedDeviceInfo(
                device.DeviceId ?? string.Empty,
                model,
                device.SerialNumber ?? string.Empty,
                device.SourceLink.ToString(),
                SelectDeviceInfoV2Ipv4Addr(device),
                SelectDeviceInfoV2MqttPort(device),
                0,
                device.Online != 0 || device.OnlineLinksMask != 0,
                deviceName);
        }

        /// <summary>
        /// Fallback order is the primary address first, then the address of the link named by
        /// SourceLink. For a USB or LAN source there is no fallback to the other link. For any
        /// other link type, USB is tried before LAN. Example: primary blank, SourceLink USB,
        /// UsbIpv4Addr blank and LanIpv4Addr set gives an empty string.
        /// </summary>
        private static string SelectDeviceInfoV2Ipv4Addr(Dorrono.DeviceInfoV2 device)
        {
            var primary = NormalizeDeviceInfoString(device.Ipv4Addr);
            if (primary != null)
            {
                return primary;
            }

            if (device.SourceLink == Dorrono.dorrono_link_type_t.DORRONO_LINK_USB)
            {
                return NormalizeDeviceInfoString(device.UsbIpv4Addr) ?? string.Empty;
            }

            if (device.SourceLink == Dorrono.dorrono_link_type_t.DORRONO_LINK_LAN)
            {
                return NormalizeDeviceInfoString(device.LanIpv4Addr) ?? string.Empty;
            }

            return NormalizeDeviceInfoString(device.UsbIpv4Addr)
                ?? NormalizeDeviceInfoString(device.LanIpv4Addr)
                ?? string.Empty;
        }

        /// <summary>
        /// Follows the same order as the address. A nonzero MqttPort wins. For a USB or LAN source,
        /// that link's own port is returned even if it is 0. Otherwise the USB port is used if
        /// nonzero, else the LAN port.
        /// </summary>
        private static ushort SelectDeviceInfoV2MqttPort(Dorrono.DeviceInfoV2 device)
        {
            if (device.MqttPort != 0)
            {
                return device.MqttPort;
            }

            if (device.SourceLink == Dorrono.dorrono_link_type_t.DORRONO_LINK_USB)
            {
                return device.UsbMqttPort;
            }

            if (device.SourceLink == Dorrono.dorrono_link_type_t.DORRONO_LINK_LAN)
            {
                return device.LanMqttPort;
            }

            return device.UsbMqttPort != 0 ? device.UsbMqttPort : device.LanMqttPort;
        }

        /// <summary>
        /// Whitespace-only strings become null, so the ?? chains above skip them like missing
        /// values.
        /// </summary>
        private static string? NormalizeDeviceInfoString(string? value)
            => string.IsNullOrWhiteSpace(value) ? null : value;

        /// <summary>
        /// Rejects any value outside the two named modes, such as an arbitrary integer cast to the
        /// enum, before a native subscription is made.
        /// </summary>
        private static void ValidateSubscriptionDisposeMode(DorronoSubscriptionDisposeMode disposeMode)
        {
            if (disposeMode is not (DorronoSubscriptionDisposeMode.NativeDestroy or DorronoSubscriptionDisposeMode.LocalOnly))
            {
                throw new ArgumentOutOfRangeException(nameof(disposeMode), disposeMode, null);
            }
        }

        /// <summary>
        /// Chooses what the caller receives. In NativeDestroy mode it is SubscriptionHandle when
        /// wrapNativeDestroy is set, otherwise the Subscription itself. In LocalOnly mode it is the
        /// retained proxy. The null-proxy throw guards the pairing with the subscribe methods,
        /// which create a proxy only for LocalOnly.
        /// </summary>
        private IDisposable CreateSubscriptionHandle(
            Subscription subscription,
            string messageName,
            DorronoSubscriptionDisposeMode disposeMode,
            DorronoLocalOnlySubscriptionProxy? localOnlyProxy,
            bool wrapNativeDestroy)
        {
            return disposeMode switch
            {
                DorronoSubscriptionDisposeMode.NativeDestroy => wrapNativeDestroy
                    ? new SubscriptionHandle(subscription, messageName, _logger)
                    : subscription,
                DorronoSubscriptionDisposeMode.LocalOnly => RetainLocalOnlySubscription(
                    subscription,
                    messageName,
                    localOnlyProxy ?? throw new InvalidOperationException("Local-only subscription proxy was not created.")),
                _ => throw new ArgumentOutOfRangeException(nameof(disposeMode), disposeMode, null)
            };
        }

        /// <summary>
        /// GC.SuppressFinalize keeps any finalizer on the Subscription from running. The proxy is
        /// attached and kept in _localOnlySubscriptions under the gate so the session's Dispose can
        /// reach it. The proxy, not the Subscription, is returned.
        /// </summary>
        private IDisposable RetainLocalOnlySubscription(
            Subscription subscription,
            string messageName,
            DorronoLocalOnlySubscriptionProxy localOnlyProxy)
        {
            GC.SuppressFinalize(subscription);
            localOnlyProxy.Attach(subscription);
            lock (_localOnlySubscriptionGate)
            {
                _localOnlySubscriptions.Add(localOnlyProxy);
            }

            _logger.LogDebug(
                "Embedded SDK subscription retained for local-only disposal. MessageName={MessageName}",
                messageName);
            return localOnlyProxy;
        }

        /// <summary>
        /// Copies and clears the list under the lock, then disposes the proxies outside it, so no
        /// proxy's Dispose runs while the gate is held. A second call finds the list empty.
        /// </summary>
        private void ReleaseLocalOnlySubscriptions()
        {
            List<DorronoLocalOnlySubscriptionProxy> subscriptions;
            lock (_localOnlySubscriptionGate)
            {
                subscriptions = _localOnlySubscriptions.ToList();
                _localOnlySubscriptions.Clear();
            }

            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
        }

        /// <summary>
        /// Returned for raw-name subscriptions in NativeDestroy mode. Its Dispose closes the native
        /// subscription and then disposes it.
        /// </summary>
        private sealed class SubscriptionHandle : IDisposable
        {
            private readonly Subscription _subscription;
            private readonly string _messageName;
            private readonly ILogger _logger;
            /// <summary>
            /// 0 until the first Dispose, then 1.
            /// </summary>
            private int _disposed;

            public SubscriptionHandle(Subscription subscription, string messageName, ILogger logger)
            {
                _subscription = subscription;
                _messageName = messageName;
                _logger = logger;
            }

            public void Dispose()
            {
                // Exchange sets the flag and returns the previous value atomically, so only the
                // first Dispose proceeds, even among concurrent calls.
                if (Interlocked.Exchange(ref _disposed, 1) != 0)
                {
                    return;
                }

                // Close and Dispose sit in separate try blocks, so a failing Close is logged and
                // Dispose is still attempted. Neither failure reaches the caller.
                try
                {
                    _subscription.Close();
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Embedded SDK subscription close failed. MessageName={MessageName}", _messageName);
                }

                try
                {
                    _subscription.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Embedded SDK subscription dispose failed. MessageName={MessageName}", _messageName);
                }
            }
        }

        /// <summary>
        /// Guards _localOnlySubscriptions, which RetainLocalOnlySubscription adds to and
        /// ReleaseLocalOnlySubscriptions drains, possibly from different threads.
        /// </summary>
        private readonly object _localOnlySubscriptionGate = new();
        /// <summary>
        /// Proxies handed out in LocalOnly mode. They are removed only when
        /// ReleaseLocalOnlySubscriptions drains the list during session Dispose.
        /// </summary>
        private readonly List<DorronoLocalOnlySubscriptionProxy> _localOnlySubscriptions = [];
    }
}
