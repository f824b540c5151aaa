/*
 * Holds one presence flag for each field of a probe ring calibration status payload, each
 * serialized under the same JSON key as that field. Every flag starts false and has an internal
 * setter, so only code in this assembly can mark a field present.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Each flag records whether the field of the same name was supplied, not that field's value, so a
/// false flag does not mean the field was false or zero.
/// </summary>
public sealed class ProbeRingCalibrationStatusValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; } = false;
    [JsonPropertyName("state")]
    public bool State { get; internal set; } = false;
    [JsonPropertyName("stage")]
    public bool Stage { get; internal set; } = false;
    [JsonPropertyName("progress")]
    public bool Progress { get; internal set; } = false;
    [JsonPropertyName("message")]
    public bool Message { get; internal set; } = false;
    [JsonPropertyName("error_code")]
    public bool Error_code { get; internal set; } = false;
    [JsonPropertyName("ring_diameter_mm")]
    public bool Ring_diameter_mm { get; internal set; } = false;
    [JsonPropertyName("coarse_center_x_mm")]
    public bool Coarse_center_x_mm { get; internal set; } = false;
    [JsonPropertyName("coarse_center_y_mm")]
    public bool Coarse_center_y_mm { get; internal set; } = false;
    [JsonPropertyName("calibration_values")]
    public bool Calibration_values { get; internal set; } = false;
    [JsonPropertyName("completed_directions")]
    public bool Completed_directions { get; internal set; } = false;
}
