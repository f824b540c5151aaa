/*
 * Gives a subscriber its channel reader and initial snapshot list, and runs the supplied teardown
 * action when it is disposed.
 */
using System.Threading.Channels;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class FixtureSyncEventSubscription : IDisposable
{
    private Action? _dispose;

    internal FixtureSyncEventSubscription(
        ChannelReader<FixtureSyncOperationSnapshot> reader,
        IReadOnlyList<FixtureSyncOperationSnapshot> activeSnapshots,
        Action dispose)
    {
        Reader = reader;
        ActiveSnapshots = activeSnapshots;
        _dispose = dispose;
    }

    public ChannelReader<FixtureSyncOperationSnapshot> Reader { get; }
    public IReadOnlyList<FixtureSyncOperationSnapshot> ActiveSnapshots { get; }

    public void Dispose()
    {
        // Exchange clears the action atomically, so repeated or concurrent Dispose calls run it at
        // most once.
        Interlocked.Exchange(ref _dispose, null)?.Invoke();
    }
}
