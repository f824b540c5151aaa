namespace DORRONO.Embedded.Services;

/// <summary>
/// Chooses whether disposing a subscription also destroys the native side or only releases it
/// locally.
/// </summary>
public enum DorronoSubscriptionDisposeMode
{
    NativeDestroy,
    LocalOnly,

    // IEmbeddedSessionManager's name for NativeDestroy: the call passes straight through to the
    // shared subscription.
    Broadcast = NativeDestroy
}
