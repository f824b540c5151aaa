namespace DORRONO.Embedded.LocalAgent.Configuration;

/// <summary>
/// Settings of the "Diagnostics" section. Callers read the Effective values, so a missing, zero or
/// negative setting falls back to its default instead of disabling a limit.
/// </summary>
public sealed class DiagnosticsOptions
{
    private const int DefaultLogArchiveCompressionTimeoutSeconds = 60;
    private const int DefaultLogArchiveTransferTimeoutSeconds = 300;
    private const long DefaultLogArchiveMaxFileBytes = 50L * 1024 * 1024;
    private const long DefaultLogArchiveMaxTotalBytes = 100L * 1024 * 1024;

    /// <summary>
    /// Whether the host logs to standard output in the Production environment. "serve --json" sets
    /// it to false because its standard output carries only the startup event.
    /// </summary>
    public bool ConsoleEnabledInProduction { get; set; } = true;

    public int LogArchiveCompressionTimeoutSeconds { get; set; } = DefaultLogArchiveCompressionTimeoutSeconds;

    public int LogArchiveTransferTimeoutSeconds { get; set; } = DefaultLogArchiveTransferTimeoutSeconds;

    public long LogArchiveMaxFileBytes { get; set; } = DefaultLogArchiveMaxFileBytes;

    public long LogArchiveMaxTotalBytes { get; set; } = DefaultLogArchiveMaxTotalBytes;

    public int EffectiveLogArchiveCompressionTimeoutSeconds => LogArchiveCompressionTimeoutSeconds > 0
        ? LogArchiveCompressionTimeoutSeconds
        : DefaultLogArchiveCompressionTimeoutSeconds;

    public int EffectiveLogArchiveTransferTimeoutSeconds => LogArchiveTransferTimeoutSeconds > 0
        ? LogArchiveTransferTimeoutSeconds
        : DefaultLogArchiveTransferTimeoutSeconds;

    public long EffectiveLogArchiveMaxFileBytes => LogArchiveMaxFileBytes > 0
        ? LogArchiveMaxFileBytes
        : DefaultLogArchiveMaxFileBytes;

    public long EffectiveLogArchiveMaxTotalBytes => LogArchiveMaxTotalBytes > 0
        ? LogArchiveMaxTotalBytes
        : DefaultLogArchiveMaxTotalBytes;
}
