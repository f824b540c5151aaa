/*
 * Builds the RTSP stream address response by copying each field of a DeviceRtspUrlResult
 * unchanged: the address, the lifetime in seconds, the UTC expiry and the message.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// RTSP 取流地址响应。
/// </summary>
public sealed record DeviceRtspUrlResponse(
    string RtspUrl,
    uint ExpiresInSec,
    DateTimeOffset ExpiresAtUtc,
    string Message)
{
    public static DeviceRtspUrlResponse FromResult(DeviceRtspUrlResult result) => new(
        RtspUrl: result.RtspUrl,
        ExpiresInSec: result.ExpiresInSec,
        ExpiresAtUtc: result.ExpiresAtUtc,
        Message: result.Message);
}
