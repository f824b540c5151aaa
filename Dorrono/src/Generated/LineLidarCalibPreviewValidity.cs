/*
 * Holds fifteen presence flags for the fields of a calibration preview payload, each tagged with
 * that field's snake_case JSON name. Every flag starts false, and because the setters are
 * internal, only code in this assembly can mark a field present or absent.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
public sealed class LineLidarCalibPreviewValidity
{
    /// <summary>
    /// Each flag is a plain auto-property, so flags are independent of one another: setting one
    /// never changes another, and nothing in this class ties a flag to whether a matching value
    /// exists.
    /// </summary>
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("landmark_index")]
    public bool Landmark_index { get; internal set; }
    [JsonPropertyName("total_landmarks")]
    public bool Total_landmarks { get; internal set; }
    [JsonPropertyName("current_landmark")]
    public bool Current_landmark { get; internal set; }
    [JsonPropertyName("segmented_points")]
    public bool Segmented_points { get; internal set; }
    [JsonPropertyName("wall_labels")]
    public bool Wall_labels { get; internal set; }
    [JsonPropertyName("wall_residuals_m")]
    public bool Wall_residuals_m { get; internal set; }
    [JsonPropertyName("wall_inlier_ratio")]
    public bool Wall_inlier_ratio { get; internal set; }
    [JsonPropertyName("wall_fit_start")]
    public bool Wall_fit_start { get; internal set; }
    [JsonPropertyName("wall_fit_end")]
    public bool Wall_fit_end { get; internal set; }
    [JsonPropertyName("wall_target_anchor")]
    public bool Wall_target_anchor { get; internal set; }
    [JsonPropertyName("wall_target_normal")]
    public bool Wall_target_normal { get; internal set; }
    [JsonPropertyName("cumulative_per_landmark_residual_m")]
    public bool Cumulative_per_landmark_residual_m { get; internal set; }
    [JsonPropertyName("cnc_position")]
    public bool Cnc_position { get; internal set; }
    [JsonPropertyName("stage")]
    public bool Stage { get; internal set; }
}

}
