/*
 * Streams device-info snapshots to one HTTP client as server-sent events named device-info. Each
 * call subscribes to the snapshot source before preparing the response, sends a ready comment and
 * the current snapshot, and then forwards queued updates in order until the read loop ends.
 */
namespace DORRONO.Embedded.LocalAgent.Services;

using Microsoft.AspNetCore.Http;
using System.Threading.Channels;
using DORRONO.Embedded.LocalAgent.Contracts;

public sealed class DeviceInfoEventBroadcaster
{
    private readonly IDeviceInfoSnapshotSource _deviceInfo;

    public DeviceInfoEventBroadcaster(IDeviceInfoSnapshotSource deviceInfo)
    {
        _deviceInfo = deviceInfo;
    }

    public async Task StreamAsync(HttpResponse response, CancellationToken ct)
    {
        var updates = SseJsonEventStream.CreateChannel<DeviceInfoSnapshot>();
        // Subscribing before the current snapshot is written means changes raised in the meantime
        // are buffered in the channel instead of lost; the using disposes the subscription when
        // the method exits.
        using var subscription = _deviceInfo.DeviceInfoEvents.Subscribe(
            new SseJsonEventStream.ChannelObserver<DeviceInfoSnapshot>(updates.Writer));

        await SseJsonEventStream.PrepareAsync(response, ct).ConfigureAwait(false);
        await SseJsonEventStream.WriteCommentAsync(response, "device-info stream ready", ct).ConfigureAwait(false);
        await SseJsonEventStream.WriteEventAsync(response, "device-info", _deviceInfo.CurrentDeviceInfo, ct).ConfigureAwait(false);

        // Cancelling ct makes ReadAllAsync throw OperationCanceledException, which ends the
        // stream.
        await foreach (var update in updates.Reader.ReadAllAsync(ct).ConfigureAwait(false))
        {
            await SseJsonEventStream.WriteEventAsync(response, "device-info", update, ct).ConfigureAwait(false);
        }
    }
}
