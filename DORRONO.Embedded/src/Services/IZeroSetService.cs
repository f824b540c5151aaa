namespace DORRONO.Embedded.Services;

/// <summary>
/// 复位 / 工件坐标设零 / 让位金加工起点。Broadcast-Result 架构：
/// service_name = "interp_broadcast"（DORRONO 约定公共名，不是业务人的 product id）；
/// payload 小写包络 { command, axis, params }；
/// <c>command_result</c> 为命令延迟结果、<c>result</c> 为纯运动完成（包络均为大写）；
/// event_name = "interp_event"。
/// </summary>
public interface IZeroSetService
{
    /// <summary>复位（SRV2）。axis 传 ALL 复位所有轴。返回 = Result.result==3。</summary>
    Task ReturnZeroAsync(string axis = "ALL", CancellationToken ct = default);

    /// <summary>设工件零点（SRV2）。axis 必须是具体轴（X/Y/Z）——ALL 不合法。返回即 command_result;result 只给 completion delta（幂等），刷新读法 GetWorkOffset。</summary>
    Task SetZeroAsync(string axis = "ALL", CancellationToken ct = default);

    /// <summary>设工件零点。需要自动找中 mode 时传 centeringMode: 0-3。</summary>
    Task SetZeroAsync(string axis, uint? centeringMode, CancellationToken ct = default);
}
