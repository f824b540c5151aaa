/*
 * Builds the agent's runtime health report from two checks: whether the managed DorronoSdk
 * assembly can be found, and whether a native SDK library file exists. The native path comes from
 * the DORRONO_SDK_NATIVE_DLL environment variable when it is set, otherwise from a fixed list of
 * bundled locations for the current OS. Device communication is reported available only when both
 * checks pass, and the message is chosen from the four combinations of the two results.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class RuntimeHealthService
{
    private const string NativeLibraryEnvironmentVariable = "DORRONO_SDK_NATIVE_DLL";

    public DORRONO.Embedded.LocalAgent.Contracts.RuntimeHealthResponse GetHealth()
    {
        var managedSdkAssemblyLoaded = IsManagedSdkAssemblyAvailable();
        var nativeLibraryPath = ResolveNativeLibraryPath(AppContext.BaseDirectory);
        // A configured path that does not exist, or a fallback candidate that is reported without
        // existing, still yields false here.
        var nativeLibraryFound = !string.IsNullOrWhiteSpace(nativeLibraryPath) && File.Exists(nativeLibraryPath);

        return new DORRONO.Embedded.LocalAgent.Contracts.RuntimeHealthResponse(
            RuntimeInformation.OSDescription,
            RuntimeInformation.ProcessArchitecture.ToString(),
            AgentAvailable: true,
            ManagedSdkAssemblyLoaded: managedSdkAssemblyLoaded,
            NativeLibraryFound: nativeLibraryFound,
            NativeLibraryPath: nativeLibraryPath,
            DeviceCommunicationAvailable: managedSdkAssemblyLoaded && nativeLibraryFound,
            Message: CreateMessage(managedSdkAssemblyLoaded, nativeLibraryFound));
    }

    private static bool IsManagedSdkAssemblyAvailable()
    {
        // Checks loaded assemblies first. The Type.GetType fallback can load DorronoSdk from the
        // probing paths when nothing has referenced it yet.
        return AppDomain.CurrentDomain.GetAssemblies().Any(IsDorronoSdkAssembly)
            || Type.GetType("Dorrono.DorronoSdk, DorronoSdk") is not null;
    }

    private static bool IsDorronoSdkAssembly(Assembly assembly)
    {
        // Matches only the simple assembly name, case-insensitively, so any version or culture
        // counts.
        return string.Equals(assembly.GetName().Name, "DorronoSdk", StringComparison.OrdinalIgnoreCase);
    }

    private static string? ResolveNativeLibraryPath(string baseDirectory)
    {
        var configuredPath = Environment.GetEnvironmentVariable(NativeLibraryEnvironmentVariable);
        // An environment override wins outright, even if the file is missing. A relative value is
        // resolved against the process's current directory, not baseDirectory.
        if (!string.IsNullOrWhiteSpace(configuredPath))
        {
            return Path.GetFullPath(configuredPath);
        }

        var candidates = GetBundledNativeLibraryCandidates(baseDirectory);
        // Returns the first candidate that exists. If none exists, the first candidate is still
        // returned, so the response shows an expected path while NativeLibraryFound stays false.
        return candidates.FirstOrDefault(File.Exists) ?? candidates.FirstOrDefault();
    }

    private static string[] GetBundledNativeLibraryCandidates(string baseDirectory)
    {
        // In every list, the dorrono-sdk-native folder is tried before the runtimes/<rid>/native
        // layout. Windows always uses win-x64 and Linux always uses linux-x64 whatever the process
        // architecture; only macOS chooses between arm64 and x64.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return [
                Path.Combine(baseDirectory, "dorrono-sdk-native", "win-x64", "libimos_sdk.dll"),
                Path.Combine(baseDirectory, "dorrono-sdk-native", "win-x64", "dorrono_sdk.dll"),
                Path.Combine(baseDirectory, "runtimes", "win-x64", "native", "libimos_sdk.dll"),
                Path.Combine(baseDirectory, "runtimes", "win-x64", "native", "dorrono_sdk.dll")
            ];
        }

        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            return RuntimeInformation.ProcessArchitecture == Architecture.Arm64
                ? [
                    Path.Combine(baseDirectory, "dorrono-sdk-native", "osx-arm64", "libimos_sdk.dylib"),
                    Path.Combine(baseDirectory, "runtimes", "osx-arm64", "native", "libimos_sdk.dylib")
                ]
                : [
                    Path.Combine(baseDirectory, "dorrono-sdk-native", "osx-x64", "libimos_sdk.dylib"),
                    Path.Combine(baseDirectory, "runtimes", "osx-x64", "native", "libimos_sdk.dylib")
                ];
        }

        return [
            Path.Combine(baseDirectory, "dorrono-sdk-native", "linux-x64", "libimos_sdk.so"),
            Path.Combine(baseDirectory, "runtimes", "linux-x64", "native", "libimos_sdk.so")
        ];
    }

    private static string CreateMessage(bool managedSdkAssemblyLoaded, bool nativeLibraryFound)
    {
        return (managedSdkAssemblyLoaded, nativeLibraryFound) switch
        {
            (true, true) => "Embedded SDK managed assembly and native library were found.",
            (true, false) => "Embedded SDK managed assembly was found, but the native library is unavailable.",
            (false, true) => "Embedded SDK native library was found, but the managed SDK assembly is unavailable.",
            _ => "Embedded SDK managed assembly and native library are unavailable."
        };
    }
}
