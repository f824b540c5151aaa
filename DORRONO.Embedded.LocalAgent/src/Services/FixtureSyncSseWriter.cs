using DORRONO.Embedded.LocalAgent.Contracts;
using Microsoft.AspNetCore.Http;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Streams fixture sync operations as "fixture-library-sync" events: first every active operation,
/// then each change as the store commits it.
/// </summary>
public sealed class FixtureSyncSseWriter
{
    private const string EventName = "fixture-library-sync";
    private readonly FixtureSyncStateStore _store;

    public FixtureSyncSseWriter(FixtureSyncStateStore store)
    {
        _store = store ?? throw new ArgumentNullException(nameof(store));
    }

    public async Task StreamAsync(HttpResponse response, CancellationToken ct)
    {
        // The store takes the active operations under the same lock that registers the subscriber,
        // so no change falls between them and the feed.
        using var subscription = _store.SubscribeWithActiveSnapshots();

        await SseJsonEventStream.PrepareAsync(response, ct).ConfigureAwait(false);
        await SseJsonEventStream.WriteCommentAsync(response, "fixture-library-sync stream ready", ct).ConfigureAwait(false);
        foreach (var snapshot in subscription.ActiveSnapshots)
        {
            await WriteAsync(response, snapshot, ct).ConfigureAwait(false);
        }

        // Ends when ct is cancelled, or when the store drops this subscriber for falling behind.
        await foreach (var snapshot in subscription.Reader.ReadAllAsync(ct).ConfigureAwait(false))
        {
            await WriteAsync(response, snapshot, ct).ConfigureAwait(false);
        }
    }

    private static Task WriteAsync(HttpResponse response, FixtureSyncOperationSnapshot snapshot, CancellationToken ct) =>
        SseJsonEventStream.WriteEventAsync(response, EventName, FixtureSyncOperationResponse.FromSnapshot(snapshot), ct);
}
