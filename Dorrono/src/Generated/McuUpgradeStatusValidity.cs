/*
 * Holds one boolean per field of an MCU upgrade status message, each marking whether that field is
 * present. The setters are internal, so only code inside the assembly changes them. A new instance
 * starts with every flag false. The JsonPropertyName attributes give each flag the snake_case name
 * of its field.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    public sealed class McuUpgradeStatusValidity
    {
        [JsonPropertyName("header")] public bool Header { get; internal set; }
        [JsonPropertyName("receiver")] public bool Receiver { get; internal set; }
        [JsonPropertyName("job_id")] public bool Job_id { get; internal set; }
        [JsonPropertyName("package_name")] public bool Package_name { get; internal set; }
        [JsonPropertyName("package_path")] public bool Package_path { get; internal set; }
        /// <summary>
        /// These flags record only whether has_selection and running are present, not the values of
        /// those fields.
        /// </summary>
        [JsonPropertyName("has_selection")] public bool Has_selection { get; internal set; }
        [JsonPropertyName("running")] public bool Running { get; internal set; }
        [JsonPropertyName("state")] public bool State { get; internal set; }
        [JsonPropertyName("stage")] public bool Stage { get; internal set; }
        [JsonPropertyName("progress_percent")] public bool Progress_percent { get; internal set; }
        [JsonPropertyName("message")] public bool Message { get; internal set; }
        [JsonPropertyName("error_message")] public bool Error_message { get; internal set; }
        /// <summary>
        /// Presence flags for the size and byte-count fields; they hold no counts themselves.
        /// </summary>
        [JsonPropertyName("image_size_bytes")] public bool Image_size_bytes { get; internal set; }
        [JsonPropertyName("bytes_sent")] public bool Bytes_sent { get; internal set; }
        [JsonPropertyName("total_bytes")] public bool Total_bytes { get; internal set; }
        [JsonPropertyName("product_id")] public bool Product_id { get; internal set; }
        [JsonPropertyName("chip_id")] public bool Chip_id { get; internal set; }
        [JsonPropertyName("hw_version_min")] public bool Hw_version_min { get; internal set; }
        [JsonPropertyName("hw_version_max")] public bool Hw_version_max { get; internal set; }
        /// <summary>
        /// Separate flags for target and observed firmware versions let either be present without
        /// the other.
        /// </summary>
        [JsonPropertyName("target_fw_version")] public bool Target_fw_version { get; internal set; }
        [JsonPropertyName("observed_fw_version")] public bool Observed_fw_version { get; internal set; }
    }
}
