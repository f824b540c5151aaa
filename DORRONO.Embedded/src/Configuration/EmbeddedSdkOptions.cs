/*
 * Connection settings for the SDK: config path, pairing code, device id, credentials folder,
 * auto-connect flag, diagnostics flag and millisecond timing limits.
 */
namespace DORRONO.Embedded.Configuration;

public sealed class EmbeddedSdkOptions
{
    public string? SdkConfigPath { get; init; }

    public string? PairingCode { get; init; }

    public string? DeviceId { get; init; }

    public string? CredentialsDirectory { get; init; }

    public bool AutoConnect { get; init; } = true;

    /// <summary>
    /// Default timings are 2500 ms per request, 10000 ms to connect and 3000 ms between reconnect
    /// attempts.
    /// </summary>
    public int RequestTimeoutMs { get; init; } = 2500;

    public int ConnectTimeoutMs { get; init; } = 10000;

    public int ReconnectDelayMs { get; init; } = 3000;

    public bool EnableDiagnostics { get; init; } = true;
}
