/*
 * Registers the fixture library in dependency injection. Options are bound from the FixtureLibrary
 * section and their relay limits are checked at host start. Singletons cover package validation,
 * sync state, coordination, the ensure handler and its registration, the worker and the SSE
 * writer, and three of them also run as hosted services.
 */
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Services;

public static class FixtureLibraryServiceCollectionExtensions
{
    public static IServiceCollection AddFixtureLibraryServices(this IServiceCollection services)
    {
        // TryAdd keeps any TimeProvider registered earlier; otherwise the system clock is used.
        services.TryAddSingleton(TimeProvider.System);
        // ValidateOnStart makes invalid relay limits fail host startup rather than the first read
        // of the options.
        services
            .AddOptions<FixtureLibraryOptions>()
            .BindConfiguration("FixtureLibrary")
            .Validate(options => options.HasValidRelayLimits(), "FixtureLibrary relay timeout and package size limits are invalid.")
            .ValidateOnStart();
        services.AddSingleton<IFixturePackageValidator, FixturePackageValidator>();
        services.AddSingleton<FixtureSyncEventBroadcaster>();
        // The store and coordinator use factories because they take normalized option values as
        // plain integers.
        services.AddSingleton(provider =>
        {
            var options = provider.GetRequiredService<IOptions<FixtureLibraryOptions>>().Value.Normalize();
            return new FixtureSyncStateStore(
                provider.GetRequiredService<TimeProvider>(),
                options.RecentOperationLimit,
                provider.GetRequiredService<FixtureSyncEventBroadcaster>());
        });
        services.AddSingleton(provider =>
        {
            var options = provider.GetRequiredService<IOptions<FixtureLibraryOptions>>().Value.Normalize();
            return new FixtureSyncCoordinator(
                provider.GetRequiredService<FixtureSyncStateStore>(),
                options.QueueCapacity);
        });
        services.AddSingleton<FixturePackageInbox>();
        services.AddSingleton<FixtureEnsureHandler>();
        services.AddSingleton<FixtureEnsureRegistrationService>();
        // Forwards to the same singleton, so the interface, the hosted service and direct users
        // share one instance and one registration state.
        services.AddSingleton<IEmbeddedSessionSubscriptionCoordinator>(provider =>
            provider.GetRequiredService<FixtureEnsureRegistrationService>());
        services.AddSingleton<FixtureSyncWorker>();
        services.AddSingleton<FixtureSyncSseWriter>();
        // The host starts these in registration order: the inbox, then ensure registration, then
        // the worker.
        services.AddHostedService(provider => provider.GetRequiredService<FixturePackageInbox>());
        services.AddHostedService(provider => provider.GetRequiredService<FixtureEnsureRegistrationService>());
        services.AddHostedService(provider => provider.GetRequiredService<FixtureSyncWorker>());
        return services;
    }
}
