/*
 * Routes messages in process between publishers and subscribers, either as raw byte payloads keyed
 * by message name or as typed messages keyed by their type. Each subscription gets an id from a
 * shared counter and returns a handle whose disposal removes only that callback. Publishing copies
 * the matching callbacks under the lock, then invokes them on the caller's thread and discards any
 * exception they throw. Raw publications marked replayable keep their latest payload, so a later
 * raw subscriber can receive it at once. After Dispose, subscribing throws and publishing returns
 * silently.
 */
using Dorrono;
using Dorrono.Generated;

namespace DORRONO.Embedded.Mocks.Runtime;

internal sealed class MockTopicBus : IDisposable
{
    private readonly object _gate = new();
    /// <summary>
    /// Raw callbacks per message name, each set keyed by subscription id so one can be removed
    /// without affecting the others.
    /// </summary>
    private readonly Dictionary<string, Dictionary<long, Action<string, byte[]>>> _rawSubscribers = new(StringComparer.Ordinal);
    private readonly Dictionary<Type, Dictionary<long, Delegate>> _typedSubscribers = new();
    /// <summary>
    /// Latest replayable payload per message name, stored as a copy so later changes to the
    /// publisher's array do not alter it.
    /// </summary>
    private readonly Dictionary<string, byte[]> _replayableRawPayloads = new(StringComparer.Ordinal);
    private long _nextSubscriptionId;
    private bool _disposed;

    public IDisposable SubscribeRaw(string messageName, dorrono_topic_route_scope_t routeScope, Action<string, byte[]> callback, bool replayLatest)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(messageName);
        ArgumentNullException.ThrowIfNull(callback);

        long subscriptionId;
        byte[]? replayPayload = null;
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            subscriptionId = ++_nextSubscriptionId;
            if (!_rawSubscribers.TryGetValue(messageName, out var subscribers))
            {
                subscribers = [];
                _rawSubscribers[messageName] = subscribers;
            }

            subscribers[subscriptionId] = callback;
            // With replayLatest, the stored payload is copied under the lock but delivered after
            // the lock is released, so the callback does not run while other threads are blocked
            // on it.
            if (replayLatest && _replayableRawPayloads.TryGetValue(messageName, out var latest))
            {
                // Each replay gets its own copy, so a subscriber that changes its array does not
                // affect the stored payload.
                replayPayload = latest.ToArray();
            }
        }

        if (replayPayload is not null)
        {
            InvokeSafely(() => callback(messageName, replayPayload));
        }

        // The handle captures the name and id; disposing it after the bus is disposed finds
        // nothing and returns.
        return new Subscription(() => UnsubscribeRaw(messageName, subscriptionId));
    }

    public IDisposable Subscribe<TMessage>(Action<TMessage> callback)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        ArgumentNullException.ThrowIfNull(callback);
        long subscriptionId;
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            subscriptionId = ++_nextSubscriptionId;
            var messageType = typeof(TMessage);
            if (!_typedSubscribers.TryGetValue(messageType, out var subscribers))
            {
                subscribers = [];
                _typedSubscribers[messageType] = subscribers;
            }

            // The delegate is stored untyped and cast back to Action<TMessage> on publish, which
            // holds because its key is typeof(TMessage).
            subscribers[subscriptionId] = callback;
        }

        return new Subscription(() => UnsubscribeTyped(typeof(TMessage), subscriptionId));
    }

    /// <summary>
    /// Only replayable publications update the stored payload, and a later non-replayable one
    /// leaves it in place. Subscribers receive the caller's array itself, not a copy.
    /// </summary>
    public void PublishRaw(string messageName, byte[] payload, bool replayable = false)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(messageName);
        ArgumentNullException.ThrowIfNull(payload);

        Action<string, byte[]>[] callbacks;
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }

            if (replayable)
            {
                _replayableRawPayloads[messageName] = payload.ToArray();
            }

            // Copying to an array means subscriptions added or removed by a callback do not change
            // this delivery.
            callbacks = _rawSubscribers.TryGetValue(messageName, out var subscribers)
                ? subscribers.Values.ToArray()
                : [];
        }

        foreach (var callback in callbacks)
        {
            InvokeSafely(() => callback(messageName, payload));
        }
    }

    /// <summary>
    /// Typed messages are never stored for replay, and only subscribers registered for exactly
    /// TMessage are called.
    /// </summary>
    public void Publish<TMessage>(TMessage message)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        ArgumentNullException.ThrowIfNull(message);

        Action<TMessage>[] callbacks;
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }

            callbacks = _typedSubscribers.TryGetValue(typeof(TMessage), out var subscribers)
                ? subscribers.Values.Cast<Action<TMessage>>().ToArray()
                : [];
        }

        foreach (var callback in callbacks)
        {
            InvokeSafely(() => callback(message));
        }
    }

    public void Dispose()
    {
        // Repeat calls return early; handles returned earlier can still be disposed and simply
        // find nothing to remove.
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }

            _rawSubscribers.Clear();
            _typedSubscribers.Clear();
            _replayableRawPayloads.Clear();
            _disposed = true;
        }
    }

    private void UnsubscribeRaw(string messageName, long subscriptionId)
    {
        lock (_gate)
        {
            if (!_rawSubscribers.TryGetValue(messageName, out var subscribers))
            {
                return;
            }

            subscribers.Remove(subscriptionId);
            // A name's entry is dropped when its last subscriber leaves, so the map keeps no empty
            // sets.
            if (subscribers.Count == 0)
            {
                _rawSubscribers.Remove(messageName);
            }
        }
    }

    private void UnsubscribeTyped(Type messageType, long subscriptionId)
    {
        lock (_gate)
        {
            if (!_typedSubscribers.TryGetValue(messageType, out var subscribers))
            {
                return;
            }

            subscribers.Remove(subscriptionId);
            if (subscribers.Count == 0)
            {
                _typedSubscribers.Remove(messageType);
            }
        }
    }

    /// <summary>
    /// Every exception, including one from a replay delivery, is discarded without logging, so the
    /// publisher never learns of a subscriber failure.
    /// </summary>
    private static void InvokeSafely(Action callback)
    {
        try
        {
            callback();
        }
        catch
        {
            // A subscriber must not terminate synchronous publication.
        }
    }

    private sealed class Subscription(Action unsubscribe) : IDisposable
    {
        private Action? _unsubscribe = unsubscribe;

        public void Dispose()
        {
            // Swapping the delegate for null makes the unsubscribe action run at most once, even
            // when Dispose is called repeatedly or concurrently.
            Interlocked.Exchange(ref _unsubscribe, null)?.Invoke();
        }
    }
}
