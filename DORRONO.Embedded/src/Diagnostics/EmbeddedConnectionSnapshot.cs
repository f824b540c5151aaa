/*
 * Snapshot of the embedded connection for diagnostics. It covers device identity, lifecycle and
 * native session state, active link, last error, reconnect count and event timestamps. All
 * properties are init-only, so a snapshot cannot be changed after it is created.
 */
using System.Text.Json.Serialization;
using Dorrono;

namespace DORRONO.Embedded.Diagnostics;

public sealed record EmbeddedConnectionSnapshot
{
    public string Provider { get; init; } = "EmbeddedSdk";

    public bool IsConnected { get; init; }

    public EmbeddedConnectionLifecycleState LifecycleState { get; init; } =
        EmbeddedConnectionLifecycleState.Idle;

    /// <summary>
    /// JsonIgnore leaves the session generation out of serialized output while keeping it available
    /// in code.
    /// </summary>
    [JsonIgnore]
    public long SessionGeneration { get; init; }

    public string DeviceId { get; init; } = string.Empty;

    public string DeviceName { get; init; } = string.Empty;

    public string DeviceIpv4Addr { get; init; } = string.Empty;

    /// <summary>
    /// 当前或最近一次用于初始化 Embedded SDK 的本地配置文件路径。
    /// 该字段只用于诊断自检，不包含配对码或连接凭据。
    /// </summary>
    public string SdkConfigPath { get; init; } = string.Empty;

    public string LastError { get; init; } = string.Empty;

    public int ReconnectCount { get; init; }

    public dorrono_session_state_t SessionState { get; init; } = dorrono_session_state_t.DORRONO_SESSION_STATE_IDLE;

    public dorrono_link_type_t ActiveLink { get; init; } = dorrono_link_type_t.DORRONO_LINK_LAN;

    public bool RequiresNativeWarmup { get; init; }

    /// <summary>
    /// These timestamps are nullable, and null means the event time was never set.
    /// </summary>
    public DateTimeOffset? LastConnectedAtUtc { get; init; }

    public DateTimeOffset? LastDisconnectedAtUtc { get; init; }

    public DateTimeOffset? LastReconnectAtUtc { get; init; }
}
