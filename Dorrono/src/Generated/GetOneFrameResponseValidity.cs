/*
 * Declares four boolean presence flags for the get_one_frame response, named after its JSON keys,
 * with setters limited to this assembly.
 */
namespace Dorrono.Generated;

#nullable enable

using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Dorrono.GatewayRos;

public sealed class GetOneFrameResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("image_format")]
    public bool Image_format { get; internal set; }
    [JsonPropertyName("image_data")]
    public bool Image_data { get; internal set; }
}
