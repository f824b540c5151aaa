namespace Dorrono
{
    // Enums

    public enum dorrono_encoding_t : int
    {
        /// <summary>
        /// The numeric values cross the native boundary, so they must stay in step with the native
        /// core.
        /// </summary>
        DORRONO_ENCODING_JSON = 0,
        DORRONO_ENCODING_PROTOBUF = 1,
    }

    public enum dorrono_link_type_t : int
    {
        /// <summary>
        /// These are ordinals, unlike the bit values in DorronoConstants, where LAN is 1 &lt;&lt;
        /// 1, not 1 &lt;&lt; 1.
        /// </summary>
        DORRONO_LINK_NONE = 0,
        DORRONO_LINK_LAN = 1,
        DORRONO_LINK_WAN = 2,
        DORRONO_LINK_USB = 3,
        DORRONO_LINK_LAN_RJ45 = 4,
    }

    public enum dorrono_log_level_t : int
    {
        /// <summary>
        /// Ordered from most to least verbose, so a higher value keeps fewer messages and OFF keeps
        /// none.
        /// </summary>
        DORRONO_LOG_LEVEL_TRACE = 0,
        DORRONO_LOG_LEVEL_DEBUG = 1,
        DORRONO_LOG_LEVEL_INFO = 2,
        DORRONO_LOG_LEVEL_WARN = 3,
        DORRONO_LOG_LEVEL_ERROR = 4,
        DORRONO_LOG_LEVEL_CRITICAL = 5,
        DORRONO_LOG_LEVEL_OFF = 6,
    }

    /// <summary>
    /// Raw payload encoding carried by MQTT packets.
    /// </summary>
    public static class RawEncoding
    {
        /// <summary>
        /// Integer mirrors of dorrono_encoding_t for APIs that take a plain int, so they must track
        /// that enum.
        /// </summary>
        public const int Json = (int)dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public const int Protobuf = (int)dorrono_encoding_t.DORRONO_ENCODING_PROTOBUF;
    }

    public enum dorrono_file_packaging_t : int
    {
        DORRONO_FILE_PACKAGING_NONE = 0,
        DORRONO_FILE_PACKAGING_TAR = 1,
        DORRONO_FILE_PACKAGING_GZ = 2,
        DORRONO_FILE_PACKAGING_ZSTD = 3,
    }

    public enum dorrono_file_type_t : int
    {
        DORRONO_FILE_TYPE_FILE = 0,
        DORRONO_FILE_TYPE_GCODE = 1,
        DORRONO_FILE_TYPE_LOG = 2,
        DORRONO_FILE_TYPE_RECONSTRUCTION_MODULE = 3,
        DORRONO_FILE_TYPE_SPECIAL_1 = 4,
        DORRONO_FILE_TYPE_SPECIAL_2 = 5,
        DORRONO_FILE_TYPE_SPECIAL_3 = 6,
    }

    public enum dorrono_file_transfer_direction_t : int
    {
        DORRONO_FILE_TRANSFER_DIRECTION_DOWNLOAD = 0,
        DORRONO_FILE_TRANSFER_DIRECTION_UPLOAD = 1,
    }

    public enum dorrono_file_transfer_state_t : int
    {
        DORRONO_FILE_TRANSFER_STATE_IDLE = 0,
        DORRONO_FILE_TRANSFER_STATE_RUNNING = 1,
        DORRONO_FILE_TRANSFER_STATE_COMPLETED = 2,
        DORRONO_FILE_TRANSFER_STATE_FAILED = 3,
        DORRONO_FILE_TRANSFER_STATE_CANCELED = 4,
    }
}
