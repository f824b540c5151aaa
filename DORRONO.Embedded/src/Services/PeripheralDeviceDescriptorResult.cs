/*
 * Immutable records hold a main light status reading and a peripheral device description, with
 * each device's actions nested beneath it and each action's arguments beneath that; nullable
 * members can be left empty when a value is unknown.
 */
using System.Buffers.Binary;
using System.Text.Json;
using System.Threading.Channels;

namespace DORRONO.Embedded.Services;

public sealed record MainLightStatusResult(
    bool Success,
    string Message,
    string RawStatusesJson,
    bool? Online,
    bool? Enabled,
    int? BrightnessPercent,
    long? PercentX10000,
    string? ActionState);
/// <summary>
/// Record equality compares the Actions and Statuses lists by reference, not by their contents, so
/// two results with equal items can still compare unequal.
/// </summary>
public sealed record PeripheralDeviceDescriptorResult(
    string? DeviceId,
    string? DisplayName,
    string? DriverName,
    string? PowerDomain,
    uint? InteractionModel,
    bool? Online,
    IReadOnlyList<PeripheralActionDescriptorResult> Actions,
    IReadOnlyList<PeripheralStatusDescriptorResult> Statuses);
public sealed record PeripheralActionDescriptorResult(
    string? ActionId,
    string? DisplayName,
    bool? Standard,
    bool? Interruptible,
    string? Description,
    IReadOnlyList<PeripheralParameterDescriptorResult> Arguments);
