namespace DORRONO.Embedded.Services;

/// <summary>
/// Wraps the SDK failure of a connect attempt; the inner exception is the original error, so callers
/// can tell a timeout from other failures.
/// </summary>
public sealed class EmbeddedSessionConnectionException : Exception
{
    public EmbeddedSessionConnectionException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
