/*
 * Streams machine telemetry to one HTTP client as server-sent events, each named by the telemetry
 * event itself. A request subscribes to the source's event feed through a channel, prepares the
 * response and sends a ready comment. It then replays seven current snapshots before forwarding
 * live updates until cancelled. Both paths write through one helper, so replayed and live events
 * have the same shape.
 */
namespace DORRONO.Embedded.LocalAgent.Services;

using Microsoft.AspNetCore.Http;
using System.Threading.Channels;
using DORRONO.Embedded.LocalAgent.Contracts;

public sealed class DeviceTelemetryEventBroadcaster
{
    private readonly IDeviceTelemetrySnapshotSource _telemetry;

    public DeviceTelemetryEventBroadcaster(IDeviceTelemetrySnapshotSource telemetry)
    {
        _telemetry = telemetry;
    }

    public async Task StreamAsync(HttpResponse response, CancellationToken ct)
    {
        var updates = SseJsonEventStream.CreateChannel<DeviceTelemetryEvent>();
        // The subscription starts before the snapshots are read, so changes raised during the
        // replay wait in the channel and follow it. A change made in that window can therefore
        // reach the client twice, once in a snapshot and once as an update.
        using var subscription = _telemetry.Events.Subscribe(
            new SseJsonEventStream.ChannelObserver<DeviceTelemetryEvent>(updates.Writer));

        await SseJsonEventStream.PrepareAsync(response, ct).ConfigureAwait(false);
        await SseJsonEventStream.WriteCommentAsync(response, "machine telemetry stream ready", ct).ConfigureAwait(false);
        await WriteCurrentSnapshotsAsync(response, ct).ConfigureAwait(false);

        await foreach (var update in updates.Reader.ReadAllAsync(ct).ConfigureAwait(false))
        {
            await WriteTelemetryEventAsync(response, update, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Gives a newly connected client the present state of every telemetry kind, always in this
    /// fixed order, without waiting for the next change. Each value is wrapped in a
    /// DeviceTelemetryEvent under a literal event name.
    /// </summary>
    private async Task WriteCurrentSnapshotsAsync(HttpResponse response, CancellationToken ct)
    {
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "plan-task-status", _telemetry.CurrentPlanTaskStatus), ct).ConfigureAwait(false);
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "spindle-feedback", _telemetry.CurrentSpindleFeedback), ct).ConfigureAwait(false);
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "movement-feedback", _telemetry.CurrentMovementFeedback), ct).ConfigureAwait(false);
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "cooling-status", _telemetry.CurrentCoolingStatus), ct).ConfigureAwait(false);
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "peripheral-status", _telemetry.CurrentPeripheralStatus), ct).ConfigureAwait(false);
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "accessory-readiness", _telemetry.CurrentAccessoryReadiness), ct).ConfigureAwait(false);
        await WriteTelemetryEventAsync(response, new DeviceTelemetryEvent(
            "reconstruction-status", _telemetry.CurrentReconstructionStatus), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The event's own name becomes the SSE event type, and its payload is written as the data.
    /// </summary>
    private static async Task WriteTelemetryEventAsync(
        HttpResponse response,
        DeviceTelemetryEvent update,
        CancellationToken ct)
    {
        await SseJsonEventStream.WriteEventAsync(response, update.EventName, update.Payload, ct).ConfigureAwait(false);
    }
}
