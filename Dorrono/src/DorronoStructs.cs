/*
 * Defines the constants and sequential-layout structs that the native delegates fill in or read.
 * Fixed-size text and address fields are inline byte arrays whose SizeConst must match the native
 * buffer sizes. Flags are single bytes, and reserved bytes keep the field order identical to the
 * native side. Link masks are bit flags, while the link enum uses ordinals.
 */
using System.Runtime.InteropServices;

namespace Dorrono
{
    public static class DorronoConstants
    {
        public const int DORRONO_PAIRING_CODE_VERSION_V1 = 1;
        public const int DORRONO_PAIRING_CODE_CANONICAL_LENGTH = 15;
        /// <summary>
        /// One byte longer than the 15-character canonical code, which leaves room for a
        /// terminating zero when the code is written as a C string.
        /// </summary>
        public const int DORRONO_PAIRING_CODE_BUFFER_LENGTH = 16;
        public const int DORRONO_LINK_MASK_NONE = 0;
        /// <summary>
        /// Each mask bit sits at the ordinal of the matching dorrono_link_type_t, so the mask
        /// equals 1 &lt;&lt; (int)link. For example, USB has ordinal 3, so its mask is 1 &lt;&lt; 3
        /// = 8. Bit 0 stays unused because NONE maps to mask 0.
        /// </summary>
        public const int DORRONO_LINK_MASK_LAN = 1 << 1;
        public const int DORRONO_LINK_MASK_WAN = 1 << 2;
        public const int DORRONO_LINK_MASK_USB = 1 << 3;
        public const int DORRONO_LINK_MASK_LAN_RJ45 = 1 << 4;
    }

    // Structs

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_device_info_t
    {
        /// <summary>
        /// ByValArray fields are embedded inline. When such a struct is marshaled to native code,
        /// each array must have exactly SizeConst elements, or the marshaler throws. The text is
        /// held as raw bytes, and converting it to a string is left to the caller.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] device_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] model;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] serial_number;
        public dorrono_link_type_t source_link;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] ipv4_addr;
        public ushort mqtt_port;
        public ushort bootstrap_port;
        /// <summary>
        /// Flag held as a single byte rather than a bool, so it keeps a one-byte native layout.
        /// </summary>
        public byte online;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_device_info_v2_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] device_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] local_device_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] device_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] model;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] serial_number;
        public dorrono_link_type_t source_link;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] ipv4_addr;
        public ushort mqtt_port;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] usb_ipv4_addr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] lan_ipv4_addr;
        public ushort usb_mqtt_port;
        public ushort lan_mqtt_port;
        public byte online;
        /// <summary>
        /// This bit set is read against the DORRONO_LINK_MASK_* values, not against
        /// dorrono_link_type_t ordinals.
        /// </summary>
        public uint online_links_mask;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_file_download_request_t
    {
        public dorrono_file_type_t file_type;
        public dorrono_file_packaging_t packaging;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] remote_directory;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] file_name;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_file_transfer_result_t
    {
        public dorrono_status_t status;
        public dorrono_file_transfer_state_t state;
        public dorrono_file_transfer_direction_t direction;
        public ulong bytes_transferred;
        public ulong total_bytes;
        /// <summary>
        /// Progress in parts per thousand, so 500 means half done.
        /// </summary>
        public uint progress_permille;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] file_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] file_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] local_path;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] remote_path;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] protocol;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] transfer_path;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] message;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_file_transfer_ticket_t
    {
        public dorrono_file_transfer_direction_t direction;
        public dorrono_file_type_t file_type;
        public dorrono_file_packaging_t packaging;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] file_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] file_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] remote_path;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] protocol;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] transfer_path;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_file_upload_request_t
    {
        public dorrono_file_type_t file_type;
        public dorrono_file_packaging_t packaging;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] remote_directory;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] remote_file_name;
        /// <summary>
        /// overwrite is a byte flag. Together with the 3-byte reserved array it pads out a 4-byte
        /// group: after 4 + 4 + 512 + 260 = 780 bytes, overwrite sits at 780, reserved at 781–783,
        /// and the struct size is 784.
        /// </summary>
        public byte overwrite;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] reserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_log_config_t
    {
        public dorrono_log_level_t level;
        public byte truncate_file;
        public byte reserved0;
        public byte reserved1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] file_path;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_pairing_code_info_t
    {
        public byte version;
        /// <summary>
        /// Under sequential layout, the uint after the one-byte version is aligned to 4. That puts
        /// ipv4_addr_be at offset 4, verify_code at 8 and ipv4_addr at 12, for 28 bytes in total.
        /// </summary>
        public uint ipv4_addr_be;
        public uint verify_code;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ipv4_addr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dorrono_production_status_t
    {
        public byte production;
        public byte production_efuse_set;
        public byte debug_enabled;
        public byte reserved0;
        public uint boots_remaining;
        public uint expires_at;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] interfaces;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] message;
    }
}
