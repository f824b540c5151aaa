/*
 * Reads the mock-device switch before the host exists by building a standalone configuration from
 * appsettings.json, the environment-specific appsettings file, environment variables and the
 * host's command-line arguments, with later sources overriding earlier ones. It then binds the
 * "Mock" section and returns its device flag.
 */
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace DORRONO.Embedded.LocalAgent.Cli;

internal static class LocalAgentMockModeResolver
{
    public static bool Resolve(
        string[] hostArguments,
        string? contentRootPath = null,
        string? environmentName = null)
    {
        var root = Path.GetFullPath(contentRootPath ?? AppContext.BaseDirectory);
        var environment = NormalizeEnvironmentName(environmentName);
        IConfigurationBuilder builder = new ConfigurationBuilder()
            .SetBasePath(root)
            .AddJsonFile("appsettings.json", optional: true, reloadOnChange: false)
            .AddJsonFile($"appsettings.{environment}.json", optional: true, reloadOnChange: false)
            .AddEnvironmentVariables();

        if (hostArguments.Length > 0)
        {
            // Command-line arguments are added last, so a flag passed on the command line wins
            // over the files and environment variables.
            builder.AddCommandLine(hostArguments);
        }

        var configuration = builder.Build();
        // A missing "Mock" section binds to null, so defaults from a new MockOptions are used
        // instead.
        var options = configuration.GetSection("Mock").Get<MockOptions>() ?? new MockOptions();

        return options.IsDeviceEnabled;
    }

    private static string NormalizeEnvironmentName(string? environmentName)
    {
        if (!string.IsNullOrWhiteSpace(environmentName))
        {
            return environmentName.Trim();
        }

        // With no explicit name, DOTNET_ENVIRONMENT takes precedence over ASPNETCORE_ENVIRONMENT,
        // and "Production" is the last resort; for example, with only
        // ASPNETCORE_ENVIRONMENT=Development set, appsettings.Development.json is loaded.
        return Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT")
            ?? Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT")
            ?? Environments.Production;
    }
}
