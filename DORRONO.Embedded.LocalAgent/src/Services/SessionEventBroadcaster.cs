/*
 * Streams session connection state to one HTTP client as Server-Sent Events named "session". It
 * first prepares the response and sends the current diagnostics snapshot. It then subscribes to
 * the session manager's ConnectionStates and forwards each pushed snapshot through an unbounded
 * channel. The stream ends when the token is cancelled or the source completes, and the
 * subscription is disposed on the way out.
 */
using System.Text.Json;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// 负责会话连接状态事件下行的 Broadcaster
/// </summary>
public sealed class SessionEventBroadcaster
{
    private readonly IEmbeddedDiagnosticsService _diagnostics;
    private readonly IEmbeddedSessionManager _sessionManager;

    public SessionEventBroadcaster(
        IEmbeddedDiagnosticsService diagnostics,
        IEmbeddedSessionManager sessionManager)
    {
        _diagnostics = diagnostics;
        _sessionManager = sessionManager;
    }

    public async Task StreamAsync(HttpResponse response, CancellationToken ct)
    {
        // The SSE headers must be sent before any event is written.
        await SseJsonEventStream.PrepareAsync(response, ct).ConfigureAwait(false);

        // 首帧：当前快照
        await WriteSessionEventAsync(response, _diagnostics.Current, ct).ConfigureAwait(false);

        var channel = SseJsonEventStream.CreateChannel<EmbeddedConnectionSnapshot>();
        // The observer only writes into the channel, so the pushing side never waits on the HTTP
        // write. Snapshots queue in the unbounded channel while the client is slow.
        using var subscription = _sessionManager.ConnectionStates
            .Subscribe(new SseJsonEventStream.ChannelObserver<EmbeddedConnectionSnapshot>(channel.Writer));

        // The loop ends when the source completes, because OnCompleted completes the writer. If
        // the source fails, OnError completes the channel with that error and ReadAllAsync
        // rethrows it. Cancelling ct throws OperationCanceledException here.
        await foreach (var snapshot in channel.Reader.ReadAllAsync(ct).ConfigureAwait(false))
        {
            await WriteSessionEventAsync(response, snapshot, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// 序列化会话连接状态更新，包含连接状态、生命周期状态和会话状态
    /// </summary>
    private static async Task WriteSessionEventAsync(
        HttpResponse response,
        EmbeddedConnectionSnapshot snapshot,
        CancellationToken ct)
    {
        // The lifecycle and session states are sent as enum names rather than numbers.
        var payload = new SessionEventPayload(
            IsConnected: snapshot.IsConnected,
            LifecycleState: snapshot.LifecycleState.ToString(),
            SessionState: snapshot.SessionState.ToString());

        await SseJsonEventStream.WriteEventAsync(response, "session", payload, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Serialized with web defaults, so the fields arrive as isConnected, lifecycleState and
    /// sessionState.
    /// </summary>
    private sealed record SessionEventPayload(
        bool IsConnected,
        string LifecycleState,
        string SessionState);
}
