namespace DORRONO.Embedded.Services;

/// <summary>
/// One device from v2 discovery with both link columns kept apart, so LAN credentials can be matched
/// by the LAN address even while the device is reached over USB. Blank strings and zero ports mean
/// "not reported".
/// </summary>
public sealed record EmbeddedDeviceTopology(
    string DeviceId,
    string LocalDeviceId,
    string DeviceName,
    string Model,
    string SerialNumber,
    string SourceLink,
    string Ipv4Addr,
    ushort MqttPort,
    ushort BootstrapPort,
    bool Online,
    string UsbIpv4Addr,
    ushort UsbMqttPort,
    string LanIpv4Addr,
    ushort LanMqttPort,
    uint OnlineLinksMask)
{
    /// <summary>
    /// A LAN address or a LAN source link both count, so a device seen on either needs LAN
    /// credentials.
    /// </summary>
    public bool HasLan =>
        !string.IsNullOrWhiteSpace(LanIpv4Addr) ||
        SourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase);

    public EmbeddedDeviceInfo ToDeviceInfo() =>
        new(
            DeviceId,
            Model,
            SerialNumber,
            SourceLink,
            Ipv4Addr,
            MqttPort,
            BootstrapPort,
            Online,
            string.IsNullOrWhiteSpace(DeviceName) ? null : DeviceName);

    /// <summary>
    /// The flat device info has one address; it goes into the USB or LAN column that its source
    /// link names. The links mask uses bit 0 for "online", as the mock discovery and the pair-code
    /// rewrite do.
    /// </summary>
    public static EmbeddedDeviceTopology FromDeviceInfo(EmbeddedDeviceInfo device)
    {
        ArgumentNullException.ThrowIfNull(device);
        var sourceLink = device.SourceLink;
        var isUsb = sourceLink.Contains("USB", StringComparison.OrdinalIgnoreCase);
        var isLan = sourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase);
        return new EmbeddedDeviceTopology(
            DeviceId: device.DeviceId,
            LocalDeviceId: string.Empty,
            DeviceName: device.DeviceName ?? string.Empty,
            Model: device.Model,
            SerialNumber: device.SerialNumber,
            SourceLink: sourceLink,
            Ipv4Addr: device.Ipv4Addr,
            MqttPort: device.MqttPort,
            BootstrapPort: device.BootstrapPort,
            Online: device.Online,
            UsbIpv4Addr: isUsb ? device.Ipv4Addr : string.Empty,
            UsbMqttPort: isUsb ? device.MqttPort : (ushort)0,
            LanIpv4Addr: isLan ? device.Ipv4Addr : string.Empty,
            LanMqttPort: isLan ? device.MqttPort : (ushort)0,
            OnlineLinksMask: device.Online ? 1u : 0u);
    }
}
