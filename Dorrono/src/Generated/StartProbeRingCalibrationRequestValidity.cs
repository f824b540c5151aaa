using System;
using Google.Protobuf;
using ProtobufByteString = Google.Protobuf.ByteString;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono.GatewayRos;

namespace Dorrono.Generated;

/// <summary>
/// Tracks which fields were explicitly assigned by user code and therefore
/// should be emitted on the wire. Defaulted fields stay unset so omitted
/// protobuf values are not reintroduced during re-serialization.
/// </summary>
[Serializable]
public sealed class StartProbeRingCalibrationRequestValidity
{
    /// <summary>
    /// Presence flag for the ring_diameter_mm field of the calibration request. The setter is
    /// internal, so it can only be set from within this assembly.
    /// </summary>
    [JsonPropertyName("ring_diameter_mm")]
    public bool Ring_diameter_mm { get; internal set; }
}
