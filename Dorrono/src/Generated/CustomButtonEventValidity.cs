using System.Text.Json.Serialization;
using Dorrono;

namespace Dorrono.Generated;

public sealed class CustomButtonEventValidity {
    [System.Text.Json.Serialization.JsonPropertyName("header")] public bool Header { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("button_id")] public bool Button_id { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("button_name")] public bool Button_name { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("event_type")] public bool Event_type { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("duration_ms")] public bool Duration_ms { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("button_value")] public bool Button_value { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("button_group")] public bool Button_group { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("x_coordinate")] public bool X_coordinate { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("y_coordinate")] public bool Y_coordinate { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("session_id")] public bool Session_id { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("param_keys")] public bool Param_keys { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("param_values")] public bool Param_values { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("button_enabled")] public bool Button_enabled { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("sequence_number")] public bool Sequence_number { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("command_id")] public bool Command_id { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("source")] public bool Source { get; internal set; }
}
