namespace DORRONO.Embedded.Services;

/// <summary>
/// OnlineRefresh tells how far the Online flags of Devices can be trusted.
/// </summary>
public sealed record SavedLanDeviceList(
    IReadOnlyList<SavedLanDevice> Devices,
    SavedLanDeviceOnlineRefresh OnlineRefresh)
{
    /// <summary>
    /// No devices and a refresh that was never attempted.
    /// </summary>
    public static SavedLanDeviceList Empty { get; } = new(
        Array.Empty<SavedLanDevice>(),
        new SavedLanDeviceOnlineRefresh(false, false, false, DateTimeOffset.MinValue, null));
}
