/*
 * Holds a presence flag for each of the cmd and calibration_id fields; other assemblies can only
 * read them, and JSON writes them under these snake_case names.
 */
using System.Buffers.Binary;
using System.Text.Json;
using System.Text.Json.Serialization;

#pragma warning disable CS8618, CS0649, CS8632

namespace Dorrono.Generated
{
    /// <summary>Exposes properties to indicate whether fields are valid.</summary>
    public sealed class StartRgbExtrinsicCalibRequestValidity
    {

        [JsonPropertyName("cmd")]
        public bool Cmd { get; internal set; }

        [JsonPropertyName("calibration_id")]
        public bool Calibration_id { get; internal set; }
    }
}
