using DORRONO.Embedded.Diagnostics;

namespace DORRONO.Embedded.Services;

/// <summary>
/// After a pair-code connection the native session needs a short settling time before
/// subscriptions and handler registrations take hold; callers wait out the remaining time and retry.
/// </summary>
public static class EmbeddedSessionReadiness
{
    /// <summary>
    /// The settling time counted from the connected moment.
    /// </summary>
    private static readonly TimeSpan NativeSessionWarmup = TimeSpan.FromSeconds(2);

    /// <summary>
    /// A snapshot that needs no warm-up, or has no connected time to count from, is complete at once.
    /// </summary>
    public static bool IsNativeSessionWarmupComplete(EmbeddedConnectionSnapshot snapshot, out TimeSpan remaining)
    {
        ArgumentNullException.ThrowIfNull(snapshot);
        remaining = TimeSpan.Zero;
        if (!snapshot.RequiresNativeWarmup || snapshot.LastConnectedAtUtc is not { } connectedAtUtc)
        {
            return true;
        }

        var left = connectedAtUtc + NativeSessionWarmup - DateTimeOffset.UtcNow;
        if (left <= TimeSpan.Zero)
        {
            return true;
        }

        remaining = left;
        return false;
    }
}
