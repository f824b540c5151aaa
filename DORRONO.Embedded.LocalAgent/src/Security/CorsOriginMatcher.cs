using DORRONO.Embedded.LocalAgent.Configuration;

namespace DORRONO.Embedded.LocalAgent.Security;

/// <summary>
/// 本地代理跨域请求源 (Origin) 的匹配检查器
/// </summary>
public static class CorsOriginMatcher
{
    /// <summary>
    /// 判断本地代理端是否允许该请求源发起跨域请求
    /// </summary>
    /// <param name="origin">请求源</param>
    /// <param name="options">跨域请求配置项</param>
    public static bool IsAllowedOrigin(string? origin, CorsOptions options)
    {
        // A missing or blank origin is never allowed, even when any localhost port is permitted.
        if (string.IsNullOrWhiteSpace(origin))
        {
            return false;
        }

        // 传入的请求源匹配到本地代理跨域请求白名单内
        if (options.AllowedOrigins.Any(allowedOrigin =>
                string.Equals(allowedOrigin, origin, StringComparison.OrdinalIgnoreCase)))
        {
            return true;
        }

        // Loopback origins are checked only when the whitelist misses and AllowLocalhostAnyPort is
        // set.
        return options.AllowLocalhostAnyPort && IsHttpLoopbackOrigin(origin);
    }

    /// <summary>
    /// 判断传入的请求源是否为本地回路请求源 (Loopback Origin)
    /// </summary>
    private static bool IsHttpLoopbackOrigin(string origin)
    {
        // Relative or malformed origins fail here and are rejected.
        if (Uri.TryCreate(origin, UriKind.Absolute, out var uri))
        {
            // 只允许基于 HTTP 或 HTTPS 协议的跨域请求访问
            if (string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                // 请求源属于 Localhost 本地回路地址，端口号任意；返回 true 允许访问
                return uri.IsLoopback;
            }
        }

        return false;
    }
}
