namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Checks a received package file; on success the returned lease keeps the file open and readable.
/// </summary>
public interface IFixturePackageValidator
{
    Task<FixturePackageValidationLease> ValidateAsync(
        string packagePath,
        long expectedCompressedFileLength,
        string expectedPackageDigest,
        FixturePackageScope scope,
        string? requestedSku,
        CancellationToken cancellationToken);
}
