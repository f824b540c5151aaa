/*
 * String values for a saved LAN device's online status.
 */
namespace DORRONO.Embedded.Services;

public static class SavedLanDeviceOnlineStatuses
{
    public const string Online = "Online";
    public const string Offline = "Offline";
    public const string Unknown = "Unknown";
}
