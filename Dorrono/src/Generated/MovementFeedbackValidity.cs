/*
 * Records, one bool per field, which fields of a movement-feedback payload are present: true means
 * the field was carried, false means it is absent. Each property carries the snake_case JSON name
 * of the field it tracks, so serializing this object gives a map keyed by the payload's own field
 * names. Setters are internal, so code outside the assembly can read the flags but not change
 * them.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated {
/// <summary>
/// Every flag defaults to false, so a new instance reports all fields absent until something sets
/// them.
/// </summary>
public sealed class MovementFeedbackValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }

    /// <summary>
    /// Axis fields come in sets for x, y, z and a with a flag each, so a payload can carry some
    /// axes of a set and not others.
    /// </summary>
    [JsonPropertyName("feed_axis_x")]
    public bool Feed_axis_x { get; internal set; }

    [JsonPropertyName("feed_axis_y")]
    public bool Feed_axis_y { get; internal set; }

    [JsonPropertyName("feed_axis_z")]
    public bool Feed_axis_z { get; internal set; }

    [JsonPropertyName("feed_axis_a")]
    public bool Feed_axis_a { get; internal set; }

    /// <summary>
    /// Pulse flags are separate from the position flags above; feed_axis_x can be present while
    /// feed_axis_pulse_x is absent.
    /// </summary>
    [JsonPropertyName("feed_axis_pulse_x")]
    public bool Feed_axis_pulse_x { get; internal set; }

    [JsonPropertyName("feed_axis_pulse_y")]
    public bool Feed_axis_pulse_y { get; internal set; }

    [JsonPropertyName("feed_axis_pulse_z")]
    public bool Feed_axis_pulse_z { get; internal set; }

    [JsonPropertyName("feed_axis_pulse_a")]
    public bool Feed_axis_pulse_a { get; internal set; }

    [JsonPropertyName("spindle_velocity")]
    public bool Spindle_velocity { get; internal set; }

    /// <summary>
    /// Free and total are flagged separately, so code that derives a value from both, such as a
    /// used count, must check both flags.
    /// </summary>
    [JsonPropertyName("mcu_queue_free")]
    public bool Mcu_queue_free { get; internal set; }

    [JsonPropertyName("mcu_queue_total")]
    public bool Mcu_queue_total { get; internal set; }

    /// <summary>
    /// Each line-tracking field has its own flag, so a completed line can be present while the
    /// executing line is absent, or the reverse.
    /// </summary>
    [JsonPropertyName("finished_packet_index")]
    public bool Finished_packet_index { get; internal set; }

    [JsonPropertyName("completed_gcode_line")]
    public bool Completed_gcode_line { get; internal set; }

    [JsonPropertyName("completed_line_number")]
    public bool Completed_line_number { get; internal set; }

    [JsonPropertyName("executing_gcode_line")]
    public bool Executing_gcode_line { get; internal set; }

    [JsonPropertyName("executing_line_number")]
    public bool Executing_line_number { get; internal set; }

    [JsonPropertyName("homing_status_x")]
    public bool Homing_status_x { get; internal set; }

    [JsonPropertyName("homing_status_y")]
    public bool Homing_status_y { get; internal set; }

    [JsonPropertyName("homing_status_z")]
    public bool Homing_status_z { get; internal set; }

    [JsonPropertyName("homing_status_a")]
    public bool Homing_status_a { get; internal set; }

    /// <summary>
    /// Probe status, type, tool number and each probe position axis are flagged independently of
    /// one another.
    /// </summary>
    [JsonPropertyName("probe_status")]
    public bool Probe_status { get; internal set; }

    [JsonPropertyName("probe_type")]
    public bool Probe_type { get; internal set; }

    [JsonPropertyName("probe_tool_number")]
    public bool Probe_tool_number { get; internal set; }

    [JsonPropertyName("probe_position_x")]
    public bool Probe_position_x { get; internal set; }

    [JsonPropertyName("probe_position_y")]
    public bool Probe_position_y { get; internal set; }

    [JsonPropertyName("probe_position_z")]
    public bool Probe_position_z { get; internal set; }

    [JsonPropertyName("probe_position_a")]
    public bool Probe_position_a { get; internal set; }

    [JsonPropertyName("current_tool")]
    public bool Current_tool { get; internal set; }

    [JsonPropertyName("current_tool_length")]
    public bool Current_tool_length { get; internal set; }

    /// <summary>
    /// Level, code and message of the controller status each have their own flag and need not
    /// arrive together.
    /// </summary>
    [JsonPropertyName("controller_status_level")]
    public bool Controller_status_level { get; internal set; }

    [JsonPropertyName("controller_status_code")]
    public bool Controller_status_code { get; internal set; }

    [JsonPropertyName("controller_status_message")]
    public bool Controller_status_message { get; internal set; }

    [JsonPropertyName("tool_change_mode")]
    public bool Tool_change_mode { get; internal set; }

    [JsonPropertyName("tool_change_phase")]
    public bool Tool_change_phase { get; internal set; }

    [JsonPropertyName("tool_change_old_tool")]
    public bool Tool_change_old_tool { get; internal set; }

    [JsonPropertyName("tool_change_target_tool")]
    public bool Tool_change_target_tool { get; internal set; }

    [JsonPropertyName("handwheel_axis_id")]
    public bool Handwheel_axis_id { get; internal set; }

    [JsonPropertyName("handwheel_zoom_value")]
    public bool Handwheel_zoom_value { get; internal set; }

    /// <summary>
    /// Velocity has flags only for x, y and z; unlike the other axis sets, there is no a flag.
    /// </summary>
    [JsonPropertyName("feed_axis_velocity_x")]
    public bool Feed_axis_velocity_x { get; internal set; }

    [JsonPropertyName("feed_axis_velocity_y")]
    public bool Feed_axis_velocity_y { get; internal set; }

    [JsonPropertyName("feed_axis_velocity_z")]
    public bool Feed_axis_velocity_z { get; internal set; }

    [JsonPropertyName("actual_feed_rate")]
    public bool Actual_feed_rate { get; internal set; }

    /// <summary>
    /// True here means the actual_feed_rate_valid field is present in the payload, not that the
    /// feed rate is valid; that is the field's value, held elsewhere.
    /// </summary>
    [JsonPropertyName("actual_feed_rate_valid")]
    public bool Actual_feed_rate_valid { get; internal set; }

    [JsonPropertyName("velocity_sample_seq")]
    public bool Velocity_sample_seq { get; internal set; }

    /// <summary>
    /// This flag tells only whether emergency_stop_active was carried, not whether an emergency
    /// stop is active.
    /// </summary>
    [JsonPropertyName("emergency_stop_active")]
    public bool Emergency_stop_active { get; internal set; }

    [JsonPropertyName("execution_epoch")]
    public bool Execution_epoch { get; internal set; }

    [JsonPropertyName("completed_global_block_id")]
    public bool Completed_global_block_id { get; internal set; }

    /// <summary>
    /// Raw probe pulse flags are independent of the probe_position flags, so either set can be
    /// present without the other.
    /// </summary>
    [JsonPropertyName("raw_probe_position_pulse_x")]
    public bool Raw_probe_position_pulse_x { get; internal set; }

    [JsonPropertyName("raw_probe_position_pulse_y")]
    public bool Raw_probe_position_pulse_y { get; internal set; }

    [JsonPropertyName("raw_probe_position_pulse_z")]
    public bool Raw_probe_position_pulse_z { get; internal set; }

    [JsonPropertyName("raw_probe_position_pulse_a")]
    public bool Raw_probe_position_pulse_a { get; internal set; }

}
}
