/*
 * Walks the same path as doctor but returns at the first failing stage: descriptor, process
 * validation, a "status" request on the control pipe, then an HTTP probe. Each outcome goes to
 * Result with its exit code, state, reason and message, and Result builds the JSON payload. A
 * missing or stopped agent reuses MockCommand's stopped result.
 */
using DORRONO.Embedded.LocalAgent.Lifecycle;

namespace DORRONO.Embedded.LocalAgent.Cli;

/// <summary>
/// Handles the "status" verb: finds the agent through its runtime descriptor, checks its process,
/// asks its control pipe and probes its HTTP endpoints. Exit codes are 0 when it is running and
/// healthy, 10 when stopped, 14 when its port answers with something that is not the agent, and 15
/// when it is unreachable or cannot be confirmed.
/// </summary>
public static class StatusCommand
{
    /// <summary>
    /// Uses a new default descriptor store; the internal overload lets the caller supply it.
    /// </summary>
    public static Task<LocalAgentCommandResult> ExecuteAsync(string[] args, CancellationToken cancellationToken)
    {
        return ExecuteAsync(args, new LocalAgentRuntimeDescriptorStore(), cancellationToken);
    }

    internal static async Task<LocalAgentCommandResult> ExecuteAsync(string[] args, LocalAgentRuntimeDescriptorStore descriptorStore, CancellationToken cancellationToken)
    {
        var options = LocalAgentCliOptions.Parse(
            args,
            LocalAgentCliOption.Json |
            LocalAgentCliOption.Timeout |
            LocalAgentCliOption.StartupId);
        var descriptor = descriptorStore.Read(options.StartupId);
        if (descriptor is null)
        {
            return MockCommand.Stopped(options.Json, options.StartupId);
        }

        if (!descriptorStore.TryValidateManaged(descriptor, out var process, out var stopped, out var validationReason))
        {
            // managed is false only here, where the descriptor could not be validated; every later
            // result passes true.
            return stopped
                ? MockCommand.Stopped(options.Json, options.StartupId)
                : Result(15, options, descriptor, "unreachable", false, validationReason, "LocalAgent descriptor is not manageable.");
        }

        // The process handle is not needed once validation has succeeded.
        process.Dispose();
        var timeout = options.ControlTimeout;
        LocalAgentControlResponse? response;
        try
        {
            response = await new LocalAgentControlClient().SendAsync(descriptor.ControlPipeName, "status", timeout, cancellationToken);
        }
        catch (Exception exception) when (exception is IOException or TimeoutException or OperationCanceledException)
        {
            // Unlike doctor, a pipe failure returns at once, without probing HTTP.
            return Result(15, options, descriptor, "unreachable", true, "control-pipe-unreachable", "LocalAgent lifecycle control pipe is unreachable.");
        }

        if (response?.Accepted != true)
        {
            // When the agent refuses, its own reason is passed through; with no reply at all, the
            // reason is control-pipe-no-response.
            return Result(15, options, descriptor, "unreachable", true, response?.Reason ?? "control-pipe-no-response", "LocalAgent did not accept the status request.");
        }

        // A reply from another PID means the pipe name now belongs to a different process.
        if (response.Pid != descriptor.Pid)
        {
            return Result(15, options, descriptor, "unreachable", true, "control-pipe-pid-mismatch", "LocalAgent control pipe PID did not match the target process.");
        }

        var snapshot = await new LocalAgentHttpProbe(timeout: timeout).ProbeAsync(new Uri(descriptor.BaseUrl), cancellationToken);
        // Running needs a healthy answer that also identifies itself as the agent; the probe's
        // mock-device flag is passed on.
        if (snapshot.HttpHealthy && snapshot.IsLocalAgent)
        {
            return Result(0, options, descriptor, "running", true, null, $"LocalAgent is running at {descriptor.BaseUrl} (pid {descriptor.Pid}).", snapshot.MockDeviceEnabled);
        }

        // An answer identified as the agent but not healthy counts as unreachable, not as a
        // conflict.
        if (snapshot.IsLocalAgent)
        {
            return Result(15, options, descriptor, "unreachable", true, "http-unhealthy", $"LocalAgent at {descriptor.BaseUrl} does not report itself healthy.", snapshot.MockDeviceEnabled);
        }

        // The process owns the pipe, but something else answers on its port.
        return snapshot.Reachable
            ? Result(14, options, descriptor, "conflict", true, "port-conflict", $"LocalAgent process {descriptor.Pid} is running, but {descriptor.BaseUrl} does not answer as LocalAgent.")
            : Result(15, options, descriptor, "unreachable", true, "http-unreachable", $"LocalAgent process {descriptor.Pid} is running, but {descriptor.BaseUrl} is unreachable.");
    }

    /// <summary>
    /// mockDeviceEnabled stays null unless the HTTP probe answered as the agent.
    /// </summary>
    private static LocalAgentCommandResult Result(
        int exitCode,
        LocalAgentCliOptions options,
        LocalAgentRuntimeDescriptor descriptor,
        string state,
        bool managed,
        string? reason,
        string message,
        bool? mockDeviceEnabled = null)
    {
        // Unlike the stop and doctor payloads, this one also carries the descriptor's port and
        // ownership.
        var payload = new
        {
            schemaVersion = 1,
            state,
            managed,
            startupId = descriptor.StartupId,
            pid = descriptor.Pid,
            baseUrl = descriptor.BaseUrl,
            port = descriptor.Port,
            ownership = descriptor.Ownership,
            mockDeviceEnabled,
            reason
        };
        return new LocalAgentCommandResult(exitCode, message, payload, options.Json);
    }
}
