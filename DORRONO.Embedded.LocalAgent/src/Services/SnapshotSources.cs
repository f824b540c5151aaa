using DORRONO.Embedded.LocalAgent.Contracts;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Latest machine_status reading, kept by MachineStatusSubscriptionService.
/// </summary>
public interface ICurrentMachineStatusSource
{
    CurrentMachineStatus CurrentMachineStatus { get; }
}

/// <summary>
/// Program name from the latest machine_status reading, kept by MachineStatusSubscriptionService.
/// </summary>
public interface ICurrentProgramStatusSource
{
    CurrentProgramStatus Current { get; }
}

/// <summary>
/// Latest value of each telemetry topic of the connected device. Each property is the category's
/// Empty instance until a message arrives and again after a disconnect; Events carries every
/// change under the event name the telemetry stream uses for that category.
/// </summary>
public interface IDeviceTelemetrySnapshotSource
{
    PlanTaskStatusSnapshot CurrentPlanTaskStatus { get; }

    SpindleFeedbackSnapshot CurrentSpindleFeedback { get; }

    MovementFeedbackSnapshot CurrentMovementFeedback { get; }

    CoolingStatusSnapshot CurrentCoolingStatus { get; }

    PeripheralStatusSnapshot CurrentPeripheralStatus { get; }

    AccessoryReadinessSnapshot CurrentAccessoryReadiness { get; }

    ReconstructionStatusSnapshot CurrentReconstructionStatus { get; }

    IObservable<DeviceTelemetryEvent> Events { get; }
}

/// <summary>
/// Latest device_info message of the connected device, and every change to it.
/// </summary>
public interface IDeviceInfoSnapshotSource
{
    DeviceInfoSnapshot CurrentDeviceInfo { get; }

    IObservable<DeviceInfoSnapshot> DeviceInfoEvents { get; }
}
