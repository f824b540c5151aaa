namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// A SingleSku package holds one SKU's files at the archive root; a Full package holds one folder per
/// SKU.
/// </summary>
public enum FixturePackageScope
{
    Full,
    SingleSku
}

/// <summary>
/// Outcome of a package relay as the inbox reports it to the route.
/// </summary>
public enum FixturePackageRelayDecision
{
    Completed,
    DuplicateCommitted,
    DeviceSessionChanged,
    PackageRelayTimeout
}

/// <summary>
/// Failures a package source can report instead of a package; FixturePackageRelayWire holds their
/// transport values.
/// </summary>
public enum FixturePackageFailureCode
{
    PackageNotFound,
    AuthRequired,
    PackageDownloadFailed,
    PackageRelayFailed
}

public enum FixturePackageInboxErrorCode
{
    PackageRelayTimeout,
    PackageTooLarge,
    ContentLengthMismatch,
    PackageDigestMismatch,
    InvalidPackageMetadata,
    InvalidPackageContent,
    PackageInboxUnavailable
}

public enum FixturePackageValidationErrorCode
{
    PackageInvalid,
    PackageTooLarge
}

/// <summary>
/// What became of a received package once it was handed to its operation.
/// </summary>
public enum FixturePackageArrivalPersistenceKind
{
    Persisted,
    AlreadyArrived,
    DeviceSessionChanged,
    Failed
}
