/*
 * Sets up the Embedded SDK in a dependency injection container. It binds three option types to
 * configuration sections, adds fallback singletons the host can override, and registers the
 * session manager and the device services as singletons. EmbeddedSessionManager is registered once
 * and exposed under three interfaces, so management, state and lease consumers share one object.
 * TryAdd calls only take effect when no registration for that service type exists yet, so a host
 * that registers its own configuration, clock, mock options accessor or log service first keeps
 * it.
 */
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Extensions;

/// <summary>
/// Embedded SDK 依赖注入扩展
/// </summary>
/// <remarks>
/// 本地调试缺少宿主配置时仍可注册 SDK；配置读取失败会回落到强类型默认值。
/// </remarks>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// 注册 Embedded SDK 服务
    /// </summary>
    public static IServiceCollection AddDorronoEmbedded(this IServiceCollection services)
    {
        // Without a host IConfiguration, an empty one is used, so BindConfiguration finds no
        // sections and the options keep their property defaults.
        services.TryAddSingleton<IConfiguration>(_ => new ConfigurationBuilder().Build());
        services
            .AddOptions<EmbeddedSdkOptions>()
            .BindConfiguration("EmbeddedSdk");
        services
            .AddOptions<DeviceCommunicationOptions>()
            .BindConfiguration("DeviceCommunication");
        services
            .AddOptions<MockOptions>()
            .BindConfiguration("Mock");
        // Not bound to any section, so these options only get their defaults or values from
        // separate Configure calls.
        services.AddOptions<DorronoSdkLogOptions>();
        services.TryAddSingleton(TimeProvider.System);
        services.TryAddSingleton<IRuntimeMockOptionsAccessor, RuntimeMockOptionsAccessor>();

        // Unlike the TryAdd calls, plain AddSingleton always appends a registration, so calling
        // this method twice duplicates them and the later one wins when a single instance is
        // resolved.
        services.AddSingleton<Mocks.Runtime.MockMachineRuntimeFactory>();
        services.AddSingleton<Configuration.EmbeddedConfigLoader>();
        services.AddSingleton<IDorronoLanCredentialStore, DorronoLanCredentialStore>();
        services.TryAddSingleton<IDorronoSdkLogService, DorronoSdkLogService>();
        services.AddSingleton<IDorronoSessionFactory, DorronoSessionFactory>();
        services.AddSingleton<EmbeddedSessionManager>();
        // Each interface resolves the concrete singleton rather than naming the implementation
        // type, which would give every interface its own separate instance.
        services.AddSingleton<IEmbeddedSessionManager>(provider => provider.GetRequiredService<EmbeddedSessionManager>());
        services.AddSingleton<IEmbeddedSessionStateSource>(provider => provider.GetRequiredService<EmbeddedSessionManager>());
        services.AddSingleton<IEmbeddedSessionLeaseSource>(provider => provider.GetRequiredService<EmbeddedSessionManager>());
        services.AddSingleton<IEmbeddedDiagnosticsService, EmbeddedDiagnosticsService>();
        services.AddSingleton<IProgramCommandAudit, ProgramCommandAudit>();
        services.AddSingleton<IProgramService, ProgramService>();
        services.AddSingleton<IMachiningTaskService, MachiningTaskService>();
        services.AddSingleton<IJogService, JogService>();
        services.AddSingleton<IZeroSetService, ZeroSetService>();
        services.AddSingleton<IMeasuringService, MeasuringService>();
        services.AddSingleton<IDeviceVideoService, DeviceVideoService>();
        services.AddSingleton<IDeviceTaskPlanService, DeviceTaskPlanService>();
        services.AddSingleton<IFixtureDeviceService, FixtureDeviceService>();
        services.AddSingleton<IGCodeService, GCodeService>();
        services.AddSingleton<IToolInfoService, ToolInfoService>();
        services.AddSingleton<IToolInfoQueryService, ToolInfoQueryService>();
        services.AddSingleton<IReconstructionService, ReconstructionService>();
        services.AddSingleton<IMachineStateService, MachineStateService>();
        services.AddSingleton<IMainLightService, MainLightService>();
        services.AddSingleton<ICoolingControlService, CoolingControlService>();
        services.AddSingleton<IDeviceInfoService, DeviceInfoService>();

        return services;
    }
}
