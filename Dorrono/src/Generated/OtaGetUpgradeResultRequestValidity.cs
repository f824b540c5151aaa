/*
 * Holds the single presence flag for a request's job_id field.
 */
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class OtaGetUpgradeResultRequestValidity
{
    [JsonPropertyName("job_id")]
    public bool Job_id { get; internal set; }
}
