/*
 * Settings for the mock device, kept under the "Mock" section name. Device has no setter, so its
 * values can only be filled in place, while Runtime can be replaced as a whole object.
 */
namespace DORRONO.Embedded.Configuration;

public sealed class MockOptions
{
    public const string SectionName = "Mock";

    public MockDeviceOptions Device { get; } = new();

    public MockRuntimeOptions Runtime { get; set; } = new();

    public int ConnectionDelayMs { get; set; } = 500;

    public bool SimulateHardwareVersionMismatch { get; set; }

    public bool EnablePersistentState { get; set; } = true;
}

/// <summary>
/// MockDorronoSdkSession.CreateDeviceInfo replaces any blank text value here with the same default
/// shown below.
/// </summary>
public sealed class MockDeviceOptions
{
    public string DeviceId { get; set; } = "dorrono-mock-usb-001";

    public string Model { get; set; } = "DORRONO Mock USB Device";

    public string SerialNumber { get; set; } = "MOCK-USB-001";

    public string SourceLink { get; set; } = "DORRONO_LINK_USB";

    public string Ipv4Addr { get; set; } = "192.168.7.2";

    public ushort MqttPort { get; set; } = 1883;

    public ushort BootstrapPort { get; set; } = 50000;
}
