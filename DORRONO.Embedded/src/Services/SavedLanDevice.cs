using System.Text.Json;

namespace DORRONO.Embedded.Services;

/// <summary>
/// A saved LAN credential joined with what the latest discovery reported for it. PrimaryKey is the
/// id to connect with; Device is the matched discovery entry, null when nothing matched.
/// </summary>
public sealed record SavedLanDevice(
    string CredentialId,
    string PrimaryKey,
    string DeviceId,
    string LocalDeviceId,
    string DeviceName,
    string Model,
    string SerialNumber,
    string LanIpv4Addr,
    ushort LanMqttPort,
    bool Online,
    string OnlineStatus,
    string? MatchedBy,
    DateTimeOffset? LastSavedAtUtc,
    DateTimeOffset? LastFailureAtUtc,
    string? LastFailureReason,
    JsonElement? Device)
{
    /// <summary>
    /// The agent's response names the fields for the client's use; these read the same values.
    /// </summary>
    public string ConnectDeviceId => PrimaryKey;

    public string DisplayName => DeviceName;

    public string LastKnownLanIpv4Addr => LanIpv4Addr;

    public ushort LastKnownLanMqttPort => LanMqttPort;

    public JsonElement? DiscoveredDevice => Device;
}
