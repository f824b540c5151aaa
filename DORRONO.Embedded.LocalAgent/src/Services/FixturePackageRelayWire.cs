/*
 * Translates failure codes to and from fixed uppercase strings. FailureCode throws
 * ArgumentOutOfRangeException for any enum value outside the four mapped members.
 */
using System;

namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>Maps internal failure codes to versioned transport values and back.</summary>
public static class FixturePackageRelayWire
{
    public static string FailureCode(FixturePackageFailureCode value) => value switch
    {
        FixturePackageFailureCode.PackageNotFound => "PACKAGE_NOT_FOUND",
        FixturePackageFailureCode.AuthRequired => "AUTH_REQUIRED",
        FixturePackageFailureCode.PackageDownloadFailed => "PACKAGE_DOWNLOAD_FAILED",
        FixturePackageFailureCode.PackageRelayFailed => "PACKAGE_RELAY_FAILED",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };

    public static bool TryParseFailureCode(string? value, out FixturePackageFailureCode code)
    {
        // Null or unknown input still sets code to PackageNotFound so the out value is always
        // defined. For example, "package_not_found" returns false with code PackageNotFound, so
        // callers must check the return value.
        code = value switch
        {
            "PACKAGE_NOT_FOUND" => FixturePackageFailureCode.PackageNotFound,
            "AUTH_REQUIRED" => FixturePackageFailureCode.AuthRequired,
            "PACKAGE_DOWNLOAD_FAILED" => FixturePackageFailureCode.PackageDownloadFailed,
            "PACKAGE_RELAY_FAILED" => FixturePackageFailureCode.PackageRelayFailed,
            _ => FixturePackageFailureCode.PackageNotFound
        };
        return value is "PACKAGE_NOT_FOUND" or "AUTH_REQUIRED" or "PACKAGE_DOWNLOAD_FAILED"
            or "PACKAGE_RELAY_FAILED";
    }
}
