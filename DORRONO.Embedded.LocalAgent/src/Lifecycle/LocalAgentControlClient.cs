/*
 * Sends one text command over a named pipe to the running agent and reads back one JSON line as
 * its reply. The connect step is bounded by a timeout linked to the caller's token. The reply is
 * deserialized with web defaults, so it uses the same camelCase property names as the server's
 * serializer.
 */
using System.IO.Pipes;
using System.Text.Json;

namespace DORRONO.Embedded.LocalAgent.Lifecycle;

/// <summary>
/// 跨进程控制 LocalAgent
/// </summary>
public sealed class LocalAgentControlClient
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// 发送 LocalAgent 控制请求
    /// </summary>
    public async Task<LocalAgentControlResponse?> SendAsync(
        string pipeName,
        string command,
        TimeSpan connectTimeout,
        CancellationToken cancellationToken)
    {
        await using var pipe = CreatePipeClient(pipeName);
        using var connectCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The timeout covers only ConnectAsync. The later read waits on the caller's token alone.
        connectCts.CancelAfter(connectTimeout);
        await pipe.ConnectAsync(connectCts.Token);
        // AutoFlush sends the command line at once. leaveOpen keeps the pipe usable after the
        // writer and reader are disposed.
        await using var writer = new StreamWriter(pipe, leaveOpen: true) { AutoFlush = true };
        using var reader = new StreamReader(pipe, leaveOpen: true);
        await writer.WriteLineAsync(command);
        var responseJson = await reader.ReadLineAsync(cancellationToken);
        // A null reply (the server closed without writing) or a blank reply yields null rather
        // than a parse failure.
        return string.IsNullOrWhiteSpace(responseJson)
            ? null
            : JsonSerializer.Deserialize<LocalAgentControlResponse>(responseJson, JsonOptions);
    }

    private static NamedPipeClientStream CreatePipeClient(string pipeName)
    {
        var options = PipeOptions.Asynchronous;
        if (OperatingSystem.IsWindows())
        {
            // On Windows the client asks for the same current-user-only option that the server
            // sets.
            options |= PipeOptions.CurrentUserOnly;
        }

        return new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, options);
    }
}
