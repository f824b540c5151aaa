/*
 * Holds one presence flag for each optional DeviceInfo field, from device name through usage
 * stats. Each flag can be read publicly, starts false, and can be set only from inside this
 * assembly.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Validity flags for DeviceInfo optional fields.
/// </summary>
public sealed class DeviceInfoValidity
{
    /// <summary>
    /// The JsonPropertyName values repeat the wire field names, so the flags serialize under the
    /// same keys as the fields they describe.
    /// </summary>
    [JsonPropertyName("device_name")]
    public bool Device_name { get; internal set; }

    [JsonPropertyName("model")]
    public bool Model { get; internal set; }

    [JsonPropertyName("serial_number")]
    public bool Serial_number { get; internal set; }

    [JsonPropertyName("mac_address")]
    public bool Mac_address { get; internal set; }

    [JsonPropertyName("storage_used_bytes")]
    public bool Storage_used_bytes { get; internal set; }

    [JsonPropertyName("storage_total_bytes")]
    public bool Storage_total_bytes { get; internal set; }

    [JsonPropertyName("x_max_travel_mm")]
    public bool X_max_travel_mm { get; internal set; }

    [JsonPropertyName("y_max_travel_mm")]
    public bool Y_max_travel_mm { get; internal set; }

    [JsonPropertyName("z_max_travel_mm")]
    public bool Z_max_travel_mm { get; internal set; }

    [JsonPropertyName("usage_stats")]
    public bool Usage_stats { get; internal set; }
}
