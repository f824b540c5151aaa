/*
 * Sends zero-set commands for an axis by publishing a ZeroSetCommand on the connected embedded
 * session, without waiting for a reply. ReturnZeroAsync and both SetZeroAsync forms go through
 * PublishAsync, which gets the session, maps the command name and axis through
 * EmbeddedCommandValues, publishes through the base class's request-timeout helper, and logs.
 */
using Dorrono.Generated;
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Production zero-set service aligned with the request-based SDK contract.
/// </summary>
public sealed class ZeroSetService(
    IEmbeddedSessionStateSource stateSource,
    IOptions<EmbeddedSdkOptions> embeddedOptions,
    ILogger<ZeroSetService> logger) : EmbeddedSessionServiceBase(embeddedOptions, logger), IZeroSetService
{
    private readonly IEmbeddedSessionStateSource _stateSource = stateSource;
    private readonly ILogger<ZeroSetService> _logger = logger;

    /// <inheritdoc/>
    public Task ReturnZeroAsync(
        string axis = "ALL",
        CancellationToken ct = default) =>
        PublishAsync(
            "return_zero",
            axis,
            ct);

    /// <inheritdoc/>
    public Task SetZeroAsync(
        string axis = "ALL",
        CancellationToken ct = default) =>
        SetZeroAsync(axis, centeringMode: null, ct);

    /// <inheritdoc/>
    public Task SetZeroAsync(
        string axis,
        uint? centeringMode,
        CancellationToken ct = default)
    {
        // A null centering mode skips this check and leaves the field unset; the overload without
        // a mode relies on that.
        if (centeringMode.HasValue &&
            !EmbeddedCommandValues.IsZeroSetCenteringModeSupported(centeringMode.Value))
        {
            throw new ArgumentOutOfRangeException(
                nameof(centeringMode),
                centeringMode,
                "centeringMode must be 0, 1, or 2.");
        }

        return PublishAsync(
            "set_zero",
            axis,
            ct,
            centeringMode);
    }

    private async Task PublishAsync(
        string command,
        string axis,
        CancellationToken ct,
        uint? centeringMode = null)
    {
        // Cancellation is checked before the session is looked up, so a cancelled call fails
        // before any session access or message construction.
        ct.ThrowIfCancellationRequested();

        var session = GetConnectedSession(
            _stateSource,
            _logger,
            $"zero-set:{command}");

        var message = new ZeroSetCommand
        {
            Command = EmbeddedCommandValues.ToZeroSetCommand(command),
            Axis = EmbeddedCommandValues.NormalizeAxisName(axis)
        };

        // Centering_mode is assigned only when a mode was supplied, so return_zero is always
        // published without one.
        if (centeringMode.HasValue)
        {
            message.Centering_mode = centeringMode.Value;
        }

        // The operation label matches the one given to GetConnectedSession, so both carry the same
        // command name.
        await ExecuteWithRequestTimeoutAsync(
            $"zero-set:{command}",
            ct,
            () => session.Publish(message)).ConfigureAwait(false);

        // Logs the axis as passed in, not the normalized name placed in the message.
        _logger.LogInformation(
            "Published ZeroSetCommand {Command} for axis {Axis}",
            command,
            axis);
    }
}
