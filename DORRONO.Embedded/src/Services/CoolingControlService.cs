/*
 * Sets the air or liquid cooling level on the connected device. The cooling type picks one of two
 * fixed peripheral device ids, and the percent is checked to lie in 0..100. One set_percent action
 * then goes over the connected session, with the level scaled into percent_x10000 JSON arguments
 * and run under the timeout resolved from timeoutMs. The reply's success flag and message are
 * passed to EnsureSucceeded; each is read only when the reply marks it present, otherwise null is
 * passed. The requested type and percent are echoed back.
 */
using System.Globalization;
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Sets the air or liquid cooling output through the peripheral action service, the same
/// set_percent action the main light takes. A refused setting is thrown, never returned.
/// </summary>
public sealed class CoolingControlService : EmbeddedSessionServiceBase, ICoolingControlService
{
    /// <summary>
    /// These ids are the device ids sent in the peripheral action request, so they must match the
    /// ids the device uses for its cooling outputs.
    /// </summary>
    public const string AirCoolingDeviceId = "air_cooling_0";
    public const string LiquidCoolingDeviceId = "liquid_cooling_0";

    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<CoolingControlService> _logger;

    public CoolingControlService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<CoolingControlService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<CoolingControlResult> SetPercentAsync(
        CoolingControlType coolingType,
        int percent,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        // Cancellation is checked before validation and session lookup, so a call that is already
        // cancelled never reaches the device.
        ct.ThrowIfCancellationRequested();
        // Any enum value other than Air or Liquid, for example one cast from an int, is rejected
        // here before any request is built.
        var deviceId = coolingType switch
        {
            CoolingControlType.Air => AirCoolingDeviceId,
            CoolingControlType.Liquid => LiquidCoolingDeviceId,
            _ => throw new ArgumentOutOfRangeException(nameof(coolingType), coolingType, "Cooling type must be Air or Liquid.")
        };
        // Both bounds are inclusive. Capping at 100 also keeps the scaled value at most 1,000,000,
        // well inside int.
        if (percent is < 0 or > 100)
        {
            throw new ArgumentOutOfRangeException(nameof(percent), percent, "Cooling percent must be between 0 and 100.");
        }

        // The same operation name goes to the session lookup and to the timeout wrapper, so both
        // refer to the call in the same way.
        var operationName = $"cooling:{deviceId}:set-percent";
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        // Like the main light, the device takes the level scaled by 10,000 per percent.
        var request = new ExecutePeripheralActionRequest
        {
            Device_id = deviceId,
            Action_id = "set_percent",
            Args_json = $"{{\"percent_x10000\":{(percent * 10_000).ToString(CultureInfo.InvariantCulture)}}}"
        };

        // The call is wrapped in a lambda so that the timeout wrapper decides when it runs and
        // applies the cancellation token.
        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<ExecutePeripheralActionRequest, ExecutePeripheralActionResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);

        EnsureSucceeded(
            response.IsValid.Success ? response.Success : null,
            response.IsValid.Message ? NormalizeOptional(response.Message) : null,
            $"set {coolingType} cooling to {percent}%");

        _logger.LogInformation("Set {CoolingType} cooling to {Percent}%.", coolingType, percent);
        // The result reports the values that were requested, not a level read back from the
        // device.
        return new CoolingControlResult(coolingType, percent);
    }
}
