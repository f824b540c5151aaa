/*
 * Declares the interop vocabulary shared by the session layer. It holds int-backed enums for
 * status codes, session states and route scopes, and generic payload interfaces whose static
 * abstract members let generic code decode a message and read its routing metadata through a type
 * parameter. It also holds Cdecl callback delegates and sequential structs that cross the native
 * boundary. Enum numbers and struct field order form the binary contract.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace Dorrono
{
    /// <summary>
    /// Most native calls return this type. OK is 0, so a default-initialized status reads as
    /// success. Each explicit value must keep matching the native side, because the number itself
    /// crosses the boundary.
    /// </summary>
    public enum dorrono_status_t : int
    {
        DORRONO_STATUS_OK = 0,
        DORRONO_STATUS_UNIMPLEMENTED = 1,
        DORRONO_STATUS_INVALID_ARGUMENT = 2,
        DORRONO_STATUS_INTERNAL_ERROR = 3,
        DORRONO_STATUS_BUFFER_TOO_SMALL = 4,
        DORRONO_STATUS_FORMAT_ERROR = 5,
        DORRONO_STATUS_CHECKSUM_MISMATCH = 6,
        DORRONO_STATUS_INVALID_STATE = 7,
        DORRONO_STATUS_NOT_FOUND = 8,
        DORRONO_STATUS_IO_ERROR = 9,
        DORRONO_STATUS_PROTOCOL_ERROR = 10,
        DORRONO_STATUS_TIMEOUT = 11
    }

    /// <summary>
    /// The session status callback receives this together with the active link.
    /// </summary>
    public enum dorrono_session_state_t : int
    {
        DORRONO_SESSION_STATE_IDLE = 0,
        DORRONO_SESSION_STATE_PREPARED = 1,
        DORRONO_SESSION_STATE_CONNECTING = 2,
        DORRONO_SESSION_STATE_CONNECTED = 3,
        DORRONO_SESSION_STATE_STOPPED = 4,
        DORRONO_SESSION_STATE_FAILED = 5
    }

    /// <summary>
    /// Passed with a message name to the by-name publish, subscribe and register calls. GLOBAL is
    /// 0, so it is the default value.
    /// </summary>
    public enum dorrono_topic_route_scope_t : int
    {
        DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL = 0,
        DORRONO_TOPIC_ROUTE_SCOPE_DEVICE = 1
    }
}

namespace Dorrono.Generated
{
    /// <summary>
    /// Serialization goes through an instance, while decoding is a static abstract call such as
    /// TSelf.FromDorronoPayloadBytes, which needs a C# 11 or later compiler.
    /// </summary>
    public interface IDorronoPayload<TSelf>
        where TSelf : class
    {
        byte[] ToDorronoPayloadBytes();
        static abstract TSelf FromDorronoPayloadBytes(byte[] payload);
    }

    public interface IDorronoJsonPayload<TSelf>
        where TSelf : class
    {
        string ToJson();
        static abstract TSelf FromJson(string json);
    }

    /// <summary>
    /// The self-referencing constraint makes the static metadata resolve on the concrete type, so a
    /// generic helper can read TSelf.DorronoQos or TSelf.DorronoMessageName.
    /// </summary>
    public interface IDorronoTopicMessage<TSelf> : IDorronoJsonPayload<TSelf>, IDorronoPayload<TSelf>
        where TSelf : class, IDorronoTopicMessage<TSelf>
    {
        static abstract string DorronoMessageName { get; }
        static abstract dorrono_topic_route_scope_t DorronoRouteScope { get; }
        static abstract dorrono_encoding_t DorronoEncoding { get; }
        static abstract string DorronoDirection { get; }
        static abstract uint DorronoQos { get; }
        static abstract bool DorronoRetain { get; }
    }

    /// <summary>
    /// TResponse must implement both payload interfaces, so generic service code can encode or
    /// decode a response either as JSON or as bytes.
    /// </summary>
    public interface IDorronoServiceRequest<TSelf, TResponse> : IDorronoJsonPayload<TSelf>, IDorronoPayload<TSelf>
        where TSelf : class, IDorronoServiceRequest<TSelf, TResponse>
        where TResponse : class, IDorronoJsonPayload<TResponse>, IDorronoPayload<TResponse>
    {
        static abstract string DorronoServiceName { get; }
        static abstract dorrono_topic_route_scope_t DorronoRouteScope { get; }
        static abstract dorrono_encoding_t DorronoEncoding { get; }
        static abstract string DorronoDirection { get; }
    }
}

namespace Dorrono
{
    /// <summary>
    /// Native code keeps only a function pointer. The managed delegate passed for this type must
    /// therefore stay referenced while it is registered, or the garbage collector may collect it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dorrono_raw_message_callback_t(IntPtr topic_name, IntPtr payload, UIntPtr payload_size, IntPtr user_data);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate dorrono_status_t dorrono_raw_service_handler_t(
        IntPtr topic_name,
        IntPtr service_name,
        IntPtr request_payload,
        UIntPtr request_payload_size,
        dorrono_encoding_t encoding,
        IntPtr out_response_payload,
        IntPtr out_response_payload_size,
        IntPtr user_data);

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_session_config_t
    {
        public uint allowed_links_mask;
        public dorrono_link_type_t preferred_link;
        public uint connect_timeout_ms;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_temporary_debug_grant_t
    {
        public IntPtr interfaces;
        public uint boots;
        public uint ttl_seconds;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_session_create_options_t
    {
        /// <summary>
        /// Marshaled inline as a fixed 260-byte array rather than as a pointer, which keeps the
        /// struct a fixed size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] sdk_config_path;
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dorrono_session_status_callback_t(dorrono_session_state_t session_state, dorrono_link_type_t active_link, IntPtr user_data);

    /// <summary>
    /// Five ulongs (40 bytes) and then sixteen uints (64 bytes) put last_watchdog_trigger_unix_ms
    /// at offset 104, which is already 8-aligned, for a 112-byte struct. Adding or reordering
    /// fields shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_reliability_stats_t
    {
        public ulong next_outgoing_msg_id;
        public ulong last_published_msg_id;
        public ulong last_incoming_message_unix_ms;
        public ulong last_connection_lost_unix_ms;
        public ulong last_connected_unix_ms;
        public uint qos0_published;
        public uint qos1_published;
        public uint qos1_completed;
        public uint qos1_failed;
        public uint qos1_inflight;
        public uint qos1_retry_attempts;
        public uint qos1_expired;
        public uint qos1_queue_depth;
        public uint received_duplicates_dropped;
        public uint incoming_messages_received;
        public uint incoming_bytes_received;
        public uint incoming_callbacks_delivered;
        public uint mqtt_connection_lost_count;
        public uint mqtt_connected_count;
        public uint mqtt_is_connected;
        public uint watchdog_reconnect_count;
        public ulong last_watchdog_trigger_unix_ms;
    }
}
