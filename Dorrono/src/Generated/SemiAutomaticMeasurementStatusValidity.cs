/*
 * Holds one presence flag per field of a semi-automatic measurement status payload, covering the
 * header and request id as well as probe positions and measured sizes. Each flag starts false, and
 * because its setter is internal, only code in the same assembly can change it. Each flag has a
 * JsonPropertyName attribute that gives it the same snake_case key as the field it describes, so a
 * serialized flag set reads alongside the payload's own keys.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Dorrono.Generated
{
    /// <summary>
    /// Every flag is a plain bool with no logic, so an instance created with new reports all 23
    /// fields as absent until something sets them.
    /// </summary>
    public sealed class SemiAutomaticMeasurementStatusValidity
    {
        [JsonPropertyName("header")]
        public bool Header { get; internal set; }
        [JsonPropertyName("request_uuid")]
        public bool Request_uuid { get; internal set; }
        [JsonPropertyName("state")]
        public bool State { get; internal set; }
        [JsonPropertyName("mode")]
        public bool Mode { get; internal set; }
        [JsonPropertyName("shape")]
        public bool Shape { get; internal set; }
        [JsonPropertyName("stage")]
        public bool Stage { get; internal set; }
        [JsonPropertyName("progress")]
        public bool Progress { get; internal set; }
        [JsonPropertyName("message")]
        public bool Message { get; internal set; }
        [JsonPropertyName("error_code")]
        public bool Error_code { get; internal set; }
        [JsonPropertyName("center_x_mm")]
        public bool Center_x_mm { get; internal set; }
        [JsonPropertyName("center_y_mm")]
        public bool Center_y_mm { get; internal set; }
        [JsonPropertyName("center_z_mm")]
        public bool Center_z_mm { get; internal set; }
        [JsonPropertyName("length_mm")]
        public bool Length_mm { get; internal set; }
        [JsonPropertyName("width_mm")]
        public bool Width_mm { get; internal set; }
        [JsonPropertyName("diameter_mm")]
        public bool Diameter_mm { get; internal set; }
        [JsonPropertyName("x_positive_mm")]
        public bool X_positive_mm { get; internal set; }
        [JsonPropertyName("x_negative_mm")]
        public bool X_negative_mm { get; internal set; }
        [JsonPropertyName("y_positive_mm")]
        public bool Y_positive_mm { get; internal set; }
        [JsonPropertyName("y_negative_mm")]
        public bool Y_negative_mm { get; internal set; }
        [JsonPropertyName("z_mm")]
        public bool Z_mm { get; internal set; }
        [JsonPropertyName("measurement_type")]
        public bool Measurement_type { get; internal set; }
        [JsonPropertyName("reference_z_mm")]
        public bool Reference_z_mm { get; internal set; }
        /// <summary>
        /// Side_probe_z_mm has no counterpart in the start request or response flag sets, so it
        /// only describes status data.
        /// </summary>
        [JsonPropertyName("side_probe_z_mm")]
        public bool Side_probe_z_mm { get; internal set; }
    }
}
