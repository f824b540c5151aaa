namespace DORRONO.Embedded.Diagnostics;

/// <summary>
/// Embedded 通讯诊断快照（只读计数器）。
/// </summary>
public sealed record EmbeddedCommunicationMetrics
{
    /// <summary>重连总次数。</summary>
    public int ReconnectCount { get; init; }

    /// <summary>QoS=0 发布尝试总次数。</summary>
    public ulong Qos0Published { get; init; }

    /// <summary>QoS=1 发布尝试总次数。</summary>
    public ulong Qos1Published { get; init; }

    /// <summary>QoS=1 成功完成总次数。</summary>
    public ulong Qos1Completed { get; init; }

    /// <summary>QoS=1 失败终态总次数。</summary>
    public ulong Qos1Failed { get; init; }

    /// <summary>当前 QoS=1 在途消息数。</summary>
    public ulong Qos1Inflight { get; init; }

    /// <summary>QoS=1 重试尝试总次数。</summary>
    public ulong Qos1RetryAttempts { get; init; }

    /// <summary>QoS=1 超时过期总次数。</summary>
    public ulong Qos1Expired { get; init; }

    /// <summary>当前 QoS=1 队列深度。</summary>
    public ulong Qos1QueueDepth { get; init; }

    /// <summary>收到的入站 MQTT 消息总数。</summary>
    public ulong IncomingMessagesReceived { get; init; }

    /// <summary>入站帧 payload 字节总和。</summary>
    public ulong IncomingBytesReceived { get; init; }

    /// <summary>分派出的入站事件总数。</summary>
    public ulong IncomingCallbacksDelivered { get; init; }

    /// <summary>MQTT 连接建立次数。</summary>
    public ulong MqttConnectedCount { get; init; }

    /// <summary>MQTT 连接丢失次数。</summary>
    public ulong MqttConnectionLostCount { get; init; }

    /// <summary>MQTT 后台连接看门狗触发重连尝试次数。</summary>
    public ulong WatchdogReconnectCount { get; init; }

    /// <summary>MQTT 当前是否已处于已连接状态。</summary>
    public bool MqttIsConnected { get; init; }

    /// <summary>最近一次 MQTT 建连完成时间。</summary>
    public DateTimeOffset? LastConnectedAtUtc { get; init; }

    /// <summary>最近一次 MQTT 掉线时间。</summary>
    public DateTimeOffset? LastConnectionLostAtUtc { get; init; }

    /// <summary>最近一次收到入站 MQTT 消息的时间。</summary>
    public DateTimeOffset? LastIncomingMessageAtUtc { get; init; }

    /// <summary>最近一次看门狗触发重连的时间。</summary>
    public DateTimeOffset? LastWatchdogTriggerAtUtc { get; init; }
}
