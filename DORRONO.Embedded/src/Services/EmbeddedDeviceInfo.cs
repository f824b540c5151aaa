/*
 * Immutable records for one discovered device, the pair-code data (address, optional big-endian
 * form, verify code), and a device paired with those pair-code values.
 */
namespace DORRONO.Embedded.Services;

/// <summary>
/// One device from the v2 Embedded.device_list batch.
/// </summary>
public sealed record EmbeddedDeviceInfo(
    string DeviceId,
    string Model,
    string SerialNumber,
    string SourceLink,
    string Ipv4Addr,
    ushort MqttPort,
    ushort BootstrapPort,
    bool Online,
    string? DeviceName = null);

public sealed record EmbeddedPairCodeInfo(
    string Ipv4Addr,
    uint? Ipv4AddrBe = null,
    string? VerifyCode = null);

public sealed record EmbeddedPairCodeConnectionResult(
    EmbeddedDeviceInfo Device,
    string PairCodeIpv4Addr,
    uint? PairCodeIpv4AddrBe = null,
    string? PairCodeVerifyCode = null);
