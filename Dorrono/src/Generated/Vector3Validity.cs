/*
 * Holds presence flags for the x, y and z components of a Vector3, each serialized under its
 * lowercase JSON name and settable only inside this assembly.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// Field validity markers for Vector3
    /// </summary>
    public sealed class Vector3Validity
    {
        [JsonPropertyName("x")]
        public bool X { get; internal set; }

        [JsonPropertyName("y")]
        public bool Y { get; internal set; }

        [JsonPropertyName("z")]
        public bool Z { get; internal set; }
    }
}
