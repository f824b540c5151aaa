/*
 * Validates a zstd-compressed tar fixture package in stages before handing the open file to the
 * caller. It first checks the request, the exact compressed length and the SHA-256 digest. It then
 * runs a hand-written preflight over the raw tar headers, which caps decompressed bytes, entry
 * count and file sizes. Only after that does it rewind and run a second pass with TarReader,
 * checking entry names and the layout required by the scope. On success the still-open stream
 * moves into the returned lease. Every failure other than cancellation surfaces as a
 * FixturePackageValidationException with either the invalid or the too-large code.
 */
using System.Buffers;
using System.Collections.Immutable;
using System.Formats.Tar;
using System.Security.Cryptography;
using System.Text;
using ZstdSharp;
namespace DORRONO.Embedded.LocalAgent.Services
{
    public sealed class FixturePackageValidator : IFixturePackageValidator
    {
        /// <summary>
        /// The compressed limit is 64 MiB and the summed regular-file limit is 256 MiB; both passes
        /// enforce the entry and file-size limits independently.
        /// </summary>
        private const long MaxCompressedBytes = 64L * 1024 * 1024;
        private const int MaxEntries = 10_000;
        private const long MaxRegularFileBytes = 256L * 1024 * 1024;
        private const int TarBlockSize = 512;
        /// <summary>
        /// The preflight decompression budget is the 256 MiB file limit plus 10 MiB of headroom,
        /// which covers headers, block padding, end markers and trailing zero padding.
        /// </summary>
        private const long MaxPreflightBytes = MaxRegularFileBytes + 10L * 1024 * 1024;
        /// <summary>
        /// Because invalid bytes throw, DecodeHeaderText can turn malformed UTF-8 in a header name
        /// into a rejection instead of silently substituting characters.
        /// </summary>
        private static readonly UTF8Encoding StrictUtf8 = new(
            encoderShouldEmitUTF8Identifier: false,
            throwOnInvalidBytes: true);
        public async Task<FixturePackageValidationLease> ValidateAsync(
            string packagePath,
            long expectedCompressedFileLength,
            string expectedPackageDigest,
            FixturePackageScope scope,
            string? requestedSku,
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            ValidateRequest(scope, requestedSku);
            if (!IsLowerHexDigest(expectedPackageDigest))
            {
                throw Invalid();
            }

            FileStream? packageStream = null;
            try
            {
                packageStream = new FileStream(
                    packagePath,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read,
                    bufferSize: 80 * 1024,
                    FileOptions.SequentialScan);
                // This reads the whole file once for the digest, rewinds it, and returns the
                // length stored later in the validation result.
                var compressedFileLength = await VerifyOpenedPackageAsync(
                    packageStream,
                    expectedCompressedFileLength,
                    expectedPackageDigest,
                    cancellationToken)
                    .ConfigureAwait(false);
                // The preflight must run before TarReader sees the data, because it bounds
                // decompressed output and rejects header forms the second pass would otherwise
                // accept.
                await PreflightAsync(packageStream, cancellationToken).ConfigureAwait(false);
                // Preflight consumed the stream through its own decompressor, so it is rewound for
                // the second decompression pass.
                packageStream.Position = 0;

                // leaveOpen keeps packageStream alive after this decompressor and the reader are
                // disposed, because the lease keeps using it.
                await using var decompressionStream = new DecompressionStream(
                    packageStream,
                    bufferSize: 0,
                    checkEndOfStream: true,
                    leaveOpen: true);
                using var reader = new TarReader(decompressionStream, leaveOpen: true);
                // Names are compared after normalization, so a directory "a/" and a file "a"
                // collide and the package is rejected.
                var seenNames = new HashSet<string>(StringComparer.Ordinal);
                var roots = new HashSet<string>(StringComparer.Ordinal);
                // Only Full scope tracks which roots contain a top-level data.yaml; it stays null
                // in SingleSku scope.
                var fullDataFiles = scope == FixturePackageScope.Full
                    ? new HashSet<string>(StringComparer.Ordinal)
                    : null;
                var entryCount = 0;
                var regularFileCount = 0;
                long regularFileBytes = 0;
                var hasRegularFile = false;
                var hasRootDataFile = false;
                var buffer = ArrayPool<byte>.Shared.Rent(80 * 1024);
                try
                {
                    TarEntry? entry;
                    while ((entry = await reader.GetNextEntryAsync(copyData: false, cancellationToken)
                        .ConfigureAwait(false)) is not null)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (++entryCount > MaxEntries)
                        {
                            throw TooLarge();
                        }

                        var isDirectory = entry.EntryType == TarEntryType.Directory;
                        var isRegularFile = entry.EntryType is TarEntryType.RegularFile
                            or TarEntryType.V7RegularFile;
                        if (!isDirectory && !isRegularFile)
                        {
                            throw Invalid();
                        }

                        var normalizedName = NormalizeName(entry.Name, isDirectory);
                        if (!seenNames.Add(normalizedName))
                        {
                            throw Invalid();
                        }

                        var root = GetRoot(normalizedName);
                        roots.Add(root);
                        // In SingleSku scope, entries are relative to the SKU itself: a directory
                        // named exactly the requested SKU, or any path under "sku/", is rejected,
                        // and a root-level data.yaml is required.
                        if (scope == FixturePackageScope.SingleSku)
                        {
                            if ((isDirectory && string.Equals(normalizedName, requestedSku, StringComparison.Ordinal))
                                || normalizedName.StartsWith(requestedSku + "/", StringComparison.Ordinal))
                            {
                                throw Invalid();
                            }

                            hasRootDataFile |= isRegularFile
                                && string.Equals(normalizedName, "data.yaml", StringComparison.Ordinal);
                        }
                        else
                        {
                            // In Full scope, a regular file must sit inside a root folder, and
                            // every root name must pass the SKU rules; for example,
                            // "abc/data.yaml" marks root "abc" as having its data file.
                            if (!normalizedName.Contains('/') && isRegularFile)
                            {
                                throw Invalid();
                            }

                            if (!IsValidSkuSegment(root))
                            {
                                throw Invalid();
                            }

                            if (isRegularFile && fullDataFiles is not null
                                && string.Equals(normalizedName, root + "/data.yaml", StringComparison.Ordinal))
                            {
                                fullDataFiles.Add(root);
                            }
                        }

                        if (isRegularFile)
                        {
                            hasRegularFile = true;
                            regularFileCount++;
                            var declaredLength = entry.Length;
                            if (declaredLength < 0)
                            {
                                throw Invalid();
                            }

                            // The remaining allowance is computed by subtraction so the sum cannot
                            // overflow. For example, with 200 MiB already counted, a 60 MiB entry
                            // exceeds the 56 MiB left and is rejected.
                            if (declaredLength > MaxRegularFileBytes - regularFileBytes)
                            {
                                throw TooLarge();
                            }

                            regularFileBytes += declaredLength;

                            // A missing data stream means there is no content, which is accepted
                            // only when the header also declares zero bytes.
                            if (entry.DataStream is null)
                            {
                                if (declaredLength != 0)
                                {
                                    throw Invalid();
                                }

                                continue;
                            }

                            // Every data byte is read and counted against the header's length, so
                            // an entry whose stream yields more or fewer bytes than declared is
                            // rejected.
                            long consumed = 0;
                            while (true)
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                var bytesRead = await entry.DataStream
                                    .ReadAsync(buffer.AsMemory(0, buffer.Length), cancellationToken)
                                    .ConfigureAwait(false);
                                if (bytesRead == 0)
                                {
                                    break;
                                }

                                consumed += bytesRead;
                                if (consumed > declaredLength)
                                {
                                    throw Invalid();
                                }
                            }

                            if (consumed != declaredLength)
                            {
                                throw Invalid();
                            }
                        }
                    }

                    // Reading the decompressor to its end, past the tar end marker, makes any
                    // error in the rest of the compressed data surface here, where the catch below
                    // turns it into an invalid result.
                    await DrainAsync(decompressionStream, buffer, cancellationToken).ConfigureAwait(false);
                }
                finally
                {
                    ArrayPool<byte>.Shared.Return(buffer);
                }

                if (!hasRegularFile
                    || (scope == FixturePackageScope.SingleSku && !hasRootDataFile))
                {
                    throw Invalid();
                }

                // Every root must own a data.yaml, so the set of roots must equal the set of roots
                // that contained one.
                if (scope == FixturePackageScope.Full
                    && (roots.Count == 0 || !roots.SetEquals(fullDataFiles!)))
                {
                    throw Invalid();
                }

                var validation = new FixturePackageValidation(
                    compressedFileLength,
                    entryCount,
                    regularFileCount,
                    regularFileBytes,
                    roots.Order(StringComparer.Ordinal).ToImmutableArray());
                // Setting the local to null hands ownership of the stream to the lease, so the
                // finally block does not dispose it.
                var lease = new FixturePackageValidationLease(validation, packageStream);
                packageStream = null;
                return lease;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (FixturePackageValidationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw Invalid();
            }
            finally
            {
                if (packageStream is not null)
                {
                    await packageStream.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// SingleSku requires a requested SKU that passes the segment rules, Full requires null,
        /// and any other scope value is rejected.
        /// </summary>
        private static void ValidateRequest(FixturePackageScope scope, string? requestedSku)
        {
            if (scope == FixturePackageScope.SingleSku)
            {
                if (!IsValidSkuSegment(requestedSku))
                {
                    throw Invalid();
                }

                return;
            }

            if (scope != FixturePackageScope.Full || requestedSku is not null)
            {
                throw Invalid();
            }
        }

        private static async Task<long> VerifyOpenedPackageAsync(
            FileStream packageStream,
            long expectedCompressedFileLength,
            string expectedPackageDigest,
            CancellationToken cancellationToken)
        {
            // The length checks run in a fixed order: an empty file is invalid, a file over 64 MiB
            // is too large, and only then is the length compared with the expected value.
            var compressedFileLength = packageStream.Length;
            if (compressedFileLength <= 0)
            {
                throw Invalid();
            }

            if (compressedFileLength > MaxCompressedBytes)
            {
                throw TooLarge();
            }

            if (expectedCompressedFileLength != compressedFileLength)
            {
                throw Invalid();
            }

            using var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
            var buffer = ArrayPool<byte>.Shared.Rent(80 * 1024);
            try
            {
                while (true)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var bytesRead = await packageStream.ReadAsync(buffer.AsMemory(0, buffer.Length), cancellationToken)
                        .ConfigureAwait(false);
                    if (bytesRead == 0)
                    {
                        break;
                    }

                    hash.AppendData(buffer, 0, bytesRead);
                }

                // The digest was already checked to be 64 lowercase hex characters, so this yields
                // 32 bytes, the length of a SHA-256 hash. FixedTimeEquals compares them without
                // exiting at the first difference.
                var expected = Convert.FromHexString(expectedPackageDigest);
                if (!CryptographicOperations.FixedTimeEquals(
                    hash.GetHashAndReset(),
                    expected))
                {
                    throw Invalid();
                }
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(buffer);
            }

            // The stream is rewound so the preflight starts reading at the first byte.
            packageStream.Position = 0;
            return compressedFileLength;
        }

        /// <summary>
        /// The method rejects empty, absolute, backslash and drive-qualified names. It strips a
        /// single trailing slash only from directories, then rejects empty, "." or ".." segments.
        /// For example, the directory "dir/" becomes "dir", while a file named "dir/" splits into
        /// "dir" and "" and is rejected.
        /// </summary>
        private static string NormalizeName(string name, bool isDirectory)
        {
            if (string.IsNullOrEmpty(name)
                || name.StartsWith("/", StringComparison.Ordinal)
                || name.Contains('\\')
                || IsDriveQualified(name))
            {
                throw Invalid();
            }

            if (isDirectory && name.EndsWith("/", StringComparison.Ordinal))
            {
                name = name[..^1];
            }

            if (string.IsNullOrEmpty(name))
            {
                throw Invalid();
            }

            var segments = name.Split('/');
            if (segments.Any(segment => string.IsNullOrEmpty(segment) || segment is "." or ".."))
            {
                throw Invalid();
            }

            return name;
        }

        private static bool IsDriveQualified(string name)
        {
            return name.Length >= 2 && IsAsciiLetter(name[0]) && name[1] == ':';
        }

        /// <summary>
        /// A valid SKU has 1 to 64 characters, starts and ends with an ASCII letter or digit, and
        /// contains only letters, digits, '.', '_' and '-', with no "..". For example, "a.b"
        /// passes, while "a..b" and "-a" fail.
        /// </summary>
        private static bool IsValidSkuSegment(string? sku)
        {
            if (sku is null
                || sku.Length is < 1 or > 64
                || sku.Contains("..", StringComparison.Ordinal)
                || !IsAsciiAlphaNumeric(sku[0])
                || !IsAsciiAlphaNumeric(sku[^1]))
            {
                return false;
            }

            foreach (var character in sku)
            {
                if (!IsAsciiAlphaNumeric(character)
                    && character is not ('.' or '_' or '-'))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsAsciiLetter(char value) =>
            value is >= 'a' and <= 'z' or >= 'A' and <= 'Z';

        private static bool IsAsciiAlphaNumeric(char value) =>
            IsAsciiLetter(value) || value is >= '0' and <= '9';

        private static bool IsLowerHexDigest(string value)
        {
            return value.Length == 64
                && value.All(character => character is
                    (>= '0' and <= '9') or (>= 'a' and <= 'f'));
        }

        /// <summary>
        /// The root is the text before the first slash, or the whole name when there is no slash.
        /// For example, "sku/data.yaml" gives "sku" and "data.yaml" gives "data.yaml".
        /// </summary>
        private static string GetRoot(string name)
        {
            var separator = name.IndexOf('/');
            return separator < 0 ? name : name[..separator];
        }

        private static async Task DrainAsync(
            Stream stream,
            byte[] buffer,
            CancellationToken cancellationToken)
        {
            while (await stream.ReadAsync(buffer.AsMemory(0, buffer.Length), cancellationToken)
                .ConfigureAwait(false) > 0)
            {
            }
        }

        /// <summary>
        /// The method walks the tar stream block by block with its own parser, charging every
        /// decompressed byte to a budget. It accepts only v7 or ustar headers, regular files ('0'
        /// or NUL) and directories ('5'), so other type flags, such as extended headers, are
        /// rejected. The archive must end with two zero blocks followed only by zero bytes.
        /// </summary>
        private static async Task PreflightAsync(Stream packageStream, CancellationToken cancellationToken)
        {
            await using var decompressionStream = new DecompressionStream(
                packageStream,
                bufferSize: 0,
                checkEndOfStream: true,
                leaveOpen: true);
            var budget = new PreflightBudget();
            var header = new byte[TarBlockSize];
            var buffer = ArrayPool<byte>.Shared.Rent(80 * 1024);
            try
            {
                var entryCount = 0;
                long regularFileBytes = 0;
                while (await TryReadBlockAsync(decompressionStream, header, budget, cancellationToken)
                    .ConfigureAwait(false))
                {
                    if (IsAllZero(header))
                    {
                        var secondZeroBlock = await TryReadBlockAsync(
                            decompressionStream,
                            header,
                            budget,
                            cancellationToken).ConfigureAwait(false);
                        if (!secondZeroBlock || !IsAllZero(header))
                        {
                            throw Invalid();
                        }

                        await EnsureZeroTrailingDataAsync(
                            decompressionStream,
                            buffer,
                            budget,
                            cancellationToken).ConfigureAwait(false);
                        return;
                    }

                    ValidateHeaderChecksum(header);
                    ValidateHeaderFormatAndPath(header);
                    // The size comes from the 12-byte octal field at offset 124, and the type flag
                    // sits at offset 156.
                    var size = ParseStandardOctal(header.AsSpan(124, 12));
                    var typeFlag = header[156];
                    var isRegularFile = typeFlag is (byte)'0' or 0;
                    if (!isRegularFile && typeFlag != (byte)'5')
                    {
                        throw Invalid();
                    }

                    if (++entryCount > MaxEntries)
                    {
                        throw TooLarge();
                    }

                    if (isRegularFile)
                    {
                        if (size > MaxRegularFileBytes - regularFileBytes)
                        {
                            throw TooLarge();
                        }

                        regularFileBytes += size;
                    }
                    else if (size != 0)
                    {
                        throw Invalid();
                    }

                    await SkipExactlyAsync(decompressionStream, size, buffer, budget, cancellationToken)
                        .ConfigureAwait(false);
                    // Data is padded to a 512-byte boundary. For example, size 1000 gives (512 -
                    // 488) % 512 = 24 bytes of padding, while size 1024 gives (512 - 0) % 512 = 0.
                    var padding = (TarBlockSize - size % TarBlockSize) % TarBlockSize;
                    await SkipExactlyAsync(decompressionStream, padding, buffer, budget, cancellationToken)
                        .ConfigureAwait(false);
                }

                // The stream ended at a block boundary without the two-zero-block end marker.
                throw Invalid();
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(buffer);
            }
        }

        /// <summary>
        /// The method fills the block completely. It returns false only when the stream ends before
        /// any byte of the block, and rejects a block that is cut off partway.
        /// </summary>
        private static async Task<bool> TryReadBlockAsync(
            Stream stream,
            byte[] block,
            PreflightBudget budget,
            CancellationToken cancellationToken)
        {
            var offset = 0;
            while (offset < block.Length)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var bytesRead = await stream.ReadAsync(
                    block.AsMemory(offset, block.Length - offset),
                    cancellationToken).ConfigureAwait(false);
                if (bytesRead == 0)
                {
                    if (offset == 0)
                    {
                        return false;
                    }

                    throw Invalid();
                }

                budget.Add(bytesRead);
                offset += bytesRead;
            }

            return true;
        }

        private static async Task SkipExactlyAsync(
            Stream stream,
            long length,
            byte[] buffer,
            PreflightBudget budget,
            CancellationToken cancellationToken)
        {
            while (length > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var bytesRead = await stream.ReadAsync(
                    buffer.AsMemory(0, (int)Math.Min(length, buffer.Length)),
                    cancellationToken).ConfigureAwait(false);
                if (bytesRead == 0)
                {
                    throw Invalid();
                }

                budget.Add(bytesRead);
                length -= bytesRead;
            }
        }

        /// <summary>
        /// After the end marker, only zero bytes may follow until the stream ends, and they still
        /// count against the budget.
        /// </summary>
        private static async Task EnsureZeroTrailingDataAsync(
            Stream stream,
            byte[] buffer,
            PreflightBudget budget,
            CancellationToken cancellationToken)
        {
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var bytesRead = await stream.ReadAsync(buffer.AsMemory(0, buffer.Length), cancellationToken)
                    .ConfigureAwait(false);
                if (bytesRead == 0)
                {
                    return;
                }

                budget.Add(bytesRead);
                for (var index = 0; index < bytesRead; index++)
                {
                    if (buffer[index] != 0)
                    {
                        throw Invalid();
                    }
                }
            }
        }

        private static bool IsAllZero(ReadOnlySpan<byte> block)
        {
            foreach (var value in block)
            {
                if (value != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The tar checksum is the unsigned sum of all 512 header bytes, with the 8-byte checksum
        /// field at offset 148 counted as eight spaces.
        /// </summary>
        private static void ValidateHeaderChecksum(byte[] header)
        {
            var expected = ParseStandardOctal(header.AsSpan(148, 8));
            long actual = 0;
            for (var index = 0; index < header.Length; index++)
            {
                actual += (uint)(index is >= 148 and < 156 ? ' ' : header[index]);
            }

            if (expected != actual)
            {
                throw Invalid();
            }
        }

        private static void ValidateHeaderFormatAndPath(byte[] header)
        {
            var h = header.AsSpan();
            // A header counts as v7 when every byte from offset 257 on is zero. Otherwise it needs
            // the ustar magic "ustar\0" followed by the version "00".
            var zeroMagicIsV7 = IsAllZero(h[257..]);
            var hasUstarMagic = h.Slice(257, 6).SequenceEqual("ustar\0"u8)
                && h.Slice(263, 2).SequenceEqual("00"u8);
            if (!zeroMagicIsV7 && !hasUstarMagic)
            {
                throw Invalid();
            }

            var rawName = DecodeHeaderText(h[..100]);
            // Only ustar headers have the 155-byte prefix at offset 345, which is joined to the
            // name with a slash. The full path may be at most 255 UTF-8 bytes, and each segment 1
            // to 100 bytes.
            var rawPrefix = hasUstarMagic ? DecodeHeaderText(h.Slice(345, 155)) : "";
            var fullName = string.IsNullOrEmpty(rawPrefix) ? rawName : rawPrefix + "/" + rawName;
            if (string.IsNullOrEmpty(fullName)
                || StrictUtf8.GetByteCount(fullName) > 255)
            {
                throw Invalid();
            }

            // As in NormalizeName, only a directory may carry one trailing slash, so a file name
            // ending in "/" leaves an empty segment and is rejected.
            if (header[156] == (byte)'5' && fullName.EndsWith("/", StringComparison.Ordinal))
            {
                fullName = fullName[..^1];
            }

            if (string.IsNullOrEmpty(fullName))
            {
                throw Invalid();
            }

            foreach (var segment in fullName.Split('/'))
            {
                if (string.IsNullOrEmpty(segment) || StrictUtf8.GetByteCount(segment) is < 1 or > 100)
                {
                    throw Invalid();
                }
            }
        }

        /// <summary>
        /// The text runs up to the first NUL, and every byte after it must also be zero. A field
        /// with no NUL is used in full.
        /// </summary>
        private static string DecodeHeaderText(ReadOnlySpan<byte> field)
        {
            var terminator = field.IndexOf((byte)0);
            var text = terminator < 0 ? field : field[..terminator];
            if (terminator >= 0 && !IsAllZero(field[(terminator + 1)..]))
            {
                throw Invalid();
            }

            try
            {
                return StrictUtf8.GetString(text);
            }
            catch (DecoderFallbackException)
            {
                throw Invalid();
            }
        }

        /// <summary>
        /// The parser accepts digits 0 to 7, with NUL or space allowed as padding before and after
        /// them. A digit after trailing padding is rejected, and so is any other byte, including
        /// high-bit binary size encodings. For example, "0000644 " gives 420, and an all-padding
        /// field gives 0.
        /// </summary>
        private static long ParseStandardOctal(ReadOnlySpan<byte> value)
        {
            long result = 0;
            var sawDigit = false;
            var sawTerminator = false;
            foreach (var digit in value)
            {
                if (digit is >= (byte)'0' and <= (byte)'7')
                {
                    // This guard rejects the digit before result * 8 + digit could exceed
                    // long.MaxValue.
                    if (sawTerminator || result > (long.MaxValue - (digit - (byte)'0')) / 8)
                    {
                        throw Invalid();
                    }

                    sawDigit = true;
                    result = checked(result * 8 + (digit - (byte)'0'));
                    continue;
                }

                if (digit is 0 or (byte)' ')
                {
                    sawTerminator |= sawDigit;
                    continue;
                }

                throw Invalid();
            }

            return result;
        }

        private static FixturePackageValidationException Invalid() =>
            new(FixturePackageValidationErrorCode.PackageInvalid, "Fixture package is invalid.");

        private static FixturePackageValidationException TooLarge() =>
            new(FixturePackageValidationErrorCode.PackageTooLarge, "Fixture package exceeds validation limits.");

        /// <summary>
        /// Tracks the total decompressed bytes the preflight reads and rejects the package once the
        /// sum would pass MaxPreflightBytes. The limit is checked by subtraction so the sum cannot
        /// overflow.
        /// </summary>
        private sealed class PreflightBudget
        {
            private long _consumedBytes;
            public void Add(int count)
            {
                if (count < 0 || count > MaxPreflightBytes - _consumedBytes)
                {
                    throw FixturePackageValidator.TooLarge();
                }

                _consumedBytes += count;
            }
        }
    }
}
