namespace Dorrono;

/// <summary>
/// Owns a native topic subscription. The callback delegate is kept as an owned reference, as in
/// ServiceRegistration, so native delivery can keep calling it until the subscription is destroyed.
/// </summary>
public sealed class Subscription : OwnedHandle<dorrono_subscription_handle_t>
{
    internal Subscription(dorrono_subscription_handle_t handle, DorronoSdkLibrary library, Delegate callbackRef)
        : base(handle, library, nameof(library.dorrono_subscription_destroy), callbackRef)
    {
    }

    /// <summary>
    /// Ends delivery; the same as Dispose.
    /// </summary>
    public void Close()
    {
        Dispose();
    }
}
