/*
 * Streams raw payloads from the device-scoped "tsdf_point_cloud" SDK topic to any number of HTTP
 * clients as server-sent events. Each stream registers its own bounded channel, and one SDK
 * subscription per session feeds all of them through BroadcastPayload. Each stream converts
 * payloads to JSON as it dequeues them. When a stream arrives with a different session, the
 * current subscription is torn down and every existing stream is completed. A generation counter,
 * bumped on each teardown, makes callbacks from a discarded subscription drop their payloads.
 */
using Microsoft.AspNetCore.Http;
using DORRONO.Embedded.Services;
using Dorrono;
using System.Collections.Immutable;
using System.Text.Json;
using System.Threading.Channels;
using Task = System.Threading.Tasks.Task;
using DORRONO.Embedded.LocalAgent.Contracts;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class PointCloudEventBroadcaster : IDisposable
{
    private const string PointCloudTopicName = "tsdf_point_cloud";
    private static readonly JsonSerializerOptions SerializerOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Guards _session, _subscription, _generation and _subscribers. It is held only briefly and
    /// never while an SDK subscription is created or disposed.
    /// </summary>
    private readonly object _gate = new();
    /// <summary>
    /// Serializes whole register, unregister and dispose sequences so subscribing and disposing
    /// never interleave. It is always taken before _gate.
    /// </summary>
    private readonly object _subscriptionGate = new();
    /// <summary>
    /// Entries are keyed by Subscriber.Id. A channel is completed when its entry is removed, which
    /// ends the matching StreamAsync loop.
    /// </summary>
    private readonly Dictionary<Guid, Channel<byte[]>> _subscribers = new();
    private IDorronoSdkSession? _session;
    private IDisposable? _subscription;
    /// <summary>
    /// Captured by each subscription callback. A mismatch in BroadcastPayload marks a callback from
    /// a torn-down subscription.
    /// </summary>
    private ulong _generation;

    /// <summary>
    /// Returns normally when the channel is completed by a session switch or Dispose, throws when
    /// ct is cancelled, and unregisters in every case.
    /// </summary>
    public async Task StreamAsync(HttpResponse response, IDorronoSdkSession session, CancellationToken ct)
    {
        var subscriber = RegisterSubscriber(session);
        try
        {
            response.ContentType = "text/event-stream";
            response.Headers.CacheControl = "no-cache";
            // Commit headers before entering the blocking read loop so the browser sees
            // a 200 and fires onopen. Without this, the response stays buffered
            // until the first event arrives.
            await response.StartAsync(ct).ConfigureAwait(false);
            // A line starting with a colon is an SSE comment that clients ignore, so the flush
            // below has bytes to send before the first frame.
            await response.WriteAsync(": point-cloud stream ready\n\n", ct).ConfigureAwait(false);
            await response.Body.FlushAsync(ct).ConfigureAwait(false);

            await foreach (var payload in subscriber.Channel.Reader.ReadAllAsync(ct).ConfigureAwait(false))
            {
                await WritePointCloudEventAsync(response, payload, ct).ConfigureAwait(false);
            }
        }
        finally
        {
            UnregisterSubscriber(subscriber);
        }
    }

    private Subscriber RegisterSubscriber(IDorronoSdkSession session)
    {
        var oldSubscription = default(IDisposable?);

        lock (_subscriptionGate)
        {
            lock (_gate)
            {
                // Sessions are compared by reference. For a different session, every stream of the
                // old one is completed, and the old subscription is disposed just below, outside
                // _gate.
                if (!ReferenceEquals(_session, session))
                {
                    oldSubscription = ClearCurrentSubscriptionLocked();
                    _session = session;
                }
            }

            oldSubscription?.Dispose();

            // Capacity 2 with DropOldest means a slow client skips frames instead of stalling the
            // broadcast. With A and B queued, writing C discards A.
            var subscriber = new Subscriber(Guid.NewGuid(), Channel.CreateBounded<byte[]>(new BoundedChannelOptions(2)
            {
                FullMode = BoundedChannelFullMode.DropOldest,
                SingleReader = true,
                SingleWriter = false
            }));

            var shouldSubscribe = false;
            var generation = 0UL;
            lock (_gate)
            {
                _subscribers.Add(subscriber.Id, subscriber.Channel);
                shouldSubscribe = _subscription is null;
                generation = _generation;
            }

            if (shouldSubscribe)
            {
                try
                {
                    // The callback carries the generation captured above, so after a later
                    // teardown bumps _generation, late payloads from this subscription are
                    // ignored.
                    var newSubscription = session.SubscribeRawName(
                        PointCloudTopicName,
                        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                        (_, payload) => BroadcastPayload(generation, payload));

                    lock (_gate)
                    {
                        _subscription = newSubscription;
                    }
                }
                catch
                {
                    // Undoes this registration and, if no streams remain, forgets the session and
                    // bumps the generation. The rethrow reaches StreamAsync's caller, because
                    // registration runs before StreamAsync's try block.
                    lock (_gate)
                    {
                        _subscribers.Remove(subscriber.Id);
                        subscriber.Channel.Writer.TryComplete();
                        if (_subscribers.Count == 0)
                        {
                            _session = null;
                            _generation++;
                        }
                    }

                    throw;
                }
            }

            return subscriber;
        }
    }

    private void UnregisterSubscriber(Subscriber subscriber)
    {
        lock (_subscriptionGate)
        {
            IDisposable? subscriptionToDispose = null;
            lock (_gate)
            {
                // The entry was already removed by a session switch or Dispose, which also
                // completed the channel.
                if (!_subscribers.Remove(subscriber.Id))
                {
                    return;
                }

                subscriber.Channel.Writer.TryComplete();
                if (_subscribers.Count == 0)
                {
                    // The last stream to leave releases the subscription and session, so the next
                    // stream subscribes afresh.
                    subscriptionToDispose = ClearCurrentSubscriptionLocked();
                }
            }

            subscriptionToDispose?.Dispose();
        }
    }

    /// <summary>
    /// Snapshots the channels under _gate and writes to them outside it, sending the same byte
    /// array to each. TryWrite on a full channel drops that channel's oldest item, and on a
    /// completed channel it simply fails.
    /// </summary>
    private void BroadcastPayload(ulong generation, byte[] payload)
    {
        Channel<byte[]>[] channels;
        lock (_gate)
        {
            if (generation != _generation)
            {
                return;
            }

            channels = _subscribers.Values.ToArray();
        }

        foreach (var channel in channels)
        {
            channel.Writer.TryWrite(payload);
        }
    }

    /// <summary>
    /// The caller must hold _gate. Bumps the generation, completes and removes every channel, and
    /// returns the old subscription for the caller to dispose after releasing _gate.
    /// </summary>
    private IDisposable? ClearCurrentSubscriptionLocked()
    {
        _generation++;
        foreach (var channel in _subscribers.Values)
        {
            channel.Writer.TryComplete();
        }

        _subscribers.Clear();
        var subscription = _subscription;
        _subscription = null;
        _session = null;
        return subscription;
    }

    public void Dispose()
    {
        lock (_subscriptionGate)
        {
            IDisposable? subscriptionToDispose;
            lock (_gate)
            {
                subscriptionToDispose = ClearCurrentSubscriptionLocked();
            }

            subscriptionToDispose?.Dispose();
        }
    }

    /// <summary>
    /// Writes one SSE frame: an event line, a single data line, and a blank line that ends the
    /// frame. Web serializer defaults do not indent, so the JSON stays on one line.
    /// </summary>
    private static async Task WritePointCloudEventAsync(HttpResponse response, byte[] rawPayload, CancellationToken ct)
    {
        var payload = PointCloudEventPayload.FromRawPayload(rawPayload);
        var json = JsonSerializer.Serialize(payload, SerializerOptions);
        await response.WriteAsync("event: point-cloud\n", ct).ConfigureAwait(false);
        await response.WriteAsync($"data: {json}\n\n", ct).ConfigureAwait(false);
        await response.Body.FlushAsync(ct).ConfigureAwait(false);
    }

    private sealed record PointCloudEventPayload(
        string? FrameId,
        uint Width,
        uint Height,
        uint PointStep,
        uint RowStep,
        bool IsBigendian,
        bool IsDense,
        int PointCount,
        int DataLength,
        string DataPayload,
        IReadOnlyList<PointCloudFieldResponse> Fields,
        DateTimeOffset ReceivedAtUtc)
    {
        /// <summary>
        /// ReceivedAtUtc is stamped here, when the stream dequeues and converts the payload, not
        /// when the SDK delivered it.
        /// </summary>
        public static PointCloudEventPayload FromRawPayload(byte[] rawPayload)
        {
            var preview = PointCloudPayloadResponse.FromGatewayPayload(rawPayload);
            if (preview is null)
            {
                // When FromGatewayPayload returns null, falls back to zeroed metadata and no
                // fields, with the whole raw payload base64-encoded along with its length.
                return new PointCloudEventPayload(
                    null,
                    0,
                    0,
                    0,
                    0,
                    false,
                    false,
                    0,
                    rawPayload.Length,
                    Convert.ToBase64String(rawPayload),
                    Array.Empty<PointCloudFieldResponse>(),
                    DateTimeOffset.UtcNow);
            }

            return new PointCloudEventPayload(
                preview.FrameId,
                preview.Width,
                preview.Height,
                preview.PointStep,
                preview.RowStep,
                preview.IsBigendian,
                preview.IsDense,
                preview.PointCount,
                preview.DataLength,
                preview.DataPayload,
                preview.Fields,
                DateTimeOffset.UtcNow);
        }
    }

    private sealed record Subscriber(Guid Id, Channel<byte[]> Channel);
}
