/*
 * Marks Private Network Access preflights from allowed origins by adding
 * "Access-Control-Allow-Private-Network: true" to the response. The header is registered through
 * OnStarting, so it is written just before the headers go out, even if a later middleware ends the
 * preflight itself. Every request, matched or not, continues down the pipeline unchanged.
 */
using DORRONO.Embedded.LocalAgent.Configuration;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Security;

/// <summary>
/// 当浏览器（前端页面）访问本地代理服务端，启用自定义私有网络访问的中间件
/// </summary>
public sealed class PrivateNetworkAccessMiddleware
{
    private const string OriginHeaderName = "Origin";
    private const string RequestMethodHeaderName = "Access-Control-Request-Method";
    private const string RequestPrivateNetworkHeaderName = "Access-Control-Request-Private-Network";
    private const string ResponseHeaderName = "Access-Control-Allow-Private-Network";
    private readonly RequestDelegate _next;
    private readonly CorsOptions _options;

    public PrivateNetworkAccessMiddleware(RequestDelegate next, IOptions<CorsOptions> options)
    {
        _next = next;
        _options = options.Value;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        if (IsPrivateNetworkPreflightFromAllowedOrigin(context.Request))
        {
            // The callback runs once, when the response starts.
            context.Response.OnStarting(() =>
            {
                context.Response.Headers[ResponseHeaderName] = "true";
                return Task.CompletedTask;
            });
        }

        await _next(context);
    }

    /// <summary>
    /// 判断发生跨域请求的浏览器属于 Private Network Access 预检，且请求来源于预设的白名单中
    /// </summary>
    private bool IsPrivateNetworkPreflightFromAllowedOrigin(HttpRequest request)
    {
        return HttpMethods.IsOptions(request.Method)
               && request.Headers.TryGetValue(OriginHeaderName, out var originValues)
               && request.Headers.ContainsKey(RequestMethodHeaderName)
               && request.Headers.TryGetValue(RequestPrivateNetworkHeaderName, out var privateNetworkValues)
               && privateNetworkValues.Contains("true", StringComparer.OrdinalIgnoreCase)
               && originValues.Count == 1
               && CorsOriginMatcher.IsAllowedOrigin(originValues[0], _options);
    }
}
