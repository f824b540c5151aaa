/*
 * Holds the presence flags for the fields of a semi-automatic measurement start request, one bool
 * per field under its JSON name.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Dorrono.Generated;

/// <summary>
/// The setters are internal, so code outside this assembly can only read these flags.
/// </summary>
public sealed class StartSemiAutomaticMeasurementRequestValidity
{
    [JsonPropertyName("request_uuid")]
    public bool Request_uuid { get; internal set; }

    [JsonPropertyName("mode")]
    public bool Mode { get; internal set; }

    [JsonPropertyName("shape")]
    public bool Shape { get; internal set; }

    [JsonPropertyName("length_mm")]
    public bool Length_mm { get; internal set; }

    [JsonPropertyName("width_mm")]
    public bool Width_mm { get; internal set; }

    [JsonPropertyName("diameter_mm")]
    public bool Diameter_mm { get; internal set; }

    [JsonPropertyName("measurement_type")]
    public bool Measurement_type { get; internal set; }

    [JsonPropertyName("reference_z_mm")]
    public bool Reference_z_mm { get; internal set; }
}
