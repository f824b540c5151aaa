/*
 * Holds one true-or-false flag per field of the task plan info response, each written to and read
 * from JSON under that field's snake_case key.
 */
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

public sealed class GetCurrentTaskPlanInfoResponseValidity {
    /// <summary>
    /// Setters are internal, so code outside this assembly can only read the flags.
    /// System.Text.Json by default does not use non-public setters, so deserializing leaves them
    /// false.
    /// </summary>
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }

    /// <summary>
    /// Message is a bool like every other member here, not the response's message text.
    /// </summary>
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }

    [JsonPropertyName("task_name")]
    public bool Task_name { get; internal set; }

    [JsonPropertyName("package_root")]
    public bool Package_root { get; internal set; }

    [JsonPropertyName("preview_image_path")]
    public bool Preview_image_path { get; internal set; }

    [JsonPropertyName("est_seconds_total")]
    public bool Est_seconds_total { get; internal set; }

    [JsonPropertyName("tool_check_available")]
    public bool Tool_check_available { get; internal set; }

    [JsonPropertyName("tool_check_passed")]
    public bool Tool_check_passed { get; internal set; }

    /// <summary>
    /// The attribute fixes each JSON key, so renaming a property leaves its key, here tool_checks,
    /// unchanged.
    /// </summary>
    [JsonPropertyName("tool_checks")]
    public bool Tool_checks { get; internal set; }

    [JsonPropertyName("accessory_check_available")]
    public bool Accessory_check_available { get; internal set; }

    [JsonPropertyName("accessory_check_passed")]
    public bool Accessory_check_passed { get; internal set; }

    [JsonPropertyName("file_cooling_mode")]
    public bool File_cooling_mode { get; internal set; }

    [JsonPropertyName("file_dust_collection_required")]
    public bool File_dust_collection_required { get; internal set; }

    [JsonPropertyName("machine_dust_collection_available")]
    public bool Machine_dust_collection_available { get; internal set; }

    [JsonPropertyName("machine_air_cooling_available")]
    public bool Machine_air_cooling_available { get; internal set; }

    [JsonPropertyName("machine_liquid_cooling_available")]
    public bool Machine_liquid_cooling_available { get; internal set; }

    /// <summary>
    /// Names that read as lists, such as this one and setup_names, still hold a single bool.
    /// </summary>
    [JsonPropertyName("missing_accessory_ids")]
    public bool Missing_accessory_ids { get; internal set; }

    [JsonPropertyName("precheck_issue_flags")]
    public bool Precheck_issue_flags { get; internal set; }

    [JsonPropertyName("machine_tools")]
    public bool Machine_tools { get; internal set; }

    [JsonPropertyName("process_type")]
    public bool Process_type { get; internal set; }

    [JsonPropertyName("stock_type")]
    public bool Stock_type { get; internal set; }

    [JsonPropertyName("machining_speed")]
    public bool Machining_speed { get; internal set; }

    [JsonPropertyName("setup_names")]
    public bool Setup_names { get; internal set; }

    /// <summary>
    /// Start_setup_index and Setup_total are flags too, not numbers.
    /// </summary>
    [JsonPropertyName("start_setup_index")]
    public bool Start_setup_index { get; internal set; }

    /// <summary>
    /// Members default to false, so a newly built instance reports every field false until assembly
    /// code sets it.
    /// </summary>
    [JsonPropertyName("setup_total")]
    public bool Setup_total { get; internal set; }
}
