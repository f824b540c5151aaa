using System.Net;
using DORRONO.Embedded.Extensions;
using DORRONO.Embedded.LocalAgent.Cli;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Endpoints;
using DORRONO.Embedded.LocalAgent.Lifecycle;
using DORRONO.Embedded.LocalAgent.Security;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;
using Serilog;
using Serilog.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Hosting;

/// <summary>
/// Builds and runs the agent's web host: DORRONO.Embedded's services, the agent's own services and
/// hosted services, the loopback-only Kestrel binding, the security middleware and every route.
/// </summary>
public static class LocalAgentHost
{
    private const string LogDirectoryName = "logs";
    /// <summary>
    /// The daily file is named "dorrono-embedded-agent-yyyyMMdd.log", one of the names the
    /// diagnostic log archive collects and dates.
    /// </summary>
    private const string AgentLogFileName = "dorrono-embedded-agent-.log";

    /// <summary>
    /// The full host without a runtime descriptor, and therefore without the control pipe.
    /// </summary>
    public static IHostBuilder CreateHostBuilder(string[] args)
        => CreateHostBuilder(args, descriptor: null, enableConsoleLogging: false);

    /// <summary>
    /// Runs the host until it stops, through cancellation or a "shutdown" on the control pipe.
    /// onStartedAsync runs only once the port is bound; a bind failure is thrown before it.
    /// </summary>
    /// <param name="enableConsoleLogging">
    /// Logs to standard error for a person running serve; without it, as under "serve --json",
    /// console logging follows Diagnostics:ConsoleEnabledInProduction.
    /// </param>
    public static async Task RunAsync(
        string[] hostArgs,
        LocalAgentRuntimeDescriptor descriptor,
        Func<Task> onStartedAsync,
        bool enableConsoleLogging,
        CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(descriptor);
        ArgumentNullException.ThrowIfNull(onStartedAsync);

        using var host = CreateHostBuilder(hostArgs, descriptor, enableConsoleLogging).Build();
        await host.StartAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await onStartedAsync().ConfigureAwait(false);
        }
        catch
        {
            // A host whose start could not be reported is stopped, so no unrecorded agent keeps
            // the port.
            await host.StopAsync(CancellationToken.None).ConfigureAwait(false);
            throw;
        }

        await host.WaitForShutdownAsync(cancellationToken).ConfigureAwait(false);
    }

    public static string GetLogDirectory(IHostEnvironment environment)
    {
        ArgumentNullException.ThrowIfNull(environment);
        return Path.Combine(environment.ContentRootPath, LogDirectoryName);
    }

    private static IHostBuilder CreateHostBuilder(
        string[] args,
        LocalAgentRuntimeDescriptor? descriptor,
        bool enableConsoleLogging)
    {
        return Host.CreateDefaultBuilder(args)
            // The settings files are read from the program's folder, as LocalAgentMockModeResolver
            // reads them, so serve's mode check and the running host agree.
            .UseContentRoot(AppContext.BaseDirectory)
            // No file watchers: settings are read once, and many hosts in one process would
            // otherwise exhaust the watch handles.
            .ConfigureHostConfiguration(configuration => configuration.AddInMemoryCollection(
                new Dictionary<string, string?> { ["hostBuilder:reloadConfigOnChange"] = "false" }))
            .ConfigureLogging((context, logging) => ConfigureLogging(context, logging, enableConsoleLogging))
            // The web host is configured first, so the port is bound before the agent's hosted
            // services start.
            .ConfigureWebHostDefaults(web =>
            {
                web.ConfigureKestrel(ConfigureKestrel);
                web.Configure(ConfigureApplication);
            })
            .ConfigureServices((context, services) => ConfigureServices(context, services, descriptor));
    }

    private static void ConfigureLogging(HostBuilderContext context, ILoggingBuilder logging, bool enableConsoleLogging)
    {
        var diagnostics = context.Configuration.GetSection("Diagnostics").Get<DiagnosticsOptions>() ?? new DiagnosticsOptions();
        logging.ClearProviders();
        if (enableConsoleLogging)
        {
            logging.AddConsole(options => options.LogToStandardErrorThreshold = LogLevel.Trace);
        }
        else if (!context.HostingEnvironment.IsProduction() || diagnostics.ConsoleEnabledInProduction)
        {
            logging.AddConsole();
        }

        // Levels are filtered by the Logging section before events reach the file. Shared mode
        // lets several agents append to one day's file and the log archive read it meanwhile.
        var fileLogger = new LoggerConfiguration()
            .MinimumLevel.Verbose()
            .WriteTo.File(
                Path.Combine(GetLogDirectory(context.HostingEnvironment), AgentLogFileName),
                rollingInterval: RollingInterval.Day,
                shared: true)
            .CreateLogger();
        // Added as a plain provider, not through AddSerilog, whose own filter would let every level
        // past the Logging section.
        logging.AddProvider(new SerilogLoggerProvider(fileLogger, dispose: true));
    }

    private static void ConfigureKestrel(WebHostBuilderContext context, KestrelServerOptions kestrel)
    {
        // The task package upload is the largest body the agent accepts; Kestrel's own default
        // would refuse it above 30,000,000 bytes.
        kestrel.Limits.MaxRequestBodySize = TaskEndpoints.GetMaxUploadBytes(context.Configuration);

        // Without a configured binding the agent listens on its default loopback origin, never on
        // Kestrel's own default.
        if (string.IsNullOrWhiteSpace(context.Configuration["urls"])
            && !context.Configuration.GetSection("Kestrel:Endpoints").GetChildren().Any())
        {
            kestrel.Listen(IPAddress.Loopback, LocalAgentUrlResolver.ResolveBaseUrl(null).Port);
        }
    }

    private static void ConfigureServices(
        HostBuilderContext context,
        IServiceCollection services,
        LocalAgentRuntimeDescriptor? descriptor)
    {
        // Checked before anything binds, so no configured binding can leave loopback.
        LocalAgentUrlResolver.ValidateConfiguredBindings(context.Configuration);

        services.AddDorronoEmbedded();
        services.AddOpenApi();
        // DORRONO.Embedded leaves the SDK log path to the host; without one the SDK log is never started and
        // the diagnostics archive has no SDK logs to package. Its file sits beside the agent's.
        services.Configure<DORRONO.Embedded.Configuration.DorronoSdkLogOptions>(options =>
            options.FilePath ??= Path.Combine(GetLogDirectory(context.HostingEnvironment), "dorrono-sdk.log"));
        services.AddOptions<AgentOptions>().BindConfiguration("Agent");
        services.AddOptions<CorsOptions>().BindConfiguration("Cors");
        services.AddOptions<DiagnosticsOptions>().BindConfiguration("Diagnostics");

        // Registered before its users, so their long constructors take this one queue and no
        // short constructor makes a private one.
        services.AddSingleton<MachineCommandQueue>();
        services.AddSingleton<AgentTokenStore>();
        services.AddSingleton<RuntimeHealthService>();
        services.AddSingleton<DiagnosticLogArchiveService>();
        services.AddSingleton<MockRuntimeController>();
        services.AddSingleton<SessionEventBroadcaster>();
        services.AddSingleton<PointCloudEventBroadcaster>();
        services.AddSingleton<DeviceTelemetryEventBroadcaster>();
        services.AddSingleton<DeviceInfoEventBroadcaster>();

        // Each interface and the hosted service resolve to the one singleton, so the session
        // manager's detach reaches the instance that holds the subscriptions.
        services.AddSingleton<MachineStatusSubscriptionService>();
        services.AddSingleton<ICurrentMachineStatusSource>(provider => provider.GetRequiredService<MachineStatusSubscriptionService>());
        services.AddSingleton<ICurrentProgramStatusSource>(provider => provider.GetRequiredService<MachineStatusSubscriptionService>());
        services.AddSingleton<IEmbeddedSessionSubscriptionCoordinator>(provider => provider.GetRequiredService<MachineStatusSubscriptionService>());
        services.AddHostedService(provider => provider.GetRequiredService<MachineStatusSubscriptionService>());
        services.AddSingleton<DeviceTelemetrySubscriptionService>();
        services.AddSingleton<IDeviceTelemetrySnapshotSource>(provider => provider.GetRequiredService<DeviceTelemetrySubscriptionService>());
        services.AddSingleton<IDeviceInfoSnapshotSource>(provider => provider.GetRequiredService<DeviceTelemetrySubscriptionService>());
        services.AddSingleton<IEmbeddedSessionSubscriptionCoordinator>(provider => provider.GetRequiredService<DeviceTelemetrySubscriptionService>());
        services.AddHostedService(provider => provider.GetRequiredService<DeviceTelemetrySubscriptionService>());
        // Binds the FixtureLibrary section itself, and registers the writer behind the fixture
        // sync event route.
        services.AddFixtureLibraryServices();

        // The policy asks CorsOriginMatcher, the same rule the private-network preflight uses.
        // Retry-After and the archive's file name are exposed so a browser client can read them.
        services.AddCors();
        services
            .AddOptions<Microsoft.AspNetCore.Cors.Infrastructure.CorsOptions>()
            .Configure<IOptions<CorsOptions>>((cors, agentCors) => cors.AddDefaultPolicy(policy => policy
                .SetIsOriginAllowed(origin => CorsOriginMatcher.IsAllowedOrigin(origin, agentCors.Value))
                .AllowAnyMethod()
                .AllowAnyHeader()
                .WithExposedHeaders(HeaderNames.RetryAfter, HeaderNames.ContentDisposition)));

        // Only a run started by the CLI has a descriptor, and with it the control pipe.
        if (descriptor is not null)
        {
            services.AddSingleton(descriptor);
            services.AddHostedService<LocalAgentControlHostedService>();
        }
    }

    private static void ConfigureApplication(IApplicationBuilder app)
    {
        // A request also ends when the host stops, so an open event stream, which otherwise ends
        // only when its client leaves, does not hold the shutdown for the host's full timeout.
        app.Use(async (context, next) =>
        {
            var stopping = context.RequestServices.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping;
            using var aborted = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted, stopping);
            context.RequestAborted = aborted.Token;
            try
            {
                await next(context);
            }
            catch (OperationCanceledException) when (stopping.IsCancellationRequested)
            {
                // The response ends cleanly, so the client sees the stream close.
            }
        });
        app.UseRouting();
        // The private-network header is added before CORS answers the preflight, and CORS answers
        // it before the token check, which would refuse a preflight.
        app.UseMiddleware<PrivateNetworkAccessMiddleware>();
        app.UseCors();
        app.UseMiddleware<LocalAgentAuthMiddleware>();
        app.UseEndpoints(MapEndpoints);
    }

    private static void MapEndpoints(IEndpointRouteBuilder endpoints)
    {
        // The CLI probe takes {"status":"ok"} as the sign of a live agent.
        endpoints.MapGet("/api/health", () => Results.Ok(new { status = "ok" }));
        endpoints.MapGet("/api/health/runtime", AgentEndpoints.GetRuntimeHealth);
        endpoints.MapGet("/api/agent/info", AgentEndpoints.GetInfo);
        endpoints.MapOpenApi();

        endpoints.MapSessionEndpoints();
        endpoints.MapDeviceEndpoints();
        endpoints.MapMachineEndpoints();
        endpoints.MapMotionEndpoints();
        endpoints.MapProgramEndpoints();
        endpoints.MapGCodeEndpoints();
        endpoints.MapTaskEndpoints();
        endpoints.MapToolInfoEndpoints();
        endpoints.MapReconstructionEndpoints();
        endpoints.MapCalibrationCoordinateEndpoints();
        endpoints.MapLedEndpoints();
        endpoints.MapVideoEndpoints();
        endpoints.MapDiagnosticsEndpoints();
        endpoints.MapEventEndpoints();
        endpoints.MapFixtureEndpoints();
    }
}
