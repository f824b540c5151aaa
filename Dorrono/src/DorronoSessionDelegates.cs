/*
 * Declares the Cdecl signatures of the native session functions, with every string marshaled as a
 * UTF-8 pointer. The two create functions output a session handle, and the other session functions
 * take that handle. Subscribe and register calls output subscription or registration handles,
 * which their own destroy delegates release. Topic operations come in two forms: one addressed by
 * topic_name, and one by message_name plus route scope, the pair each generated topic metadata
 * class supplies.
 */
namespace Dorrono;

using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Text.Json;

/// <summary>
/// qos is an int here, while the generated metadata stores Qos as a uint, so callers cast it; for
/// example, FileChunkTopic.Qos 1u becomes 1. The payload is a raw pointer with a separate byte
/// count, so managed bytes must be pinned or copied to native memory for the call.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_publish_raw_name_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string message_name, dorrono_topic_route_scope_t route_scope, IntPtr payload, UIntPtr payload_size, dorrono_encoding_t encoding, int qos);
 
/// <summary>
/// The reliable variants take no qos argument. They report the assigned id through ref out_msg_id,
/// so the caller must initialize the ulong before passing it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_publish_reliable_raw_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string topic_name, IntPtr payload, UIntPtr payload_size, dorrono_encoding_t encoding, ref ulong out_msg_id);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_publish_reliable_raw_name_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string message_name, dorrono_topic_route_scope_t route_scope, IntPtr payload, UIntPtr payload_size, dorrono_encoding_t encoding, ref ulong out_msg_id);
 
/// <summary>
/// The handler instance must stay referenced while the registration exists, because native code
/// holds only a function pointer to it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_register_raw_service_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string topic_name, [MarshalAs(UnmanagedType.LPUTF8Str)] string service_name, dorrono_raw_service_handler_t handler, IntPtr user_data, out dorrono_service_registration_handle_t out_registration);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_register_raw_service_name_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string service_name, dorrono_topic_route_scope_t route_scope, dorrono_raw_service_handler_t handler, IntPtr user_data, out dorrono_service_registration_handle_t out_registration);
 
/// <summary>
/// Returns void, so a failed release cannot be reported through a status.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void dorrono_service_registration_destroy_delegate(dorrono_service_registration_handle_t registration);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_apply_wan_access_token_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string api_base_url, [MarshalAs(UnmanagedType.LPUTF8Str)] string access_token);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_create_delegate(out dorrono_session_handle_t out_session);
 
/// <summary>
/// options is passed by readonly reference. Its sdk_config_path field is marshaled as an inline
/// 260-byte array.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_create_with_options_delegate(out dorrono_session_handle_t out_session, in dorrono_session_create_options_t options);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void dorrono_session_destroy_delegate(dorrono_session_handle_t session);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_load_credentials_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string file_path);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_save_credentials_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string file_path);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_set_credential_input_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string pairing_code);
 
/// <summary>
/// enabled is an int rather than a bool, so the caller passes a plain integer such as 1 or 0
/// instead of relying on bool marshaling.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_session_set_link_enabled_delegate(dorrono_session_handle_t session, dorrono_link_type_t link_type, int enabled);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_set_session_config_delegate(dorrono_session_handle_t session, in dorrono_session_config_t config);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_set_session_device_id_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string device_id);
 
/// <summary>
/// Takes the same single device_id string as the plain device id setter above.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_set_session_device_info_v2_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string device_id);
 
/// <summary>
/// As with the service handler, the callback delegate must stay referenced for as long as native
/// code may call it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_set_session_status_callback_delegate(dorrono_session_handle_t session, dorrono_session_status_callback_t callback, IntPtr user_data);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_start_session_delegate(dorrono_session_handle_t session);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_stop_session_delegate(dorrono_session_handle_t session);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_subscribe_raw_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string topic_name, dorrono_raw_message_callback_t callback, IntPtr user_data, out dorrono_subscription_handle_t out_subscription);
 
/// <summary>
/// The by-name subscription pairs a generated Name constant with its RouteScope constant instead of
/// a full topic string.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_subscribe_raw_name_delegate(dorrono_session_handle_t session, [MarshalAs(UnmanagedType.LPUTF8Str)] string message_name, dorrono_topic_route_scope_t route_scope, dorrono_raw_message_callback_t callback, IntPtr user_data, out dorrono_subscription_handle_t out_subscription);
 
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void dorrono_subscription_destroy_delegate(dorrono_subscription_handle_t subscription);
 
/// <summary>
/// timeout_ms is in milliseconds; expiry is reported as DORRONO_STATUS_TIMEOUT.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate dorrono_status_t dorrono_wait_for_session_connected_delegate(dorrono_session_handle_t session, uint timeout_ms);
