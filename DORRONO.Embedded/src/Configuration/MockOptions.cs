/*
 * Settings for a simulated device: its identity, the capabilities it reports and the timings of
 * simulated work. The top-level ToolInfo and Reconstruction flags act as shortcuts. They are
 * combined with the nested settings through the computed Is… properties.
 */
namespace DORRONO.Embedded.Configuration;

public sealed class MockOptions
{
    public bool ToolInfo { get; init; }

    public bool Reconstruction { get; init; }

    /// <summary>
    /// Either shortcut flag turns the mock device on even when Device.Enabled is false.
    /// </summary>
    public bool IsDeviceEnabled => Device.Enabled || ToolInfo || Reconstruction;

    /// <summary>
    /// Capabilities.ToolInfo defaults to true, so this is false only when that capability is
    /// explicitly disabled and the shortcut is off.
    /// </summary>
    public bool IsToolInfoEnabled => ToolInfo || Capabilities.ToolInfo;

    /// <summary>
    /// Works like IsToolInfoEnabled: false only when both Reconstruction and
    /// Capabilities.Reconstruction are false.
    /// </summary>
    public bool IsReconstructionEnabled => Reconstruction || Capabilities.Reconstruction;

    public MockDeviceOptions Device { get; init; } = new();

    public MockCapabilityOptions Capabilities { get; init; } = new();

    public MockScenarioOptions Scenario { get; init; } = new();
}

public sealed class MockDeviceOptions
{
    public bool Enabled { get; init; }

    public string DeviceId { get; init; } = "dorrono-mock-usb-001";

    public string Model { get; init; } = "DORRONO Mock USB Device";

    public string SerialNumber { get; init; } = "MOCK-USB-001";

    public string SourceLink { get; init; } = "DORRONO_LINK_USB";

    public string Ipv4Addr { get; init; } = "192.168.7.2";

    public ushort MqttPort { get; init; } = 1884;

    public ushort BootstrapPort { get; init; }
}

public sealed class MockCapabilityOptions
{
    public bool ToolInfo { get; init; } = true;

    public bool TaskPackage { get; init; } = true;

    public bool Machining { get; init; } = true;

    public bool Reconstruction { get; init; } = true;

    public bool PointCloud { get; init; } = true;
}

public sealed class MockScenarioOptions
{
    public bool ResetOnDisconnect { get; init; }

    public string? StorageRoot { get; init; }

    public bool InitializeOnReconnect { get; init; } = true;

    /// <summary>
    /// The Ms-suffixed values are milliseconds. By default, reconstruction takes 8000 ms and point
    /// cloud and telemetry updates come every 500 ms.
    /// </summary>
    public int InitializationDurationMs { get; init; } = 3000;

    public int ReconstructionDurationMs { get; init; } = 8000;

    public int PointCloudIntervalMs { get; init; } = 500;

    public int MachiningDurationMs { get; init; } = 30000;

    public int TelemetryIntervalMs { get; init; } = 500;

    public int PeripheralStatusIntervalMs { get; init; } = 1000;

    /// <summary>
    /// Measured in seconds, unlike the other timings here, and typed as a double so fractional
    /// values are allowed.
    /// </summary>
    public double TaskEstimatedSeconds { get; init; } = 30;

    public int TotalGCodeLines { get; init; } = 120;

    public int SetupCount { get; init; } = 1;
}
