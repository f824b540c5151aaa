/*
 * Starts a LocalAgent host in one of two ways: on a fixed URL with reuse-existing ownership, or,
 * with --port auto, on the first usable candidate port with exclusive ownership. Both paths take a
 * per-port instance lock, remove stale runtime descriptors, and call RunNewInstanceAsync. That
 * method writes the descriptor once the host has started, releases the locks, and asks the store
 * to delete the descriptor when the host stops. The reuse path probes the URL first and answers
 * already-running (11) or conflict (14) instead of starting a second host. The exclusive path also
 * holds a startup-id lock and reports its failures as startup events.
 */
using System.Net.Sockets;
using DORRONO.Embedded.LocalAgent.Hosting;
using DORRONO.Embedded.LocalAgent.Lifecycle;

namespace DORRONO.Embedded.LocalAgent.Cli;

public static class ServeCommand
{
    /// <summary>
    /// Timeout for each HTTP probe of the target URL in the reuse path.
    /// </summary>
    private static readonly TimeSpan ServeProbeTimeout = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// The shorter overloads fill in TextWriter.Null for missing writers and a new descriptor
    /// store, and all of them end in the full overload.
    /// </summary>
    public static Task<LocalAgentCommandResult> ExecuteAsync(string[] args, CancellationToken cancellationToken)
    {
        return ExecuteAsync(args, TextWriter.Null, cancellationToken);
    }

    public static Task<LocalAgentCommandResult> ExecuteAsync(string[] args, TextWriter stdout, CancellationToken cancellationToken)
    {
        return ExecuteAsync(args, stdout, TextWriter.Null, cancellationToken);
    }

    internal static Task<LocalAgentCommandResult> ExecuteAsync(
        string[] args,
        TextWriter stdout,
        TextWriter stderr,
        CancellationToken cancellationToken)
    {
        return ExecuteAsync(args, stdout, stderr, new LocalAgentRuntimeDescriptorStore(), cancellationToken);
    }

    internal static Task<LocalAgentCommandResult> ExecuteAsync(
        string[] args,
        TextWriter stdout,
        LocalAgentRuntimeDescriptorStore descriptorStore,
        CancellationToken cancellationToken)
    {
        return ExecuteAsync(args, stdout, TextWriter.Null, descriptorStore, cancellationToken);
    }

    internal static async Task<LocalAgentCommandResult> ExecuteAsync(
        string[] args,
        TextWriter stdout,
        TextWriter stderr,
        LocalAgentRuntimeDescriptorStore descriptorStore,
        CancellationToken cancellationToken)
    {
        // The parser is given the set of options that serve accepts.
        var options = LocalAgentCliOptions.Parse(
            args,
            LocalAgentCliOption.Json |
            LocalAgentCliOption.Urls |
            LocalAgentCliOption.MockDevice |
            LocalAgentCliOption.Port |
            LocalAgentCliOption.PreferredPort |
            LocalAgentCliOption.FallbackPorts |
            LocalAgentCliOption.Ownership |
            LocalAgentCliOption.StartupId);

        // Without --ownership, --port auto implies exclusive and a fixed port implies
        // reuse-existing. The exclusive path validates before any URL is resolved; the reuse path
        // resolves the URL and then rejects exclusive ownership and --startup-id.
        var ownership = options.Ownership ?? (options.AutoPort ? LocalAgentOwnershipMode.Exclusive : LocalAgentOwnershipMode.ReuseExisting);
        if (options.AutoPort)
        {
            ValidateExclusiveStart(options, ownership);
            return await ExecuteExclusiveAsync(options, stdout, stderr, descriptorStore, cancellationToken);
        }

        var baseUrl = LocalAgentUrlResolver.ResolveBaseUrl(options.Urls);
        if (ownership == LocalAgentOwnershipMode.Exclusive)
        {
            throw new CliArgumentException("--ownership exclusive requires --port auto.");
        }

        if (options.StartupId is not null)
        {
            throw new CliArgumentException("--startup-id is only valid with --ownership exclusive.");
        }

        return await ExecuteReusableAsync(options, baseUrl, stdout, descriptorStore, cancellationToken);
    }

    private static async Task<LocalAgentCommandResult> ExecuteExclusiveAsync(LocalAgentCliOptions options, TextWriter stdout, TextWriter stderr, LocalAgentRuntimeDescriptorStore descriptorStore, CancellationToken cancellationToken)
    {
        // Non-null here because ValidateExclusiveStart already rejected a missing startup id.
        var startupId = options.StartupId!;
        var ownership = ToWireValue(LocalAgentOwnershipMode.Exclusive);
        // Every port tried is recorded, including skipped ones, so failure events can list them.
        var attemptedPorts = new List<int>();
        // Set once the running event has been written. After that, an exception is no longer
        // turned into a startup-failed result and instead propagates.
        var startupReported = false;
        try
        {
            var candidates = LocalAgentPortSelector.BuildCandidates(options.PreferredPort, options.FallbackPorts);
            // The startup lock stops two processes from starting with the same startup id at once;
            // the descriptor check after it catches an id that a live agent already uses.
            using var startupLock = LocalAgentInstanceLock.TryAcquireStartup(startupId);
            if (!startupLock.Acquired)
            {
                return StartupFailure(startupId, ownership, "startup-id-in-use", attemptedPorts, exitCode: 14);
            }

            // Stale descriptors are removed first, so a leftover descriptor does not make its
            // startup id look in use.
            CleanStaleDescriptors(descriptorStore);
            var existingDescriptor = descriptorStore.Read(startupId);
            if (existingDescriptor is not null)
            {
                return StartupFailure(startupId, ownership, "startup-id-in-use", attemptedPorts, exitCode: 14);
            }

            foreach (var port in candidates)
            {
                cancellationToken.ThrowIfCancellationRequested();
                attemptedPorts.Add(port);
                // Each candidate needs both the instance lock and a free port; otherwise the next
                // candidate is tried. The using releases the lock at the end of the iteration, and
                // onStarted releases it earlier once the host is up.
                using var instanceLock = LocalAgentInstanceLock.TryAcquire(port);
                if (!instanceLock.Acquired || !LocalAgentPortSelector.IsAvailable(port))
                {
                    continue;
                }

                var selectedBaseUrl = new Uri($"http://127.0.0.1:{port}");
                // Returns true when the host ran and then stopped, and false when binding hit
                // address-in-use. For example, if the port is taken between the availability check
                // and the bind, the loop moves on to the next candidate.
                if (await RunNewInstanceAsync(
                    options,
                    selectedBaseUrl,
                    startupId,
                    ownership,
                    descriptorStore,
                    stdout,
                    onStarted: () =>
                    {
                        // Both locks are released as soon as the host has started, not when it
                        // stops.
                        instanceLock.Dispose();
                        startupLock.Dispose();
                    },
                    cancellationToken,
                    onStartupReported: () => startupReported = true))
                {
                    // Exit 0 with no message or payload, because the running event was already
                    // written to stdout.
                    return new LocalAgentCommandResult(0, null, null, false);
                }
            }

            // Every candidate was locked, busy or lost to address-in-use.
            return StartupFailure(startupId, ownership, "no-port-available", attemptedPorts, exitCode: 14);
        }
        catch (Exception exception) when (!startupReported)
        {
            // The full exception goes to stderr, and the result is exit 30 with reason
            // startup-failed.
            await stderr.WriteLineAsync(exception.ToString());
            return StartupFailure(startupId, ownership, "startup-failed", attemptedPorts, exitCode: 30);
        }
    }

    private static async Task<LocalAgentCommandResult> ExecuteReusableAsync(LocalAgentCliOptions options, Uri baseUrl, TextWriter stdout, LocalAgentRuntimeDescriptorStore descriptorStore, CancellationToken cancellationToken)
    {
        var hostArgs = CreateHostArguments(options, baseUrl);
        // Mock mode is resolved from the same host arguments a new host would get, so it can be
        // compared with a running agent's mode.
        var requestedMockMode = LocalAgentMockModeResolver.Resolve(hostArgs);
        var port = LocalAgentUrlResolver.GetPort(baseUrl);
        var probe = new LocalAgentHttpProbe(timeout: ServeProbeTimeout);
        // The lock is held through probing and startup, so a second serve on the same port finds
        // either the lock or a running agent.
        using var instanceLock = LocalAgentInstanceLock.TryAcquire(port);

        // When another process holds the lock, the result is already-running only for a healthy
        // LocalAgent in the same mock mode; anything else is a conflict.
        if (!instanceLock.Acquired)
        {
            var existing = await probe.ProbeAsync(baseUrl, cancellationToken);
            if (existing.HttpHealthy && existing.IsLocalAgent)
            {
                var modeMismatch = HasModeMismatch(requestedMockMode, existing.MockDeviceEnabled);
                return modeMismatch
                    ? Conflict(options.Json, baseUrl, "mode-mismatch")
                    : AlreadyRunning(options.Json, baseUrl);
            }

            return Conflict(options.Json, baseUrl, "instance-lock-held");
        }

        // Even with the lock held, something may already answer on the port. A healthy LocalAgent
        // is handled as above, and any other reachable listener is a port-conflict.
        var before = await probe.ProbeAsync(baseUrl, cancellationToken);
        if (before.HttpHealthy && before.IsLocalAgent)
        {
            var modeMismatch = HasModeMismatch(requestedMockMode, before.MockDeviceEnabled);
            return modeMismatch
                ? Conflict(options.Json, baseUrl, "mode-mismatch")
                : AlreadyRunning(options.Json, baseUrl);
        }

        if (before.Reachable)
        {
            return Conflict(options.Json, baseUrl, "port-conflict");
        }

        CleanStaleDescriptors(descriptorStore);
        // Each reuse-path startup gets a new random startup id.
        var startupId = Guid.NewGuid().ToString("D");
        var startupOwnership = ToWireValue(LocalAgentOwnershipMode.ReuseExisting);
        // No onStartupReported is passed here, so no startup event is written and only the lock is
        // released on start. A false result from address-in-use maps to port-conflict.
        var started = await RunNewInstanceAsync(options, baseUrl, startupId, startupOwnership, descriptorStore, stdout, onStarted: instanceLock.Dispose, cancellationToken);
        return started
            ? new LocalAgentCommandResult(0, null, null, false)
            : Conflict(options.Json, baseUrl, "port-conflict");
    }

    private static async Task<bool> RunNewInstanceAsync(
        LocalAgentCliOptions options,
        Uri baseUrl,
        string startupId,
        string ownership,
        LocalAgentRuntimeDescriptorStore descriptorStore,
        TextWriter stdout,
        Action onStarted,
        CancellationToken cancellationToken,
        Action? onStartupReported = null)
    {
        // The descriptor is built before the host runs but is written only from onStartedAsync.
        var descriptor = LocalAgentRuntimeDescriptorFactory.Create(baseUrl, startupId, ownership);
        var hostArgs = CreateHostArguments(options, baseUrl);
        try
        {
            await LocalAgentHost.RunAsync(
                hostArgs,
                descriptor,
                onStartedAsync: async () =>
                {
                    // onStarted runs in finally, so the locks are released even if writing the
                    // descriptor or the event throws.
                    try
                    {
                        descriptorStore.Write(descriptor);
                        if (onStartupReported is not null)
                        {
                            // Only the exclusive path passes onStartupReported, so only it writes
                            // the running event to stdout and marks the startup as reported.
                            await LocalAgentStartupEvent.WriteLineAsync(stdout, LocalAgentStartupEvent.Running(descriptor));
                            onStartupReported();
                        }
                    }
                    finally
                    {
                        onStarted();
                    }
                },
                enableConsoleLogging: !options.Json,
                cancellationToken: cancellationToken);
            return true;
        }
        catch (Exception exception) when (IsAddressInUse(exception))
        {
            // Address-in-use anywhere in the exception chain reports the port as lost; any other
            // exception propagates.
            return false;
        }
        finally
        {
            // Runs on every exit, including address-in-use, failure and cancellation, and passes
            // this run's descriptor to DeleteIfMatches.
            descriptorStore.DeleteIfMatches(descriptor);
        }
    }

    private static string[] CreateHostArguments(LocalAgentCliOptions options, Uri baseUrl)
    {
        // Only the scheme, host and port of the URL are passed on, and any path is dropped.
        var hostArgs = new List<string>
        {
            "--urls",
            baseUrl.GetLeftPart(UriPartial.Authority)
        };

        if (options.MockDevice)
        {
            // A host-configuration switch that turns the mock device on;
            // LocalAgentMockModeResolver reads these same arguments.
            hostArgs.Add("--Mock:Device:Enabled=true");
        }

        if (options.Json)
        {
            // The parent CLI owns the single JSON startup event. Suppress Serilog's
            // console sink so users invoking the host entry point directly keep it.
            hostArgs.Add("--Diagnostics:ConsoleEnabledInProduction=false");
        }

        return hostArgs.ToArray();
    }

    /// <summary>
    /// Checks that --port auto comes with exclusive ownership, --json and --startup-id in that
    /// order, so the first missing piece is the one reported.
    /// </summary>
    private static void ValidateExclusiveStart(LocalAgentCliOptions options, LocalAgentOwnershipMode ownership)
    {
        if (ownership != LocalAgentOwnershipMode.Exclusive)
        {
            throw new CliArgumentException("--port auto requires --ownership exclusive.");
        }

        if (!options.Json)
        {
            throw new CliArgumentException("--ownership exclusive requires --json so the selected port can be returned.");
        }

        if (options.StartupId is null)
        {
            throw new CliArgumentException("--ownership exclusive requires --startup-id <uuid>.");
        }
    }

    /// <summary>
    /// Passes each descriptor the store reports as stale to DeleteIfMatches; others are left in
    /// place.
    /// </summary>
    private static void CleanStaleDescriptors(LocalAgentRuntimeDescriptorStore descriptorStore)
    {
        foreach (var descriptor in descriptorStore.ReadAll())
        {
            if (descriptorStore.IsStale(descriptor))
            {
                descriptorStore.DeleteIfMatches(descriptor);
            }
        }
    }

    /// <summary>
    /// Walks the exception and its inner exceptions. It matches a SocketException with
    /// AddressAlreadyInUse, or any exception whose type name contains AddressInUse, ignoring case.
    /// </summary>
    private static bool IsAddressInUse(Exception exception)
    {
        for (Exception? current = exception; current is not null; current = current.InnerException)
        {
            if (current is SocketException { SocketErrorCode: SocketError.AddressAlreadyInUse })
            {
                return true;
            }

            if (current.GetType().Name.Contains("AddressInUse", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// When the running agent does not report a mode, only a mock request counts as a mismatch. For
    /// example, requested false with running null gives false, requested true with running null
    /// gives true, and requested true with running false gives true.
    /// </summary>
    private static bool HasModeMismatch(bool requestedMockMode, bool? runningMockMode)
    {
        return runningMockMode is null
            ? requestedMockMode
            : runningMockMode.Value != requestedMockMode;
    }

    /// <summary>
    /// Produces the ownership strings placed in descriptors and startup events.
    /// </summary>
    private static string ToWireValue(LocalAgentOwnershipMode ownership)
    {
        return ownership == LocalAgentOwnershipMode.Exclusive ? "exclusive" : "reuse-existing";
    }

    private static LocalAgentCommandResult AlreadyRunning(bool json, Uri baseUrl)
    {
        var payload = new
        {
            schemaVersion = 1,
            state = "running",
            baseUrl = baseUrl.ToString().TrimEnd('/'),
            reason = "already-running"
        };
        return new LocalAgentCommandResult(11, "LocalAgent is already running.", payload, json);
    }

    /// <summary>
    /// Always marked for JSON output, because the exclusive path it serves requires --json. The
    /// payload is the failed startup event with the ports tried.
    /// </summary>
    private static LocalAgentCommandResult StartupFailure(
        string startupId,
        string ownership,
        string reason,
        IReadOnlyList<int> attemptedPorts,
        int exitCode = 14)
    {
        return new LocalAgentCommandResult(
            exitCode,
            $"LocalAgent cannot start because {reason}.",
            LocalAgentStartupEvent.Failed(ownership, startupId, reason, attemptedPorts),
            true);
    }

    /// <summary>
    /// Exit 14 for every conflict reason used here: mode-mismatch, instance-lock-held or
    /// port-conflict.
    /// </summary>
    private static LocalAgentCommandResult Conflict(bool json, Uri baseUrl, string reason)
    {
        var payload = new
        {
            schemaVersion = 1,
            state = "conflict",
            baseUrl = baseUrl.ToString().TrimEnd('/'),
            reason
        };
        return new LocalAgentCommandResult(14, $"LocalAgent cannot start because {reason}.", payload, json);
    }
}
