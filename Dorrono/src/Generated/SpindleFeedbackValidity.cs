/*
 * Holds nine presence flags for a spindle feedback payload, each named by its JSON key.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Each flag marks whether its field is present. The internal setters let outside code read the
/// flags but not change them.
/// </summary>
public sealed class SpindleFeedbackValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("actual_speed_rpm")]
    public bool Actual_speed_rpm { get; internal set; }
    [JsonPropertyName("actual_current")]
    public bool Actual_current { get; internal set; }
    [JsonPropertyName("target_speed_rpm")]
    public bool Target_speed_rpm { get; internal set; }
    [JsonPropertyName("target_current")]
    public bool Target_current { get; internal set; }
    [JsonPropertyName("angle")]
    public bool Angle { get; internal set; }
    [JsonPropertyName("temperature")]
    public bool Temperature { get; internal set; }
    [JsonPropertyName("mode")]
    public bool Mode { get; internal set; }
    [JsonPropertyName("debug")]
    public bool Debug { get; internal set; }
}
