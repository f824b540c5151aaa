/*
 * Holds the figures recorded by validating a fixture package, and a lease that pairs them with the
 * package's open file stream. The lease owns that stream until it is disposed.
 */
using System.Collections.Immutable;
using System.IO.Compression;
using System.Threading;

namespace DORRONO.Embedded.LocalAgent.Services
{
    public sealed record FixturePackageValidation(
        long CompressedFileLength,
        int EntryCount,
        int RegularFileCount,
        long RegularFileBytes,
        ImmutableArray<string> NormalizedRoots);

    public sealed class FixturePackageValidationLease : IAsyncDisposable
    {
        /// <summary>
        /// Becomes null on the first dispose, after which PackageStream throws
        /// ObjectDisposedException.
        /// </summary>
        private FileStream? _packageStream;

        internal FixturePackageValidationLease(
            FixturePackageValidation metadata,
            FileStream packageStream)
        {
            Metadata = metadata;
            _packageStream = packageStream;
        }

        public FixturePackageValidation Metadata { get; }

        internal Stream PackageStream =>
            _packageStream ?? throw new ObjectDisposedException(nameof(FixturePackageValidationLease));

        /// <summary>
        /// Interlocked.Exchange clears the field atomically, so only the first of several, or of
        /// concurrent, dispose calls disposes the stream, and later calls do nothing.
        /// </summary>
        public ValueTask DisposeAsync() =>
            Interlocked.Exchange(ref _packageStream, null) is { } packageStream
                ? packageStream.DisposeAsync()
                : ValueTask.CompletedTask;
    }
}
