namespace DORRONO.Embedded.Services;

/// <summary>
/// Thrown when a LAN device can only be reached with a pair code. Reason is one of
/// EmbeddedPairCodeRequiredReasons; Device is the device that needs it, when known.
/// </summary>
public sealed class EmbeddedPairCodeRequiredException : Exception
{
    public EmbeddedPairCodeRequiredException(
        string reason,
        EmbeddedDeviceInfo? device,
        string message,
        Exception? inner = null)
        : base(message, inner)
    {
        Reason = reason;
        Device = device;
    }

    public string Reason { get; }

    public EmbeddedDeviceInfo? Device { get; }
}
