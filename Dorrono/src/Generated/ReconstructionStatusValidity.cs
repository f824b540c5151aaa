/*
 * Groups nine presence flags for a reconstruction status message. Each flag is serialized under
 * its snake_case field name and starts false.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated
{
    /// <summary>
    /// Only the flags are defined here, and their internal setters leave them read-only outside the
    /// assembly.
    /// </summary>
    public sealed class ReconstructionStatusValidity
    {
        [JsonPropertyName("header")]
        public bool Header { get; internal set; }

        [JsonPropertyName("state")]
        public bool State { get; internal set; }

        [JsonPropertyName("stage")]
        public bool Stage { get; internal set; }

        [JsonPropertyName("progress_percentage")]
        public bool Progress_percentage { get; internal set; }

        [JsonPropertyName("setup_id")]
        public bool Setup_id { get; internal set; }

        [JsonPropertyName("source")]
        public bool Source { get; internal set; }

        [JsonPropertyName("result_code")]
        public bool Result_code { get; internal set; }

        [JsonPropertyName("message")]
        public bool Message { get; internal set; }

        [JsonPropertyName("operation_id")]
        public bool Operation_id { get; internal set; }
    }
}
