/*
 * Builds a response record from a saved LAN device by copying its sixteen properties in
 * declaration order, with no validation or conversion.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// Nullable timestamps and DiscoveredDevice come through as null when the source holds none, and
/// DiscoveredDevice stays an untyped JsonElement.
/// </summary>
public sealed record SavedDeviceResponse(
    string CredentialId,
    string ConnectDeviceId,
    string DeviceId,
    string LocalDeviceId,
    string DisplayName,
    string Model,
    string SerialNumber,
    string LastKnownLanIpv4Addr,
    ushort LastKnownLanMqttPort,
    bool Online,
    string OnlineStatus,
    string MatchedBy,
    DateTimeOffset? LastSavedAtUtc,
    DateTimeOffset? LastFailureAtUtc,
    string LastFailureReason,
    System.Text.Json.JsonElement? DiscoveredDevice)
{
    /// <summary>
    /// Arguments are positional, so adding or reordering a record parameter needs a matching change
    /// here; neighbouring string fields would swap with no compile error.
    /// </summary>
    public static SavedDeviceResponse FromDevice(SavedLanDevice device) =>
        new(
            device.CredentialId,
            device.ConnectDeviceId,
            device.DeviceId,
            device.LocalDeviceId,
            device.DisplayName,
            device.Model,
            device.SerialNumber,
            device.LastKnownLanIpv4Addr,
            device.LastKnownLanMqttPort,
            device.Online,
            device.OnlineStatus,
            device.MatchedBy,
            device.LastSavedAtUtc,
            device.LastFailureAtUtc,
            device.LastFailureReason,
            device.DiscoveredDevice);
}
