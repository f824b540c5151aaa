/*
 * Turns a pair-code connection result into this response record, always setting Status to "ok" and
 * converting the device only when one is present.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record ConnectByPairCodeResponse(
    string Status,
    DiscoveredDeviceResponse? Device,
    string PairCodeIpv4Addr,
    uint? PairCodeIpv4AddrBe = null,
    string? PairCodeVerifyCode = null)
{
    /// <summary>
    /// When result.Device is null, Device stays null; the address and verify-code fields pass
    /// through unchanged.
    /// </summary>
    public static ConnectByPairCodeResponse FromResult(EmbeddedPairCodeConnectionResult result) =>
        new(
            Status: "ok",
            Device: result.Device is null ? null : DiscoveredDeviceResponse.FromDevice(result.Device),
            PairCodeIpv4Addr: result.PairCodeIpv4Addr,
            PairCodeIpv4AddrBe: result.PairCodeIpv4AddrBe,
            PairCodeVerifyCode: result.PairCodeVerifyCode);
}
