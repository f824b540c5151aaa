/*
 * Tests for the rules the agent CLI uses to refuse bad input and conflicting runs, plus direct
 * checks on the runtime descriptor store and the per-port instance lock. The CLI tests run the
 * command line in process through CliTestAgent.RunAsync and read the exit code and the JSON on
 * stdout. The conflict tests hold a loopback port with a TcpListener for the whole test, so serve
 * finds that port busy.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using DORRONO.Embedded.LocalAgent.Lifecycle;
using Xunit;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// The rules the verbs rest on: option combinations, port and ownership conflicts, descriptor
/// validation and the instance lock.
/// </summary>
public sealed class CliRuleTests
{
    /// <summary>
    /// Each row should exit 2. Rows 3 and 4 each leave out one of --json and --startup-id from the
    /// launcher's auto-port form. Other rows combine --urls, --preferred-port or --ownership with a
    /// mode they do not fit, or give a non-loopback host or a malformed id.
    /// </summary>
    [Theory]
    [InlineData("serve", "--port", "8080")]
    [InlineData("serve", "--port", "auto", "--json", "--startup-id", "5f0c7a52-6d7e-4bb8-9a55-1c1f3c1d0a01", "--ownership", "reuse-existing")]
    [InlineData("serve", "--port", "auto", "--startup-id", "5f0c7a52-6d7e-4bb8-9a55-1c1f3c1d0a01")]
    [InlineData("serve", "--port", "auto", "--json")]
    [InlineData("serve", "--port", "auto", "--urls", "http://127.0.0.1:17688")]
    [InlineData("serve", "--preferred-port", "18000")]
    [InlineData("serve", "--ownership", "exclusive")]
    [InlineData("serve", "--urls", "http://example.com:17688")]
    [InlineData("status", "--mock-device")]
    [InlineData("stop", "--startup-id", "not-a-uuid")]
    public async Task Bad_option_combinations_exit_2(params string[] args)
    {
        var run = await CliTestAgent.RunAsync(args);

        // The message is the whole run (exit code, stdout and stderr), so a failure shows what the
        // CLI printed.
        Assert.True(run.ExitCode == 2, run.ToString());
    }

    [Fact]
    public async Task Port_auto_with_every_candidate_taken_exits_14_naming_the_ports_tried()
    {
        // Port 0 lets the OS pick a free port. The `using` keeps the listener bound until the test
        // ends, so the port stays taken while serve runs.
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var busy = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();

        // The preferred and fallback ports are the same busy port, so there is one candidate. With
        // busy = 50123, attemptedPorts must be exactly [50123]: Assert.Single rejects the port
        // being listed twice.
        var run = await CliTestAgent.RunAsync(
            "serve", "--port", "auto", "--json", "--startup-id", Guid.NewGuid().ToString(),
            "--preferred-port", busy, "--fallback-ports", busy);

        Assert.True(run.ExitCode == 14, run.ToString());
        Assert.Equal("failed", run.Json.GetProperty("state").GetString());
        Assert.Equal("no-port-available", run.Json.GetProperty("reason").GetString());
        Assert.Equal(int.Parse(busy), Assert.Single(run.Json.GetProperty("attemptedPorts").EnumerateArray()).GetInt32());
    }

    [Fact]
    public async Task Fixed_port_held_by_another_listener_exits_14_port_conflict()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // A fixed --urls gives serve no fallback. Its failure reason is port-conflict, not the
        // auto mode's no-port-available.
        var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";

        var run = await CliTestAgent.RunAsync("serve", "--urls", url, "--json");

        Assert.True(run.ExitCode == 14, run.ToString());
        Assert.Equal("port-conflict", run.Json.GetProperty("reason").GetString());
    }

    [Fact]
    public async Task A_startup_id_in_use_is_refused()
    {
        await using var agent = await CliTestAgent.StartAsync();

        // The startup id belongs to the running agent, but the port is a new free one, so only the
        // id can cause the refusal.
        var run = await CliTestAgent.RunAsync(
            "serve", "--mock-device", "--port", "auto", "--json", "--startup-id", agent.StartupId,
            "--preferred-port", CliTestAgent.FreePort().ToString());

        Assert.True(run.ExitCode == 14, run.ToString());
        Assert.Equal("startup-id-in-use", run.Json.GetProperty("reason").GetString());
    }

    [Fact]
    public async Task A_descriptor_whose_process_is_gone_reads_as_stopped_and_is_removed()
    {
        var store = new LocalAgentRuntimeDescriptorStore();
        var startupId = Guid.NewGuid().ToString("D");
        // Create fills in the current process, as the next test shows. The `with` expression swaps
        // in only the pid of a process that has already exited.
        var descriptor = LocalAgentRuntimeDescriptorFactory.Create(new Uri("http://127.0.0.1:17688"), startupId, "exclusive")
            with { Pid = await ExitedProcessIdAsync() };
        store.Write(descriptor);

        Assert.False(store.TryValidateProcess(descriptor, out _, out var reason));
        Assert.Equal("process-not-found", reason);
        // status finds the descriptor's process gone and exits 10. The descriptor must also be
        // deleted from the store.
        var run = await CliTestAgent.RunAsync("status", "--startup-id", startupId);

        Assert.True(run.ExitCode == 10, run.ToString());
        Assert.Null(store.Read(startupId));
    }

    [Fact]
    public void A_reused_pid_does_not_validate_as_the_agent()
    {
        var store = new LocalAgentRuntimeDescriptorStore();
        var descriptor = LocalAgentRuntimeDescriptorFactory.Create(new Uri("http://127.0.0.1:17688"), Guid.NewGuid().ToString("D"), "exclusive");
        // Same pid as the live test process, but a start time an hour earlier. This models a pid
        // reused by a different process, which validation must reject.
        var reused = descriptor with { ProcessStartTimeUtc = descriptor.ProcessStartTimeUtc!.Value.AddHours(-1) };

        // The unchanged descriptor matches this process. The process handed back is owned by the
        // caller, so it is disposed.
        Assert.True(store.TryValidateProcess(descriptor, out var process, out _));
        process.Dispose();
        Assert.False(store.TryValidateProcess(reused, out _, out var reason));
        Assert.Equal("process-not-found", reason);
        Assert.True(store.IsStale(reused));
    }

    [Fact]
    public void DeleteIfMatches_leaves_a_newer_descriptor_of_the_same_startup_id()
    {
        var store = new LocalAgentRuntimeDescriptorStore();
        var startupId = Guid.NewGuid().ToString("D");
        var older = LocalAgentRuntimeDescriptorFactory.Create(new Uri("http://127.0.0.1:17688"), startupId, "exclusive");
        var newer = LocalAgentRuntimeDescriptorFactory.Create(new Uri("http://127.0.0.1:17689"), startupId, "exclusive");
        store.Write(older);
        store.Write(newer);

        // The store holds only the newer descriptor for this id, so the older one no longer
        // matches and nothing is deleted.
        store.DeleteIfMatches(older);
        Assert.Equal(newer, store.Read(startupId));

        store.DeleteIfMatches(newer);
        Assert.Null(store.Read(startupId));
    }

    [Fact]
    public void The_port_lock_admits_one_holder_and_a_second_dispose_is_harmless()
    {
        var port = CliTestAgent.FreePort();
        // Not in a `using`, because it is disposed twice on purpose below.
        var first = LocalAgentInstanceLock.TryAcquire(port);
        using (var second = LocalAgentInstanceLock.TryAcquire(port))
        {
            Assert.True(first.Acquired);
            Assert.False(second.Acquired);
        }

        // serve releases the lock once the host has started and again when its scope ends.
        first.Dispose();
        // The second dispose must not throw. The third acquire then shows that the first dispose
        // really freed the port.
        first.Dispose();
        using var third = LocalAgentInstanceLock.TryAcquire(port);
        Assert.True(third.Acquired);
    }

    private static async Task<int> ExitedProcessIdAsync()
    {
        // Runs a command that exits at once. cmd.exe is used on Windows and true elsewhere.
        using var process = OperatingSystem.IsWindows()
            ? Process.Start(new ProcessStartInfo("cmd.exe", "/c exit") { UseShellExecute = false })!
            : Process.Start(new ProcessStartInfo("true") { UseShellExecute = false })!;
        // Waiting for exit ensures the process is gone before its pid is written into a
        // descriptor. Id can still be read because the Process object is not yet disposed.
        await process.WaitForExitAsync();
        return process.Id;
    }
}
