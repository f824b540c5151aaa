/*
 * Presence flags for the four optional fields of the get_wifi_scan_result reply. Their setters are
 * internal, so code outside the assembly can read the flags but not change them.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class GetWifiScanResultResponseValidity
{
    [JsonPropertyName("result")]
    public bool Result { get; internal set; }
    [JsonPropertyName("timestamp")]
    public bool Timestamp { get; internal set; }
    [JsonPropertyName("wifi_list")]
    public bool Wifi_list { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
}
