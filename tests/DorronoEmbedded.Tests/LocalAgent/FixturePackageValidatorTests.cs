/*
 * Tests the fixture package validator by building packages with FixturePackage.Build, writing each
 * to a file in a temporary folder owned by the test, and validating it. Most tests use single-SKU
 * scope for FX-100; one uses full scope with no SKU. A test may change only the declared length or
 * digest, using a record copy, to show that each declaration is checked on its own. An accepted
 * package returns a lease whose metadata is asserted. A refused one throws
 * FixturePackageValidationException, and the test checks its code. Dispose deletes the folder and
 * every package in it.
 */
using DORRONO.Embedded.LocalAgent.Services;
using Xunit;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// The fixture package rules: a zstd-compressed ustar archive of the declared length and SHA-256,
/// holding one SKU's files at its root with data.yaml among them.
/// </summary>
public sealed class FixturePackageValidatorTests : IDisposable
{
    /// <summary>
    /// This SKU is passed to the validator in single-SKU scope. It also serves as the folder name
    /// in the nesting and full-scope packages.
    /// </summary>
    private const string Sku = "FX-100";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own uniquely named folder,
    /// which Dispose removes.
    /// </summary>
    private readonly string _directory = Directory.CreateTempSubdirectory("fixture-validator-").FullName;

    [Fact]
    public async Task A_sku_package_built_by_the_rules_is_accepted_and_described()
    {
        // There are two regular files but only two top-level names: data.yaml itself and the mesh
        // folder that holds part.stl.
        var package = WritePackage(("data.yaml", "name: FX-100\n"), ("mesh/part.stl", "solid part\n"));

        // The lease is disposed asynchronously when the test ends, after its metadata has been
        // read.
        await using var lease = await ValidateAsync(package);

        // The compressed length reported in the metadata must equal the size of the file on disk.
        Assert.Equal(new FileInfo(package.Path).Length, lease.Metadata.CompressedFileLength);
        Assert.Equal(2, lease.Metadata.RegularFileCount);
        // The roots are the distinct top-level names, so mesh appears once even if more files sit
        // under it.
        Assert.Equal(["data.yaml", "mesh"], lease.Metadata.NormalizedRoots.ToArray());
    }

    /// <summary>
    /// The copy keeps the real path and length and changes only the digest, so the length check
    /// passes and the digest comparison is what has to refuse it.
    /// </summary>
    [Fact]
    public async Task A_digest_that_does_not_match_the_bytes_is_refused()
    {
        var package = WritePackage(("data.yaml", "name: FX-100\n"));

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(
            () => ValidateAsync(package with { Digest = new string('0', 64) }));

        Assert.Equal(FixturePackageValidationErrorCode.PackageInvalid, error.Code);
    }

    [Fact]
    public async Task A_length_other_than_the_declared_one_is_refused()
    {
        // The declared length is one more than the bytes written, while the digest is still the
        // true one, so only the length can cause the refusal.
        var package = WritePackage(("data.yaml", "name: FX-100\n"));

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(
            () => ValidateAsync(package with { Length = package.Length + 1 }));

        Assert.Equal(FixturePackageValidationErrorCode.PackageInvalid, error.Code);
    }

    [Fact]
    public async Task A_file_above_64_MiB_is_too_large_before_it_is_read()
    {
        // The extension matches the one WritePackage uses, so only the size sets this file apart.
        var path = Path.Combine(_directory, "large.tar.zst");
        await using (var file = File.Create(path))
        {
            // SetLength grows the file to 64 × 1024 × 1024 + 1 = 67,108,865 bytes without writing
            // any package content.
            file.SetLength(64L * 1024 * 1024 + 1);
        }

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(
            () => ValidateAsync(new Package(path, 64L * 1024 * 1024 + 1, new string('0', 64))));

        Assert.Equal(FixturePackageValidationErrorCode.PackageTooLarge, error.Code);
    }

    [Fact]
    public async Task A_sku_package_without_data_yaml_at_its_root_is_refused()
    {
        // A data.yaml exists, but only inside mesh, and the root must hold one.
        var package = WritePackage(("mesh/data.yaml", "name: FX-100\n"));

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(() => ValidateAsync(package));

        Assert.Equal(FixturePackageValidationErrorCode.PackageInvalid, error.Code);
    }

    [Fact]
    public async Task A_sku_package_that_nests_its_files_under_the_sku_folder_is_refused()
    {
        // The root data.yaml satisfies the root rule, so the refusal comes from the extra copy
        // under a folder named after the SKU itself.
        var package = WritePackage(("data.yaml", "name: FX-100\n"), ($"{Sku}/data.yaml", "name: FX-100\n"));

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(() => ValidateAsync(package));

        Assert.Equal(FixturePackageValidationErrorCode.PackageInvalid, error.Code);
    }

    [Fact]
    public async Task An_entry_that_climbs_out_of_the_archive_is_refused()
    {
        // The path resolves up two levels from mesh, which is one level above the archive root.
        var package = WritePackage(("data.yaml", "name: FX-100\n"), ("mesh/../../escape.txt", "x"));

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(() => ValidateAsync(package));

        Assert.Equal(FixturePackageValidationErrorCode.PackageInvalid, error.Code);
    }

    [Fact]
    public async Task A_full_package_with_a_file_outside_every_sku_folder_is_refused()
    {
        // In full scope the files belong under SKU folders: FX-100/data.yaml fits that rule, and
        // the root-level readme.txt does not.
        var package = WritePackage(($"{Sku}/data.yaml", "name: FX-100\n"), ("readme.txt", "x"));

        var error = await Assert.ThrowsAsync<FixturePackageValidationException>(
            () => new FixturePackageValidator().ValidateAsync(
                package.Path, package.Length, package.Digest, FixturePackageScope.Full, null, CancellationToken.None));

        Assert.Equal(FixturePackageValidationErrorCode.PackageInvalid, error.Code);
    }

    public void Dispose() => Directory.Delete(_directory, recursive: true);

    /// <summary>
    /// Fixes the scope to SingleSku and the SKU to FX-100 for every test except the full-scope one.
    /// </summary>
    private static Task<FixturePackageValidationLease> ValidateAsync(Package package) =>
        new FixturePackageValidator().ValidateAsync(
            package.Path, package.Length, package.Digest, FixturePackageScope.SingleSku, Sku, CancellationToken.None);

    /// <summary>
    /// Writes a package built as a package source builds one to a file of its own.
    /// </summary>
    private Package WritePackage(params (string Name, string Content)[] files)
    {
        // Build returns both the package bytes and their digest, so the declared values start out
        // true.
        var package = FixturePackage.Build(files);
        // Format "N" gives 32 hex digits without dashes, which makes a unique file name inside the
        // test's folder.
        var path = Path.Combine(_directory, $"{Guid.NewGuid():N}.tar.zst");
        File.WriteAllBytes(path, package.Bytes);
        // The length comes from the byte array just written, so it equals the file's size.
        return new Package(path, package.Bytes.Length, package.Digest);
    }

    /// <summary>
    /// A record, so tests can derive copies with one declared value changed.
    /// </summary>
    private sealed record Package(string Path, long Length, string Digest);
}
