/*
 * Declares immutable result records for peripheral device listings, device capability queries and
 * main-light actions, carrying success flags, optional messages, device descriptors or JSON
 * results.
 */
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed record PeripheralDeviceListResult(IReadOnlyList<PeripheralDeviceDescriptorResult> Devices);

public sealed record PeripheralDeviceCapabilityResult(
    bool Success,
    string? Message,
    PeripheralDeviceDescriptorResult? Device);

public sealed record MainLightActionResult(bool Success, string? Message, string? ResultJson);
