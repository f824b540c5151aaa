using System.Buffers.Binary;
using System.Formats.Tar;
using System.Net;
using System.Text;
using Dorrono;

namespace DorronoEmbedded.Tests.Native;

/// <summary>
/// The native SDK stand-in (stubs/native) as DORRONO.Embedded's DorronoSessionFactory finds it: the path in
/// DORRONO_SDK_NATIVE_DLL, else the libimos_sdk.so that the build places beside the tests.
/// </summary>
internal static class NativeSdkStandIn
{
    public static readonly string LibraryPath = ResolveLibraryPath();

    /// <summary>
    /// Loaded once for every test that drives it: each load with a path takes the place of the one
    /// before and ends the SDK log that one had started, an agent's among them.
    /// </summary>
    private static readonly Lazy<DorronoSdkLibrary> SharedLibrary = new(() => DorronoSdk.GetDefaultLibrary(LibraryPath));

    public static DorronoSdkLibrary Library => SharedLibrary.Value;

    /// <summary>
    /// The pairing code a device shows for its IPv4 address, made by the given library, else by
    /// the SDK's default one.
    /// </summary>
    public static string PairCode(string ipv4Addr, uint verifyCode, DorronoSdkLibrary? library = null) =>
        DorronoSdk.PairingCodeEncode(DorronoConstants.DORRONO_PAIRING_CODE_VERSION_V1, BinaryPrimitives.ReadUInt32BigEndian(IPAddress.Parse(ipv4Addr).GetAddressBytes()), verifyCode, library);

    /// <summary>
    /// Whether any file in an SDK log package (a tar archive) holds the text.
    /// </summary>
    public static bool LogPackageHolds(Stream archive, string text)
    {
        using var reader = new TarReader(archive);
        while (reader.GetNextEntry() is { } entry)
        {
            if (entry.DataStream is not null && new StreamReader(entry.DataStream, Encoding.UTF8).ReadToEnd().Contains(text))
            {
                return true;
            }
        }

        return false;
    }

    private static string ResolveLibraryPath()
    {
        var configured = Environment.GetEnvironmentVariable("DORRONO_SDK_NATIVE_DLL");
        return string.IsNullOrWhiteSpace(configured)
            ? Path.Combine(AppContext.BaseDirectory, "libimos_sdk.so")
            : Path.GetFullPath(configured);
    }
}
