/*
 * Turns fixture sync values into the fixed strings clients receive, and reads package scope text
 * back. Each mapping is a switch expression over its listed members; any other value, such as an
 * integer cast to one of these enums, throws ArgumentOutOfRangeException rather than reaching the
 * wire as a number. Operation ids use the hyphenated Guid form, states and phases lower snake
 * case, and error codes upper snake case.
 */
namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Wire text of the fixture sync types. The values are spelled out rather than derived from the
/// member names, so renaming a member never changes what clients receive.
/// </summary>
public static class FixtureSyncWire
{
    /// <summary>
    /// The "D" format writes 32 lowercase hex digits in hyphenated groups of 8-4-4-4-12 with no
    /// braces, so one operation always has the same id text.
    /// </summary>
    public static string OperationId(Guid operationId) => operationId.ToString("D");

    public static string Trigger(FixtureSyncTrigger value) => value switch
    {
        FixtureSyncTrigger.Automatic => "automatic",
        FixtureSyncTrigger.Manual => "manual",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };

    /// <summary>
    /// SingleSku goes out as the short "sku"; TryParsePackageScope accepts the same two strings
    /// back.
    /// </summary>
    public static string Scope(FixtureSyncScope value) => value switch
    {
        FixtureSyncScope.Full => "full",
        FixtureSyncScope.SingleSku => "sku",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };

    public static string State(FixtureSyncState value) => value switch
    {
        FixtureSyncState.Queued => "queued",
        FixtureSyncState.Running => "running",
        FixtureSyncState.Success => "success",
        FixtureSyncState.SuccessfulWithFailures => "successful_with_failures",
        FixtureSyncState.Failed => "failed",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };

    /// <summary>
    /// The same names serve as FixtureSyncError stages, for example "awaiting_package".
    /// </summary>
    public static string Phase(FixtureSyncPhase value) => value switch
    {
        FixtureSyncPhase.Queued => "queued",
        FixtureSyncPhase.CheckingDevice => "checking_device",
        FixtureSyncPhase.AwaitingPackage => "awaiting_package",
        FixtureSyncPhase.SendingPackage => "sending_package",
        FixtureSyncPhase.Notifying => "notifying",
        FixtureSyncPhase.Completed => "completed",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };

    /// <summary>
    /// Package scopes share the operation scopes' text: "full" and "sku".
    /// </summary>
    public static bool TryParsePackageScope(string? value, out FixturePackageScope scope)
    {
        // An out parameter must be set on every path, so scope is Full even when parsing fails;
        // only the return value tells a match from a miss.
        scope = FixturePackageScope.Full;
        // Matching is exact and case-sensitive: null, "Full" or " sku" all fall to default.
        switch (value)
        {
            case "full":
                return true;
            case "sku":
                scope = FixturePackageScope.SingleSku;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Both overloads spell PackageTooLarge as "PACKAGE_TOO_LARGE", so a client sees one code
    /// whether the inbox or the validator rejected the size.
    /// </summary>
    public static string ErrorCode(FixturePackageInboxErrorCode value) => value switch
    {
        FixturePackageInboxErrorCode.PackageRelayTimeout => "PACKAGE_RELAY_TIMEOUT",
        FixturePackageInboxErrorCode.PackageTooLarge => "PACKAGE_TOO_LARGE",
        FixturePackageInboxErrorCode.ContentLengthMismatch => "CONTENT_LENGTH_MISMATCH",
        FixturePackageInboxErrorCode.PackageDigestMismatch => "PACKAGE_DIGEST_MISMATCH",
        FixturePackageInboxErrorCode.InvalidPackageMetadata => "INVALID_PACKAGE_METADATA",
        FixturePackageInboxErrorCode.InvalidPackageContent => "INVALID_PACKAGE_CONTENT",
        FixturePackageInboxErrorCode.PackageInboxUnavailable => "PACKAGE_INBOX_UNAVAILABLE",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };

    public static string ErrorCode(FixturePackageValidationErrorCode value) => value switch
    {
        FixturePackageValidationErrorCode.PackageInvalid => "PACKAGE_INVALID",
        FixturePackageValidationErrorCode.PackageTooLarge => "PACKAGE_TOO_LARGE",
        _ => throw new ArgumentOutOfRangeException(nameof(value))
    };
}
