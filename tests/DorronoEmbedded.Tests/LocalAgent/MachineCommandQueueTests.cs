/*
 * Checks that MachineCommandQueue runs commands one after another. Two commands queued at the same
 * moment each count themselves in while running, and any time both are in at once is recorded as
 * an overlap.
 */
using DORRONO.Embedded.LocalAgent.Services;
using Xunit;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// The queue every machine endpoint sends its device call through.
/// </summary>
public sealed class MachineCommandQueueTests
{
    [Fact]
    public async Task Commands_from_unrelated_callers_run_one_at_a_time()
    {
        var queue = new MachineCommandQueue();
        var running = 0;
        var overlaps = 0;
        async Task<bool> Command(CancellationToken ct)
        {
            // Increment returns the new count, so any value above 1 means another command is still
            // inside its 100 ms delay.
            if (Interlocked.Increment(ref running) > 1)
            {
                Interlocked.Increment(ref overlaps);
            }

            await Task.Delay(100, ct);
            Interlocked.Decrement(ref running);
            return true;
        }

        await Task.WhenAll(
            queue.EnqueueAsync("first", Command, CancellationToken.None),
            queue.EnqueueAsync("second", Command, CancellationToken.None, TimeSpan.FromSeconds(5)));

        Assert.Equal(0, overlaps);
    }
}
