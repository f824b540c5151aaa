/*
 * Layers a runtime override of the device-enabled flag over the configured mock options. Current
 * reads the configured value, copies the override under a lock, and returns either the configured
 * options unchanged or a rebuilt copy with the flag applied. Device and IsDeviceEnabled both read
 * through Current, so a SetDeviceEnabled call shows up on their next read.
 */
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class RuntimeMockOptionsAccessor : IRuntimeMockOptionsAccessor
{
    private readonly IOptions<MockOptions> _configuredOptions;
    private readonly object _gate = new();
    /// <summary>
    /// Null means no override has been set, and Current then returns the configured instance
    /// itself; the shown code never sets it back to null.
    /// </summary>
    private bool? _runtimeDeviceEnabled;

    public RuntimeMockOptionsAccessor(IOptions<MockOptions> configuredOptions)
    {
        _configuredOptions = configuredOptions;
    }

    public MockOptions Current
    {
        get
        {
            MockOptions options = _configuredOptions.Value;
            bool? runtimeDeviceEnabled;
            // The lock covers only reading the override field; the clone is built outside it from
            // that snapshot.
            lock (_gate)
            {
                runtimeDeviceEnabled = _runtimeDeviceEnabled;
            }

            if (!runtimeDeviceEnabled.HasValue)
            {
                return options;
            }

            return CloneWithDeviceEnabled(options, runtimeDeviceEnabled.Value);
        }
    }

    public EmbeddedDeviceInfo Device => MockDorronoSdkSession.CreateDeviceInfo(Current.Device);

    public bool IsDeviceEnabled => Current.IsDeviceEnabled;

    public void SetDeviceEnabled(bool enabled)
    {
        lock (_gate)
        {
            _runtimeDeviceEnabled = enabled;
        }
    }

    /// <summary>
    /// Turning the device off also forces ToolInfo and Reconstruction to false, for example
    /// enabled=false with source.ToolInfo=true gives ToolInfo=false; turning it on keeps the
    /// configured values. Device, Capabilities and Scenario are copied into new instances, so the
    /// configured options are never changed, but none of the three may be null.
    /// </summary>
    private static MockOptions CloneWithDeviceEnabled(MockOptions source, bool enabled)
    {
        return new MockOptions
        {
            ToolInfo = enabled && source.ToolInfo,
            Reconstruction = enabled && source.Reconstruction,
            Device = new MockDeviceOptions
            {
                Enabled = enabled,
                DeviceId = source.Device.DeviceId,
                Model = source.Device.Model,
                SerialNumber = source.Device.SerialNumber,
                SourceLink = source.Device.SourceLink,
                Ipv4Addr = source.Device.Ipv4Addr,
                MqttPort = source.Device.MqttPort,
                BootstrapPort = source.Device.BootstrapPort
            },
            Capabilities = new MockCapabilityOptions
            {
                ToolInfo = source.Capabilities.ToolInfo,
                TaskPackage = source.Capabilities.TaskPackage,
                Machining = source.Capabilities.Machining,
                Reconstruction = source.Capabilities.Reconstruction,
                PointCloud = source.Capabilities.PointCloud
            },
            Scenario = new MockScenarioOptions
            {
                InitializeOnReconnect = source.Scenario.InitializeOnReconnect,
                InitializationDurationMs = source.Scenario.InitializationDurationMs,
                ReconstructionDurationMs = source.Scenario.ReconstructionDurationMs,
                PointCloudIntervalMs = source.Scenario.PointCloudIntervalMs,
                MachiningDurationMs = source.Scenario.MachiningDurationMs,
                TelemetryIntervalMs = source.Scenario.TelemetryIntervalMs,
                PeripheralStatusIntervalMs = source.Scenario.PeripheralStatusIntervalMs,
                TaskEstimatedSeconds = source.Scenario.TaskEstimatedSeconds,
                TotalGCodeLines = source.Scenario.TotalGCodeLines,
                SetupCount = source.Scenario.SetupCount,
                ResetOnDisconnect = source.Scenario.ResetOnDisconnect,
                StorageRoot = source.Scenario.StorageRoot
            }
        };
    }
}
