/*
 * Declares the Cdecl function-pointer delegate types that native entry points are bound to, and
 * the callback types that native code calls back through. Strings are marshaled as UTF-8 and
 * structs as the sequential layouts of DorronoStructs. Most entry points return a dorrono_status_t
 * and deliver their data through ref or out parameters. Variable-length results go into a
 * caller-supplied IntPtr buffer whose capacity travels in a ref nuint size. File transfers come in
 * blocking and handle-based asynchronous forms; the asynchronous forms pair with the wait,
 * get_result, cancel and destroy delegates that take the returned handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorrono
{
    // Native function delegates

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_apply_pairing_code_to_session_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string pairing_code, ref dorrono_pairing_code_info_t out_target);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_apply_temporary_debug_grant_delegate(dorrono_session_handle_t session, ref dorrono_temporary_debug_grant_t grant, ref dorrono_production_status_t out_status);

    /// <summary>
    /// Sends a request to an explicit topic and service name and blocks for up to timeout_ms. The
    /// response is written into out_response_payload, memory the caller allocates. Its capacity
    /// goes in through inout_response_payload_size, which is passed by ref so native code can also
    /// write a length back. The id of the request message comes back in out_request_msg_id.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_call_raw_service_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string topic_name, [MarshalAs(UnmanagedType.LPUTF8Str)] string service_name, IntPtr request_payload, nuint request_payload_size, dorrono_encoding_t encoding, uint timeout_ms, IntPtr out_response_payload, ref nuint inout_response_payload_size, ref ulong out_request_msg_id);

    /// <summary>
    /// Same buffer and timeout contract as dorrono_call_raw_service, but the topic is resolved from
    /// the service name and route_scope instead of being passed in.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_call_raw_service_name_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string service_name, dorrono_topic_route_scope_t route_scope, IntPtr request_payload, nuint request_payload_size, dorrono_encoding_t encoding, uint timeout_ms, IntPtr out_response_payload, ref nuint inout_response_payload_size, ref ulong out_request_msg_id);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_connect_device_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string device_id);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_connect_device_info_v2_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string device_id);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_connect_with_pairing_code_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string pairing_code, ref dorrono_pairing_code_info_t out_target);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_disable_temporary_debug_delegate(dorrono_session_handle_t session, ref dorrono_production_status_t out_status);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_disconnect_device_delegate(dorrono_session_handle_t session);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_discover_devices_delegate(dorrono_session_handle_t session);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_enter_production_mode_delegate(dorrono_session_handle_t session);

    /// <summary>
    /// The marshaler turns progress_callback and complete_callback into native function pointers.
    /// Managed code must keep both delegate instances referenced until the transfer has finished;
    /// otherwise the GC may collect them while native code still holds the pointers. The handle
    /// written to out_transfer is what the wait, get_result, cancel and destroy delegates take.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_download_async_delegate(dorrono_session_handle_t session, in dorrono_file_download_request_t request, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, dorrono_file_transfer_progress_callback_t progress_callback, dorrono_file_transfer_complete_callback_t complete_callback, IntPtr user_data, out dorrono_file_transfer_handle_t out_transfer);

    /// <summary>
    /// Asynchronous form that names the file through a transfer ticket instead of a download
    /// request; the callback lifetime rule of the request-based form applies unchanged.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_download_by_ticket_async_delegate(dorrono_session_handle_t session, in dorrono_file_transfer_ticket_t ticket, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, dorrono_file_transfer_progress_callback_t progress_callback, dorrono_file_transfer_complete_callback_t complete_callback, IntPtr user_data, out dorrono_file_transfer_handle_t out_transfer);

    /// <summary>
    /// Blocking form: the final transfer result is filled into out_result, so no transfer handle or
    /// callbacks are involved.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_download_by_ticket_delegate(dorrono_session_handle_t session, in dorrono_file_transfer_ticket_t ticket, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, ref dorrono_file_transfer_result_t out_result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_download_delegate(dorrono_session_handle_t session, in dorrono_file_download_request_t request, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, ref dorrono_file_transfer_result_t out_result);

    /// <summary>
    /// Works on a handle from one of the asynchronous start calls and returns only a status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_transfer_cancel_delegate(dorrono_file_transfer_handle_t transfer);

    /// <summary>
    /// result arrives as a raw pointer, not a marshaled struct, so the receiver has to read it
    /// itself, for example with Marshal.PtrToStructure. user_data mirrors the user_data argument of
    /// the asynchronous start calls.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dorrono_file_transfer_complete_callback_t(IntPtr result, IntPtr user_data);

    /// <summary>
    /// Returns void, so releasing a handle reports no failure; a handle should not be passed to the
    /// other transfer delegates after this call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dorrono_file_transfer_destroy_delegate(dorrono_file_transfer_handle_t transfer);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_transfer_get_result_delegate(dorrono_file_transfer_handle_t transfer, ref dorrono_file_transfer_result_t out_result);

    /// <summary>
    /// Like the completion callback, progress is a raw pointer that the receiver must read itself.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dorrono_file_transfer_progress_callback_t(IntPtr progress, IntPtr user_data);

    /// <summary>
    /// Blocks for up to timeout_ms milliseconds; the result is then read with
    /// dorrono_file_transfer_get_result.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_transfer_wait_delegate(dorrono_file_transfer_handle_t transfer, uint timeout_ms);

    /// <summary>
    /// Upload counterpart of dorrono_file_download_async, with the same callback lifetime rule and
    /// the same kind of handle.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_upload_async_delegate(dorrono_session_handle_t session, in dorrono_file_upload_request_t request, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, dorrono_file_transfer_progress_callback_t progress_callback, dorrono_file_transfer_complete_callback_t complete_callback, IntPtr user_data, out dorrono_file_transfer_handle_t out_transfer);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_upload_by_ticket_async_delegate(dorrono_session_handle_t session, in dorrono_file_transfer_ticket_t ticket, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, dorrono_file_transfer_progress_callback_t progress_callback, dorrono_file_transfer_complete_callback_t complete_callback, IntPtr user_data, out dorrono_file_transfer_handle_t out_transfer);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_upload_by_ticket_delegate(dorrono_session_handle_t session, in dorrono_file_transfer_ticket_t ticket, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, ref dorrono_file_transfer_result_t out_result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_file_upload_delegate(dorrono_session_handle_t session, in dorrono_file_upload_request_t request, [MarshalAs(UnmanagedType.LPUTF8Str)] string local_path, ref dorrono_file_transfer_result_t out_result);

    /// <summary>
    /// Returns the link directly instead of a status, so failure can only appear as a link value
    /// such as DORRONO_LINK_NONE.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_link_type_t dorrono_get_active_link_delegate(dorrono_session_handle_t session);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_connected_device_info_delegate(dorrono_session_handle_t session, ref dorrono_device_info_t out_device);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_connected_device_info_v2_delegate(dorrono_session_handle_t session, ref dorrono_device_info_v2_t out_device);

    /// <summary>
    /// Uses the caller-buffer pattern: out_json points at memory the caller allocates, and
    /// inout_json_size carries its capacity by ref.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_diagnostics_snapshot_json_delegate(dorrono_session_handle_t session, IntPtr out_json, ref nuint inout_json_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_last_error_message_delegate(dorrono_session_handle_t session, IntPtr out_message, ref nuint inout_message_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_production_status_delegate(dorrono_session_handle_t session, ref dorrono_production_status_t out_status);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_reliability_stats_delegate(dorrono_session_handle_t session, ref dorrono_reliability_stats_t out_stats);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_get_session_config_delegate(dorrono_session_handle_t session, ref dorrono_session_config_t out_config);

    /// <summary>
    /// Like dorrono_get_active_link, this returns a state value directly rather than a status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_session_state_t dorrono_get_session_state_delegate(dorrono_session_handle_t session);

    /// <summary>
    /// The device list comes back as JSON text in the caller's buffer. The v2 variant below has the
    /// same signature but is a separate entry point.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_list_devices_delegate(dorrono_session_handle_t session, IntPtr out_devices_json, ref nuint inout_devices_json_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_list_devices_v2_delegate(dorrono_session_handle_t session, IntPtr out_devices_json, ref nuint inout_devices_json_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_log_flush_delegate();

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_log_get_config_delegate(ref dorrono_log_config_t out_config);

    /// <summary>
    /// config is passed by ref, so the struct, including its fixed 260-byte file_path array, is
    /// marshaled across in full.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_log_initialize_delegate(ref dorrono_log_config_t config);

    /// <summary>
    /// The archive path is returned as text in the caller's buffer, with the capacity in
    /// inout_archive_path_size.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_log_package_logs_delegate(IntPtr out_archive_path, ref nuint inout_archive_path_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_log_set_level_delegate(dorrono_log_level_t level);

    /// <summary>
    /// Returns void, unlike the other log calls, so a failure during shutdown cannot be reported.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dorrono_log_shutdown_delegate();

    /// <summary>
    /// message is marshaled as a UTF-8 C string for the duration of the call only.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_log_write_delegate(dorrono_log_level_t level, [MarshalAs(UnmanagedType.LPUTF8Str)] string message);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_pairing_code_decode_delegate([MarshalAs(UnmanagedType.LPUTF8Str)] string pairing_code, ref dorrono_pairing_code_info_t out_info);

    /// <summary>
    /// ipv4_addr_be is in network byte order; encoded codes fit DORRONO_PAIRING_CODE_BUFFER_LENGTH.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_pairing_code_encode_delegate(byte version, uint ipv4_addr_be, uint verify_code, IntPtr out_code, ref nuint inout_code_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_prepare_session_delegate(dorrono_session_handle_t session);

    /// <summary>
    /// qos is a plain int passed straight through, so no range is enforced on the managed side.
    /// encoding states how the payload bytes are to be read.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_publish_raw_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string topic_name, IntPtr payload, nuint payload_size, dorrono_encoding_t encoding, int qos);
}
