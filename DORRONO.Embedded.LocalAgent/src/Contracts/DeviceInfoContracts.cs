/*
 * Shapes device data for output: one record copies a discovered device field for field, and
 * another holds a device-info snapshot whose values are all nullable, with usage statistics nested
 * in a third record.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record DiscoveredDeviceResponse(
    string DeviceId,
    string DeviceName,
    string Model,
    string SerialNumber,
    string SourceLink,
    string Ipv4Addr,
    ushort MqttPort,
    ushort BootstrapPort,
    bool Online)
{
    /// <summary>
    /// Copies the device's nine fields positionally into the matching record parameters.
    /// </summary>
    public static DiscoveredDeviceResponse FromDevice(EmbeddedDeviceInfo device)
    {
        return new DiscoveredDeviceResponse(
            device.DeviceId,
            device.DeviceName,
            device.Model,
            device.SerialNumber,
            device.SourceLink,
            device.Ipv4Addr,
            device.MqttPort,
            device.BootstrapPort,
            device.Online);
    }
}

/// <summary>
/// An unreported value can stay null rather than being shown as zero.
/// </summary>
public sealed record DeviceInfoSnapshot(
    string? DeviceName,
    string? Model,
    string? SerialNumber,
    string? MacAddress,
    ulong? StorageUsedBytes,
    ulong? StorageTotalBytes,
    double? XMaxTravelMm,
    double? YMaxTravelMm,
    double? ZMaxTravelMm,
    DeviceUsageStatsSnapshot? UsageStats,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string? Source)
{
    /// <summary>
    /// A single shared instance with every value null and IsConnected false; Source is its only set
    /// field.
    /// </summary>
    public static DeviceInfoSnapshot Empty { get; } = new(
        DeviceName: null,
        Model: null,
        SerialNumber: null,
        MacAddress: null,
        StorageUsedBytes: null,
        StorageTotalBytes: null,
        XMaxTravelMm: null,
        YMaxTravelMm: null,
        ZMaxTravelMm: null,
        UsageStats: null,
        ReceivedAtUtc: null,
        IsConnected: false,
        Source: "DeviceInfo");
}

/// <summary>
/// Each count or duration in seconds may be null independently.
/// </summary>
public sealed record DeviceUsageStatsSnapshot(
    ulong? TotalMachiningTimeSeconds,
    ulong? MachiningCount,
    ulong? StandbyTimeSeconds);
