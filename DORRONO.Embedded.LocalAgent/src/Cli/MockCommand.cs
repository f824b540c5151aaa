/*
 * Runs the mock subcommand: it parses one action and its options, reads the runtime descriptor for
 * the targeted agent, and sends the matching control command over that descriptor's control pipe.
 * A missing descriptor gives the stopped result (exit 10). An unmanageable descriptor, an
 * unreachable pipe, or a response from a different PID gives exit 15. A rejection whose state is
 * "conflict" gives 14, and an accepted response gives 0. Every outcome carries a payload with
 * schemaVersion 1 and is marked for JSON output only when --json was given.
 */
using System.Text.Json;
using DORRONO.Embedded.LocalAgent.Lifecycle;
using DORRONO.Embedded.LocalAgent.Services;

namespace DORRONO.Embedded.LocalAgent.Cli;

public static class MockCommand
{
    /// <summary>
    /// Public entry point that builds a new descriptor store; the internal overload takes the store
    /// as a parameter so a different one can be supplied.
    /// </summary>
    public static Task<LocalAgentCommandResult> ExecuteAsync(string[] args, CancellationToken cancellationToken)
    {
        return ExecuteAsync(args, new LocalAgentRuntimeDescriptorStore(), cancellationToken);
    }

    internal static async Task<LocalAgentCommandResult> ExecuteAsync(string[] args, LocalAgentRuntimeDescriptorStore descriptorStore, CancellationToken cancellationToken)
    {
        var options = Parse(args);
        // options.StartupId is null when --startup-id was not given, and it is passed to Read as
        // is.
        var descriptor = descriptorStore.Read(options.StartupId);
        if (descriptor is null)
        {
            return Stopped(options.Json, options.StartupId);
        }

        // On failed validation, the stopped flag picks between the stopped result and an
        // unreachable one with managed=false that carries the store's reason.
        if (!descriptorStore.TryValidateManaged(descriptor, out var expectedProcess, out var stopped, out var validationReason))
        {
            return stopped
                ? Stopped(options.Json, options.StartupId)
                : Unreachable(options.Json, false, validationReason, "LocalAgent descriptor is not manageable.", options.StartupId);
        }

        // Only the descriptor is used from here on, so the process handle from validation, which
        // may be null, is released before the pipe call.
        expectedProcess?.Dispose();
        var client = new LocalAgentControlClient();
        LocalAgentControlResponse response;
        try
        {
            // The requested timeout is capped at 30 seconds. For example, --timeout-ms 60000
            // becomes 30000 ms, while the default 10000 passes through unchanged.
            response = await client.SendAsync(descriptor.ControlPipeName, options.ControlCommand, TimeSpan.FromMilliseconds(Math.Min(options.TimeoutMs, 30000)), cancellationToken);
        }
        catch (Exception exception) when (exception is IOException or TimeoutException or OperationCanceledException)
        {
            // Only I/O, timeout and cancellation failures map to control-pipe-unreachable with
            // managed=true; any other exception propagates to the caller.
            return Unreachable(options.Json, true, "control-pipe-unreachable", "LocalAgent lifecycle control pipe is unreachable.", options.StartupId);
        }

        // Success needs an accepted response whose PID equals the descriptor's. For example, an
        // accepted reply with pid 4200 against descriptor pid 4100 gives state unreachable, reason
        // control-pipe-pid-mismatch and exit 15. A null response counts as not accepted and gets
        // state no-response.
        if (response?.Accepted != true || response.Pid != descriptor.Pid)
        {
            var accepted = response?.Accepted == true;
            var state = accepted ? "unreachable" : response?.State ?? "no-response";
            var reason = accepted
                ? "control-pipe-pid-mismatch"
                : response?.Reason ?? $"LocalAgent rejected the mock command: {state}.";
            // Exit 14 is used only for a non-accepted response whose state is conflict, compared
            // without case. Every other failure here, including the PID mismatch, is 15.
            return new LocalAgentCommandResult(
                accepted || !string.Equals(response?.State, "conflict", StringComparison.OrdinalIgnoreCase) ? 15 : 14,
                accepted ? "LocalAgent control pipe PID did not match the target process." : reason,
                Payload(options, descriptor, response, state, reason),
                options.Json);
        }

        // Here response is non-null and accepted, so its own state and reason go into the payload.
        return new LocalAgentCommandResult(
            0,
            FormatSuccessMessage(options.Action, response),
            Payload(options, descriptor, response, response.State, response.Reason),
            options.Json);
    }

    /// <summary>
    /// Accepts exactly one positional action plus --json, --timeout-ms, --replace and --startup-id
    /// in any order. Option names compare without case, and the action is lower-cased before it is
    /// matched.
    /// </summary>
    private static MockCommandOptions Parse(string[] args)
    {
        if (args.Length == 0)
        {
            throw new CliArgumentException("mock requires one of: status, enable, disable, connect.");
        }

        string? actionName = null;
        var json = false;
        var timeoutMs = 10_000;
        var replace = false;
        string? startupId = null;
        for (var index = 0; index < args.Length; index += 1)
        {
            var argument = args[index];
            if (string.Equals(argument, "--json", StringComparison.OrdinalIgnoreCase))
            {
                json = true;
            }
            else if (TryReadOptionValue(args, ref index, "--timeout-ms", argument, out var timeoutValue))
            {
                // Zero, negative and non-numeric values are rejected, so any timeout passed on is
                // at least 1 ms.
                if (!int.TryParse(timeoutValue, out timeoutMs) || timeoutMs <= 0)
                {
                    throw new CliArgumentException("--timeout-ms must be a positive integer.");
                }
            }
            else if (string.Equals(argument, "--replace", StringComparison.OrdinalIgnoreCase))
            {
                replace = true;
            }
            else if (TryReadOptionValue(args, ref index, "--startup-id", argument, out var startupIdValue))
            {
                if (!Guid.TryParse(startupIdValue, out var parsedStartupId))
                {
                    throw new CliArgumentException("--startup-id must be a UUID.");
                }

                // Normalised to the hyphenated lowercase "D" form, so braced or uppercase input
                // gives the same descriptor key as plain input.
                startupId = parsedStartupId.ToString("D");
            }
            else if (argument.StartsWith("-", StringComparison.Ordinal))
            {
                throw new CliArgumentException($"Unknown option '{argument}'.");
            }
            else if (actionName is not null)
            {
                throw new CliArgumentException($"Unexpected mock argument '{argument}'.");
            }
            else
            {
                actionName = argument.ToLowerInvariant();
            }
        }

        if (actionName is null)
        {
            throw new CliArgumentException("mock requires one of: status, enable, disable, connect.");
        }

        // Maps the action word to the command text sent over the pipe; --replace is allowed only
        // with connect, where it is appended. The guarded arms must come before the plain ones
        // because switch arms are tried in order.
        var action = actionName switch
        {
            "status" when replace => throw new CliArgumentException("--replace is only valid for mock connect."),
            "enable" when replace => throw new CliArgumentException("--replace is only valid for mock connect."),
            "disable" when replace => throw new CliArgumentException("--replace is only valid for mock connect."),
            "status" => "mock status",
            "enable" => "mock enable",
            "disable" => "mock disable",
            "connect" => replace ? "mock connect --replace" : "mock connect",
            _ => throw new CliArgumentException("mock requires one of: status, enable, disable, connect.")
        };
        return new MockCommandOptions(actionName, action, json, timeoutMs, startupId);
    }

    /// <summary>
    /// Recognises an option given either as name=value in one argument or as the name followed by
    /// the next argument. In the second form, index is advanced so the caller's loop skips the
    /// value. Returns false, with an empty value, for any other argument. A missing, empty or
    /// whitespace value throws.
    /// </summary>
    private static bool TryReadOptionValue(string[] args, ref int index, string optionName, string currentArgument, out string value)
    {
        value = string.Empty;
        var equalsPrefix = optionName + "=";
        if (currentArgument.StartsWith(equalsPrefix, StringComparison.OrdinalIgnoreCase))
        {
            value = currentArgument[equalsPrefix.Length..];
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new CliArgumentException($"{optionName} requires a value.");
            }

            return true;
        }

        if (!string.Equals(currentArgument, optionName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (index + 1 >= args.Length || string.IsNullOrWhiteSpace(args[index + 1]))
        {
            throw new CliArgumentException($"{optionName} requires a value.");
        }

        index += 1;
        value = args[index];
        return true;
    }

    /// <summary>
    /// Also the "status" and "stop" verbs' answer when no agent runs.
    /// </summary>
    internal static LocalAgentCommandResult Stopped(bool json, string? startupId)
    {
        // The startupId key is added only when one was requested, so otherwise the JSON leaves it
        // out.
        object payload = startupId is null
            ? new { schemaVersion = 1, state = "stopped", managed = false }
            : new { schemaVersion = 1, state = "stopped", managed = false, startupId };
        return new LocalAgentCommandResult(10, "LocalAgent is not running.", payload, json);
    }

    /// <summary>
    /// Exit 15. managed tells whether the descriptor passed validation, and startupId is placed
    /// before reason only when it was given.
    /// </summary>
    private static LocalAgentCommandResult Unreachable(bool json, bool managed, string reason, string message, string? startupId)
    {
        object payload = startupId is null
            ? new { schemaVersion = 1, state = "unreachable", managed, reason }
            : new { schemaVersion = 1, state = "unreachable", managed, startupId, reason };
        return new LocalAgentCommandResult(15, message, payload, json);
    }

    /// <summary>
    /// The startupId key appears only when the caller targeted one, and it then prefers the
    /// descriptor's own value. offline holds the response's mock state and is null when there is no
    /// response or no mock data.
    /// </summary>
    private static object Payload(MockCommandOptions options, LocalAgentRuntimeDescriptor descriptor, LocalAgentControlResponse? response, string state, string? reason)
    {
        if (options.StartupId is null)
        {
            return new
            {
                schemaVersion = 1,
                action = options.Action,
                state,
                managed = true,
                pid = descriptor.Pid,
                offline = response?.Mock,
                reason
            };
        }

        return new
        {
            schemaVersion = 1,
            action = options.Action,
            state,
            managed = true,
            startupId = descriptor.StartupId ?? options.StartupId,
            pid = descriptor.Pid,
            offline = response?.Mock,
            reason
        };
    }

    /// <summary>
    /// Without mock details, the message names the action only. Otherwise it reports the device
    /// flag and the connection: a mock active connection reads "connected", another active
    /// connection names its device id, and no connection reads "not connected".
    /// </summary>
    private static string FormatSuccessMessage(string action, LocalAgentControlResponse response)
    {
        if (response.Mock is null)
        {
            return $"LocalAgent mock command '{action}' completed.";
        }

        var enabled = response.Mock.DeviceEnabled ? "enabled" : "disabled";
        var connected = response.Mock.ActiveConnectionIsMock
            ? "connected"
            : response.Mock.IsConnected
                ? $"not connected (active device: {response.Mock.ActiveDeviceId})"
                : "not connected";
        return $"LocalAgent mock mode is {enabled}; mock device {connected}.";
    }

    /// <summary>
    /// Action is the lower-cased word shown in payloads and messages, ControlCommand is the text
    /// sent over the pipe, and StartupId is the normalised UUID or null.
    /// </summary>
    private sealed record MockCommandOptions(string Action, string ControlCommand, bool Json, int TimeoutMs, string? StartupId);
}
