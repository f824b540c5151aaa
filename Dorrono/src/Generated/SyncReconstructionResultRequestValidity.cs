using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>Validity flags for sync reconstruction result request fields.</summary>
public sealed class SyncReconstructionResultRequestValidity
{
    // Idempotency key (uint32-like) for this sync call: same setup → payload is pure.
    /// <summary>Whether the setup_idx field is present.</summary>
    [JsonPropertyName("setup_idx")]
    public bool Setup_idx { get; internal set; }

    // Verbatim ReconstructionStatus.
    /// <summary>Whether the ret field is present.</summary>
    [JsonPropertyName("ret")]
    public bool Ret { get; internal set; }

    // Per-process stocks: for each process on the setup, list of Stock.
    /// <summary>Whether the stocks field is present.</summary>
    [JsonPropertyName("stocks")]
    public bool Stocks { get; internal set; }

    // Per-process fixtures: for each process on the setup, list of Fixture.
    /// <summary>Whether the fixtures field is present.</summary>
    [JsonPropertyName("fixtures")]
    public bool Fixtures { get; internal set; }
}
