using Microsoft.Extensions.Configuration;

namespace DORRONO.Embedded.LocalAgent.Cli;

public static class LocalAgentUrlResolver
{
    public static Uri ResolveBaseUrl(string? url)
    {
        var value = string.IsNullOrWhiteSpace(url)
            ? $"http://127.0.0.1:{LocalAgentPortSelector.DefaultPreferredPort}"
            : url.Trim();
        // A semicolon separates multiple URLs in a value, so any semicolon means more than one
        // binding was requested.
        if (value.Contains(';', StringComparison.Ordinal))
        {
            throw new CliArgumentException("LocalAgent supports exactly one URL.");
        }

        var uri = CreateUri(value);
        ValidateLoopback(uri);
        return uri;
    }

    public static int GetPort(Uri uri)
    {
        if (!uri.IsDefaultPort)
        {
            return uri.Port;
        }

        return string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
            ? 443
            : 80;
    }

    public static void ValidateConfiguredBindings(IConfiguration configuration)
    {
        var urls = configuration["urls"];
        if (!string.IsNullOrWhiteSpace(urls))
        {
            // The resolved Uri is discarded here; the call exists only for the exceptions it
            // throws.
            ResolveBaseUrl(urls);
        }

        foreach (var endpoint in configuration.GetSection("Kestrel:Endpoints").GetChildren())
        {
            var endpointUrl = endpoint["Url"];
            if (!string.IsNullOrWhiteSpace(endpointUrl))
            {
                ResolveBaseUrl(endpointUrl);
            }
        }
    }

    private static Uri CreateUri(string value)
    {
        if (!Uri.TryCreate(value, UriKind.Absolute, out var uri))
        {
            throw new CliArgumentException($"Invalid URL '{value}'.");
        }

        return uri;
    }

    private static void ValidateLoopback(Uri uri)
    {
        if (!string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
            && !string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
        {
            throw new CliArgumentException("Only http and https URLs are supported.");
        }

        if (!uri.IsLoopback)
        {
            throw new CliArgumentException("LocalAgent can only bind to loopback URLs.");
        }

        if (!string.IsNullOrEmpty(uri.UserInfo)
            || !string.IsNullOrEmpty(uri.Query)
            || !string.IsNullOrEmpty(uri.Fragment)
            || uri.AbsolutePath.Length > 0 && uri.AbsolutePath != "/")
        {
            throw new CliArgumentException(
                "LocalAgent URLs must contain only a loopback origin.");
        }
    }
}
