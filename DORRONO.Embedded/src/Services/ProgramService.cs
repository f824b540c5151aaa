/*
 * Sends program control commands to the embedded side over the connected session and records each
 * attempt. The four public methods funnel into PublishAsync. It obtains the session, resolves the
 * program name, builds a ProgramCommand, publishes it inside the base class's request-timeout
 * wrapper, then writes an audit entry and a log line for both success and failure.
 * _lastProgramName carries the most recent explicit name across calls, so pause, resume and stop
 * without a name reuse it.
 */
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class ProgramService : EmbeddedSessionServiceBase, IProgramService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly IProgramCommandAudit _audit;
    private readonly ILogger<ProgramService> _logger;
    /// <summary>
    /// Null until a call supplies a non-blank name; ResolveProgramName then keeps the trimmed
    /// value.
    /// </summary>
    private string? _lastProgramName;

    public ProgramService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        IProgramCommandAudit audit,
        ILogger<ProgramService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _audit = audit;
        _logger = logger;
    }

    public Task StartAsync(string? gcode = null, CancellationToken ct = default)
        => PublishAsync("start", gcode, ct);

    public Task PauseAsync(string? gcode = null, CancellationToken ct = default)
        => PublishAsync("pause", gcode, ct);

    public Task ResumeAsync(string? gcode = null, CancellationToken ct = default)
        => PublishAsync("resume", gcode, ct);

    public Task StopAsync(string? gcode = null, CancellationToken ct = default)
        => PublishAsync("stop", gcode, ct);

    private async Task PublishAsync(string command, string? gcode, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        // This runs before the try, so if obtaining the session fails, no audit entry is written
        // and _lastProgramName is unchanged.
        var session = GetConnectedSession(_stateSource, _logger, $"program:{command}");
        // Resolution happens before publishing, so an explicit name is remembered even when the
        // publish later fails.
        var programName = ResolveProgramName(command, gcode);
        var commandCode = EmbeddedCommandValues.ToProgramCommand(command);
        var message = new Dorrono.Generated.ProgramCommand
        {
            Command = commandCode,
            Program_name = programName,
            Source = "DORRONO.Desktop",
        };

        // These snapshots are taken before publishing. State and link go into both audit branches,
        // while preMetrics only feeds the failure log for a before/after comparison.
        var preMetrics = session.GetReliabilityStats();
        var sessionState = session.GetSessionState();
        var activeLink = session.GetActiveLink();
        // The timestamp marks when the attempt began, not when the publish finished.
        var publishedAtUtc = DateTimeOffset.UtcNow;

        try
        {
            // The wrapper is labelled with the same operation name used for the session lookup.
            // Any exception from it, including cancellation, falls into the catch below.
            await ExecuteWithRequestTimeoutAsync($"program:{command}", ct, () =>
            {
                session.Publish(message);
            }).ConfigureAwait(false);

            // Metrics are re-read after the publish, so the audit entry reflects the post-publish
            // counters.
            var metrics = session.GetReliabilityStats();
            _audit.Record(new ProgramCommandAttempt(
                command,
                commandCode,
                gcode,
                programName,
                publishedAtUtc,
                PublishSucceeded: true,
                Error: null,
                Metrics: metrics,
                SessionState: sessionState.ToString(),
                ActiveLink: activeLink.ToString()));
            _logger.LogInformation(
                "Published ProgramCommand {Command} for program {ProgramName}. SessionState={SessionState} ActiveLink={ActiveLink} Metrics={Metrics}",
                command,
                programName ?? "<current>",
                sessionState,
                activeLink,
                FormatMetrics(metrics));
            if (string.Equals(command, "stop", StringComparison.OrdinalIgnoreCase))
            {
                _lastProgramName = programName;
            }
        }
        catch (Exception ex)
        {
            var metrics = session.GetReliabilityStats();
            _audit.Record(new ProgramCommandAttempt(
                command,
                commandCode,
                gcode,
                programName,
                publishedAtUtc,
                PublishSucceeded: false,
                Error: ex.Message,
                Metrics: metrics,
                SessionState: sessionState.ToString(),
                ActiveLink: activeLink.ToString()));
            _logger.LogWarning(
                ex,
                "Failed to publish ProgramCommand {Command} for program {ProgramName}. SessionState={SessionState} ActiveLink={ActiveLink} PreMetrics={PreMetrics} PostMetrics={PostMetrics}",
                command,
                programName ?? "<current>",
                sessionState,
                activeLink,
                FormatMetrics(preMetrics),
                FormatMetrics(metrics));
            throw;
        }
    }

    /// <summary>
    /// A non-blank gcode is trimmed, remembered and returned. For example, start with "  part.nc "
    /// sends "part.nc", and a later pause with null sends "part.nc" again. A start without a name
    /// returns null, which the log shows as "&lt;current&gt;", and leaves the remembered name
    /// intact. Command matching here ignores case.
    /// </summary>
    private string? ResolveProgramName(string command, string? gcode)
    {
        if (!string.IsNullOrWhiteSpace(gcode))
        {
            var normalized = gcode.Trim();
            _lastProgramName = normalized;
            return normalized;
        }

        if (string.Equals(command, "pause", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(command, "resume", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(command, "stop", StringComparison.OrdinalIgnoreCase))
        {
            return _lastProgramName;
        }

        return null;
    }

    /// <summary>
    /// Flattens the communication counters into a single key=value line, so before and after
    /// snapshots can sit in one log entry.
    /// </summary>
    private static string FormatMetrics(DORRONO.Embedded.Diagnostics.EmbeddedCommunicationMetrics metrics)
    {
        return $"qos0={metrics.Qos0Published},qos1_pub={metrics.Qos1Published},qos1_ok={metrics.Qos1Completed},qos1_failed={metrics.Qos1Failed},qos1_inflight={metrics.Qos1Inflight},qos1_retry={metrics.Qos1RetryAttempts},qos1_expired={metrics.Qos1Expired},qos1_queue={metrics.Qos1QueueDepth},rx={metrics.IncomingMessagesReceived},callbacks={metrics.IncomingCallbacksDelivered},mqtt_connected={metrics.MqttIsConnected}";
    }
}
