/*
 * Sends one jog move for a single axis over the connected embedded session. It gets the session
 * through the base class, puts the axis code converted from the axis text into a JogCommand,
 * publishes it under the base class's request timeout, and then logs the request.
 */
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class JogService : EmbeddedSessionServiceBase, IJogService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<JogService> _logger;

    public JogService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<JogService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task SendAsync(string axis, double stepSize, double feedRate, CancellationToken ct = default)
    {
        // Checked before the session lookup, so a call that is already cancelled publishes
        // nothing.
        ct.ThrowIfCancellationRequested();

        var session = GetConnectedSession(_stateSource, _logger, "jog");
        var message = new JogCommand
        {
            Axis = EmbeddedCommandValues.ToAxisCode(axis),
            Step_size = stepSize,
            Feed_rate = feedRate
        };

        await ExecuteWithRequestTimeoutAsync("jog", ct, () => session.Publish(message)).ConfigureAwait(false);
        // Runs only after the publish completes, so an exception from the awaited call skips it.
        // It logs the caller's axis text, not the converted code.
        _logger.LogInformation(
            "Published JogCommand Axis={Axis} StepSize={StepSize} FeedRate={FeedRate}",
            axis,
            stepSize,
            feedRate);
    }
}
