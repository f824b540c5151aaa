/*
 * Wraps a native SDK for .NET by pairing readonly structs with native structs and routing
 * library-wide calls through a static facade. Each struct's CreateNative allocates the byte arrays
 * that hold its text fields, ToNative writes strings into them with NativeText, and FromNative
 * turns a filled native struct back into an immutable managed value. DorronoSdk methods take an
 * optional library and otherwise use a shared default that GetDefaultLibrary creates or replaces.
 * Every native status is checked by NativeStatus.RequireOk, and text that the native side returns
 * is read from pinned buffers that grow and retry until they fit. FileTransfer and
 * ServiceRegistration own native handles through OwnedHandle and call native functions on them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dorrono;

/// <summary>
/// Immutable managed copy of a device description. Text fields are strings here and byte arrays on
/// the native side, and FromNative and ToNative convert them field by field in the same order as
/// the constructor's parameters.
/// </summary>
public readonly struct DeviceInfoV2
{
    /// <summary>
    /// Parameter names follow the native field names. Values are stored without validation, so
    /// nulls are accepted here, and ToNative later writes them as empty text.
    /// </summary>
    public DeviceInfoV2(
        string device_id,
        string local_device_id,
        string device_name,
        string model,
        string serial_number,
        dorrono_link_type_t source_link,
        string ipv4_addr,
        ushort mqtt_port,
        string usb_ipv4_addr,
        string lan_ipv4_addr,
        ushort usb_mqtt_port,
        ushort lan_mqtt_port,
        byte online,
        uint online_links_mask)
    {
        DeviceId = device_id; LocalDeviceId = local_device_id; DeviceName = device_name; Model = model;
        SerialNumber = serial_number; SourceLink = source_link; Ipv4Addr = ipv4_addr; MqttPort = mqtt_port;
        UsbIpv4Addr = usb_ipv4_addr; LanIpv4Addr = lan_ipv4_addr; UsbMqttPort = usb_mqtt_port;
        LanMqttPort = lan_mqtt_port; Online = online; OnlineLinksMask = online_links_mask;
    }

    public string DeviceId { get; }
    public string LocalDeviceId { get; }
    public string DeviceName { get; }
    public string Model { get; }
    public string SerialNumber { get; }
    public dorrono_link_type_t SourceLink { get; }
    public string Ipv4Addr { get; }
    public ushort MqttPort { get; }
    public string UsbIpv4Addr { get; }
    public string LanIpv4Addr { get; }
    public ushort UsbMqttPort { get; }
    public ushort LanMqttPort { get; }
    public byte Online { get; }
    public uint OnlineLinksMask { get; }

    /// <summary>
    /// Each text field of the native struct gets its own fresh array, and numeric fields stay zero.
    /// The arrays must exist before ToNative writes text into them or before the struct is handed
    /// by reference to a native call, as other methods here do with their own CreateNative.
    /// </summary>
    internal static dorrono_device_info_v2_t CreateNative()
    {
        return new dorrono_device_info_v2_t
        {
            device_id = new byte[64],
            local_device_id = new byte[64],
            device_name = new byte[64],
            model = new byte[64],
            serial_number = new byte[64],
            ipv4_addr = new byte[64],
            usb_ipv4_addr = new byte[64],
            lan_ipv4_addr = new byte[64]
        };
    }

    /// <summary>
    /// Numbers are copied unchanged and each byte array is turned back into a string by
    /// NativeText.ReadNullTerminatedUtf8. Nothing is validated, so whatever text is in the arrays
    /// becomes the property values.
    /// </summary>
    internal static DeviceInfoV2 FromNative(dorrono_device_info_v2_t native)
    {
        return new DeviceInfoV2(
            NativeText.ReadNullTerminatedUtf8(native.device_id),
            NativeText.ReadNullTerminatedUtf8(native.local_device_id),
            NativeText.ReadNullTerminatedUtf8(native.device_name),
            NativeText.ReadNullTerminatedUtf8(native.model),
            NativeText.ReadNullTerminatedUtf8(native.serial_number),
            native.source_link,
            NativeText.ReadNullTerminatedUtf8(native.ipv4_addr),
            native.mqtt_port,
            NativeText.ReadNullTerminatedUtf8(native.usb_ipv4_addr),
            NativeText.ReadNullTerminatedUtf8(native.lan_ipv4_addr),
            native.usb_mqtt_port,
            native.lan_mqtt_port,
            native.online,
            native.online_links_mask);
    }

    /// <summary>
    /// Starts from CreateNative so every array has its fixed length before any text is written. A
    /// null property, as in default(DeviceInfoV2), is written as an empty string rather than passed
    /// on.
    /// </summary>
    internal dorrono_device_info_v2_t ToNative()
    {
        var native = CreateNative();
        NativeText.WriteNullTerminatedUtf8(native.device_id, DeviceId ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.local_device_id, LocalDeviceId ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.device_name, DeviceName ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.model, Model ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.serial_number, SerialNumber ?? string.Empty);
        native.source_link = SourceLink;
        NativeText.WriteNullTerminatedUtf8(native.ipv4_addr, Ipv4Addr ?? string.Empty);
        native.mqtt_port = MqttPort;
        NativeText.WriteNullTerminatedUtf8(native.usb_ipv4_addr, UsbIpv4Addr ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.lan_ipv4_addr, LanIpv4Addr ?? string.Empty);
        native.usb_mqtt_port = UsbMqttPort;
        native.lan_mqtt_port = LanMqttPort;
        native.online = Online;
        native.online_links_mask = OnlineLinksMask;
        return native;
    }
}

/// <summary>
/// Describes a file to fetch, with the remote directory and the file name kept in separate native
/// arrays.
/// </summary>
public readonly struct FileDownloadRequest
{
    public FileDownloadRequest(dorrono_file_type_t file_type, dorrono_file_packaging_t packaging, string remote_directory, string file_name)
    {
        FileType = file_type; Packaging = packaging; RemoteDirectory = remote_directory; FileName = file_name;
    }

    public dorrono_file_type_t FileType { get; }
    public dorrono_file_packaging_t Packaging { get; }
    public string RemoteDirectory { get; }
    public string FileName { get; }

    /// <summary>
    /// The two arrays differ in length, so RemoteDirectory and FileName each have their own limit
    /// when ToNative writes them.
    /// </summary>
    internal static dorrono_file_download_request_t CreateNative()
    {
        return new dorrono_file_download_request_t
        {
            remote_directory = new byte[512],
            file_name = new byte[260]
        };
    }

    internal static FileDownloadRequest FromNative(dorrono_file_download_request_t native)
    {
        return new FileDownloadRequest(native.file_type, native.packaging, NativeText.ReadNullTerminatedUtf8(native.remote_directory), NativeText.ReadNullTerminatedUtf8(native.file_name));
    }

    internal dorrono_file_download_request_t ToNative()
    {
        var native = CreateNative();
        native.file_type = FileType;
        native.packaging = Packaging;
        NativeText.WriteNullTerminatedUtf8(native.remote_directory, RemoteDirectory ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.file_name, FileName ?? string.Empty);
        return native;
    }
}

/// <summary>
/// Snapshot of a transfer's state, counters and paths, produced by FileTransfer.GetResult through
/// CreateNative, a native call and FromNative.
/// </summary>
public readonly struct FileTransferResult
{
    public FileTransferResult(
        dorrono_status_t status,
        dorrono_file_transfer_state_t state,
        dorrono_file_transfer_direction_t direction,
        ulong bytes_transferred,
        ulong total_bytes,
        uint progress_permille,
        string file_id,
        string file_name,
        string local_path,
        string remote_path,
        string protocol,
        string transfer_path,
        string message)
    {
        Status = status; State = state; Direction = direction; BytesTransferred = bytes_transferred;
        TotalBytes = total_bytes; ProgressPermille = progress_permille; FileId = file_id; FileName = file_name;
        LocalPath = local_path; RemotePath = remote_path; Protocol = protocol; TransferPath = transfer_path; Message = message;
    }

    public dorrono_status_t Status { get; }
    public dorrono_file_transfer_state_t State { get; }
    public dorrono_file_transfer_direction_t Direction { get; }
    public ulong BytesTransferred { get; }
    public ulong TotalBytes { get; }
    public uint ProgressPermille { get; }
    public string FileId { get; }
    public string FileName { get; }
    public string LocalPath { get; }
    public string RemotePath { get; }
    public string Protocol { get; }
    public string TransferPath { get; }
    public string Message { get; }

    /// <summary>
    /// There are seven text arrays of several lengths. They are allocated here because GetResult
    /// passes this struct by reference to the native call and then reads the arrays back.
    /// </summary>
    internal static dorrono_file_transfer_result_t CreateNative()
    {
        return new dorrono_file_transfer_result_t
        {
            file_id = new byte[64],
            file_name = new byte[260],
            local_path = new byte[512],
            remote_path = new byte[512],
            protocol = new byte[64],
            transfer_path = new byte[512],
            message = new byte[256]
        };
    }

    internal static FileTransferResult FromNative(dorrono_file_transfer_result_t native)
    {
        return new FileTransferResult(
            native.status,
            native.state,
            native.direction,
            native.bytes_transferred,
            native.total_bytes,
            native.progress_permille,
            NativeText.ReadNullTerminatedUtf8(native.file_id),
            NativeText.ReadNullTerminatedUtf8(native.file_name),
            NativeText.ReadNullTerminatedUtf8(native.local_path),
            NativeText.ReadNullTerminatedUtf8(native.remote_path),
            NativeText.ReadNullTerminatedUtf8(native.protocol),
            NativeText.ReadNullTerminatedUtf8(native.transfer_path),
            NativeText.ReadNullTerminatedUtf8(native.message));
    }

    /// <summary>
    /// The reverse of FromNative: numbers are copied directly and null strings become empty text.
    /// </summary>
    internal dorrono_file_transfer_result_t ToNative()
    {
        var native = CreateNative();
        native.status = Status;
        native.state = State;
        native.direction = Direction;
        native.bytes_transferred = BytesTransferred;
        native.total_bytes = TotalBytes;
        native.progress_permille = ProgressPermille;
        NativeText.WriteNullTerminatedUtf8(native.file_id, FileId ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.file_name, FileName ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.local_path, LocalPath ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.remote_path, RemotePath ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.protocol, Protocol ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.transfer_path, TransferPath ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.message, Message ?? string.Empty);
        return native;
    }
}

/// <summary>
/// Pairs a direction, file type and packaging with the identifiers and paths of one transfer.
/// Conversion follows the same pattern as the other structs, with null strings written as empty.
/// </summary>
public readonly struct FileTransferTicket
{
    public FileTransferTicket(dorrono_file_transfer_direction_t direction, dorrono_file_type_t file_type, dorrono_file_packaging_t packaging, string file_id, string file_name, string remote_path, string protocol, string transfer_path)
    {
        Direction = direction; FileType = file_type; Packaging = packaging; FileId = file_id; FileName = file_name;
        RemotePath = remote_path; Protocol = protocol; TransferPath = transfer_path;
    }

    public dorrono_file_transfer_direction_t Direction { get; }
    public dorrono_file_type_t FileType { get; }
    public dorrono_file_packaging_t Packaging { get; }
    public string FileId { get; }
    public string FileName { get; }
    public string RemotePath { get; }
    public string Protocol { get; }
    public string TransferPath { get; }

    internal static dorrono_file_transfer_ticket_t CreateNative()
    {
        return new dorrono_file_transfer_ticket_t
        {
            file_id = new byte[64],
            file_name = new byte[260],
            remote_path = new byte[512],
            protocol = new byte[64],
            transfer_path = new byte[512]
        };
    }

    internal static FileTransferTicket FromNative(dorrono_file_transfer_ticket_t native)
    {
        return new FileTransferTicket(native.direction, native.file_type, native.packaging, NativeText.ReadNullTerminatedUtf8(native.file_id), NativeText.ReadNullTerminatedUtf8(native.file_name), NativeText.ReadNullTerminatedUtf8(native.remote_path), NativeText.ReadNullTerminatedUtf8(native.protocol), NativeText.ReadNullTerminatedUtf8(native.transfer_path));
    }

    internal dorrono_file_transfer_ticket_t ToNative()
    {
        var native = CreateNative();
        native.direction = Direction;
        native.file_type = FileType;
        native.packaging = Packaging;
        NativeText.WriteNullTerminatedUtf8(native.file_id, FileId ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.file_name, FileName ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.remote_path, RemotePath ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.protocol, Protocol ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.transfer_path, TransferPath ?? string.Empty);
        return native;
    }
}

/// <summary>
/// Overwrite is a byte rather than a bool, so whatever value the caller stores is copied unchanged
/// into the native struct.
/// </summary>
public readonly struct FileUploadRequest
{
    public FileUploadRequest(dorrono_file_type_t file_type, dorrono_file_packaging_t packaging, string remote_directory, string remote_file_name, byte overwrite)
    {
        FileType = file_type; Packaging = packaging; RemoteDirectory = remote_directory; RemoteFileName = remote_file_name; Overwrite = overwrite;
    }

    public dorrono_file_type_t FileType { get; }
    public dorrono_file_packaging_t Packaging { get; }
    public string RemoteDirectory { get; }
    public string RemoteFileName { get; }
    public byte Overwrite { get; }

    /// <summary>
    /// reserved gets a three-byte array so the field is not null. ToNative never writes it and
    /// FromNative drops it, so it leaves here all zero.
    /// </summary>
    internal static dorrono_file_upload_request_t CreateNative()
    {
        return new dorrono_file_upload_request_t
        {
            remote_directory = new byte[512],
            remote_file_name = new byte[260],
            reserved = new byte[3]
        };
    }

    internal static FileUploadRequest FromNative(dorrono_file_upload_request_t native)
    {
        return new FileUploadRequest(native.file_type, native.packaging, NativeText.ReadNullTerminatedUtf8(native.remote_directory), NativeText.ReadNullTerminatedUtf8(native.remote_file_name), native.overwrite);
    }

    internal dorrono_file_upload_request_t ToNative()
    {
        var native = CreateNative();
        native.file_type = FileType;
        native.packaging = Packaging;
        NativeText.WriteNullTerminatedUtf8(native.remote_directory, RemoteDirectory ?? string.Empty);
        NativeText.WriteNullTerminatedUtf8(native.remote_file_name, RemoteFileName ?? string.Empty);
        native.overwrite = Overwrite;
        return native;
    }
}

/// <summary>
/// Log settings used by DorronoSdk.InitializeLog and GetLogConfig. TruncateFile is a byte, which
/// the bool-taking InitializeLog overload sets to 1 or 0.
/// </summary>
public readonly struct LogConfig
{
    public LogConfig(dorrono_log_level_t level, byte truncate_file, string file_path)
    {
        Level = level;
        TruncateFile = truncate_file;
        FilePath = file_path;
    }

    public dorrono_log_level_t Level { get; }
    public byte TruncateFile { get; }
    public string FilePath { get; }

    internal static dorrono_log_config_t CreateNative()
    {
        return new dorrono_log_config_t
        {
            file_path = new byte[260]
        };
    }

    /// <summary>
    /// GetLogConfig calls this after the native call has had the struct, so FilePath is whatever
    /// text that call left in the array.
    /// </summary>
    internal static LogConfig FromNative(dorrono_log_config_t native)
    {
        return new LogConfig(
            native.level,
            native.truncate_file,
            NativeText.ReadNullTerminatedUtf8(native.file_path));
    }

    internal dorrono_log_config_t ToNative()
    {
        var native = CreateNative();
        native.level = Level;
        native.truncate_file = TruncateFile;
        NativeText.WriteNullTerminatedUtf8(native.file_path, FilePath ?? string.Empty);
        return native;
    }
}

/// <summary>
/// Result of DorronoSdk.PairingCodeDecode. It carries the address both as the uint Ipv4AddrBe and
/// as the text Ipv4Addr; the two are copied independently, and nothing here checks that they agree.
/// </summary>
public readonly struct PairingCodeInfo
{
    public PairingCodeInfo(byte version, uint ipv4_addr_be, uint verify_code, string ipv4_addr)
    {
        Version = version;
        Ipv4AddrBe = ipv4_addr_be;
        VerifyCode = verify_code;
        Ipv4Addr = ipv4_addr;
    }

    public byte Version { get; }
    public uint Ipv4AddrBe { get; }
    public uint VerifyCode { get; }
    public string Ipv4Addr { get; }

    /// <summary>
    /// Only the text address needs an array; the numeric fields start at zero.
    /// </summary>
    internal static dorrono_pairing_code_info_t CreateNative()
    {
        return new dorrono_pairing_code_info_t
        {
            ipv4_addr = new byte[16]
        };
    }

    internal static PairingCodeInfo FromNative(dorrono_pairing_code_info_t native)
    {
        return new PairingCodeInfo(
            native.version,
            native.ipv4_addr_be,
            native.verify_code,
            NativeText.ReadNullTerminatedUtf8(native.ipv4_addr));
    }

    internal dorrono_pairing_code_info_t ToNative()
    {
        var native = CreateNative();
        native.version = Version;
        native.ipv4_addr_be = Ipv4AddrBe;
        native.verify_code = VerifyCode;
        NativeText.WriteNullTerminatedUtf8(native.ipv4_addr, Ipv4Addr ?? string.Empty);
        return native;
    }
}

/// <summary>
/// Counters and timestamps copied one to one between native and managed form. The UnixMs fields are
/// ulong and most counters are uint, so the types in FromNative and ToNative must stay in step with
/// the constructor's parameters.
/// </summary>
public readonly struct ReliabilityStats
{
    public ReliabilityStats(
        ulong next_outgoing_msg_id,
        ulong last_published_msg_id,
        ulong last_incoming_message_unix_ms,
        ulong last_connection_lost_unix_ms,
        ulong last_connected_unix_ms,
        uint qos0_published,
        uint qos1_published,
        uint qos1_completed,
        uint qos1_failed,
        uint qos1_inflight,
        uint qos1_retry_attempts,
        uint qos1_expired,
        uint qos1_queue_depth,
        uint received_duplicates_dropped,
        uint incoming_messages_received,
        uint incoming_bytes_received,
        uint incoming_callbacks_delivered,
        uint mqtt_connection_lost_count,
        uint mqtt_connected_count,
        uint mqtt_is_connected,
        uint watchdog_reconnect_count,
        ulong last_watchdog_trigger_unix_ms)
    {
        NextOutgoingMsgId = next_outgoing_msg_id;
        LastPublishedMsgId = last_published_msg_id;
        LastIncomingMessageUnixMs = last_incoming_message_unix_ms;
        LastConnectionLostUnixMs = last_connection_lost_unix_ms;
        LastConnectedUnixMs = last_connected_unix_ms;
        Qos0Published = qos0_published;
        Qos1Published = qos1_published;
        Qos1Completed = qos1_completed;
        Qos1Failed = qos1_failed;
        Qos1Inflight = qos1_inflight;
        Qos1RetryAttempts = qos1_retry_attempts;
        Qos1Expired = qos1_expired;
        Qos1QueueDepth = qos1_queue_depth;
        ReceivedDuplicatesDropped = received_duplicates_dropped;
        IncomingMessagesReceived = incoming_messages_received;
        IncomingBytesReceived = incoming_bytes_received;
        IncomingCallbacksDelivered = incoming_callbacks_delivered;
        MqttConnectionLostCount = mqtt_connection_lost_count;
        MqttConnectedCount = mqtt_connected_count;
        MqttIsConnected = mqtt_is_connected;
        WatchdogReconnectCount = watchdog_reconnect_count;
        LastWatchdogTriggerUnixMs = last_watchdog_trigger_unix_ms;
    }

    public ulong NextOutgoingMsgId { get; }
    public ulong LastPublishedMsgId { get; }
    public ulong LastIncomingMessageUnixMs { get; }
    public ulong LastConnectionLostUnixMs { get; }
    public ulong LastConnectedUnixMs { get; }
    public uint Qos0Published { get; }
    public uint Qos1Published { get; }
    public uint Qos1Completed { get; }
    public uint Qos1Failed { get; }
    public uint Qos1Inflight { get; }
    public uint Qos1RetryAttempts { get; }
    public uint Qos1Expired { get; }
    public uint Qos1QueueDepth { get; }
    public uint ReceivedDuplicatesDropped { get; }
    public uint IncomingMessagesReceived { get; }
    public uint IncomingBytesReceived { get; }
    public uint IncomingCallbacksDelivered { get; }
    public uint MqttConnectionLostCount { get; }
    public uint MqttConnectedCount { get; }
    public uint MqttIsConnected { get; }
    public uint WatchdogReconnectCount { get; }
    public ulong LastWatchdogTriggerUnixMs { get; }

    /// <summary>
    /// The native struct has no arrays, so default is enough and every counter and timestamp starts
    /// at zero.
    /// </summary>
    internal static dorrono_reliability_stats_t CreateNative() => default;

    /// <summary>
    /// This is a positional constructor call. Swapping two neighbouring arguments of the same type,
    /// such as qos1_completed and qos1_failed, would still compile but mix up the values, so the
    /// order must match the constructor.
    /// </summary>
    internal static ReliabilityStats FromNative(dorrono_reliability_stats_t native)
    {
        return new ReliabilityStats(
            native.next_outgoing_msg_id,
            native.last_published_msg_id,
            native.last_incoming_message_unix_ms,
            native.last_connection_lost_unix_ms,
            native.last_connected_unix_ms,
            native.qos0_published,
            native.qos1_published,
            native.qos1_completed,
            native.qos1_failed,
            native.qos1_inflight,
            native.qos1_retry_attempts,
            native.qos1_expired,
            native.qos1_queue_depth,
            native.received_duplicates_dropped,
            native.incoming_messages_received,
            native.incoming_bytes_received,
            native.incoming_callbacks_delivered,
            native.mqtt_connection_lost_count,
            native.mqtt_connected_count,
            native.mqtt_is_connected,
            native.watchdog_reconnect_count,
            native.last_watchdog_trigger_unix_ms);
    }

    internal dorrono_reliability_stats_t ToNative()
    {
        var native = CreateNative();
        native.next_outgoing_msg_id = NextOutgoingMsgId;
        native.last_published_msg_id = LastPublishedMsgId;
        native.last_incoming_message_unix_ms = LastIncomingMessageUnixMs;
        native.last_connection_lost_unix_ms = LastConnectionLostUnixMs;
        native.last_connected_unix_ms = LastConnectedUnixMs;
        native.qos0_published = Qos0Published;
        native.qos1_published = Qos1Published;
        native.qos1_completed = Qos1Completed;
        native.qos1_failed = Qos1Failed;
        native.qos1_inflight = Qos1Inflight;
        native.qos1_retry_attempts = Qos1RetryAttempts;
        native.qos1_expired = Qos1Expired;
        native.qos1_queue_depth = Qos1QueueDepth;
        native.received_duplicates_dropped = ReceivedDuplicatesDropped;
        native.incoming_messages_received = IncomingMessagesReceived;
        native.incoming_bytes_received = IncomingBytesReceived;
        native.incoming_callbacks_delivered = IncomingCallbacksDelivered;
        native.mqtt_connection_lost_count = MqttConnectionLostCount;
        native.mqtt_connected_count = MqttConnectedCount;
        native.mqtt_is_connected = MqttIsConnected;
        native.watchdog_reconnect_count = WatchdogReconnectCount;
        native.last_watchdog_trigger_unix_ms = LastWatchdogTriggerUnixMs;
        return native;
    }
}

/// <summary>
/// Link selection and connect timeout for a session. AllowedLinksMask and PreferredLink are copied
/// as given, with no check here that the preferred link lies within the mask.
/// </summary>
public readonly struct SessionConfig
{
    public SessionConfig(uint allowed_links_mask, dorrono_link_type_t preferred_link, uint connect_timeout_ms)
    {
        AllowedLinksMask = allowed_links_mask;
        PreferredLink = preferred_link;
        ConnectTimeoutMs = connect_timeout_ms;
    }

    public uint AllowedLinksMask { get; }
    public dorrono_link_type_t PreferredLink { get; }
    public uint ConnectTimeoutMs { get; }

    /// <summary>
    /// No arrays in this struct, so its default value is a ready starting point for ToNative.
    /// </summary>
    internal static dorrono_session_config_t CreateNative() => default;

    internal static SessionConfig FromNative(dorrono_session_config_t native)
        => new(native.allowed_links_mask, native.preferred_link, native.connect_timeout_ms);

    internal dorrono_session_config_t ToNative()
    {
        var native = CreateNative();
        native.allowed_links_mask = AllowedLinksMask;
        native.preferred_link = PreferredLink;
        native.connect_timeout_ms = ConnectTimeoutMs;
        return native;
    }
}

/// <summary>
/// Holds a single config path, which ToNative writes as empty text when it is null.
/// </summary>
public readonly struct SessionCreateOptions
{
    public SessionCreateOptions(string sdk_config_path)
    {
        SdkConfigPath = sdk_config_path;
    }

    public string SdkConfigPath { get; }

    internal static dorrono_session_create_options_t CreateNative()
    {
        return new dorrono_session_create_options_t
        {
            sdk_config_path = new byte[260]
        };
    }

    internal static SessionCreateOptions FromNative(dorrono_session_create_options_t native)
    {
        return new SessionCreateOptions(NativeText.ReadNullTerminatedUtf8(native.sdk_config_path));
    }

    internal dorrono_session_create_options_t ToNative()
    {
        var native = CreateNative();
        NativeText.WriteNullTerminatedUtf8(native.sdk_config_path, SdkConfigPath ?? string.Empty);
        return native;
    }
}

/// <summary>
/// Static entry point for library-wide log and pairing-code calls. Each method falls back to the
/// shared default library when none is passed, so whichever call comes first may be the one that
/// creates it.
/// </summary>
public static class DorronoSdk
{
    /// <summary>
    /// Shared default library. GetDefaultLibrary replaces it when given a path or when it is null
    /// or disposed, and Shutdown reads it.
    /// </summary>
    private static DorronoSdkLibrary? _defaultLibrary;

    /// <summary>
    /// The static constructor runs once, before DorronoSdk is first used, so the exit hook is
    /// registered a single time per process and calls Shutdown even if the caller never does.
    /// </summary>
    static DorronoSdk()
    {
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Shutdown();
    }

    /// <summary>
    /// A non-blank path always builds a new shared library, after first shutting down the old one's
    /// log. A null or blank path reuses the existing instance unless it is missing or disposed. For
    /// example, two calls with a path give two different instances, while two calls without one
    /// return the same instance.
    /// </summary>
    public static DorronoSdkLibrary GetDefaultLibrary(string? path = null)
    {
        if (!string.IsNullOrWhiteSpace(path))
        {
            _defaultLibrary?.ShutdownLogNoThrow();
            _defaultLibrary = DorronoSdkLibrary.CreateShared(path);
        }
        else if (_defaultLibrary == null || _defaultLibrary.IsDisposed)
        {
            _defaultLibrary = DorronoSdkLibrary.CreateShared(null);
        }

        return _defaultLibrary;
    }

    /// <summary>
    /// Only the default library's log is shut down, and the field stays set. A later
    /// GetDefaultLibrary call without a path therefore returns the same instance unless it reports
    /// IsDisposed.
    /// </summary>
    public static void Shutdown()
    {
        // The field is copied to a local so that a replacement made meanwhile by GetDefaultLibrary
        // cannot change which instance this call shuts down.
        var library = _defaultLibrary;
        if (library is null)
        {
            return;
        }

        try
        {
            library.ShutdownLogNoThrow();
        }
        catch
        {
            // Process exit cleanup must be best-effort and non-throwing.
        }
    }

    /// <summary>
    /// Turns the bool into the byte flag LogConfig expects (true becomes 1) and forwards to the
    /// LogConfig overload, which resolves the library.
    /// </summary>
    public static void InitializeLog(
        string filePath,
        dorrono_log_level_t level = dorrono_log_level_t.DORRONO_LOG_LEVEL_INFO,
        bool truncateFile = false,
        DorronoSdkLibrary? library = null)
    {
        InitializeLog(new LogConfig(level, truncateFile ? (byte)1 : (byte)0, filePath), library);
    }

    public static void FlushLog(DorronoSdkLibrary? library = null)
    {
        NativeStatus.RequireOk((library ?? GetDefaultLibrary()).dorrono_log_flush(), "dorrono_log_flush");
    }

    public static LogConfig GetLogConfig(DorronoSdkLibrary? library = null)
    {
        library ??= GetDefaultLibrary();
        // The native struct is built with its file_path array already in place, since it is passed
        // by reference and FromNative reads that array afterwards.
        var native = LogConfig.CreateNative();
        // nameof(library.dorrono_log_get_config) gives the plain member name, so the label passed
        // to RequireOk matches the string literals used by the other calls.
        NativeStatus.RequireOk(library.dorrono_log_get_config(ref native), nameof(library.dorrono_log_get_config));
        return LogConfig.FromNative(native);
    }

    public static void InitializeLog(LogConfig config, DorronoSdkLibrary? library = null)
    {
        library ??= GetDefaultLibrary();
        var native = config.ToNative();
        NativeStatus.RequireOk(library.dorrono_log_initialize(ref native), nameof(library.dorrono_log_initialize));
    }

    /// <summary>
    /// Has the native side write the packaged result as text into a caller-supplied buffer. The
    /// buffer grows and the call is retried while the status is DORRONO_STATUS_BUFFER_TOO_SMALL;
    /// any other status goes to RequireOk before the buffer is read.
    /// </summary>
    public static string PackageLogs(DorronoSdkLibrary? library = null)
    {
        library ??= GetDefaultLibrary();
        // Only a first guess; the loop grows the buffer as needed.
        var capacity = 16384;
        while (true)
        {
            var buffer = new byte[capacity];
            // size goes in as the buffer length and comes back by reference from the native call.
            // On a too-small status it is taken as the required length.
            nuint size = (nuint)capacity;
            // Pinning keeps the array at a fixed address while native code writes through the raw
            // pointer from AddrOfPinnedObject.
            var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                var status = library.dorrono_log_package_logs(handle.AddrOfPinnedObject(), ref size);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    // The new capacity is the larger of double the old one and the reported size.
                    // With 16384 and a reported 40000 it becomes 40000; with a reported 100 it
                    // becomes 32768. The checked cast throws OverflowException if the reported
                    // size exceeds int.MaxValue.
                    capacity = Math.Max(capacity * 2, checked((int)size));
                    // continue leaves through the finally block, so the old buffer is unpinned
                    // before the next, larger one is pinned.
                    continue;
                }

                NativeStatus.RequireOk(status, "dorrono_log_package_logs");
                return NativeText.ReadNullTerminatedUtf8(buffer);
            }
            finally
            {
                // Runs on every exit path, including a retry and a throw from RequireOk, so no
                // buffer stays pinned after the method returns.
                handle.Free();
            }
        }
    }

    /// <summary>
    /// The pairing code string goes straight to the native decode call along with the struct from
    /// CreateNative; FromNative then builds the managed result from what that call left in it.
    /// </summary>
    public static PairingCodeInfo PairingCodeDecode(string pairingCode, DorronoSdkLibrary? library = null)
    {
        library ??= GetDefaultLibrary();
        var native = PairingCodeInfo.CreateNative();
        NativeStatus.RequireOk(library.dorrono_pairing_code_decode(pairingCode, ref native), nameof(library.dorrono_pairing_code_decode));
        return PairingCodeInfo.FromNative(native);
    }

    /// <summary>
    /// Uses the same grow-and-retry scheme as PackageLogs, passing the three numeric inputs
    /// unchanged on every attempt.
    /// </summary>
    public static string PairingCodeEncode(byte version, uint ipv4AddrBe, uint verifyCode, DorronoSdkLibrary? library = null)
    {
        library ??= GetDefaultLibrary();
        var capacity = 16384;
        while (true)
        {
            var buffer = new byte[capacity];
            nuint size = (nuint)capacity;
            var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                var status = library.dorrono_pairing_code_encode(version, ipv4AddrBe, verifyCode, handle.AddrOfPinnedObject(), ref size);
                if (status == dorrono_status_t.DORRONO_STATUS_BUFFER_TOO_SMALL)
                {
                    // Same growth rule as PackageLogs: the larger of doubling and the size the
                    // native call reported.
                    capacity = Math.Max(capacity * 2, checked((int)size));
                    continue;
                }

                NativeStatus.RequireOk(status, nameof(library.dorrono_pairing_code_encode));
                return NativeText.ReadNullTerminatedUtf8(buffer);
            }
            finally
            {
                handle.Free();
            }
        }
    }

    public static void SetLogLevel(dorrono_log_level_t level, DorronoSdkLibrary? library = null)
    {
        NativeStatus.RequireOk((library ?? GetDefaultLibrary()).dorrono_log_set_level(level), "dorrono_log_set_level");
    }

    /// <summary>
    /// Calls the native log shutdown directly; unlike the other log methods, it passes no status to
    /// RequireOk.
    /// </summary>
    public static void ShutdownLog(DorronoSdkLibrary? library = null)
    {
        (library ?? GetDefaultLibrary()).dorrono_log_shutdown();
    }

    public static void WriteLog(dorrono_log_level_t level, string message, DorronoSdkLibrary? library = null)
    {
        NativeStatus.RequireOk((library ?? GetDefaultLibrary()).dorrono_log_write(level, message), "dorrono_log_write");
    }
}

/// <summary>
/// Owns one native file transfer handle. The base class receives the destroy function's name and
/// any related objects, and Cancel, Wait and GetResult call native functions on Handle through
/// NativeLibrary.
/// </summary>
public sealed class FileTransfer : OwnedHandle<dorrono_file_transfer_handle_t>
{
    /// <summary>
    /// Internal, so instances come only from code in this assembly that already holds a native
    /// handle. ownedRefs are forwarded unchanged to OwnedHandle.
    /// </summary>
    internal FileTransfer(dorrono_file_transfer_handle_t handle, DorronoSdkLibrary library, params object?[] ownedRefs)
        : base(handle, library, nameof(library.dorrono_file_transfer_destroy), ownedRefs)
    {
    }

    public void Cancel()
    {
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_transfer_cancel(Handle), nameof(NativeLibrary.dorrono_file_transfer_cancel));
    }

    /// <summary>
    /// Close and Dispose are the same operation.
    /// </summary>
    public void Close() => Dispose();

    /// <summary>
    /// CreateNative allocates the arrays, the native call fills the struct by reference, and the
    /// result is copied into an immutable FileTransferResult. Each call gives a new snapshot.
    /// </summary>
    public FileTransferResult GetResult()
    {
        var native = FileTransferResult.CreateNative();
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_transfer_get_result(Handle, ref native), nameof(NativeLibrary.dorrono_file_transfer_get_result));
        return FileTransferResult.FromNative(native);
    }

    /// <summary>
    /// timeoutMs is forwarded unchanged. The method returns nothing, so the caller learns the
    /// outcome only from what RequireOk does with the status and from a later GetResult.
    /// </summary>
    public void Wait(uint timeoutMs)
    {
        NativeStatus.RequireOk(NativeLibrary.dorrono_file_transfer_wait(Handle, timeoutMs), nameof(NativeLibrary.dorrono_file_transfer_wait));
    }
}

/// <summary>
/// Owns a native service registration handle and the callback delegate handed to the base class. It
/// also collects pinned response buffers, which stay pinned until Dispose.
/// </summary>
public sealed class ServiceRegistration : OwnedHandle<dorrono_service_registration_handle_t>
{
    /// <summary>
    /// Each entry is a pinned GCHandle added through TrackResponseBuffer; Dispose frees them after
    /// the native handle is destroyed.
    /// </summary>
    private readonly List<GCHandle> _responseBuffers = [];

    internal ServiceRegistration(dorrono_service_registration_handle_t handle, DorronoSdkLibrary library, Delegate callbackRef)
        : base(handle, library, nameof(library.dorrono_service_registration_destroy), callbackRef)
    {
    }

    /// <summary>
    /// Takes over an already allocated handle, so the caller should leave freeing it to Dispose.
    /// </summary>
    internal void TrackResponseBuffer(GCHandle handle)
    {
        _responseBuffers.Add(handle);
    }

    /// <summary>
    /// The pinned response buffers are released only after the base class has destroyed the native
    /// handle, since native code may still read a response until then; if destroy throws they stay
    /// pinned. The IsDisposed check keeps a second Dispose from freeing them twice, and IsAllocated
    /// skips handles that are already freed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (IsDisposed)
        {
            return;
        }

        base.Dispose(disposing);
        foreach (var handle in _responseBuffers)
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }

        // Clearing drops the freed handles, so the list keeps no entries that point to released
        // buffers.
        _responseBuffers.Clear();
    }

    /// <summary>
    /// Close and Dispose are the same operation.
    /// </summary>
    public void Close() => Dispose();
}
