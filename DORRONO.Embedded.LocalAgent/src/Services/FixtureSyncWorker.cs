using Dorrono.Generated;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Runs the admitted operations one at a time: checks the device's installed fixtures, waits for
/// the package when the SKU is missing, relays it to the device and notifies the device of the
/// result. Device calls run on the session bound to the operation, read afresh at each step.
/// </summary>
public sealed class FixtureSyncWorker : BackgroundService
{
    private const string ReadyMessage = "Fixture assets are ready.";
    private readonly FixtureSyncCoordinator _coordinator;
    private readonly IFixtureDeviceService _deviceService;
    private readonly FixtureLibraryOptions _options;
    private readonly ILogger<FixtureSyncWorker> _logger;

    public FixtureSyncWorker(
        FixtureSyncCoordinator coordinator,
        IFixtureDeviceService deviceService,
        IOptions<FixtureLibraryOptions> options,
        ILogger<FixtureSyncWorker> logger)
    {
        _coordinator = coordinator ?? throw new ArgumentNullException(nameof(coordinator));
        _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
        _options = (options ?? throw new ArgumentNullException(nameof(options))).Value.Normalize();
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            while (true)
            {
                var operationId = await _coordinator.DequeueAsync(stoppingToken).ConfigureAwait(false);
                await RunAsync(operationId, stoppingToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
        }
    }

    private async Task RunAsync(Guid operationId, CancellationToken stoppingToken)
    {
        var sku = _coordinator.Start(operationId);
        if (sku is null)
        {
            return;
        }

        var error = await SynchronizeAsync(operationId, sku, stoppingToken).ConfigureAwait(false);
        if (error is not null)
        {
            // The failure is shown while the device is told, then the operation ends with it.
            _coordinator.SetPendingFailure(operationId, error);
            await TryNotifyAsync(operationId, sku, FixtureEnsureState.FAILED, error.Message, stoppingToken)
                .ConfigureAwait(false);
            _coordinator.Complete(operationId, FixtureSyncState.Failed, error);
            return;
        }

        _coordinator.SetPhase(operationId, FixtureSyncPhase.Notifying);
        var notifyError = await TryNotifyAsync(operationId, sku, FixtureEnsureState.READY, ReadyMessage, stoppingToken)
            .ConfigureAwait(false);
        _coordinator.Complete(
            operationId,
            notifyError is null ? FixtureSyncState.Success : FixtureSyncState.Failed,
            notifyError);
    }

    /// <summary>
    /// Returns null when the SKU is on the device, either already or after the relay; otherwise the
    /// error that stopped it, named after the step that failed.
    /// </summary>
    private async Task<FixtureSyncError?> SynchronizeAsync(Guid operationId, string sku, CancellationToken stoppingToken)
    {
        var stage = FixtureSyncPhase.CheckingDevice;
        var code = nameof(FixtureDeviceOperationErrorCode.LIST_FAILED);
        try
        {
            var assets = await _deviceService
                .ListAssetsAsync(RequireBinding(operationId).Session, [sku], stoppingToken)
                .ConfigureAwait(false);
            if (assets.Fixtures.Any(fixture => IsComplete(fixture, sku)))
            {
                return null;
            }

            stage = FixtureSyncPhase.AwaitingPackage;
            var timeout = _options.PackageRelayTimeoutMilliseconds == Timeout.Infinite
                ? (TimeSpan?)null
                : TimeSpan.FromMilliseconds(_options.PackageRelayTimeoutMilliseconds);
            var arrival = await _coordinator.AwaitPackageAsync(operationId, timeout, stoppingToken).ConfigureAwait(false);
            if (arrival.Delivery is not { } delivery)
            {
                return arrival.Error ?? new FixtureSyncError(
                    FixtureSyncWire.Phase(stage),
                    "PACKAGE_RELAY_FAILED",
                    "The fixture package did not arrive.");
            }

            stage = FixtureSyncPhase.SendingPackage;
            code = nameof(FixtureDeviceOperationErrorCode.UPLOAD_FAILED);
            _coordinator.SetPhase(operationId, stage);
            // The SKU's package unpacks into the SKU's own folder of the device's fixture library.
            await _deviceService
                .UploadDirectoryPackageAsync(
                    RequireBinding(operationId).Session,
                    $"fixtures/{sku}",
                    delivery.Path,
                    delivery.Length,
                    stoppingToken)
                .ConfigureAwait(false);
            return null;
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Fixture sync step {Stage} failed. OperationId={OperationId} Sku={Sku}",
                FixtureSyncWire.Phase(stage),
                operationId,
                sku);
            return new FixtureSyncError(FixtureSyncWire.Phase(stage), code, exception.Message);
        }
    }

    /// <summary>
    /// A failed notice is logged and returned, never thrown, so the operation always ends.
    /// </summary>
    private async Task<FixtureSyncError?> TryNotifyAsync(
        Guid operationId,
        string sku,
        FixtureEnsureState state,
        string message,
        CancellationToken stoppingToken)
    {
        try
        {
            await _deviceService
                .NotifySkuResultAsync(RequireBinding(operationId).Session, sku, state, message, stoppingToken)
                .ConfigureAwait(false);
            return null;
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception exception)
        {
            _logger.LogWarning(
                exception,
                "Fixture sync notice failed. OperationId={OperationId} Sku={Sku}",
                operationId,
                sku);
            return new FixtureSyncError(
                FixtureSyncWire.Phase(FixtureSyncPhase.Notifying),
                nameof(FixtureDeviceOperationErrorCode.NOTIFY_FAILED),
                exception.Message);
        }
    }

    private FixtureSyncExecutionBinding RequireBinding(Guid operationId) =>
        _coordinator.GetBinding(operationId)
        ?? throw new InvalidOperationException("The fixture sync operation is no longer active.");

    /// <summary>
    /// Only a complete entry counts; an incomplete one is synchronized again.
    /// </summary>
    private static bool IsComplete(FixtureSkuAssetStatus fixture, string sku) =>
        fixture.IsValid.Sku
        && string.Equals(fixture.Sku, sku, StringComparison.Ordinal)
        && fixture.IsValid.Complete
        && fixture.Complete == true;
}
