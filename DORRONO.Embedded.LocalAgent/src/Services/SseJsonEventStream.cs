using System.Text.Json;
using System.Threading.Channels;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Server-Sent Events (SSE，服务器事件推送) 格式处理类，
/// 封装 SSE (Server-Sent Events, 服务器事件推送) 在 ASP.NET Core HttpResponse 上的三个操作：
/// 
/// 1. PrepareAsync    — 设置 HTTP 响应头 (Content-Type / Cache-Control) 并立即冲刷 (flush) 响应体
/// 2. WriteCommentAsync — 发送 SSE 格式的注释行 (": xxx")，用于保活心跳
/// 3. WriteEventAsync   — 发送携带 JSON 数据的具名 SSE 事件
///                        SSE 协议格式:  "event: {name}\ndata: {json}\n\n"
///                        SSE 客户端 (前端) 监听特定事件名，收到后反序列化 data 字段中的 JSON
///                        SSE 注释行 (": ...") 会被客户端忽略，用于保活心跳
/// </summary>
internal static class SseJsonEventStream
{
    /// <summary>
    /// 共享的 JSON 序列化器选项，使用 Web 默认选项
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// 创建用于 SSE 事件流的无界通道 (Unbounded Channel)
    /// </summary>
    public static Channel<T> CreateChannel<T>() =>
        Channel.CreateUnbounded<T>(new UnboundedChannelOptions
        {
            SingleReader = true,   // 单消费者模式: 只有 SSE 发送协程读取该通道
            SingleWriter = false  // 多生产者模式: 允许多个写入方同时向通道写入事件
        });

    /// <summary>
    /// 准备 SSE 响应头 — 设置 Content-Type 为 "text/event-stream"，
    /// 禁用缓存 (Cache-Control: no-cache)，并立即发送响应体冲刷 (Flush)。
    /// 必须在写入任何事件之前调用。
    /// </summary>
    public static async Task PrepareAsync(HttpResponse response, CancellationToken ct)
    {
        response.ContentType = "text/event-stream";
        response.Headers.CacheControl = "no-cache";
        await response.StartAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// 发送 SSE 注释行（格式: ": {comment}\n\n"）。
    /// SSE 规范中，以冒号开头的行为注释，客户端会自动忽略。
    /// 用于保活心跳 (keep-alive heartbeat): 防止 Kestrel / 代理因空闲超时关闭连接，
    /// 也让客户端知道连接仍然存活。
    /// </summary>
    public static async Task WriteCommentAsync(HttpResponse response, string comment, CancellationToken ct)
    {
        // SSE 注释格式: ": {text}\n" + "\n" (空行表示事件结束)
        await response.WriteAsync($": {comment}\n\n", ct).ConfigureAwait(false);
        await response.Body.FlushAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// 发送具名 SSE 事件，data 字段为 JSON 序列化结果。
    /// 
    /// SSE 协议帧格式:
    ///     event: {eventName}\n
    ///     data: {json payload}\n
    ///     \n
    /// 前端 EventSource 监听特定事件名 (如 "session") 来区分事件类型。
    /// </summary>
    public static async Task WriteEventAsync(HttpResponse response, string eventName, object payload, CancellationToken ct)
    {
        var json = JsonSerializer.Serialize(payload, SerializerOptions);
        await response.WriteAsync($"event: {eventName}\n", ct).ConfigureAwait(false);
        await response.WriteAsync($"data: {json}\n\n", ct).ConfigureAwait(false);
        await response.Body.FlushAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// 将 Rx.NET 订阅桥接到 System.Threading.Channels 的观察者。
    /// Rx.NET 的 IObservable 是推送模型 (push)，而 Channel 读取是拉取模型 (pull)。
    /// 本类通过 OnNext/OnError/OnCompleted 将 Rx 推送的事件
    /// 转换为 Channel.Writer 的写入操作，使 SSE 发送协程可以通过 Channel.Reader
    /// 以消费者模式顺序读取所有事件。
    /// 这样设计的目的:
    ///  1. 解耦事件源与 SSE 发送: 事件源不关心 HTTP 响应写入
    ///  2. 顺序性保证: Channel 确保按推送顺序读取事件，避免乱序
    /// </summary>
    public sealed class ChannelObserver<T>(ChannelWriter<T> writer) : IObserver<T>
    {
        private readonly ChannelWriter<T> _writer = writer;
        public void OnCompleted() => _writer.TryComplete();
        public void OnError(Exception error) => _writer.TryComplete(error);
        public void OnNext(T value) => _writer.TryWrite(value);
    }
}
