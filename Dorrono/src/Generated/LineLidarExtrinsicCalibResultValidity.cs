/*
 * Holds nineteen boolean presence flags, all false on creation, each written to JSON under the
 * snake_case name of the field it tracks.
 */
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// The flags have internal setters, so code outside this assembly can read which fields are present
/// but cannot change them.
/// </summary>
public sealed class LineLidarExtrinsicCalibResultValidity
{
    /// <summary>
    /// Serializing this object directly with JsonSerializer gives one boolean per flag under these
    /// names, such as "header":false before anything is set.
    /// </summary>
    [JsonPropertyName("header")] public bool Header { get; internal set; } = false;
    [JsonPropertyName("success")] public bool Success { get; internal set; } = false;
    [JsonPropertyName("status")] public bool Status { get; internal set; } = false;
    [JsonPropertyName("calibration_id")] public bool Calibration_id { get; internal set; } = false;
    [JsonPropertyName("ret")] public bool Ret { get; internal set; } = false;
    [JsonPropertyName("message")] public bool Message { get; internal set; } = false;
    [JsonPropertyName("final_transform")] public bool Final_transform { get; internal set; } = false;
    [JsonPropertyName("num_total_landmarks")] public bool Num_total_landmarks { get; internal set; } = false;
    [JsonPropertyName("num_valid_observations")] public bool Num_valid_observations { get; internal set; } = false;
    [JsonPropertyName("rms_residual_m")] public bool Rms_residual_m { get; internal set; } = false;
    [JsonPropertyName("deviation_tx_m")] public bool Deviation_tx_m { get; internal set; } = false;
    [JsonPropertyName("deviation_ty_m")] public bool Deviation_ty_m { get; internal set; } = false;
    [JsonPropertyName("deviation_tz_m")] public bool Deviation_tz_m { get; internal set; } = false;
    [JsonPropertyName("deviation_roll_deg")] public bool Deviation_roll_deg { get; internal set; } = false;
    [JsonPropertyName("deviation_pitch_deg")] public bool Deviation_pitch_deg { get; internal set; } = false;
    [JsonPropertyName("deviation_yaw_deg")] public bool Deviation_yaw_deg { get; internal set; } = false;
    /// <summary>
    /// These two are separate flags, so each per-landmark list can be marked present independently
    /// of the other.
    /// </summary>
    [JsonPropertyName("per_landmark_residual_m")] public bool Per_landmark_residual_m { get; internal set; } = false;
    [JsonPropertyName("per_landmark_label")] public bool Per_landmark_label { get; internal set; } = false;
    [JsonPropertyName("duration_sec")] public bool Duration_sec { get; internal set; } = false;
}
