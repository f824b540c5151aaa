namespace DORRONO.Embedded.LocalAgent.Configuration;

/// <summary>
/// Settings of the "FixtureLibrary" section. The relay limits are validated on start
/// (HasValidRelayLimits); the counts are clamped by Normalize, which every consumer applies.
/// </summary>
public sealed class FixtureLibraryOptions
{
    private const int DefaultRecentOperationLimit = 100;
    private const int DefaultQueueCapacity = 16;

    /// <summary>
    /// When false, the device's ensure-SKU requests are answered as failed without admitting a
    /// sync operation.
    /// </summary>
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Terminal operations kept for the operation list; FixtureSyncStateStore accepts 1 to 100.
    /// </summary>
    public int RecentOperationLimit { get; set; } = DefaultRecentOperationLimit;

    public int QueueCapacity { get; set; } = DefaultQueueCapacity;

    /// <summary>
    /// The validator refuses compressed packages above 64 MiB, so larger caps gain nothing.
    /// </summary>
    public long MaxSkuPackageBytes { get; set; } = 64L * 1024 * 1024;

    public long MaxFullPackageBytes { get; set; } = 64L * 1024 * 1024;

    /// <summary>
    /// Per-read timeout of a package upload; Timeout.Infinite (-1) turns it off.
    /// </summary>
    public int PackageRelayTimeoutMilliseconds { get; set; } = 30_000;

    public bool HasValidRelayLimits()
    {
        return MaxSkuPackageBytes > 0
            && MaxFullPackageBytes > 0
            && (PackageRelayTimeoutMilliseconds > 0 || PackageRelayTimeoutMilliseconds == Timeout.Infinite);
    }

    /// <summary>
    /// Returns a copy with the counts brought into range, leaving the bound instance unchanged.
    /// </summary>
    public FixtureLibraryOptions Normalize()
    {
        return new FixtureLibraryOptions
        {
            Enabled = Enabled,
            RecentOperationLimit = Math.Clamp(RecentOperationLimit, 1, DefaultRecentOperationLimit),
            QueueCapacity = QueueCapacity > 0 ? QueueCapacity : DefaultQueueCapacity,
            MaxSkuPackageBytes = MaxSkuPackageBytes,
            MaxFullPackageBytes = MaxFullPackageBytes,
            PackageRelayTimeoutMilliseconds = PackageRelayTimeoutMilliseconds,
        };
    }
}
