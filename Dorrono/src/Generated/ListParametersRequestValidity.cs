/*
 * Holds presence flags for node_name and prefix, with setters internal to the assembly.
 */
namespace Dorrono.Generated;

using System.Text.Json;
using System.Text.Json.Serialization;


public sealed class ListParametersRequestValidity
{
    [JsonPropertyName("node_name")]
    public bool Node_name { get; internal set; }

    [JsonPropertyName("prefix")]
    public bool Prefix { get; internal set; }
}
