namespace DORRONO.Embedded.Services;

/// <summary>
/// Chooses whether disposing a subscription also destroys the native side or only releases it
/// locally.
/// </summary>
public enum DorronoSubscriptionDisposeMode
{
    NativeDestroy,
    LocalOnly,

    // Callers' names for the same two behaviours: Broadcast passes straight through to the shared
    // subscription, Deferred keeps it until the session is disposed.
    Broadcast = NativeDestroy,
    Deferred = LocalOnly
}
