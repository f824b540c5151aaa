using System.Threading.Channels;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// The stored snapshot of one state change together with the envelope that published it.
/// </summary>
public sealed record FixtureSyncTransition(
    FixtureSyncOperationSnapshot Snapshot,
    FixtureSyncPublicationEnvelope Envelope);

/// <summary>
/// Targets are the subscribers registered when the change was committed, so a later subscriber
/// never receives it.
/// </summary>
public sealed record FixtureSyncPublicationEnvelope(
    long Sequence,
    FixtureSyncOperationSnapshot Snapshot,
    IReadOnlyList<FixtureSyncSubscriptionTarget> Targets);

/// <summary>
/// The session and device an operation talks to; sessions are compared by reference.
/// </summary>
public sealed record FixtureSyncExecutionBinding(
    IDorronoSdkSession Session,
    string DeviceId);

/// <summary>
/// One subscriber's channel. Writes never wait: a subscriber whose channel is full is dropped, so a
/// slow reader cannot hold up publication, and its stream ends so that the client reconnects.
/// </summary>
public sealed class FixtureSyncSubscriptionTarget
{
    private readonly ChannelWriter<FixtureSyncOperationSnapshot> _writer;
    private Action<FixtureSyncSubscriptionTarget>? _onDrop;

    public FixtureSyncSubscriptionTarget(
        ChannelWriter<FixtureSyncOperationSnapshot> writer,
        Action<FixtureSyncSubscriptionTarget> onDrop)
    {
        _writer = writer ?? throw new ArgumentNullException(nameof(writer));
        _onDrop = onDrop ?? throw new ArgumentNullException(nameof(onDrop));
    }

    public bool TryWrite(FixtureSyncOperationSnapshot snapshot)
    {
        if (_writer.TryWrite(snapshot))
        {
            return true;
        }

        Drop();
        return false;
    }

    /// <summary>
    /// Runs once: later or concurrent calls find the callback already taken.
    /// </summary>
    public void Drop()
    {
        if (Interlocked.Exchange(ref _onDrop, null) is { } onDrop)
        {
            _writer.TryComplete();
            onDrop(this);
        }
    }
}
