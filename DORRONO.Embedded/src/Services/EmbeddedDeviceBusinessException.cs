using System;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Indicates the embedded device rejected the command according to product
/// rules or device state.  It is not a transport failure.
/// </summary>
public sealed class EmbeddedDeviceBusinessException : InvalidOperationException
{
    /// <summary>
    /// Callers can catch this type on its own to tell device refusals apart from other
    /// invalid-operation errors.
    /// </summary>
    public EmbeddedDeviceBusinessException(string message)
        : base(message)
    {
    }
}
