/*
 * Holds x, y and z presence flags that code outside this assembly can read but not set.
 */
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Dorrono.Generated;

public sealed class PointValidity
{
    [JsonPropertyName("x")]
    public bool X { get; internal set; }

    [JsonPropertyName("y")]
    public bool Y { get; internal set; }

    [JsonPropertyName("z")]
    public bool Z { get; internal set; }
}
