using System.Formats.Tar;
using System.Security.Cryptography;
using System.Text;
using ZstdSharp;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// A fixture package built the way a package source builds one: ustar entries, zstd-compressed,
/// with the SHA-256 of the compressed bytes as the digest.
/// </summary>
internal sealed record FixturePackage(byte[] Bytes, string Digest)
{
    public static FixturePackage Build(params (string Name, string Content)[] files)
    {
        using var tar = new MemoryStream();
        using (var writer = new TarWriter(tar, TarEntryFormat.Ustar, leaveOpen: true))
        {
            foreach (var (name, content) in files)
            {
                writer.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, name)
                {
                    DataStream = new MemoryStream(Encoding.UTF8.GetBytes(content)),
                });
            }
        }

        using var compressor = new Compressor();
        var bytes = compressor.Wrap(tar.ToArray()).ToArray();
        return new FixturePackage(bytes, Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant());
    }
}
