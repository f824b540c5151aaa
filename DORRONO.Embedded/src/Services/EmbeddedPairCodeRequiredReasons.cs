/*
 * String codes that name why a pairing code is needed: missing credentials, a failed credential
 * load or a failed connection.
 */
using Dorrono;

namespace DORRONO.Embedded.Services;

public static class EmbeddedPairCodeRequiredReasons
{
    public const string MissingCredentials = "MissingCredentials";

    public const string CredentialLoadFailed = "CredentialLoadFailed";

    public const string CredentialConnectionFailed = "CredentialConnectionFailed";
}
