/*
 * Wraps a native shared library for .NET callers: it finds and loads the module, binds each named
 * export to a typed delegate, and pairs native handles with owner objects that call the matching
 * destroy export when disposed. Native status codes become exceptions through NativeStatus, and
 * text crosses the boundary as NUL-terminated, strictly validated UTF-8, either in fixed byte
 * buffers or through raw pointers. OwnedHandle and DorronoSdkLibrary share one ordering rule. A
 * handle's destroy export runs only while the library instance that produced it has not freed its
 * module, so OwnedHandle checks IsUnloaded before each destroy. The callback registration helpers
 * pass the callback delegate on to its owner, so the delegate stays referenced for as long as the
 * owner does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dorrono;

/// <summary>
/// Exception that carries the native status and the name of the failing export, and builds its
/// message from both. For example, apiName "dorrono_session_create" gives "dorrono_session_create
/// failed with status " followed by the enum member's name, or by its number when the value has no
/// named member.
/// </summary>
public sealed class DorronoError : Exception
{
    public DorronoError(dorrono_status_t status, string apiName) : base($"{apiName} failed with status {status}")
    {
        Status = status;
        ApiName = apiName;
    }

    public dorrono_status_t Status { get; }

    public string ApiName { get; }
}

public static class NativeStatus
{
    /// <summary>
    /// Any status other than DORRONO_STATUS_OK throws; there are no partial-success codes treated as
    /// success.
    /// </summary>
    public static void RequireOk(dorrono_status_t status, string apiName)
    {
        if (status != dorrono_status_t.DORRONO_STATUS_OK)
        {
            // apiName only labels the error for the caller; nothing here checks it against the
            // loaded exports.
            throw new DorronoError(status, apiName);
        }
    }
}

/// <summary>
/// Converts between .NET strings and native UTF-8 text, either in caller-allocated fixed buffers or
/// in NUL-terminated strings reached by pointer. All encoding and decoding goes through StrictUtf8,
/// so malformed data throws instead of being replaced.
/// </summary>
public static class NativeText
{
    /// <summary>
    /// Decodes up to the first zero byte, and decodes a buffer with no zero in full. For example,
    /// {0x41, 0x42, 0x00, 0x43} yields "AB" and the byte after the terminator is ignored. Null or
    /// empty input yields an empty string.
    /// </summary>
    public static string ReadNullTerminatedUtf8(byte[] bytes)
    {
        if (bytes is null || bytes.Length == 0)
        {
            return string.Empty;
        }

        var index = Array.IndexOf(bytes, (byte)0);
        if (index < 0)
        {
            index = bytes.Length;
        }

        // Invalid UTF-8 before the terminator throws DecoderFallbackException rather than
        // producing replacement characters.
        return StrictUtf8.GetString(bytes, 0, index);
    }

    /// <summary>
    /// Fills a fixed native buffer with the UTF-8 form of value followed by a terminating zero.
    /// Every check runs before the buffer is cleared, so a rejected value leaves the buffer's
    /// previous contents untouched.
    /// </summary>
    public static void WriteNullTerminatedUtf8(byte[] buffer, string value)
    {
        ArgumentNullException.ThrowIfNull(buffer);
        ArgumentNullException.ThrowIfNull(value);
        // An embedded NUL would end the string early on the native side, so it is rejected here
        // rather than silently truncated.
        if (value.Contains('\0'))
        {
            throw new ArgumentException("string contains an embedded NUL character", nameof(value));
        }

        // A lone surrogate in value makes the strict encoder throw at this point.
        var encoded = StrictUtf8.GetBytes(value);
        // Equal length is also rejected because one byte must remain for the terminator. A 64-byte
        // buffer takes at most 63 encoded bytes, so 63 ASCII characters fit, but 32 two-byte
        // characters (64 bytes) do not.
        if (encoded.Length >= buffer.Length)
        {
            throw new ArgumentException("UTF-8 string is too long for native buffer", nameof(value));
        }

        // Zeroing the whole buffer first writes the terminator and also wipes any longer text left
        // over from an earlier value.
        Array.Clear(buffer, 0, buffer.Length);
        Array.Copy(encoded, buffer, encoded.Length);
    }

    /// <summary>
    /// Scans native memory byte by byte for the zero terminator, then copies exactly that many
    /// bytes and decodes them strictly. A null pointer gives an empty string; any other pointer
    /// must reference a terminated string.
    /// </summary>
    public static string ReadUtf8Pointer(IntPtr pointer)
    {
        if (pointer == IntPtr.Zero)
        {
            return string.Empty;
        }

        var length = 0;
        while (Marshal.ReadByte(pointer, length) != 0)
        {
            length++;
        }

        var bytes = new byte[length];
        Marshal.Copy(pointer, bytes, 0, length);
        return StrictUtf8.GetString(bytes);
    }

    /// <summary>
    /// The three obsolete members keep their old names but forward to the UTF-8 versions. Non-ASCII
    /// bytes are therefore decoded as UTF-8, and the same strict validation and length rules apply.
    /// </summary>
    [Obsolete("Native fixed buffers use UTF-8; use ReadNullTerminatedUtf8.")]
    public static string ReadNullTerminatedAscii(byte[] bytes)
    {
        return ReadNullTerminatedUtf8(bytes);
    }

    [Obsolete("Native fixed buffers use UTF-8; use WriteNullTerminatedUtf8.")]
    public static void WriteNullTerminatedAscii(byte[] buffer, string value)
    {
        WriteNullTerminatedUtf8(buffer, value);
    }

    [Obsolete("Native string pointers use UTF-8; use ReadUtf8Pointer.")]
    public static string ReadAnsiPointer(IntPtr pointer)
    {
        return ReadUtf8Pointer(pointer);
    }
    /// <summary>
    /// No byte order mark is emitted, and throwOnInvalidBytes makes both encoding and decoding fail
    /// on malformed data.
    /// </summary>
    private static readonly System.Text.UTF8Encoding StrictUtf8 = new(false, true);
}

/// <summary>
/// Helpers that hand a managed callback to a native registration export and turn the returned
/// status into an exception.
/// </summary>
public static class NativeRegistration
{
    /// <summary>
    /// Registers callbackRef, and only if the status is OK builds the owner from the new handle and
    /// the same callback. On failure it throws before ownerFactory runs, so no owner is created for
    /// a handle that was never issued. Passing the callback to the factory lets the owner keep the
    /// delegate referenced, because the garbage collector does not track the function pointer held
    /// by native code.
    /// </summary>
    public static TOwner RegisterHandleOwnedCallback<THandle, TCallback, TOwner>(
        HandleOwnedRegistration<THandle, TCallback> register,
        TCallback callbackRef,
        Func<THandle, TCallback, TOwner> ownerFactory,
        string apiName)
        where THandle : struct
        where TCallback : Delegate
    {
        NativeStatus.RequireOk(register(callbackRef, out var handle), apiName);
        return ownerFactory(handle, callbackRef);
    }

    /// <summary>
    /// Used for registrations that produce no handle. After a successful call the callback is
    /// returned so the caller can hold it, and keeping it referenced while native code may invoke
    /// it is the caller's responsibility.
    /// </summary>
    public static TCallback SetClientOwnedCallback<TCallback>(
        Func<TCallback, dorrono_status_t> register,
        TCallback callbackRef,
        string apiName)
        where TCallback : Delegate
    {
        NativeStatus.RequireOk(register(callbackRef), apiName);
        return callbackRef;
    }
}

/// <summary>
/// Base class for objects that own one native handle and release it through the destroy export
/// named by destroyFunction on the library that created the handle. Dispose and the finalizer both
/// go through Dispose(bool), which is serialized by a lock, so a successful destroy happens once.
/// </summary>
public class OwnedHandle<THandle> : IDisposable where THandle : struct
{
    private readonly DorronoSdkLibrary _library;
    private readonly string _destroyFunction;
    /// <summary>
    /// Holds extra objects, such as callback delegates, for as long as this owner is reachable, so
    /// they are not collected while the native handle may still call into them.
    /// </summary>
    private readonly object[] _ownedRefs;
    private bool _disposed;

    protected OwnedHandle(THandle handle, DorronoSdkLibrary library, string destroyFunction, params object[] ownedRefs)
    {
        Handle = handle;
        _library = library;
        _destroyFunction = destroyFunction;
        // A null params array is replaced by an empty one, so the field is never null.
        _ownedRefs = ownedRefs ?? Array.Empty<object>();
    }

    public THandle Handle { get; }

    protected DorronoSdkLibrary NativeLibrary => _library;

    /// <summary>
    /// Read without taking _disposeLock, so the value is only a point-in-time view.
    /// </summary>
    protected bool IsDisposed => _disposed;
    private readonly object _disposeLock = new();

    /// <summary>
    /// The disposing flag does not change behaviour: the explicit and finalizer paths do the same
    /// lookup and destroy.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        lock (_disposeLock)
        {
            // Repeat calls after a successful destroy, or after an unload, return here.
            if (_disposed)
            {
                return;
            }

            // The destroy function is looked up by name as a public property of DorronoSdkLibrary,
            // so each handle type's DestroyFunction constant must match a property name there
            // exactly; a mismatch only shows up here, at dispose time, as an
            // InvalidOperationException.
            var destroyProperty = typeof(DorronoSdkLibrary).GetProperty(_destroyFunction, BindingFlags.Public | BindingFlags.Instance);
            // The lookup runs before the unload check, so a wrong name throws even after the
            // module is gone. A property that exists but holds null also lands in this branch.
            if (destroyProperty?.GetValue(_library) is not Delegate destroy)
            {
                throw new InvalidOperationException($"Destroy function metadata mismatch: {_destroyFunction}");
            }

            // Once the library has freed its module the exports point into unloaded code, so the
            // destroy call is skipped and the handle is treated as gone with the module.
            if (_library.IsUnloaded)
            {
                // Marking the handle disposed without calling destroy stops later Dispose calls
                // and the finalizer from attempting it again.
                _disposed = true;
                return;
            }

            // DynamicInvoke boxes Handle and binds it to the delegate's parameter, so the destroy
            // delegate must accept THandle. If destroy throws, the exception arrives wrapped in
            // TargetInvocationException, _disposed stays false, and a later Dispose tries again.
            destroy.DynamicInvoke(Handle);
            _disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Exceptions are swallowed because an exception escaping a finalizer terminates the process; a
    /// destroy that fails here is not retried.
    /// </summary>
    ~OwnedHandle()
    {
        try
        {
            Dispose(false);
        }
        catch
        {
            return;
        }
    }
}

/// <summary>
/// Typed wrapper around a native session pointer. It converts implicitly to and from IntPtr so it
/// can be passed straight to exports, and it prints as uppercase hex; for example, a Value of
/// 0x1A2B prints as "0x1A2B".
/// </summary>
public readonly struct dorrono_session_handle_t
{
    public readonly IntPtr Value;

    /// <summary>
    /// Must equal the name of the matching property on DorronoSdkLibrary, because OwnedHandle finds
    /// the destroy delegate by this name through reflection.
    /// </summary>
    public const string DestroyFunction = "dorrono_session_destroy";

    public dorrono_session_handle_t(IntPtr value)
    {
        Value = value;
    }

    /// <summary>
    /// True for default(dorrono_session_handle_t) and for any handle built from IntPtr.Zero.
    /// </summary>
    public bool IsNull => Value == IntPtr.Zero;

    public static implicit operator IntPtr(dorrono_session_handle_t value) => value.Value;

    public static implicit operator dorrono_session_handle_t(IntPtr value) => new(value);

    public override string ToString() => $"0x{Value:X}";
}

/// <summary>
/// Same shape as the session handle; its DestroyFunction must match the subscription destroy
/// property on DorronoSdkLibrary.
/// </summary>
public readonly struct dorrono_subscription_handle_t
{
    public readonly IntPtr Value;

    public const string DestroyFunction = "dorrono_subscription_destroy";

    public dorrono_subscription_handle_t(IntPtr value)
    {
        Value = value;
    }

    public bool IsNull => Value == IntPtr.Zero;

    public static implicit operator IntPtr(dorrono_subscription_handle_t value) => value.Value;

    public static implicit operator dorrono_subscription_handle_t(IntPtr value) => new(value);

    public override string ToString() => $"0x{Value:X}";
}

/// <summary>
/// Same shape as the session handle, for native service registrations; its DestroyFunction names
/// the registration destroy property.
/// </summary>
public readonly struct dorrono_service_registration_handle_t
{
    public readonly IntPtr Value;

    public const string DestroyFunction = "dorrono_service_registration_destroy";

    public dorrono_service_registration_handle_t(IntPtr value)
    {
        Value = value;
    }

    public bool IsNull => Value == IntPtr.Zero;

    public static implicit operator IntPtr(dorrono_service_registration_handle_t value) => value.Value;

    public static implicit operator dorrono_service_registration_handle_t(IntPtr value) => new(value);

    public override string ToString() => $"0x{Value:X}";
}

/// <summary>
/// Same shape as the session handle, for native file transfers; its DestroyFunction names the
/// transfer destroy property.
/// </summary>
public readonly struct dorrono_file_transfer_handle_t
{
    public readonly IntPtr Value;

    public const string DestroyFunction = "dorrono_file_transfer_destroy";

    public dorrono_file_transfer_handle_t(IntPtr value)
    {
        Value = value;
    }

    public bool IsNull => Value == IntPtr.Zero;

    public static implicit operator IntPtr(dorrono_file_transfer_handle_t value) => value.Value;

    public static implicit operator dorrono_file_transfer_handle_t(IntPtr value) => new(value);

    public override string ToString() => $"0x{Value:X}";
}

/// <summary>
/// Loads the native module once and exposes every export as a delegate property with the export's
/// exact name, which is the name OwnedHandle uses to find destroy functions. An owning instance
/// frees the module on dispose, while one made by CreateShared leaves it loaded.
/// </summary>
public sealed class DorronoSdkLibrary : IDisposable
{
    /// <summary>
    /// Module handle returned by NativeLibrary.Load; every export delegate points into this module.
    /// </summary>
    private readonly IntPtr _nativeLibraryHandle;
    /// <summary>
    /// Decides whether disposal shuts down native logging and frees the module.
    /// </summary>
    private readonly bool _ownsHandle;
    private bool _disposed;

    /// <summary>
    /// Each property is bound once in the constructor and never reassigned. After an owning
    /// instance frees the module, these delegates point into unloaded code, which is why
    /// OwnedHandle checks IsUnloaded before calling one.
    /// </summary>
    public dorrono_file_download_delegate dorrono_file_download { get; }
    public dorrono_file_upload_delegate dorrono_file_upload { get; }
    public dorrono_file_download_by_ticket_delegate dorrono_file_download_by_ticket { get; }
    public dorrono_file_upload_by_ticket_delegate dorrono_file_upload_by_ticket { get; }
    public dorrono_file_download_async_delegate dorrono_file_download_async { get; }
    public dorrono_file_upload_async_delegate dorrono_file_upload_async { get; }
    public dorrono_file_download_by_ticket_async_delegate dorrono_file_download_by_ticket_async { get; }
    public dorrono_file_upload_by_ticket_async_delegate dorrono_file_upload_by_ticket_async { get; }
    public dorrono_file_transfer_get_result_delegate dorrono_file_transfer_get_result { get; }
    public dorrono_file_transfer_wait_delegate dorrono_file_transfer_wait { get; }
    public dorrono_file_transfer_cancel_delegate dorrono_file_transfer_cancel { get; }
    public dorrono_file_transfer_destroy_delegate dorrono_file_transfer_destroy { get; }
    public dorrono_log_initialize_delegate dorrono_log_initialize { get; }
    public dorrono_log_shutdown_delegate dorrono_log_shutdown { get; }
    public dorrono_log_set_level_delegate dorrono_log_set_level { get; }
    public dorrono_log_get_config_delegate dorrono_log_get_config { get; }
    public dorrono_log_write_delegate dorrono_log_write { get; }
    public dorrono_log_flush_delegate dorrono_log_flush { get; }
    public dorrono_log_package_logs_delegate dorrono_log_package_logs { get; }
    public dorrono_publish_raw_delegate dorrono_publish_raw { get; }
    public dorrono_publish_raw_name_delegate dorrono_publish_raw_name { get; }
    public dorrono_publish_reliable_raw_delegate dorrono_publish_reliable_raw { get; }
    public dorrono_publish_reliable_raw_name_delegate dorrono_publish_reliable_raw_name { get; }
    public dorrono_subscribe_raw_delegate dorrono_subscribe_raw { get; }
    public dorrono_subscribe_raw_name_delegate dorrono_subscribe_raw_name { get; }
    public dorrono_subscription_destroy_delegate dorrono_subscription_destroy { get; }
    public dorrono_get_reliability_stats_delegate dorrono_get_reliability_stats { get; }
    public dorrono_pairing_code_encode_delegate dorrono_pairing_code_encode { get; }
    public dorrono_pairing_code_decode_delegate dorrono_pairing_code_decode { get; }
    public dorrono_get_production_status_delegate dorrono_get_production_status { get; }
    public dorrono_enter_production_mode_delegate dorrono_enter_production_mode { get; }
    public dorrono_apply_temporary_debug_grant_delegate dorrono_apply_temporary_debug_grant { get; }
    public dorrono_disable_temporary_debug_delegate dorrono_disable_temporary_debug { get; }
    public dorrono_register_raw_service_delegate dorrono_register_raw_service { get; }
    public dorrono_register_raw_service_name_delegate dorrono_register_raw_service_name { get; }
    public dorrono_service_registration_destroy_delegate dorrono_service_registration_destroy { get; }
    public dorrono_call_raw_service_delegate dorrono_call_raw_service { get; }
    public dorrono_call_raw_service_name_delegate dorrono_call_raw_service_name { get; }
    public dorrono_session_create_delegate dorrono_session_create { get; }
    public dorrono_session_create_with_options_delegate dorrono_session_create_with_options { get; }
    public dorrono_session_destroy_delegate dorrono_session_destroy { get; }
    public dorrono_discover_devices_delegate dorrono_discover_devices { get; }
    public dorrono_list_devices_delegate dorrono_list_devices { get; }
    public dorrono_list_devices_v2_delegate dorrono_list_devices_v2 { get; }
    public dorrono_get_connected_device_info_delegate dorrono_get_connected_device_info { get; }
    public dorrono_get_connected_device_info_v2_delegate dorrono_get_connected_device_info_v2 { get; }
    public dorrono_connect_device_delegate dorrono_connect_device { get; }
    public dorrono_connect_device_info_v2_delegate dorrono_connect_device_info_v2 { get; }
    public dorrono_connect_with_pairing_code_delegate dorrono_connect_with_pairing_code { get; }
    public dorrono_apply_pairing_code_to_session_delegate dorrono_apply_pairing_code_to_session { get; }
    public dorrono_session_set_credential_input_delegate dorrono_session_set_credential_input { get; }
    public dorrono_set_session_device_id_delegate dorrono_set_session_device_id { get; }
    public dorrono_set_session_device_info_v2_delegate dorrono_set_session_device_info_v2 { get; }
    public dorrono_session_apply_wan_access_token_delegate dorrono_session_apply_wan_access_token { get; }
    public dorrono_session_save_credentials_delegate dorrono_session_save_credentials { get; }
    public dorrono_session_load_credentials_delegate dorrono_session_load_credentials { get; }
    public dorrono_prepare_session_delegate dorrono_prepare_session { get; }
    public dorrono_start_session_delegate dorrono_start_session { get; }
    public dorrono_stop_session_delegate dorrono_stop_session { get; }
    public dorrono_wait_for_session_connected_delegate dorrono_wait_for_session_connected { get; }
    public dorrono_set_session_status_callback_delegate dorrono_set_session_status_callback { get; }
    public dorrono_set_session_config_delegate dorrono_set_session_config { get; }
    public dorrono_get_session_config_delegate dorrono_get_session_config { get; }
    public dorrono_session_set_link_enabled_delegate dorrono_session_set_link_enabled { get; }
    public dorrono_get_session_state_delegate dorrono_get_session_state { get; }
    public dorrono_disconnect_device_delegate dorrono_disconnect_device { get; }
    public dorrono_get_active_link_delegate dorrono_get_active_link { get; }
    public dorrono_get_last_error_message_delegate dorrono_get_last_error_message { get; }
    public dorrono_get_diagnostics_snapshot_json_delegate dorrono_get_diagnostics_snapshot_json { get; }

    /// <summary>
    /// Public construction always owns the module.
    /// </summary>
    public DorronoSdkLibrary(string? path = null) : this(path, true)
    {
    }

    /// <summary>
    /// Loads the module but never frees it, so IsUnloaded stays false and handles tied to this
    /// instance can still be destroyed after it is disposed.
    /// </summary>
    internal static DorronoSdkLibrary CreateShared(string? path = null)
    {
        return new DorronoSdkLibrary(path, false);
    }

    /// <summary>
    /// Guards _disposed and the freeing of the module. ShutdownLogNoThrow also takes this lock, so
    /// a log shutdown never overlaps with the module being freed.
    /// </summary>
    private readonly object _disposeLock = new();

    private DorronoSdkLibrary(string? path, bool ownsHandle)
    {
        // The module is loaded before any export lookup. If an export is missing, GetExport throws
        // EntryPointNotFoundException and construction fails.
        _nativeLibraryHandle = LoadNativeLibrary(path);
        _ownsHandle = ownsHandle;

        // Every export is bound eagerly, so the module must provide all of them, and a missing one
        // is found at construction rather than at first use.
        dorrono_file_download = LoadExport<dorrono_file_download_delegate>(_nativeLibraryHandle, "dorrono_file_download");
        dorrono_file_upload = LoadExport<dorrono_file_upload_delegate>(_nativeLibraryHandle, "dorrono_file_upload");
        dorrono_file_download_by_ticket = LoadExport<dorrono_file_download_by_ticket_delegate>(_nativeLibraryHandle, "dorrono_file_download_by_ticket");
        dorrono_file_upload_by_ticket = LoadExport<dorrono_file_upload_by_ticket_delegate>(_nativeLibraryHandle, "dorrono_file_upload_by_ticket");
        dorrono_file_download_async = LoadExport<dorrono_file_download_async_delegate>(_nativeLibraryHandle, "dorrono_file_download_async");
        dorrono_file_upload_async = LoadExport<dorrono_file_upload_async_delegate>(_nativeLibraryHandle, "dorrono_file_upload_async");
        dorrono_file_download_by_ticket_async = LoadExport<dorrono_file_download_by_ticket_async_delegate>(_nativeLibraryHandle, "dorrono_file_download_by_ticket_async");
        dorrono_file_upload_by_ticket_async = LoadExport<dorrono_file_upload_by_ticket_async_delegate>(_nativeLibraryHandle, "dorrono_file_upload_by_ticket_async");
        dorrono_file_transfer_get_result = LoadExport<dorrono_file_transfer_get_result_delegate>(_nativeLibraryHandle, "dorrono_file_transfer_get_result");
        dorrono_file_transfer_wait = LoadExport<dorrono_file_transfer_wait_delegate>(_nativeLibraryHandle, "dorrono_file_transfer_wait");
        dorrono_file_transfer_cancel = LoadExport<dorrono_file_transfer_cancel_delegate>(_nativeLibraryHandle, "dorrono_file_transfer_cancel");
        dorrono_file_transfer_destroy = LoadExport<dorrono_file_transfer_destroy_delegate>(_nativeLibraryHandle, "dorrono_file_transfer_destroy");
        dorrono_log_initialize = LoadExport<dorrono_log_initialize_delegate>(_nativeLibraryHandle, "dorrono_log_initialize");
        dorrono_log_shutdown = LoadExport<dorrono_log_shutdown_delegate>(_nativeLibraryHandle, "dorrono_log_shutdown");
        dorrono_log_set_level = LoadExport<dorrono_log_set_level_delegate>(_nativeLibraryHandle, "dorrono_log_set_level");
        dorrono_log_get_config = LoadExport<dorrono_log_get_config_delegate>(_nativeLibraryHandle, "dorrono_log_get_config");
        dorrono_log_write = LoadExport<dorrono_log_write_delegate>(_nativeLibraryHandle, "dorrono_log_write");
        dorrono_log_flush = LoadExport<dorrono_log_flush_delegate>(_nativeLibraryHandle, "dorrono_log_flush");
        dorrono_log_package_logs = LoadExport<dorrono_log_package_logs_delegate>(_nativeLibraryHandle, "dorrono_log_package_logs");
        dorrono_publish_raw = LoadExport<dorrono_publish_raw_delegate>(_nativeLibraryHandle, "dorrono_publish_raw");
        dorrono_publish_raw_name = LoadExport<dorrono_publish_raw_name_delegate>(_nativeLibraryHandle, "dorrono_publish_raw_name");
        dorrono_publish_reliable_raw = LoadExport<dorrono_publish_reliable_raw_delegate>(_nativeLibraryHandle, "dorrono_publish_reliable_raw");
        dorrono_publish_reliable_raw_name = LoadExport<dorrono_publish_reliable_raw_name_delegate>(_nativeLibraryHandle, "dorrono_publish_reliable_raw_name");
        dorrono_subscribe_raw = LoadExport<dorrono_subscribe_raw_delegate>(_nativeLibraryHandle, "dorrono_subscribe_raw");
        dorrono_subscribe_raw_name = LoadExport<dorrono_subscribe_raw_name_delegate>(_nativeLibraryHandle, "dorrono_subscribe_raw_name");
        dorrono_subscription_destroy = LoadExport<dorrono_subscription_destroy_delegate>(_nativeLibraryHandle, "dorrono_subscription_destroy");
        dorrono_get_reliability_stats = LoadExport<dorrono_get_reliability_stats_delegate>(_nativeLibraryHandle, "dorrono_get_reliability_stats");
        dorrono_pairing_code_encode = LoadExport<dorrono_pairing_code_encode_delegate>(_nativeLibraryHandle, "dorrono_pairing_code_encode");
        dorrono_pairing_code_decode = LoadExport<dorrono_pairing_code_decode_delegate>(_nativeLibraryHandle, "dorrono_pairing_code_decode");
        dorrono_get_production_status = LoadExport<dorrono_get_production_status_delegate>(_nativeLibraryHandle, "dorrono_get_production_status");
        dorrono_enter_production_mode = LoadExport<dorrono_enter_production_mode_delegate>(_nativeLibraryHandle, "dorrono_enter_production_mode");
        dorrono_apply_temporary_debug_grant = LoadExport<dorrono_apply_temporary_debug_grant_delegate>(_nativeLibraryHandle, "dorrono_apply_temporary_debug_grant");
        dorrono_disable_temporary_debug = LoadExport<dorrono_disable_temporary_debug_delegate>(_nativeLibraryHandle, "dorrono_disable_temporary_debug");
        dorrono_register_raw_service = LoadExport<dorrono_register_raw_service_delegate>(_nativeLibraryHandle, "dorrono_register_raw_service");
        dorrono_register_raw_service_name = LoadExport<dorrono_register_raw_service_name_delegate>(_nativeLibraryHandle, "dorrono_register_raw_service_name");
        dorrono_service_registration_destroy = LoadExport<dorrono_service_registration_destroy_delegate>(_nativeLibraryHandle, "dorrono_service_registration_destroy");
        dorrono_call_raw_service = LoadExport<dorrono_call_raw_service_delegate>(_nativeLibraryHandle, "dorrono_call_raw_service");
        dorrono_call_raw_service_name = LoadExport<dorrono_call_raw_service_name_delegate>(_nativeLibraryHandle, "dorrono_call_raw_service_name");
        dorrono_session_create = LoadExport<dorrono_session_create_delegate>(_nativeLibraryHandle, "dorrono_session_create");
        dorrono_session_create_with_options = LoadExport<dorrono_session_create_with_options_delegate>(_nativeLibraryHandle, "dorrono_session_create_with_options");
        dorrono_session_destroy = LoadExport<dorrono_session_destroy_delegate>(_nativeLibraryHandle, "dorrono_session_destroy");
        dorrono_discover_devices = LoadExport<dorrono_discover_devices_delegate>(_nativeLibraryHandle, "dorrono_discover_devices");
        dorrono_list_devices = LoadExport<dorrono_list_devices_delegate>(_nativeLibraryHandle, "dorrono_list_devices");
        dorrono_list_devices_v2 = LoadExport<dorrono_list_devices_v2_delegate>(_nativeLibraryHandle, "dorrono_list_devices_v2");
        dorrono_get_connected_device_info = LoadExport<dorrono_get_connected_device_info_delegate>(_nativeLibraryHandle, "dorrono_get_connected_device_info");
        dorrono_get_connected_device_info_v2 = LoadExport<dorrono_get_connected_device_info_v2_delegate>(_nativeLibraryHandle, "dorrono_get_connected_device_info_v2");
        dorrono_connect_device = LoadExport<dorrono_connect_device_delegate>(_nativeLibraryHandle, "dorrono_connect_device");
        dorrono_connect_device_info_v2 = LoadExport<dorrono_connect_device_info_v2_delegate>(_nativeLibraryHandle, "dorrono_connect_device_info_v2");
        dorrono_connect_with_pairing_code = LoadExport<dorrono_connect_with_pairing_code_delegate>(_nativeLibraryHandle, "dorrono_connect_with_pairing_code");
        dorrono_apply_pairing_code_to_session = LoadExport<dorrono_apply_pairing_code_to_session_delegate>(_nativeLibraryHandle, "dorrono_apply_pairing_code_to_session");
        dorrono_session_set_credential_input = LoadExport<dorrono_session_set_credential_input_delegate>(_nativeLibraryHandle, "dorrono_session_set_credential_input");
        dorrono_set_session_device_id = LoadExport<dorrono_set_session_device_id_delegate>(_nativeLibraryHandle, "dorrono_set_session_device_id");
        dorrono_set_session_device_info_v2 = LoadExport<dorrono_set_session_device_info_v2_delegate>(_nativeLibraryHandle, "dorrono_set_session_device_info_v2");
        dorrono_session_apply_wan_access_token = LoadExport<dorrono_session_apply_wan_access_token_delegate>(_nativeLibraryHandle, "dorrono_session_apply_wan_access_token");
        dorrono_session_save_credentials = LoadExport<dorrono_session_save_credentials_delegate>(_nativeLibraryHandle, "dorrono_session_save_credentials");
        dorrono_session_load_credentials = LoadExport<dorrono_session_load_credentials_delegate>(_nativeLibraryHandle, "dorrono_session_load_credentials");
        dorrono_prepare_session = LoadExport<dorrono_prepare_session_delegate>(_nativeLibraryHandle, "dorrono_prepare_session");
        dorrono_start_session = LoadExport<dorrono_start_session_delegate>(_nativeLibraryHandle, "dorrono_start_session");
        dorrono_stop_session = LoadExport<dorrono_stop_session_delegate>(_nativeLibraryHandle, "dorrono_stop_session");
        dorrono_wait_for_session_connected = LoadExport<dorrono_wait_for_session_connected_delegate>(_nativeLibraryHandle, "dorrono_wait_for_session_connected");
        dorrono_set_session_status_callback = LoadExport<dorrono_set_session_status_callback_delegate>(_nativeLibraryHandle, "dorrono_set_session_status_callback");
        dorrono_set_session_config = LoadExport<dorrono_set_session_config_delegate>(_nativeLibraryHandle, "dorrono_set_session_config");
        dorrono_get_session_config = LoadExport<dorrono_get_session_config_delegate>(_nativeLibraryHandle, "dorrono_get_session_config");
        dorrono_session_set_link_enabled = LoadExport<dorrono_session_set_link_enabled_delegate>(_nativeLibraryHandle, "dorrono_session_set_link_enabled");
        dorrono_get_session_state = LoadExport<dorrono_get_session_state_delegate>(_nativeLibraryHandle, "dorrono_get_session_state");
        dorrono_disconnect_device = LoadExport<dorrono_disconnect_device_delegate>(_nativeLibraryHandle, "dorrono_disconnect_device");
        dorrono_get_active_link = LoadExport<dorrono_get_active_link_delegate>(_nativeLibraryHandle, "dorrono_get_active_link");
        dorrono_get_last_error_message = LoadExport<dorrono_get_last_error_message_delegate>(_nativeLibraryHandle, "dorrono_get_last_error_message");
        dorrono_get_diagnostics_snapshot_json = LoadExport<dorrono_get_diagnostics_snapshot_json_delegate>(_nativeLibraryHandle, "dorrono_get_diagnostics_snapshot_json");
    }

    /// <summary>
    /// Takes the lock so a reader sees the result of a completed DisposeCore.
    /// </summary>
    internal bool IsDisposed
    {
        get
        {
            lock (_disposeLock)
            {
                return _disposed;
            }
        }
    }

    /// <summary>
    /// True once Dispose has freed a module this instance owns; a shared instance never frees it.
    /// </summary>
    internal bool IsUnloaded => _ownsHandle && IsDisposed;

    /// <summary>
    /// Shuts down native logging without disposing the library. Holding the lock means the module
    /// cannot be freed mid-call, and after disposal the method does nothing. Errors are swallowed,
    /// and because _disposed is not set, an owning instance still calls log shutdown again when it
    /// is disposed.
    /// </summary>
    internal void ShutdownLogNoThrow()
    {
        lock (_disposeLock)
        {
            if (_disposed)
            {
                return;
            }

            try
            {
                dorrono_log_shutdown();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Order matters: the first candidate that loads wins. The GALLANIX_LIBRARY_PATH override comes
    /// first, then files beside the application, then bare names, which the OS resolves through its
    /// own search path.
    /// </summary>
    public static IReadOnlyList<string> DefaultLibraryCandidates()
    {
        // The environment override is skipped when it is unset or whitespace, giving eight or nine
        // candidates. All four file names are listed on every operating system; those that cannot
        // load there simply fail and are recorded.
        var candidates = new List<string>();
        var overridePath = Environment.GetEnvironmentVariable("GALLANIX_LIBRARY_PATH");
        if (!string.IsNullOrWhiteSpace(overridePath))
        {
            candidates.Add(overridePath);
        }

        var baseDir = AppContext.BaseDirectory;
        candidates.Add(Path.Combine(baseDir, "libimos_sdk.dll"));
        candidates.Add(Path.Combine(baseDir, "gallanix.dll"));
        candidates.Add(Path.Combine(baseDir, "libimos_sdk.so"));
        candidates.Add(Path.Combine(baseDir, "libimos_sdk.dylib"));
        candidates.Add("libimos_sdk.dll");
        candidates.Add("gallanix.dll");
        candidates.Add("libimos_sdk.so");
        candidates.Add("libimos_sdk.dylib");
        return candidates;
    }

    /// <summary>
    /// An explicit path is the only candidate tried, with no fallback to the defaults; otherwise
    /// the default candidates are tried in order.
    /// </summary>
    private static IntPtr LoadNativeLibrary(string? path)
    {
        var candidates = string.IsNullOrWhiteSpace(path)
            ? DefaultLibraryCandidates()
            : new[] { path! };

        var failures = new List<string>();
        foreach (var candidate in candidates)
        {
            try
            {
                // Returns on the first successful load, and later candidates are not tried.
                return NativeLibrary.Load(candidate);
            }
            catch (Exception ex) when (ex is DllNotFoundException or BadImageFormatException or FileNotFoundException)
            {
                // Only not-found and wrong-format failures move on to the next candidate; any
                // other exception stops the search and propagates.
                failures.Add($"{candidate}: {ex.Message}");
            }
        }

        // The message lists each candidate with its own failure text, separated by semicolons.
        throw new DllNotFoundException($"Unable to load GALLANIX shared library. Tried: {string.Join("; ", failures)}");
    }

    /// <summary>
    /// Resolves an export by name and wraps its address in a delegate of type T, whose signature
    /// must match the native function.
    /// </summary>
    private static T LoadExport<T>(IntPtr nativeLibraryHandle, string exportName) where T : Delegate
    {
        var export = NativeLibrary.GetExport(nativeLibraryHandle, exportName);
        return Marshal.GetDelegateForFunctionPointer<T>(export);
    }

    public void Dispose()
    {
        DisposeCore();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Log shutdown must run before NativeLibrary.Free, because afterwards its export points into
    /// unloaded code. Its errors are swallowed so the module is still freed.
    /// </summary>
    private void DisposeCore()
    {
        lock (_disposeLock)
        {
            if (_disposed)
            {
                return;
            }

            // A shared instance skips both steps but is still marked disposed.
            if (_ownsHandle && _nativeLibraryHandle != IntPtr.Zero)
            {
                try
                {
                    dorrono_log_shutdown();
                }
                catch
                {
                }

                NativeLibrary.Free(_nativeLibraryHandle);
            }

            // Set last, under the lock, so IsUnloaded becomes true only after the module has
            // actually been freed.
            _disposed = true;
        }
    }

    /// <summary>
    /// Frees an owning instance's module if Dispose was never called; exceptions are swallowed so
    /// none escapes the finalizer thread.
    /// </summary>
    ~DorronoSdkLibrary()
    {
        try
        {
            DisposeCore();
        }
        catch
        {
            return;
        }
    }
}

/// <summary>
/// Reply payload from a service, paired with the message id of the request it answers.
/// </summary>
public readonly struct ServiceResponse
{
    public ServiceResponse(byte[] payload, ulong requestMsgId)
    {
        Payload = payload;
        RequestMsgId = requestMsgId;
    }

    public byte[] Payload { get; }

    public ulong RequestMsgId { get; }

    public string AsText(System.Text.Encoding? encoding = null)
    {
        // Defaults to the non-throwing UTF-8 decoder, so invalid bytes become replacement
        // characters instead of raising, unlike NativeText.
        return (encoding ?? System.Text.Encoding.UTF8).GetString(Payload);
    }

    public System.Text.Json.JsonElement AsJson()
    {
        // Parses the payload as UTF-8 JSON; an empty or malformed payload throws JsonException.
        return System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(Payload);
    }
}

internal static class ApiPayload
{
    /// <summary>
    /// Normalizes a service handler's return value to bytes. Null gives an empty array, a byte[] is
    /// returned as the same array without copying, a string is encoded with the non-throwing UTF-8
    /// encoder, and ReadOnlyMemory&lt;byte&gt; is copied into a new array. Any other type throws
    /// ArgumentException.
    /// </summary>
    public static byte[] CoercePayloadBytes(object? responseValue)
    {
        return responseValue switch
        {
            null => [],
            byte[] bytes => bytes,
            string text => System.Text.Encoding.UTF8.GetBytes(text),
            ReadOnlyMemory<byte> memory => memory.ToArray(),
            _ => throw new ArgumentException("service response must be null, byte[], string, or ReadOnlyMemory<byte>", nameof(responseValue))
        };
    }
}

/// <summary>
/// Managed copy of the native device record, with its fixed text buffers turned into strings.
/// </summary>
public readonly struct DeviceInfo
{
    public DeviceInfo(
        string device_id,
        string model,
        string serial_number,
        dorrono_link_type_t source_link,
        string ipv4_addr,
        ushort mqtt_port,
        ushort bootstrap_port,
        byte online)
    {
        DeviceId = device_id;
        Model = model;
        SerialNumber = serial_number;
        SourceLink = source_link;
        Ipv4Addr = ipv4_addr;
        MqttPort = mqtt_port;
        BootstrapPort = bootstrap_port;
        Online = online;
    }

    public string DeviceId { get; }

    public string Model { get; }

    public string SerialNumber { get; }

    public dorrono_link_type_t SourceLink { get; }

    public string Ipv4Addr { get; }

    public ushort MqttPort { get; }

    public ushort BootstrapPort { get; }

    public byte Online { get; }

    /// <summary>
    /// Allocates the four 64-byte text buffers the native struct expects, so each text field holds
    /// at most 63 UTF-8 bytes plus its terminator.
    /// </summary>
    internal static dorrono_device_info_t CreateNative()
    {
        return new dorrono_device_info_t
        {
            device_id = new byte[64],
            model = new byte[64],
            serial_number = new byte[64],
            ipv4_addr = new byte[64]
        };
    }

    /// <summary>
    /// Text fields decode up to their first zero byte and throw on invalid UTF-8, while numeric
    /// fields and source_link are copied unchanged.
    /// </summary>
    internal static DeviceInfo FromNative(dorrono_device_info_t native)
    {
        return new DeviceInfo(
            NativeText.ReadNullTerminatedUtf8(native.device_id),
            NativeText.ReadNullTerminatedUtf8(native.model),
            NativeText.ReadNullTerminatedUtf8(native.serial_number),
            native.source_link,
            NativeText.ReadNullTerminatedUtf8(native.ipv4_addr),
            native.mqtt_port,
            native.bootstrap_port,
            native.online);
    }

    /// <summary>
    /// A default DeviceInfo has null strings, which are written as empty text. A field longer than
    /// 63 UTF-8 bytes, or one containing a NUL, throws ArgumentException, and no native record is
    /// returned.
    /// </summary>
    internal dorrono_device_info_t ToNative()
    {
        var native = CreateNative();
        NativeText.WriteNullTerminatedUtf8(native.device_id, DeviceId ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.model, Model ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.serial_number, SerialNumber ?? string.Empty);
        native.source_link = SourceLink;
        NativeText.WriteNullTerminatedUtf8(native.ipv4_addr, Ipv4Addr ?? string.Empty);
        native.mqtt_port = MqttPort;
        native.bootstrap_port = BootstrapPort;
        native.online = Online;
        return native;
    }
}
