/*
 * Hosts the agent's lifecycle control endpoint on a named pipe. One server instance accepts a
 * client, reads one command line, writes back one JSON LocalAgentControlResponse line, then
 * disconnects and waits for the next client. Commands are trimmed and matched case-insensitively,
 * and the mock commands are delegated to MockRuntimeController with its status attached to the
 * reply. For "shutdown" the "stopping" reply is written first and only then is the host told to
 * stop. Conflict, invalid-operation and timeout failures turn into non-accepted replies instead of
 * ending the loop.
 */
using System.IO.Pipes;
using System.Text.Json;
using DORRONO.Embedded.LocalAgent.Services;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Lifecycle;

/// <summary>
/// 本地代理的当前进程生命周期控制宿主服务
/// </summary>
/// <remarks>
/// 初始化<see cref="LocalAgentControlHostedService"/>的新实例
/// </remarks>
/// <param name="descriptor">LocalAgent运行时描述</param>
/// <param name="applicationLifetime">应用生命周期宿主服务</param>
/// <param name="mockRuntimeController">模拟运行时控制类</param>
/// <param name="logger">日志记录器</param>
public sealed class LocalAgentControlHostedService(
    LocalAgentRuntimeDescriptor descriptor,
    IHostApplicationLifetime applicationLifetime,
    MockRuntimeController mockRuntimeController,
    ILogger<LocalAgentControlHostedService> logger)
    : BackgroundService
{
    /// <summary>
    /// Web defaults give camelCase property names, which the client's deserializer expects.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);
    private readonly LocalAgentRuntimeDescriptor _descriptor = descriptor;
    private readonly IHostApplicationLifetime _applicationLifetime = applicationLifetime;
    private readonly MockRuntimeController _mockRuntimeController = mockRuntimeController;
    private readonly ILogger<LocalAgentControlHostedService> _logger = logger;

    /// <summary>
    /// 后台服务的执行逻辑
    /// </summary>
    /// <param name="stoppingToken">停止令牌</param>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // One server instance serves every client in turn: a new instance per client leaves a
        // moment, on Unix, when a client queued on the closing one has its connection reset.
        await using var pipe = CreatePipeServer(_descriptor.ControlPipeName);
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // Cancelling stoppingToken here raises OperationCanceledException, which the
                // filtered catch below turns into a clean exit.
                await pipe.WaitForConnectionAsync(stoppingToken);
                try
                {
                    await HandleConnectionAsync(pipe, stoppingToken);
                }
                finally
                {
                    // Runs even when handling throws. It returns the single instance to a waiting
                    // state so that the next iteration can accept another client.
                    pipe.Disconnect();
                }
            }
            // 捕获由 stoppingToken 停止触发的操作取消异常，退出循环
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
            {
                break;
            }
            catch (IOException exception)
            {
                // A client that drops mid-exchange only costs a warning, and the loop keeps
                // serving. Any exception type not caught here ends ExecuteAsync.
                _logger.LogWarning(exception, "LocalAgent lifecycle control pipe connection failed.");
            }
        }
    }

    private async Task HandleConnectionAsync(NamedPipeServerStream pipe, CancellationToken cancellationToken)
    {
        using var reader = new StreamReader(pipe, leaveOpen: true);
        await using var writer = new StreamWriter(pipe, leaveOpen: true) { AutoFlush = true };
        // ReadLineAsync returns null when the client closes without sending a line. The null then
        // flows through as an "unknown-command" reply.
        var line = await reader.ReadLineAsync(cancellationToken);
        var command = line?.Trim();
        var response = await ExecuteCommandAsync(command, cancellationToken).ConfigureAwait(false);
        // The whole reply is one line, and AutoFlush sends it before any shutdown begins.
        await writer.WriteLineAsync(JsonSerializer.Serialize(response, JsonOptions));
        // Uses the same trimmed, case-insensitive comparison as the command switch.
        // StopApplication comes after the write, so the client already holds its "stopping" reply.
        if (string.Equals(command, "shutdown", StringComparison.OrdinalIgnoreCase))
        {
            _applicationLifetime.StopApplication();
            return;
        }
    }

    private async Task<LocalAgentControlResponse> ExecuteCommandAsync(
        string? command,
        CancellationToken cancellationToken)
    {
        try
        {
            // Lower-casing makes "Mock Connect --Replace" match, but inner spacing must be exact:
            // "mock  status" with two spaces falls to "unknown-command". The "shutdown" arm only
            // builds the reply; the stop itself happens in HandleConnectionAsync.
            return command?.ToLowerInvariant() switch
            {
                "ping" => new LocalAgentControlResponse(true, "pong", _descriptor.Pid),
                "status" => new LocalAgentControlResponse(true, "running", _descriptor.Pid),
                "shutdown" => new LocalAgentControlResponse(true, "stopping", _descriptor.Pid),
                "mock status" => MockResponse(true, "mock-status", _mockRuntimeController.GetStatus()),
                "mock enable" => MockResponse(true, "mock-enabled", await _mockRuntimeController.EnableAsync(cancellationToken).ConfigureAwait(false)),
                "mock disable" => MockResponse(true, "mock-disabled", await _mockRuntimeController.DisableAsync(cancellationToken).ConfigureAwait(false)),
                "mock connect" => MockResponse(true, "mock-connected", await _mockRuntimeController.ConnectAsync(false, cancellationToken).ConfigureAwait(false)),
                "mock connect --replace" => MockResponse(true, "mock-connected", await _mockRuntimeController.ConnectAsync(true, cancellationToken).ConfigureAwait(false)),
                _ => new LocalAgentControlResponse(false, "unknown-command", _descriptor.Pid)
            };
        }
        catch (MockRuntimeConflictException exception)
        {
            // A conflict reply carries the controller status held by the exception, plus its
            // message as Reason.
            return MockResponse(false, "conflict", exception.Status, exception.Message);
        }
        catch (Exception exception) when (exception is InvalidOperationException or TimeoutException)
        {
            // Only these two exception types are mapped to an "error" reply; any other type
            // propagates to the connection loop.
            return new LocalAgentControlResponse(false, "error", _descriptor.Pid) { Reason = exception.Message };
        }
    }

    private LocalAgentControlResponse MockResponse(
        bool accepted,
        string state,
        MockRuntimeStatus status,
        string? reason = null)
    {
        // Every reply carries the agent Pid from the descriptor, so a caller can tell which
        // process answered.
        return new LocalAgentControlResponse(accepted, state, _descriptor.Pid) { Mock = status, Reason = reason };
    }

    private static NamedPipeServerStream CreatePipeServer(string pipeName)
    {
        var options = PipeOptions.Asynchronous;
        if (OperatingSystem.IsWindows())
        {
            options |= PipeOptions.CurrentUserOnly;
        }

        // With a maximum of one instance, clients are served strictly one after another on this
        // single server object.
        return new NamedPipeServerStream(
            pipeName,
            PipeDirection.InOut,
            maxNumberOfServerInstances: 1,
            PipeTransmissionMode.Byte,
            options);
    }
}

/// <summary>
/// controlpipe所用的JSON响应
/// </summary>
public sealed record LocalAgentControlResponse(bool Accepted, string State, int Pid)
{
    /// <summary>
    /// Left null for replies that don't involve the mock runtime.
    /// </summary>
    public MockRuntimeStatus? Mock { get; init; }
    public string? Reason { get; init; }
}
