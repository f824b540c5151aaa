/*
 * Immutable result records for embedded service calls: a machining-start confirmation outcome, a
 * device RTSP URL with its expiry, and a camera stream configuration outcome.
 */
using DORRONO.Embedded.Diagnostics;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace DORRONO.Embedded.Services;

public sealed record ConfirmMachiningStartResult(bool Success, string Message);

public sealed record DeviceRtspUrlResult(
    string RtspUrl,
    uint ExpiresInSec,
    DateTimeOffset ExpiresAtUtc,
    string Message);

public sealed record CameraStreamConfigurationResult(
    bool Success,
    string Message,
    uint? AppliedFormat,
    string TopicName);
