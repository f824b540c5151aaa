using System.Diagnostics;
using DORRONO.Embedded.LocalAgent.Lifecycle;

namespace DORRONO.Embedded.LocalAgent.Cli;

/// <summary>
/// Handles the "stop" verb: sends "shutdown" over the running agent's control pipe and waits up to
/// --timeout-ms for it to stop. Exit codes are 0 once it has stopped, 10 when it was not running,
/// and 15 when it is unreachable, refuses, or has not stopped in time.
/// </summary>
public static class StopCommand
{
    /// <summary>
    /// How often the wait rechecks the process and the descriptor.
    /// </summary>
    private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(100);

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
            return stopped
                ? MockCommand.Stopped(options.Json, options.StartupId)
                : Result(15, options, descriptor, "unreachable", false, validationReason, "LocalAgent descriptor is not manageable.");
        }

        // The process handle is kept for the wait, so the exit is seen even after its PID is reused.
        using (process)
        {
            LocalAgentControlResponse? response;
            try
            {
                response = await new LocalAgentControlClient().SendAsync(
                    descriptor.ControlPipeName,
                    "shutdown",
                    options.ControlTimeout,
                    cancellationToken);
            }
            catch (Exception exception) when (exception is IOException or TimeoutException or OperationCanceledException)
            {
                return Result(15, options, descriptor, "unreachable", true, "control-pipe-unreachable", "LocalAgent lifecycle control pipe is unreachable.");
            }

            if (response?.Accepted != true)
            {
                return Result(15, options, descriptor, response?.State ?? "no-response", true, response?.Reason ?? "control-pipe-no-response", "LocalAgent did not accept the shutdown request.");
            }

            // Checked after sending, as in "mock": a reply from another PID means the pipe name
            // belonged to a different process, whose shutdown is not this command's success.
            if (response.Pid != descriptor.Pid)
            {
                return Result(15, options, descriptor, "unreachable", true, "control-pipe-pid-mismatch", "LocalAgent control pipe PID did not match the target process.");
            }

            if (!await WaitForStopAsync(descriptorStore, descriptor, process, options.TimeoutMs, cancellationToken))
            {
                return Result(15, options, descriptor, "stopping", true, "stop-timeout", $"LocalAgent did not stop within {options.TimeoutMs} ms.");
            }
        }

        // The agent removes its own descriptor on the way out; this covers one that exited first.
        descriptorStore.DeleteIfMatches(descriptor);
        return Result(0, options, descriptor, "stopped", true, null, $"LocalAgent (pid {descriptor.Pid}) stopped.");
    }

    /// <summary>
    /// The agent has stopped when its process exits, or when its host has returned and removed the
    /// descriptor (the process may host other work, as a test runner does).
    /// </summary>
    private static async Task<bool> WaitForStopAsync(
        LocalAgentRuntimeDescriptorStore descriptorStore,
        LocalAgentRuntimeDescriptor descriptor,
        Process process,
        int timeoutMs,
        CancellationToken cancellationToken)
    {
        var stopwatch = Stopwatch.StartNew();
        while (true)
        {
            if (process.HasExited || descriptorStore.Read(descriptor.StartupId) != descriptor)
            {
                return true;
            }

            if (stopwatch.ElapsedMilliseconds >= timeoutMs)
            {
                return false;
            }

            try
            {
                await Task.Delay(PollInterval, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // A cancelled wait is reported like a timeout rather than thrown, as "mock" does.
                return false;
            }
        }
    }

    private static LocalAgentCommandResult Result(
        int exitCode,
        LocalAgentCliOptions options,
        LocalAgentRuntimeDescriptor descriptor,
        string state,
        bool managed,
        string? reason,
        string message)
    {
        var payload = new
        {
            schemaVersion = 1,
            state,
            managed,
            startupId = descriptor.StartupId,
            pid = descriptor.Pid,
            baseUrl = descriptor.BaseUrl,
            reason
        };
        return new LocalAgentCommandResult(exitCode, message, payload, options.Json);
    }
}
