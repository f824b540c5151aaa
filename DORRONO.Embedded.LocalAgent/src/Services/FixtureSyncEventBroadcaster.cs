/*
 * Fans out fixture sync snapshots to at most 64 subscribers, each reading from its own bounded
 * channel. Subscribe registers a target under the shared gate. Publish delivers each snapshot to
 * the targets captured in its envelope, in strict sequence order. Dispose closes the broadcaster
 * and drops every registered target.
 */
using System.Threading.Channels;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class FixtureSyncEventBroadcaster : IDisposable
{
    private const int MaxSubscribers = 64;
    private readonly object _gate = new();
    private readonly Dictionary<long, FixtureSyncSubscriptionTarget> _subscribers = [];
    private long _nextSubscriberId;
    /// <summary>
    /// Sequence number the next envelope must carry; it starts at 1 and advances by one for each
    /// delivered publication.
    /// </summary>
    private long _nextSequence = 1;
    private bool _disposed;

    public FixtureSyncEventSubscription Subscribe(int capacity = 16)
    {
        if (capacity is < 1 or > 1024)
            throw new ArgumentOutOfRangeException(nameof(capacity));

        var channel = Channel.CreateBounded<FixtureSyncOperationSnapshot>(new BoundedChannelOptions(capacity)
        {
            FullMode = BoundedChannelFullMode.Wait,
            SingleReader = true,
            SingleWriter = false
        });

        long id;
        FixtureSyncSubscriptionTarget target;
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            if (_subscribers.Count >= MaxSubscribers)
                throw new InvalidOperationException(
                    "Fixture sync subscriber capacity has been reached.");

            id = ++_nextSubscriberId;
            // The drop callback removes this id only while the id still maps to this same target.
            target = new FixtureSyncSubscriptionTarget(
                channel.Writer,
                dropped => RemoveStandalone(id, dropped));
            _subscribers.Add(id, target);
        }

        return new FixtureSyncEventSubscription(
            channel.Reader,
            [],
            target.Drop);
    }

    public void Publish(FixtureSyncOperationSnapshot snapshot)
    {
        lock (_gate)
        {
            // Stamps the current sequence and snapshots the subscriber list, so subscribers added
            // later never receive this snapshot.
            PublishLocked(new FixtureSyncPublicationEnvelope(
                _nextSequence,
                snapshot,
                [.. _subscribers.Values]));
        }
    }

    internal void Publish(FixtureSyncPublicationEnvelope envelope)
    {
        lock (_gate)
        {
            PublishLocked(envelope);
        }
    }

    private void PublishLocked(FixtureSyncPublicationEnvelope envelope)
    {
        // Stale envelopes are ignored and gaps are rejected. With _nextSequence at 5, sequence 4
        // returns silently and 6 throws. Sequence 5 is written to its targets and advances the
        // counter to 6.
        if (_disposed || envelope.Sequence < _nextSequence) return;
        if (envelope.Sequence != _nextSequence)
            throw new InvalidOperationException(
                "Fixture sync transitions must be published in commit order.");
        foreach (var target in envelope.Targets)
            target.TryWrite(envelope.Snapshot);
        _nextSequence++;
    }

    public void Dispose()
    {
        List<FixtureSyncSubscriptionTarget> targets;
        lock (_gate)
        {
            if (_disposed) return;
            _disposed = true;
            targets = [.. _subscribers.Values];
            _subscribers.Clear();
        }

        // Targets are dropped after the lock is released, so their drop callbacks do not run while
        // the gate is held.
        foreach (var target in targets)
            target.Drop();
    }

    private void RemoveStandalone(
        long id,
        FixtureSyncSubscriptionTarget target)
    {
        lock (_gate)
        {
            // ReferenceEquals keeps a stale callback from removing a different target stored under
            // the same id.
            if (_subscribers.TryGetValue(id, out var current) &&
                ReferenceEquals(current, target))
                _subscribers.Remove(id);
        }
    }
}
