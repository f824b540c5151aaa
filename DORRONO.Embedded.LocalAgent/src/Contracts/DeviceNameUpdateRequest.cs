/*
 * Carries a new device name plus an optional timeout in milliseconds.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record DeviceNameUpdateRequest(string DeviceName, uint? TimeoutMs);
