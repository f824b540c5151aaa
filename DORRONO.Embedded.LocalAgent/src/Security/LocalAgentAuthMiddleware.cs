/*
 * Guards the agent's HTTP API with a shared token and answers 401 with no body when the token is
 * missing or wrong. The check is skipped when RequireToken is off, and for public paths: the
 * listed health and info routes, and anything under /openapi. The token is taken from the
 * X-DORRONO-Agent-Token header, or, on the listed event-stream routes only, from a "token" query
 * parameter. The comparison is done in constant time over UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;
using DORRONO.Embedded.LocalAgent.Configuration;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Security;

/// <summary>
/// 本地代理鉴权请求令牌 (Token) 的校验的中间件
/// </summary>
public sealed class LocalAgentAuthMiddleware
{
    /// <summary>
    /// Matched exactly, ignoring case, so "/api/health/other" still needs a token.
    /// </summary>
    private static readonly PathString[] PublicApiPaths =
    [
        "/api/health",
        "/api/health/runtime",
        "/api/agent/info"
    ];

    private static readonly PathString OpenApiPath = "/openapi";
    private static readonly PathString[] QueryTokenEventPaths =
    [
        "/api/events/session",
        "/api/events/point-cloud",
        "/api/events/machine-telemetry",
        "/api/events/device-info",
        "/api/events/fixture-library-sync"
    ];
    /// <summary>
    /// The header is checked before the query parameter, so a valid header wins even on event
    /// routes.
    /// </summary>
    private const string TokenHeaderName = "X-DORRONO-Agent-Token";
    private readonly RequestDelegate _next;
    private readonly AgentOptions _options;

    public LocalAgentAuthMiddleware(RequestDelegate next, IOptions<AgentOptions> options)
    {
        _next = next;
        _options = options.Value;
    }

    public async Task InvokeAsync(HttpContext context, AgentTokenStore tokenStore)
    {
        if (!_options.RequireToken || IsBypassPath(context.Request.Path))
        {
            await _next(context);
            return;
        }

        var expectedToken = await tokenStore.GetOrCreateTokenAsync(context.RequestAborted);
        // A request with no usable token stops here, and later middleware never runs.
        if (!TryGetSubmittedToken(context.Request, out var submittedToken))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        if (!TokenEquals(submittedToken, expectedToken))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        await _next(context);
    }

    private static bool IsBypassPath(PathString requestPath)
    {
        // StartsWithSegments matches "/openapi" and "/openapi/v1.json" but not "/openapi2".
        return PublicApiPaths.Any(path => requestPath.Equals(path, StringComparison.OrdinalIgnoreCase))
            || requestPath.StartsWithSegments(OpenApiPath, StringComparison.OrdinalIgnoreCase);
    }

    private static bool TryGetSubmittedToken(HttpRequest request, out string? submittedToken)
    {
        submittedToken = null;

        // A header repeated with two values is not taken. The request then falls through to the
        // query check, and outside the event routes that gives a 401.
        if (request.Headers.TryGetValue(TokenHeaderName, out var headerValues) && headerValues.Count == 1)
        {
            submittedToken = headerValues[0];
            return true;
        }

        // Query tokens count only on the exact event paths, for example
        // "/api/events/session?token=abc".
        if (QueryTokenEventPaths.Any(path => request.Path.Equals(path, StringComparison.OrdinalIgnoreCase))
            && request.Query.TryGetValue("token", out var queryValues)
            && queryValues.Count == 1)
        {
            submittedToken = queryValues[0];
            return true;
        }

        return false;
    }

    private static bool TokenEquals(string? submittedToken, string expectedToken)
    {
        // A header that is present but empty counts as submitted, yet it fails here.
        if (string.IsNullOrEmpty(submittedToken))
        {
            return false;
        }

        var submittedBytes = Encoding.UTF8.GetBytes(submittedToken);
        var expectedBytes = Encoding.UTF8.GetBytes(expectedToken);
        // FixedTimeEquals makes the time taken independent of where the first differing byte lies.
        // Tokens whose byte lengths differ are rejected without comparing.
        return submittedBytes.Length == expectedBytes.Length
               && CryptographicOperations.FixedTimeEquals(submittedBytes, expectedBytes);
    }
}
