using DORRONO.Embedded.LocalAgent.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Security;

/// <summary>
/// 本地代理鉴权令牌存储器
/// </summary>
public sealed class AgentTokenStore
{
    private readonly string _token;

    /// <summary>
    /// 本地代理鉴权令牌存储器构造函数
    /// </summary>
    /// <param name="options">本地代理全局配置</param>
    /// <param name="environment">宿主环境信息</param>
    public AgentTokenStore(IOptions<AgentOptions> options, IHostEnvironment environment)
    {
        _token = options.Value.Token;
    }

    /// <summary>
    /// 获取或一致性创建 Agent 鉴权 Token
    /// </summary>
    public Task<string> GetOrCreateTokenAsync(CancellationToken cancellationToken = default)
    {
        return Task.FromResult(_token);
    }
}
