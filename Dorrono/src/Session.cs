/*
 * Exposes one native session to managed callers. Each method marshals its arguments, calls the
 * matching native entry point with the session handle, and turns a non-OK status into an exception
 * through NativeStatus.RequireOk. Results of unknown size come back through a grow-and-retry loop
 * over a pinned byte buffer. Fixed-shape results are filled into native structs prepared by
 * CreateNative and converted by FromNative. Managed callbacks are wrapped in native delegates that
 * catch exceptions and carry managed user data in the closure; this object's dictionary or the
 * returned Subscription, ServiceRegistration and FileTransfer objects keep those delegates alive.
 * Sessions are obtained through Create.
 */
using System.Runtime.InteropServices;

namespace Dorrono;

/// <summary>
/// Wraps a native session handle, destroyed through "dorrono_session_destroy" when released. Delegates
/// handed to native code are held here or by the returned handle objects, so the garbage collector
/// cannot collect them while native code may still call them.
/// </summary>
public sealed class Session : OwnedHandle<dorrono_session_handle_t>, IRawMessageClient
{
    /// <summary>
    /// Holds the native session-status delegate while native code may call it. The key is the
    /// native setter's name, so setting a new callback overwrites the old entry instead of adding
    /// another. SetSessionStatusCallback is the only method that writes or removes entries.
    /// </summary>
    private readonly Dictionary<string, Delegate> _ownedSessionCallbacks = [];

    /// <summary>
    /// Reached through Create, which wraps a handle only after the native create call has reported
    /// OK. The base class receives the destroy entry point's name, which is used when the handle is
    /// released.
    /// </summary>
    internal Session(dorrono_session_handle_t handle, DorronoSdkLibrary library)
        : base(handle, library, "dorrono_session_destroy")
    {
        Library = library;
    }

    /// <summary>
    /// The methods that hand delegates to native code call through this instance rather than the
    /// static NativeLibrary. Those methods also pass it to the handle objects they return.
    /// </summary>
    public DorronoSdkLibrary Library { get; }

    public PairingCodeInfo ApplyPairingCode(string pairingCode)
    {
        // The struct is prepared before the call fills it by reference. A failing status throws
        // before FromNative runs, so a half-filled struct is never converted.
        var native = PairingCodeInfo.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_apply_pairing_code_to_session(Handle, pairingCode, ref native), nameof(NativeLibrary.dorrono_apply_pairing_code_to_session));
        return PairingCodeInfo.FromNative(native);
    }

    public void ApplyWanAccessToken(string apiBaseUrl, string accessToken)
    {
        // Both strings are passed to native code as given. A failure status surfaces as an
        // exception from RequireOk, and nothing is returned.
        NativeStatus.RequireOk(NativeLibrary.dorrono_session_apply_wan_access_token(Handle, apiBaseUrl, accessToken), nameof(NativeLibrary.dorrono_session_apply_wan_access_token));
    }

    /// <summary>
    /// Calls a remote service and returns the reply bytes with the request's message id. The
    /// reply buffer grows until the native side accepts it.
    /// </summary>
    public ServiceResponse CallRawService(string topicName, string serviceName, byte[] requestPayload, dorrono_encoding_t encoding, uint timeoutMs)
    {
        // Starts at 16 KiB. On DORRONO_STATUS_BUFFER_TOO_SMALL the loop retries with a fresh buffer
        // and fresh pins.
        var capacity = 16 * 1024;
        // Each pass allocates and pins both arrays anew. The continue inside the try still runs
        // the finally, so the previous pass's pins are released before the next allocation, and an
        // exception from RequireOk releases them too.
        while (true)
        {
            // The request is pinned even when it is empty, so the finally can free both handles
            // unconditionally. An empty payload is still passed as a null pointer with length
            // zero.
            var requestPin = GCHandle.Alloc(requestPayload, GCHandleType.Pinned);
            var buffer = new byte[capacity];
            var bufferPin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            // Goes in as the capacity. It comes back as either the number of bytes written or the
            // size the native side needs.
            nuint bufferSize = (nuint)capacity;
            // The native call fills this with the message id assigned to the request. It is
            // returned in the ServiceResponse alongside the reply bytes.
            ulong requestMsgId = 0;
            dorrono_status_t status;
            try
            {
                status = NativeLibrary.dorrono_call_raw_service(
                    Handle,
                    topicName,
                    serviceName,
                    requestPayload.Length == 0 ? IntPtr.Zero : requestPin.AddrOfPinnedObject(),
                    (nuint)requestPayload.Length,
                    encoding,
                    timeoutMs,
                    bufferPin.AddrOfPinnedObject(),
                    ref bufferSize,
                    ref requestMsgId);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    // Grows to the larger of double the capacity or the reported size. At 16384
                    // with a reported 40000, the next capacity is 40000; with a reported 20000, it
                    // is 32768. The checked cast throws OverflowException when the reported size
                    // exceeds int.MaxValue, which ends the loop.
                    capacity = Math.Max(capacity * 2, checked((int)bufferSize));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(NativeLibrary.dorrono_call_raw_service));
                // Trims the array to the bytes actually written, so a 300-byte reply yields a
                // 300-byte payload rather than the whole 16 KiB buffer.
                Array.Resize(ref buffer, checked((int)bufferSize));
                return new ServiceResponse(buffer, requestMsgId);
            }
            finally
            {
                bufferPin.Free();
                requestPin.Free();
            }
        }
    }

    /// <summary>
    /// Same loop and growth rule as CallRawService. The service is addressed by name and route
    /// scope instead of by topic and service name. The typed Call is built on this method.
    /// </summary>
    internal ServiceResponse CallRawServiceName(string serviceName, dorrono_topic_route_scope_t routeScope, byte[] requestPayload, dorrono_encoding_t encoding, uint timeoutMs)
    {
        var capacity = 16 * 1024;
        while (true)
        {
            var requestPin = GCHandle.Alloc(requestPayload, GCHandleType.Pinned);
            var buffer = new byte[capacity];
            var bufferPin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            nuint bufferSize = (nuint)capacity;
            ulong requestMsgId = 0;
            dorrono_status_t status;
            try
            {
                status = NativeLibrary.dorrono_call_raw_service_name(
                    Handle,
                    serviceName,
                    routeScope,
                    requestPayload.Length == 0 ? IntPtr.Zero : requestPin.AddrOfPinnedObject(),
                    (nuint)requestPayload.Length,
                    encoding,
                    timeoutMs,
                    bufferPin.AddrOfPinnedObject(),
                    ref bufferSize,
                    ref requestMsgId);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    capacity = Math.Max(capacity * 2, checked((int)bufferSize));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(NativeLibrary.dorrono_call_raw_service_name));
                Array.Resize(ref buffer, checked((int)bufferSize));
                return new ServiceResponse(buffer, requestMsgId);
            }
            finally
            {
                bufferPin.Free();
                requestPin.Free();
            }
        }
    }

    /// <summary>
    /// Typed form of CallRawServiceName; the service name, route scope and encoding come from the
    /// request type, as in the generated *RequestService.Call methods.
    /// </summary>
    public TResponse Call<TRequest, TResponse>(TRequest request, uint timeoutMs)
        where TRequest : class, Generated.IDorronoServiceRequest<TRequest, TResponse>
        where TResponse : class, Generated.IDorronoJsonPayload<TResponse>, Generated.IDorronoPayload<TResponse>
    {
        // The service name, route scope and encoding are static interface members of TRequest.
        // Only the serialized payload and the timeout vary per call.
        ArgumentNullException.ThrowIfNull(request);
        var response = CallRawServiceName(TRequest.DorronoServiceName, TRequest.DorronoRouteScope, request.ToDorronoPayloadBytes(), TRequest.DorronoEncoding, timeoutMs);
        // A reply that decodes to null becomes an InvalidOperationException naming the response
        // type, so callers never receive a null response.
        return TResponse.FromDorronoPayloadBytes(response.Payload)
            ?? throw new InvalidOperationException($"{typeof(TResponse).Name} did not decode from the service reply.");
    }

    /// <summary>
    /// Typed publish through the reliable route-scoped path that the generated PubSub classes use
    /// for a Session; returns the assigned sequence number.
    /// </summary>
    public ulong Publish<TMessage>(TMessage message)
        where TMessage : class, Generated.IDorronoTopicMessage<TMessage>
    {
        ArgumentNullException.ThrowIfNull(message);
        // The message name, scope and encoding come from static members of TMessage. The returned
        // value is the sequence number produced by PublishReliableRawName.
        return PublishReliableRawName(TMessage.DorronoMessageName, TMessage.DorronoRouteScope, message.ToDorronoPayloadBytes(), TMessage.DorronoEncoding);
    }

    /// <summary>
    /// Typed subscribe; a payload that does not decode is dropped without invoking the callback.
    /// </summary>
    public Subscription Subscribe<TMessage>(Action<TMessage> callback)
        where TMessage : class, Generated.IDorronoTopicMessage<TMessage>
    {
        ArgumentNullException.ThrowIfNull(callback);
        // The raw callback's topic, native size and user-data arguments are discarded; only the
        // copied payload bytes are decoded. Any exception thrown by the typed callback is
        // swallowed by SubscribeRawName's wrapper.
        return SubscribeRawName(TMessage.DorronoMessageName, TMessage.DorronoRouteScope, (_, payload, _, _) =>
        {
            if (TMessage.FromDorronoPayloadBytes(payload) is { } message)
            {
                callback(message);
            }
        });
    }

    public void ConnectDeviceInfoV2(string deviceId)
    {
        // The device id is passed to the native V2 connect call as given, and a failure status
        // throws.
        NativeStatus.RequireOk(NativeLibrary.dorrono_connect_device_info_v2(Handle, deviceId), nameof(NativeLibrary.dorrono_connect_device_info_v2));
    }

    public static Session Create(DorronoSdkLibrary? library = null, SessionCreateOptions? options = null)
    {
        // Without an explicit library, the default from DorronoSdk is used. Both create entry
        // points are called on that chosen instance, and the new Session stores it.
        var selectedLibrary = library ?? DorronoSdk.GetDefaultLibrary();
        // With options, the managed options are converted to their native struct and passed by
        // readonly reference. Without options, the plain create entry point is used instead.
        if (options is { } sessionCreateOptions)
        {
            dorrono_session_handle_t handle;
            var nativeOptions = sessionCreateOptions.ToNative();
            NativeStatus.RequireOk(selectedLibrary.dorrono_session_create_with_options(out handle, in nativeOptions), nameof(NativeLibrary.dorrono_session_create_with_options));
            return new Session(handle, selectedLibrary);
        }

        {
            // The extra block gives this branch its own scope, so it can declare a second variable
            // named handle without clashing with the options branch.
            dorrono_session_handle_t handle;
            NativeStatus.RequireOk(selectedLibrary.dorrono_session_create(out handle), nameof(NativeLibrary.dorrono_session_create));
            return new Session(handle, selectedLibrary);
        }
    }

    public FileTransferResult FileDownload(FileDownloadRequest request, string localPath)
    {
        // Blocking transfer: the result struct is prepared, filled by reference during the call,
        // and converted only after an OK status.
        var nativeRequest = request.ToNative();
        var nativeResult = FileTransferResult.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_download(Handle, in nativeRequest, localPath, ref nativeResult), nameof(NativeLibrary.dorrono_file_download));
        return FileTransferResult.FromNative(nativeResult);
    }

    public FileTransfer FileDownloadAsync(FileDownloadRequest request, string localPath, Action<FileTransferResult, object?>? progressCallback = null, Action<FileTransferResult, object?>? completeCallback = null, object? userData = null)
    {
        var nativeRequest = request.ToNative();
        // A wrapper is built only for each callback the caller supplied; a missing callback is
        // passed to native code as null. A null result pointer from native code yields a default
        // FileTransferResult. The native user-data argument is ignored because userData reaches
        // the callback through the closure.
        dorrono_file_transfer_progress_callback_t? nativeProgress = progressCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            progressCallback(result, userData);
        };
        dorrono_file_transfer_complete_callback_t? nativeComplete = completeCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            completeCallback(result, userData);
        };
        dorrono_file_transfer_handle_t handle;
        // Native user data is IntPtr.Zero, since the closures already carry userData. The call
        // goes through the Library instance, which also receives the delegates.
        NativeStatus.RequireOk(Library.dorrono_file_download_async(Handle, in nativeRequest, localPath, nativeProgress, nativeComplete, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_file_download_async));
        // Both delegates, including null entries for callbacks that were omitted, go to
        // FileTransfer. The returned object is what keeps them reachable after this method
        // returns.
        return new FileTransfer(handle, Library, [nativeProgress, nativeComplete]);
    }

    public FileTransferResult FileDownloadByTicket(FileTransferTicket ticket, string localPath)
    {
        // Same flow as FileDownload, except that a ticket converted by ToNative replaces the
        // request struct.
        var nativeTicket = ticket.ToNative();
        var nativeResult = FileTransferResult.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_download_by_ticket(Handle, in nativeTicket, localPath, ref nativeResult), nameof(NativeLibrary.dorrono_file_download_by_ticket));
        return FileTransferResult.FromNative(nativeResult);
    }

    public FileTransfer FileDownloadByTicketAsync(FileTransferTicket ticket, string localPath, Action<FileTransferResult, object?>? progressCallback = null, Action<FileTransferResult, object?>? completeCallback = null, object? userData = null)
    {
        var nativeTicket = ticket.ToNative();
        // Same wrapping as FileDownloadAsync: null pointers give default results, and userData
        // comes from the closure.
        dorrono_file_transfer_progress_callback_t? nativeProgress = progressCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            progressCallback(result, userData);
        };
        dorrono_file_transfer_complete_callback_t? nativeComplete = completeCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            completeCallback(result, userData);
        };
        dorrono_file_transfer_handle_t handle;
        NativeStatus.RequireOk(Library.dorrono_file_download_by_ticket_async(Handle, in nativeTicket, localPath, nativeProgress, nativeComplete, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_file_download_by_ticket_async));
        // The returned FileTransfer keeps both delegates reachable for the ticket-based transfer.
        return new FileTransfer(handle, Library, [nativeProgress, nativeComplete]);
    }

    public FileTransferResult FileUpload(FileUploadRequest request, string localPath)
    {
        // Upload counterpart of FileDownload with the same prepare, fill and convert order.
        var nativeRequest = request.ToNative();
        var nativeResult = FileTransferResult.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_upload(Handle, in nativeRequest, localPath, ref nativeResult), nameof(NativeLibrary.dorrono_file_upload));
        return FileTransferResult.FromNative(nativeResult);
    }

    public FileTransfer FileUploadAsync(FileUploadRequest request, string localPath, Action<FileTransferResult, object?>? progressCallback = null, Action<FileTransferResult, object?>? completeCallback = null, object? userData = null)
    {
        var nativeRequest = request.ToNative();
        // Same callback wrapping as the download variants; only the native entry point differs.
        dorrono_file_transfer_progress_callback_t? nativeProgress = progressCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            progressCallback(result, userData);
        };
        dorrono_file_transfer_complete_callback_t? nativeComplete = completeCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            completeCallback(result, userData);
        };
        dorrono_file_transfer_handle_t handle;
        NativeStatus.RequireOk(Library.dorrono_file_upload_async(Handle, in nativeRequest, localPath, nativeProgress, nativeComplete, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_file_upload_async));
        // FileTransfer receives the delegates so they outlive this call.
        return new FileTransfer(handle, Library, [nativeProgress, nativeComplete]);
    }

    public FileTransferResult FileUploadByTicket(FileTransferTicket ticket, string localPath)
    {
        // Ticket-based upload, following the same blocking pattern as FileDownloadByTicket.
        var nativeTicket = ticket.ToNative();
        var nativeResult = FileTransferResult.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_upload_by_ticket(Handle, in nativeTicket, localPath, ref nativeResult), nameof(NativeLibrary.dorrono_file_upload_by_ticket));
        return FileTransferResult.FromNative(nativeResult);
    }

    public FileTransfer FileUploadByTicketAsync(FileTransferTicket ticket, string localPath, Action<FileTransferResult, object?>? progressCallback = null, Action<FileTransferResult, object?>? completeCallback = null, object? userData = null)
    {
        var nativeTicket = ticket.ToNative();
        // Same wrapping as the other async transfers.
        dorrono_file_transfer_progress_callback_t? nativeProgress = progressCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            progressCallback(result, userData);
        };
        dorrono_file_transfer_complete_callback_t? nativeComplete = completeCallback is null ? null : (resultPtr, userDataPtr) =>
        {
            var result = resultPtr == IntPtr.Zero ? default : FileTransferResult.FromNative(Marshal.PtrToStructure<dorrono_file_transfer_result_t>(resultPtr));
            completeCallback(result, userData);
        };
        dorrono_file_transfer_handle_t handle;
        NativeStatus.RequireOk(Library.dorrono_file_upload_by_ticket_async(Handle, in nativeTicket, localPath, nativeProgress, nativeComplete, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_file_upload_by_ticket_async));
        // The delegates are held by the returned FileTransfer.
        return new FileTransfer(handle, Library, [nativeProgress, nativeComplete]);
    }

    public dorrono_link_type_t GetActiveLink()
    {
        // Returns the native value directly with no status check, so this call does not throw on a
        // native failure.
        return NativeLibrary.dorrono_get_active_link(Handle);
    }

    public DeviceInfo GetConnectedDeviceInfo()
    {
        // Same prepare, fill and convert pattern as ApplyPairingCode, here for DeviceInfo.
        var native = DeviceInfo.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_get_connected_device_info(Handle, ref native), nameof(NativeLibrary.dorrono_get_connected_device_info));
        return DeviceInfo.FromNative(native);
    }

    public DeviceInfoV2 GetConnectedDeviceInfoV2()
    {
        // The V2 struct uses its own CreateNative and FromNative pair but follows the same order.
        var native = DeviceInfoV2.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_get_connected_device_info_v2(Handle, ref native), nameof(NativeLibrary.dorrono_get_connected_device_info_v2));
        return DeviceInfoV2.FromNative(native);
    }

    public string GetDiagnosticsSnapshotJson()
    {
        // Same grow-and-retry loop as CallRawService, but with one pinned buffer and no request.
        // The trimmed bytes are decoded by NativeText.ReadNullTerminatedUtf8.
        var capacity = 16 * 1024;
        while (true)
        {
            var buffer = new byte[capacity];
            var pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            nuint bufferSize = (nuint)capacity;
            dorrono_status_t status;
            try
            {
                status = NativeLibrary.dorrono_get_diagnostics_snapshot_json(Handle, pin.AddrOfPinnedObject(), ref bufferSize);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    // Same growth rule: the larger of double the capacity or the reported size.
                    // The checked cast throws when the reported size does not fit an int.
                    capacity = Math.Max(capacity * 2, checked((int)bufferSize));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(NativeLibrary.dorrono_get_diagnostics_snapshot_json));
                Array.Resize(ref buffer, checked((int)bufferSize));
                return NativeText.ReadNullTerminatedUtf8(buffer);
            }
            finally
            {
                pin.Free();
            }
        }
    }

    public string GetLastErrorMessage()
    {
        // Same single-buffer loop, here reading the native side's last error text for this
        // session.
        var capacity = 16 * 1024;
        while (true)
        {
            var buffer = new byte[capacity];
            var pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            nuint bufferSize = (nuint)capacity;
            dorrono_status_t status;
            try
            {
                status = NativeLibrary.dorrono_get_last_error_message(Handle, pin.AddrOfPinnedObject(), ref bufferSize);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    capacity = Math.Max(capacity * 2, checked((int)bufferSize));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(NativeLibrary.dorrono_get_last_error_message));
                Array.Resize(ref buffer, checked((int)bufferSize));
                return NativeText.ReadNullTerminatedUtf8(buffer);
            }
            finally
            {
                pin.Free();
            }
        }
    }

    public ReliabilityStats GetReliabilityStats()
    {
        // Stats struct prepared, filled by reference and converted only on success.
        var native = ReliabilityStats.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_get_reliability_stats(Handle, ref native), nameof(NativeLibrary.dorrono_get_reliability_stats));
        return ReliabilityStats.FromNative(native);
    }

    public SessionConfig GetSessionConfig()
    {
        // Reads the current config through the same prepare, fill and convert order that
        // SetSessionConfig reverses.
        var native = SessionConfig.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_get_session_config(Handle, ref native), nameof(NativeLibrary.dorrono_get_session_config));
        return SessionConfig.FromNative(native);
    }

    public dorrono_session_state_t GetSessionState()
    {
        // Like GetActiveLink, returns the native enum without a status check.
        return NativeLibrary.dorrono_get_session_state(Handle);
    }

    public string ListDevices()
    {
        // Same loop as GetDiagnosticsSnapshotJson, starting at 16 KiB.
        var capacity = 16 * 1024;
        while (true)
        {
            var buffer = new byte[capacity];
            var pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            nuint bufferSize = (nuint)capacity;
            dorrono_status_t status;
            try
            {
                status = NativeLibrary.dorrono_list_devices(Handle, pin.AddrOfPinnedObject(), ref bufferSize);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    capacity = Math.Max(capacity * 2, checked((int)bufferSize));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(NativeLibrary.dorrono_list_devices));
                Array.Resize(ref buffer, checked((int)bufferSize));
                return NativeText.ReadNullTerminatedUtf8(buffer);
            }
            finally
            {
                pin.Free();
            }
        }
    }

    public string ListDevicesV2()
    {
        // Starts at 64 KiB instead of 16 KiB; growth follows the same rule. A reported 100000
        // gives max(131072, 100000) = 131072.
        var capacity = 64 * 1024;
        while (true)
        {
            var buffer = new byte[capacity];
            var pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            nuint bufferSize = (nuint)capacity;
            dorrono_status_t status;
            try
            {
                status = NativeLibrary.dorrono_list_devices_v2(Handle, pin.AddrOfPinnedObject(), ref bufferSize);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    capacity = Math.Max(capacity * 2, checked((int)bufferSize));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(NativeLibrary.dorrono_list_devices_v2));
                Array.Resize(ref buffer, checked((int)bufferSize));
                return NativeText.ReadNullTerminatedUtf8(buffer);
            }
            finally
            {
                pin.Free();
            }
        }
    }

    public void LoadCredentials(string filePath)
    {
        // The file path goes to native code unchanged, and a failure status throws.
        NativeStatus.RequireOk(NativeLibrary.dorrono_session_load_credentials(Handle, filePath), nameof(NativeLibrary.dorrono_session_load_credentials));
    }

    public void PrepareSession()
    {
        // Single native call on the handle; failure throws.
        NativeStatus.RequireOk(NativeLibrary.dorrono_prepare_session(Handle), nameof(NativeLibrary.dorrono_prepare_session));
    }

    public void PublishRaw(string topicName, byte[] payload, dorrono_encoding_t encoding, int qos)
    {
        // Pinned only for the synchronous native call. The finally unpins it even when RequireOk
        // throws. An empty payload is passed as a null pointer with length zero.
        var pin = GCHandle.Alloc(payload, GCHandleType.Pinned);
        try
        {
            // qos is an int passed through unchanged.
            NativeStatus.RequireOk(NativeLibrary.dorrono_publish_raw(Handle, topicName, payload.Length == 0 ? IntPtr.Zero : pin.AddrOfPinnedObject(), (nuint)payload.Length, encoding, qos), nameof(NativeLibrary.dorrono_publish_raw));
        }
        finally
        {
            pin.Free();
        }
    }

    public ulong PublishReliableRaw(string topicName, byte[] payload, dorrono_encoding_t encoding)
    {
        var pin = GCHandle.Alloc(payload, GCHandleType.Pinned);
        try
        {
            // Receives the sequence number the native side assigns to this reliable publish.
            ulong outSeq = 0;
            NativeStatus.RequireOk(NativeLibrary.dorrono_publish_reliable_raw(Handle, topicName, payload.Length == 0 ? IntPtr.Zero : pin.AddrOfPinnedObject(), (nuint)payload.Length, encoding, ref outSeq), nameof(NativeLibrary.dorrono_publish_reliable_raw));
            return outSeq;
        }
        finally
        {
            pin.Free();
        }
    }

    /// <summary>
    /// Name-and-scope counterpart of PublishRaw, with the same pinning and empty-payload handling.
    /// </summary>
    public void PublishRawName(string messageName, dorrono_topic_route_scope_t routeScope, byte[] payload, dorrono_encoding_t encoding, int qos)
    {
        var pin = GCHandle.Alloc(payload, GCHandleType.Pinned);
        try
        {
            NativeStatus.RequireOk(NativeLibrary.dorrono_publish_raw_name(Handle, messageName, routeScope, payload.Length == 0 ? IntPtr.Zero : pin.AddrOfPinnedObject(), (nuint)payload.Length, encoding, qos), nameof(NativeLibrary.dorrono_publish_raw_name));
        }
        finally
        {
            pin.Free();
        }
    }

    /// <summary>
    /// Used by the typed Publish. It pins the payload for the call only and returns the assigned
    /// sequence number.
    /// </summary>
    public ulong PublishReliableRawName(string messageName, dorrono_topic_route_scope_t routeScope, byte[] payload, dorrono_encoding_t encoding)
    {
        var pin = GCHandle.Alloc(payload, GCHandleType.Pinned);
        try
        {
            ulong outSeq = 0;
            NativeStatus.RequireOk(NativeLibrary.dorrono_publish_reliable_raw_name(Handle, messageName, routeScope, payload.Length == 0 ? IntPtr.Zero : pin.AddrOfPinnedObject(), (nuint)payload.Length, encoding, ref outSeq), nameof(NativeLibrary.dorrono_publish_reliable_raw_name));
            return outSeq;
        }
        finally
        {
            pin.Free();
        }
    }

    /// <summary>
    /// The handler receives the topic, the service, a managed copy of the request, the native size,
    /// the encoding and userData. It returns an object that ApiPayload.CoercePayloadBytes turns
    /// into reply bytes.
    /// </summary>
    public ServiceRegistration RegisterRawService(string topicName, string serviceName, Func<string, string, byte[], nuint, dorrono_encoding_t, object?, object?> handler, object? userData = null)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // Declared before the lambda so the handler can reach the registration created after
        // native registration succeeds. While the variable is null, the conditional
        // TrackResponseBuffer call does nothing.
        ServiceRegistration? registration = null;
        dorrono_raw_service_handler_t nativeHandler = (topicPtr, servicePtr, requestPayloadPtr, requestPayloadSize, encoding, outResponsePayloadPtr, outResponsePayloadSizePtr, nativeUserData) =>
        {
            try
            {
                // The request is copied into a managed array, so the handler never touches native
                // memory. A zero size or a null pointer gives an empty array.
                var responsePayload = handler(
                    NativeText.ReadUtf8Pointer(topicPtr),
                    NativeText.ReadUtf8Pointer(servicePtr),
                    requestPayloadSize == 0 || requestPayloadPtr == IntPtr.Zero ? [] : ((Func<byte[]>)(() => { var managed = new byte[(int)requestPayloadSize]; Marshal.Copy(requestPayloadPtr, managed, 0, managed.Length); return managed; }))(),
                    requestPayloadSize,
                    encoding,
                    userData);
                var responseBytes = ApiPayload.CoercePayloadBytes(responsePayload);
                // A non-empty reply is pinned, and its address and length are written through the
                // out pointers. The pin goes to the registration instead of being freed here,
                // since native code reads the bytes after the handler returns.
                if (responseBytes.Length > 0)
                {
                    var responsePin = GCHandle.Alloc(responseBytes, GCHandleType.Pinned);
                    registration?.TrackResponseBuffer(responsePin);
                    Marshal.WriteIntPtr(outResponsePayloadPtr, responsePin.AddrOfPinnedObject());
                    // The length is written as a pointer-sized value.
                    Marshal.WriteIntPtr(outResponsePayloadSizePtr, new IntPtr(responseBytes.Length));
                }
                else
                {
                    // An empty reply is reported as a null pointer with size zero, and nothing is
                    // pinned.
                    Marshal.WriteIntPtr(outResponsePayloadPtr, IntPtr.Zero);
                    Marshal.WriteIntPtr(outResponsePayloadSizePtr, IntPtr.Zero);
                }

                return dorrono_status_t.DORRONO_STATUS_OK;
            }
            catch (DorronoError ex)
            {
                // No exception escapes into native code. A DorronoError keeps its own status,
                // ArgumentException and its subclasses map to INVALID_ARGUMENT, and anything else
                // maps to INTERNAL_ERROR.
                return ex.Status;
            }
            catch (ArgumentException)
            {
                return dorrono_status_t.DORRONO_STATUS_INVALID_ARGUMENT;
            }
            catch
            {
                return dorrono_status_t.DORRONO_STATUS_INTERNAL_ERROR;
            }
        };
        dorrono_service_registration_handle_t handle;
        // Native user data is IntPtr.Zero; the closure carries userData instead.
        NativeStatus.RequireOk(Library.dorrono_register_raw_service(Handle, topicName, serviceName, nativeHandler, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_register_raw_service));
        // The registration holds nativeHandler, so the delegate stays reachable while native code
        // may invoke it.
        registration = new ServiceRegistration(handle, Library, nativeHandler);
        return registration;
    }

    /// <summary>
    /// Name-and-scope counterpart of RegisterRawService, with the same request copy, reply pinning
    /// and status mapping.
    /// </summary>
    internal ServiceRegistration RegisterRawServiceName(string serviceName, dorrono_topic_route_scope_t routeScope, Func<string, string, byte[], nuint, dorrono_encoding_t, object?, object?> handler, object? userData = null)
    {
        ArgumentNullException.ThrowIfNull(handler);
        ServiceRegistration? registration = null;
        dorrono_raw_service_handler_t nativeHandler = (topicPtr, servicePtr, requestPayloadPtr, requestPayloadSize, encoding, outResponsePayloadPtr, outResponsePayloadSizePtr, nativeUserData) =>
        {
            try
            {
                var responsePayload = handler(
                    NativeText.ReadUtf8Pointer(topicPtr),
                    NativeText.ReadUtf8Pointer(servicePtr),
                    requestPayloadSize == 0 || requestPayloadPtr == IntPtr.Zero ? [] : ((Func<byte[]>)(() => { var managed = new byte[(int)requestPayloadSize]; Marshal.Copy(requestPayloadPtr, managed, 0, managed.Length); return managed; }))(),
                    requestPayloadSize,
                    encoding,
                    userData);
                var responseBytes = ApiPayload.CoercePayloadBytes(responsePayload);
                if (responseBytes.Length > 0)
                {
                    var responsePin = GCHandle.Alloc(responseBytes, GCHandleType.Pinned);
                    registration?.TrackResponseBuffer(responsePin);
                    Marshal.WriteIntPtr(outResponsePayloadPtr, responsePin.AddrOfPinnedObject());
                    Marshal.WriteIntPtr(outResponsePayloadSizePtr, new IntPtr(responseBytes.Length));
                }
                else
                {
                    Marshal.WriteIntPtr(outResponsePayloadPtr, IntPtr.Zero);
                    Marshal.WriteIntPtr(outResponsePayloadSizePtr, IntPtr.Zero);
                }

                return dorrono_status_t.DORRONO_STATUS_OK;
            }
            catch (DorronoError ex)
            {
                return ex.Status;
            }
            catch (ArgumentException)
            {
                return dorrono_status_t.DORRONO_STATUS_INVALID_ARGUMENT;
            }
            catch
            {
                return dorrono_status_t.DORRONO_STATUS_INTERNAL_ERROR;
            }
        };
        dorrono_service_registration_handle_t handle;
        // Same IntPtr.Zero user data and registration order as RegisterRawService.
        NativeStatus.RequireOk(Library.dorrono_register_raw_service_name(Handle, serviceName, routeScope, nativeHandler, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_register_raw_service_name));
        registration = new ServiceRegistration(handle, Library, nativeHandler);
        return registration;
    }

    public void SaveCredentials(string filePath)
    {
        // Writes credentials to the given path; it pairs with LoadCredentials.
        NativeStatus.RequireOk(NativeLibrary.dorrono_session_save_credentials(Handle, filePath), nameof(NativeLibrary.dorrono_session_save_credentials));
    }

    public void SetDeviceId(string deviceId)
    {
        NativeStatus.RequireOk(NativeLibrary.dorrono_set_session_device_id(Handle, deviceId), nameof(NativeLibrary.dorrono_set_session_device_id));
    }

    public void SetDeviceInfoV2(string deviceId)
    {
        NativeStatus.RequireOk(NativeLibrary.dorrono_set_session_device_info_v2(Handle, deviceId), nameof(NativeLibrary.dorrono_set_session_device_info_v2));
    }

    public void SetLinkEnabled(dorrono_link_type_t linkType, int enabled)
    {
        // enabled is an int flag passed through unchanged.
        NativeStatus.RequireOk(NativeLibrary.dorrono_session_set_link_enabled(Handle, linkType, enabled), nameof(NativeLibrary.dorrono_session_set_link_enabled));
    }

    public void SetSessionConfig(SessionConfig config)
    {
        var native = config.ToNative();
        // The managed config is converted and passed by readonly reference.
        NativeStatus.RequireOk(NativeLibrary.dorrono_set_session_config(Handle, in native), nameof(NativeLibrary.dorrono_set_session_config));
    }

    public void SetSessionCredentialInput(string pairingCode)
    {
        // The pairing code string is handed to native code as the credential input.
        NativeStatus.RequireOk(NativeLibrary.dorrono_session_set_credential_input(Handle, pairingCode), nameof(NativeLibrary.dorrono_session_set_credential_input));
    }

    public void SetSessionStatusCallback(Action<dorrono_session_state_t, dorrono_link_type_t>? callback)
    {
        // Clearing unregisters in native code first and drops the held delegate only afterwards.
        // This order means native code never keeps a delegate that could be collected.
        if (callback is null)
        {
            NativeStatus.RequireOk(Library.dorrono_set_session_status_callback(Handle, null, IntPtr.Zero), nameof(NativeLibrary.dorrono_set_session_status_callback));
            _ownedSessionCallbacks.Remove(nameof(NativeLibrary.dorrono_set_session_status_callback));
        }
        else
        {
            // The native user-data argument is unused; the closure holds the callback.
            dorrono_session_status_callback_t nativeCallback = (state, link, nativeUserData) =>
            {
                try
                {
                    callback(state, link);
                }
                catch
                {
                    // Exceptions never cross into native code.
                }
            };
            // If registration fails, RequireOk throws before the dictionary changes, so the
            // earlier delegate stays held. On success, the new delegate replaces the old entry.
            NativeStatus.RequireOk(Library.dorrono_set_session_status_callback(Handle, nativeCallback, IntPtr.Zero), nameof(NativeLibrary.dorrono_set_session_status_callback));
            _ownedSessionCallbacks[nameof(NativeLibrary.dorrono_set_session_status_callback)] = nativeCallback;
        }
    }

    public void StartSession()
    {
        // Single native call, with failure reported through RequireOk.
        NativeStatus.RequireOk(NativeLibrary.dorrono_start_session(Handle), nameof(NativeLibrary.dorrono_start_session));
    }

    public void StopSession()
    {
        // Mirrors StartSession.
        NativeStatus.RequireOk(NativeLibrary.dorrono_stop_session(Handle), nameof(NativeLibrary.dorrono_stop_session));
    }

    public Subscription SubscribeRaw(string topicName, Action<string, byte[], nuint, object?> callback, object? userData = null)
    {
        ArgumentNullException.ThrowIfNull(callback);
        // The payload is copied into a managed array before the callback runs. A zero size or a
        // null pointer gives an empty array, and the native size is still passed alongside.
        dorrono_raw_message_callback_t nativeCallback = (topicPtr, payloadPtr, payloadSize, nativeUserData) =>
        {
            try
            {
                var managed = payloadSize == 0 || payloadPtr == IntPtr.Zero ? [] : ((Func<byte[]>)(() => { var buffer = new byte[(int)payloadSize]; Marshal.Copy(payloadPtr, buffer, 0, buffer.Length); return buffer; }))();
                callback(NativeText.ReadUtf8Pointer(topicPtr), managed, payloadSize, userData);
            }
            catch
            {
                // Exceptions never cross into native code.
            }
        };
        dorrono_subscription_handle_t handle;
        // Native user data is IntPtr.Zero; userData reaches the callback through the closure.
        NativeStatus.RequireOk(Library.dorrono_subscribe_raw(Handle, topicName, nativeCallback, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_subscribe_raw));
        // The Subscription holds nativeCallback for as long as the subscription exists.
        return new Subscription(handle, Library, nativeCallback);
    }

    /// <summary>
    /// Used by the typed Subscribe. It has the same payload copy and exception swallowing as
    /// SubscribeRaw, but addresses by name and route scope.
    /// </summary>
    public Subscription SubscribeRawName(string messageName, dorrono_topic_route_scope_t routeScope, Action<string, byte[], nuint, object?> callback, object? userData = null)
    {
        ArgumentNullException.ThrowIfNull(callback);
        dorrono_raw_message_callback_t nativeCallback = (topicPtr, payloadPtr, payloadSize, nativeUserData) =>
        {
            try
            {
                var managed = payloadSize == 0 || payloadPtr == IntPtr.Zero ? [] : ((Func<byte[]>)(() => { var buffer = new byte[(int)payloadSize]; Marshal.Copy(payloadPtr, buffer, 0, buffer.Length); return buffer; }))();
                callback(NativeText.ReadUtf8Pointer(topicPtr), managed, payloadSize, userData);
            }
            catch
            {
                // Exceptions never cross into native code.
            }
        };
        dorrono_subscription_handle_t handle;
        NativeStatus.RequireOk(Library.dorrono_subscribe_raw_name(Handle, messageName, routeScope, nativeCallback, IntPtr.Zero, out handle), nameof(NativeLibrary.dorrono_subscribe_raw_name));
        return new Subscription(handle, Library, nativeCallback);
    }

    public void WaitForConnected(uint timeoutMs)
    {
        // The wait happens in native code, bounded by timeoutMs; any non-OK status throws.
        NativeStatus.RequireOk(NativeLibrary.dorrono_wait_for_session_connected(Handle, timeoutMs), nameof(NativeLibrary.dorrono_wait_for_session_connected));
    }
}
