/*
 * Holds one boolean flag per snapshot field name, each tied by a JsonPropertyName attribute to a
 * snake_case JSON key such as schema_version or fault_code. No logic links the flags to one
 * another. Code in the same assembly sets them, and other code can only read them. Every flag
 * starts false on a new instance.
 */
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Sealed, so no subclass can add flags or change how these are serialized; it has only the
/// implicit parameterless constructor.
/// </summary>
public sealed class MachineStateSnapshotValidity
{
    /// <summary>
    /// The attribute string, not the C# property name, is the JSON key, so renaming the property
    /// keeps the wire format while editing the string changes it for every reader of the JSON.
    /// </summary>
    [JsonPropertyName("schema_version")]
    public bool Schema_version { get; internal set; }
    [JsonPropertyName("boot_id")]
    public bool Boot_id { get; internal set; }
    [JsonPropertyName("snapshot_revision")]
    public bool Snapshot_revision { get; internal set; }
    [JsonPropertyName("state_revision")]
    public bool State_revision { get; internal set; }
    [JsonPropertyName("transition_seq")]
    public bool Transition_seq { get; internal set; }
    [JsonPropertyName("generated_at_monotonic_ns")]
    public bool Generated_at_monotonic_ns { get; internal set; }
    [JsonPropertyName("machine_state")]
    public bool Machine_state { get; internal set; }
    [JsonPropertyName("process_state")]
    public bool Process_state { get; internal set; }
    [JsonPropertyName("idle_activity")]
    public bool Idle_activity { get; internal set; }
    [JsonPropertyName("preparation_activity")]
    public bool Preparation_activity { get; internal set; }
    [JsonPropertyName("operation_phase")]
    public bool Operation_phase { get; internal set; }
    [JsonPropertyName("preflight_status")]
    public bool Preflight_status { get; internal set; }
    [JsonPropertyName("preflight_report_revision")]
    public bool Preflight_report_revision { get; internal set; }
    [JsonPropertyName("active_operation_id")]
    public bool Active_operation_id { get; internal set; }
    [JsonPropertyName("active_job_id")]
    public bool Active_job_id { get; internal set; }
    [JsonPropertyName("active_job_revision")]
    public bool Active_job_revision { get; internal set; }
    /// <summary>
    /// Like every other member, this is a yes/no flag keyed by a snapshot field name, not the
    /// field's own value.
    /// </summary>
    [JsonPropertyName("machine_available")]
    public bool Machine_available { get; internal set; }
    [JsonPropertyName("position_trusted")]
    public bool Position_trusted { get; internal set; }
    [JsonPropertyName("rehome_required")]
    public bool Rehome_required { get; internal set; }
    [JsonPropertyName("homing_self_check_completed")]
    public bool Homing_self_check_completed { get; internal set; }
    [JsonPropertyName("state_reason")]
    public bool State_reason { get; internal set; }
    [JsonPropertyName("required_action")]
    public bool Required_action { get; internal set; }
    [JsonPropertyName("active_block_path")]
    public bool Active_block_path { get; internal set; }
    [JsonPropertyName("projection_valid")]
    public bool Projection_valid { get; internal set; }
    [JsonPropertyName("fault_latched")]
    public bool Fault_latched { get; internal set; }
    [JsonPropertyName("fault_revision")]
    public bool Fault_revision { get; internal set; }
    [JsonPropertyName("fault_code")]
    public bool Fault_code { get; internal set; }
    /// <summary>
    /// Even names that suggest text, such as fault_message, are bool here, so this records one flag
    /// per field rather than the field's content.
    /// </summary>
    [JsonPropertyName("fault_message")]
    public bool Fault_message { get; internal set; }
    [JsonPropertyName("recovery_ready")]
    public bool Recovery_ready { get; internal set; }
    [JsonPropertyName("interaction_prompt")]
    public bool Interaction_prompt { get; internal set; }
    [JsonPropertyName("interaction_media")]
    public bool Interaction_media { get; internal set; }
    [JsonPropertyName("interaction_confirm_text")]
    public bool Interaction_confirm_text { get; internal set; }
    [JsonPropertyName("interaction_cancel_text")]
    public bool Interaction_cancel_text { get; internal set; }
    [JsonPropertyName("interaction_decision_service")]
    public bool Interaction_decision_service { get; internal set; }
    [JsonPropertyName("preparation_work_offset_established")]
    public bool Preparation_work_offset_established { get; internal set; }
    [JsonPropertyName("preparation_work_offset_source")]
    public bool Preparation_work_offset_source { get; internal set; }
    [JsonPropertyName("preparation_work_offset_revision")]
    public bool Preparation_work_offset_revision { get; internal set; }
    [JsonPropertyName("centering_capabilities")]
    public bool Centering_capabilities { get; internal set; }
    /// <summary>
    /// Nothing derives keys from property names, so adding a field needs both a new property and
    /// its own matching key string.
    /// </summary>
    [JsonPropertyName("preparation_work_offset_operation_id")]
    public bool Preparation_work_offset_operation_id { get; internal set; }
}
