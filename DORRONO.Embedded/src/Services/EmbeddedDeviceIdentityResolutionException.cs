namespace DORRONO.Embedded.Services;

/// <summary>
/// Thrown when a paired device cannot be tied to one stable device id. It is an
/// InvalidOperationException so the pair-code path passes it on unwrapped.
/// </summary>
public sealed class EmbeddedDeviceIdentityResolutionException : InvalidOperationException
{
    public EmbeddedDeviceIdentityResolutionException(string message)
        : base(message)
    {
    }
}
