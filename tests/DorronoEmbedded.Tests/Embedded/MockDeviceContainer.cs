using DORRONO.Embedded.Extensions;
using DORRONO.Embedded.Services;
using DorronoEmbedded.Tests.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// The container that AddDorronoEmbedded builds, with the mock device switched on as
/// "serve --mock-device" does (Mock:Device:Enabled), its storage and the LAN credentials in a
/// private temporary folder, and the mock's scenario shortened so a test does not wait on it.
/// </summary>
internal sealed class MockDeviceContainer : IAsyncDisposable
{
    private readonly string _root;

    private MockDeviceContainer(ServiceProvider services, string root)
    {
        Services = services;
        _root = root;
    }

    public ServiceProvider Services { get; }

    public IEmbeddedSessionManager Manager => Services.GetRequiredService<IEmbeddedSessionManager>();

    public static MockDeviceContainer Create()
    {
        var root = Path.Combine(Path.GetTempPath(), "dorrono-embedded-tests", Guid.NewGuid().ToString("N"));
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["Mock:Device:Enabled"] = "true",
                ["Mock:Scenario:StorageRoot"] = Path.Combine(root, "mock-device"),
                ["Mock:Scenario:InitializationDurationMs"] = "0",
                ["Mock:Scenario:ReconstructionDurationMs"] = "200",
                ["Mock:Scenario:PointCloudIntervalMs"] = "50",
                ["Mock:Scenario:TelemetryIntervalMs"] = "50",
                ["EmbeddedSdk:CredentialsDirectory"] = Path.Combine(root, "credentials"),
                ["EmbeddedSdk:RequestTimeoutMs"] = "10000",
                ["EmbeddedSdk:ConnectTimeoutMs"] = "2000"
            })
            .Build();
        var services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<IConfiguration>(configuration)
            .AddDorronoEmbedded()
            .BuildServiceProvider();
        return new MockDeviceContainer(services, root);
    }

    /// <summary>
    /// A container already connected to the mock device.
    /// </summary>
    public static async Task<MockDeviceContainer> ConnectedAsync()
    {
        var container = Create();
        await container.Manager.ConnectAsync(MockAgent.MockDeviceId);
        return container;
    }

    public T Get<T>()
        where T : notnull
        => Services.GetRequiredService<T>();

    public async ValueTask DisposeAsync()
    {
        await Services.DisposeAsync();
        try
        {
            Directory.Delete(_root, recursive: true);
        }
        catch (DirectoryNotFoundException)
        {
        }
    }
}
