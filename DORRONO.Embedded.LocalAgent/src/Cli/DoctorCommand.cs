/*
 * Runs a fixed sequence of checks and returns at the first one that decides the result. The
 * sequence is the local SDK check, the runtime descriptor, the process behind it, a "ping" over
 * the control pipe, and an HTTP probe of the descriptor's base URL. A failed ping is the one
 * exception: the probe still runs. Each stage fills in one DoctorChecks instance, and Report turns
 * that shared state, with an exit code, state and reason, into a JSON payload and a readable
 * message from FormatMessage. Checks never reached stay false or null, so the output shows how far
 * the run got.
 */
using System.Text;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Lifecycle;
using DORRONO.Embedded.LocalAgent.Services;

namespace DORRONO.Embedded.LocalAgent.Cli;

/// <summary>
/// Handles the "doctor" verb: checks this installation's SDK assembly and native library, then the
/// running agent's descriptor, process, control pipe and HTTP endpoints, and reports every check.
/// Exit codes are 0 when the agent is ready, 10 when it is not running, 12 when it runs but cannot
/// serve device requests, 14 when its port answers with something that is not the agent, and 15
/// when it is unreachable.
/// </summary>
public static class DoctorCommand
{
    /// <summary>
    /// Uses a new default descriptor store; the internal overload takes the store as a parameter
    /// instead.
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
        // The runtime check runs in this process, which is the same program as the agent, so it
        // reports the SDK pieces the agent would load even when no agent is running.
        var checks = new DoctorChecks(new RuntimeHealthService().GetHealth());
        // With no descriptor for the startup id, the agent counts as not running and only the
        // local SDK check is reported.
        var descriptor = descriptorStore.Read(options.StartupId);
        if (descriptor is null)
        {
            return Report(10, options, null, checks, "stopped", "not-running");
        }

        checks.DescriptorFound = true;
        // A descriptor that fails validation belongs either to a process that has stopped (exit
        // 10) or to one that cannot be managed (exit 15, with the store's reason).
        if (!descriptorStore.TryValidateManaged(descriptor, out var process, out var stopped, out var validationReason))
        {
            return stopped
                ? Report(10, options, descriptor, checks, "stopped", validationReason)
                : Report(15, options, descriptor, checks, "unreachable", validationReason);
        }

        // Only the existence of the process matters here, so its handle is released at once.
        process.Dispose();
        checks.ProcessRunning = true;
        var timeout = options.ControlTimeout;
        try
        {
            var response = await new LocalAgentControlClient().SendAsync(descriptor.ControlPipeName, "ping", timeout, cancellationToken);
            // The ping counts only when it is accepted and answered from the descriptor's PID; a
            // reply from another process leaves the check false.
            checks.ControlPipe = response?.Accepted == true && response.Pid == descriptor.Pid;
        }
        catch (Exception exception) when (exception is IOException or TimeoutException or OperationCanceledException)
        {
            // A failed ping does not end the run: the HTTP probe still runs and is reported, and
            // the pipe result is weighed only after it.
            checks.ControlPipe = false;
        }

        var snapshot = await new LocalAgentHttpProbe(timeout: timeout).ProbeAsync(new Uri(descriptor.BaseUrl), cancellationToken);
        checks.Probe = snapshot;
        // Reachability is judged first, then identity, then health, so an unreachable port gives
        // 15 before it could count as a conflict (14).
        if (!snapshot.Reachable)
        {
            return Report(15, options, descriptor, checks, "unreachable", "http-unreachable");
        }

        if (!snapshot.IsLocalAgent)
        {
            return Report(14, options, descriptor, checks, "conflict", "port-conflict");
        }

        if (!snapshot.HttpHealthy || checks.ControlPipe != true)
        {
            // Both HTTP health and the ping must pass; the reason names HTTP when it is unhealthy,
            // otherwise the control pipe.
            return Report(15, options, descriptor, checks, "unreachable", snapshot.HttpHealthy ? "control-pipe-unreachable" : "http-unhealthy");
        }

        // The mock device needs neither the SDK assembly nor the native library, so an agent
        // serving it is ready without them.
        return snapshot.RuntimeHealthy || snapshot.MockDeviceEnabled == true
            ? Report(0, options, descriptor, checks, "ready", null)
            : Report(12, options, descriptor, checks, "not-ready", "runtime-not-ready");
    }

    /// <summary>
    /// Builds the result: managed mirrors ProcessRunning, probe fields are null when the probe
    /// never ran, and the SDK fields always come from the local check.
    /// </summary>
    private static LocalAgentCommandResult Report(
        int exitCode,
        LocalAgentCliOptions options,
        LocalAgentRuntimeDescriptor? descriptor,
        DoctorChecks checks,
        string state,
        string? reason)
    {
        // The startup id falls back to the requested one when no descriptor was found; pid and
        // baseUrl are then null.
        var payload = new
        {
            schemaVersion = 1,
            state,
            managed = checks.ProcessRunning,
            startupId = descriptor?.StartupId ?? options.StartupId,
            pid = descriptor?.Pid,
            baseUrl = descriptor?.BaseUrl,
            reason,
            checks = new
            {
                descriptorFound = checks.DescriptorFound,
                processRunning = checks.ProcessRunning,
                controlPipe = checks.ControlPipe,
                httpReachable = checks.Probe?.Reachable,
                httpHealthy = checks.Probe?.HttpHealthy,
                isLocalAgent = checks.Probe?.IsLocalAgent,
                runtimeHealthy = checks.Probe?.RuntimeHealthy,
                mockDeviceEnabled = checks.Probe?.MockDeviceEnabled,
                managedSdkAssemblyLoaded = checks.Runtime.ManagedSdkAssemblyLoaded,
                nativeLibraryFound = checks.Runtime.NativeLibraryFound,
                nativeLibraryPath = checks.Runtime.NativeLibraryPath
            }
        };
        return new LocalAgentCommandResult(exitCode, FormatMessage(descriptor, checks, state, reason), payload, options.Json);
    }

    /// <summary>
    /// Adds a line only for the stages that ran: Process when a descriptor exists, Control pipe
    /// when a ping was tried, HTTP when the probe ran. With no descriptor, for example, the message
    /// is the Agent line, the SDK line and "Result: stopped (not-running)."
    /// </summary>
    private static string FormatMessage(LocalAgentRuntimeDescriptor? descriptor, DoctorChecks checks, string state, string? reason)
    {
        var message = new StringBuilder();
        message.AppendLine(descriptor is null
            ? "Agent: no runtime descriptor found."
            : $"Agent: {descriptor.BaseUrl} (pid {descriptor.Pid}, {descriptor.Ownership}).");
        if (descriptor is not null)
        {
            message.AppendLine($"Process: {(checks.ProcessRunning ? "running" : "not running")}.");
        }

        if (checks.ControlPipe is { } controlPipe)
        {
            message.AppendLine($"Control pipe: {(controlPipe ? "ok" : "unreachable")}.");
        }

        if (checks.Probe is { } probe)
        {
            // HTTP reads healthy first, then unhealthy if reachable, else unreachable; a null
            // MockDeviceEnabled prints as unknown.
            message.AppendLine($"HTTP: {(probe.HttpHealthy ? "healthy" : probe.Reachable ? "unhealthy" : "unreachable")}; LocalAgent: {(probe.IsLocalAgent ? "yes" : "no")}; runtime: {(probe.RuntimeHealthy ? "ready" : "not ready")}; mock device: {probe.MockDeviceEnabled switch { true => "enabled", false => "disabled", null => "unknown" }}.");
        }

        message.AppendLine($"SDK: {checks.Runtime.Message} Native library path: {checks.Runtime.NativeLibraryPath}.");
        message.Append(reason is null ? $"Result: {state}." : $"Result: {state} ({reason}).");
        return message.ToString();
    }

    /// <summary>
    /// Shared state the stages fill in as they pass. Runtime is set once at construction; the rest
    /// start false or null.
    /// </summary>
    private sealed class DoctorChecks(RuntimeHealthResponse runtime)
    {
        public RuntimeHealthResponse Runtime { get; } = runtime;
        public bool DescriptorFound { get; set; }
        public bool ProcessRunning { get; set; }
        /// <summary>
        /// Null means the ping was never tried, which FormatMessage uses to leave out its line.
        /// </summary>
        public bool? ControlPipe { get; set; }
        public LocalAgentProbeSnapshot? Probe { get; set; }
    }
}
