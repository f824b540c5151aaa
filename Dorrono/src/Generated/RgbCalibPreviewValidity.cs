/*
 * Holds one presence flag per field of the preview message, each serialized under its snake_case
 * key. Every flag starts false and has an internal setter, so code outside the assembly can read
 * which fields are present but cannot mark them.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
/// <summary>Tracks which fields are valid in RgbCalibPreview</summary>
public sealed class RgbCalibPreviewValidity {
    /// <summary>
    /// The flags carry no field values themselves, only whether each field is present.
    /// </summary>
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("pose_index")]
    public bool Pose_index { get; internal set; }
    [JsonPropertyName("total_poses")]
    public bool Total_poses { get; internal set; }
    [JsonPropertyName("current_pose_label")]
    public bool Current_pose_label { get; internal set; }
    [JsonPropertyName("annotated_image")]
    public bool Annotated_image { get; internal set; }
    [JsonPropertyName("detection_ok")]
    public bool Detection_ok { get; internal set; }
    [JsonPropertyName("detected_corner_count")]
    public bool Detected_corner_count { get; internal set; }
    [JsonPropertyName("reproj_error_px")]
    public bool Reproj_error_px { get; internal set; }
    [JsonPropertyName("cumulative_per_pose_reproj_error_px")]
    public bool Cumulative_per_pose_reproj_error_px { get; internal set; }
    [JsonPropertyName("camera_pose_in_world")]
    public bool Camera_pose_in_world { get; internal set; }
    [JsonPropertyName("stage")]
    public bool Stage { get; internal set; }
}
}
