using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Keeps one folder entry per LAN device: the SDK writes and reads the credential file itself, and
/// this store keeps a metadata file beside it with the device identity and the last save and
/// failure. A credential counts as saved only while its credential file exists.
/// </summary>
public sealed class DorronoLanCredentialStore : IDorronoLanCredentialStore
{
    private const string CredentialExtension = ".credential";
    private const string MetadataExtension = ".json";

    private static readonly JsonSerializerOptions MetadataJsonOptions = new() { WriteIndented = true };

    private readonly IOptions<EmbeddedSdkOptions> _options;
    private readonly object _gate = new();

    public DorronoLanCredentialStore(IOptions<EmbeddedSdkOptions> options)
    {
        _options = options;
    }

    /// <summary>
    /// Without a configured folder the credentials go under the user's local application data, so
    /// they survive restarts and stay out of the program folder. That folder is created when
    /// missing: .NET otherwise answers an empty path, and the SDK would resolve the then relative
    /// credential path its own way.
    /// </summary>
    private string CredentialsDirectory
    {
        get
        {
            var configured = _options.Value.CredentialsDirectory;
            return string.IsNullOrWhiteSpace(configured)
                ? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                    "DORRONO.Embedded.LocalAgent",
                    "lan-credentials")
                : Path.GetFullPath(configured);
        }
    }

    /// <summary>
    /// Most recently saved first; unreadable metadata files are skipped.
    /// </summary>
    public IReadOnlyList<LanCredentialRecord> ListSaved()
    {
        lock (_gate)
        {
            var directory = CredentialsDirectory;
            if (!Directory.Exists(directory))
            {
                return Array.Empty<LanCredentialRecord>();
            }

            return Directory.EnumerateFiles(directory, "*" + MetadataExtension)
                .Select(ReadRecord)
                .Where(record => record is not null &&
                                 File.Exists(GetCredentialPath(directory, record.CredentialId)))
                .Select(record => record!)
                .OrderByDescending(record => record.LastSavedAtUtc)
                .ToArray();
        }
    }

    /// <summary>
    /// The device's own entry is tried first; otherwise a saved entry that shares any of its keys is
    /// reused, so a device whose id changed since pairing still finds its credential.
    /// </summary>
    public LanCredentialLookup Lookup(EmbeddedDeviceTopology device)
    {
        ArgumentNullException.ThrowIfNull(device);
        var target = CreateTarget(device);
        if (File.Exists(target.CredentialPath))
        {
            return new LanCredentialLookup(target, true);
        }

        var saved = ListSaved().FirstOrDefault(record =>
            record.CandidateKeys.Append(record.PrimaryKey).Any(key =>
                target.CandidateKeys.Contains(key, StringComparer.OrdinalIgnoreCase)));
        if (saved is null)
        {
            return new LanCredentialLookup(target, false);
        }

        var directory = CredentialsDirectory;
        return new LanCredentialLookup(
            target with
            {
                CredentialPath = GetCredentialPath(directory, saved.CredentialId),
                MetadataPath = GetMetadataPath(directory, saved.CredentialId)
            },
            true);
    }

    /// <summary>
    /// The primary key is the first of device id, serial number, local device id and LAN address
    /// that is not blank; the connected device's id and serial join the candidate keys.
    /// </summary>
    public LanCredentialTarget CreateTarget(
        EmbeddedDeviceTopology selectedDevice,
        EmbeddedDeviceInfo? connectedDevice = null)
    {
        ArgumentNullException.ThrowIfNull(selectedDevice);
        var candidateKeys = new[]
            {
                selectedDevice.DeviceId,
                selectedDevice.SerialNumber,
                selectedDevice.LocalDeviceId,
                GetLanIpv4Addr(selectedDevice),
                connectedDevice?.DeviceId,
                connectedDevice?.SerialNumber
            }
            .Where(key => !string.IsNullOrWhiteSpace(key))
            .Select(key => key!.Trim())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();
        if (candidateKeys.Length == 0)
        {
            throw new ArgumentException("A LAN credential needs a device id, serial number or LAN address.", nameof(selectedDevice));
        }

        var primaryKey = candidateKeys[0];
        var credentialId = CreateCredentialId(primaryKey);
        var directory = CredentialsDirectory;
        return new LanCredentialTarget(
            GetCredentialPath(directory, credentialId),
            GetMetadataPath(directory, credentialId),
            primaryKey,
            candidateKeys,
            selectedDevice);
    }

    /// <summary>
    /// A fresh save clears the failure left by an earlier attempt.
    /// </summary>
    public void MarkSaved(LanCredentialTarget target)
    {
        ArgumentNullException.ThrowIfNull(target);
        lock (_gate)
        {
            WriteRecord(target, CreateRecord(target) with
            {
                LastSavedAtUtc = DateTimeOffset.UtcNow,
                LastFailureAtUtc = null,
                LastFailureReason = null
            });
        }
    }

    /// <summary>
    /// The last save time is kept, so the list still shows when the credential last worked.
    /// </summary>
    public void MarkFailed(LanCredentialTarget target, string reason)
    {
        ArgumentNullException.ThrowIfNull(target);
        lock (_gate)
        {
            var existing = ReadRecord(target.MetadataPath);
            WriteRecord(target, CreateRecord(target) with
            {
                LastSavedAtUtc = existing?.LastSavedAtUtc,
                LastFailureAtUtc = DateTimeOffset.UtcNow,
                LastFailureReason = reason
            });
        }
    }

    private static LanCredentialRecord CreateRecord(LanCredentialTarget target)
    {
        var device = target.Device;
        return new LanCredentialRecord(
            CredentialId: Path.GetFileNameWithoutExtension(target.CredentialPath),
            PrimaryKey: target.PrimaryKey,
            CandidateKeys: target.CandidateKeys,
            DeviceId: device.DeviceId,
            LocalDeviceId: device.LocalDeviceId,
            DeviceName: device.DeviceName,
            Model: device.Model,
            SerialNumber: device.SerialNumber,
            LanIpv4Addr: GetLanIpv4Addr(device),
            LanMqttPort: device.LanMqttPort != 0 ? device.LanMqttPort : device.MqttPort,
            LastSavedAtUtc: null,
            LastFailureAtUtc: null,
            LastFailureReason: null);
    }

    /// <summary>
    /// The metadata is written to a temporary file and moved into place, so a reader never sees a
    /// half-written file.
    /// </summary>
    private static void WriteRecord(LanCredentialTarget target, LanCredentialRecord record)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(target.MetadataPath)!);
        var temporaryPath = target.MetadataPath + "." + Guid.NewGuid().ToString("N") + ".tmp";
        File.WriteAllText(temporaryPath, JsonSerializer.Serialize(record, MetadataJsonOptions));
        File.Move(temporaryPath, target.MetadataPath, overwrite: true);
    }

    private static LanCredentialRecord? ReadRecord(string metadataPath)
    {
        try
        {
            return File.Exists(metadataPath)
                ? JsonSerializer.Deserialize<LanCredentialRecord>(File.ReadAllText(metadataPath), MetadataJsonOptions)
                : null;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or JsonException)
        {
            return null;
        }
    }

    private static string GetLanIpv4Addr(EmbeddedDeviceTopology device)
        => !string.IsNullOrWhiteSpace(device.LanIpv4Addr)
            ? device.LanIpv4Addr
            : device.HasLan ? device.Ipv4Addr : string.Empty;

    /// <summary>
    /// Keys are hashed into the file name, so a device id never has to be a safe file name itself.
    /// Case is ignored, as in every key comparison of the store.
    /// </summary>
    private static string CreateCredentialId(string primaryKey)
        => "lan-" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(primaryKey.ToUpperInvariant())))[..16].ToLowerInvariant();

    private static string GetCredentialPath(string directory, string credentialId)
        => Path.Combine(directory, credentialId + CredentialExtension);

    private static string GetMetadataPath(string directory, string credentialId)
        => Path.Combine(directory, credentialId + MetadataExtension);
}
