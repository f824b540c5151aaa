namespace DORRONO.Embedded.Services;

/// <summary>Represents the result of checking whether a LAN credential already exists.</summary>
public sealed record LanCredentialLookup(LanCredentialTarget Target, bool Exists);

/// <summary>Represents a persisted LAN credential record.</summary>
public sealed record LanCredentialRecord(
    string CredentialId,
    string PrimaryKey,
    IReadOnlyList<string> CandidateKeys,
    string DeviceId,
    string LocalDeviceId,
    string DeviceName,
    string Model,
    string SerialNumber,
    string LanIpv4Addr,
    ushort LanMqttPort,
    DateTimeOffset? LastSavedAtUtc,
    DateTimeOffset? LastFailureAtUtc,
    string? LastFailureReason);

/// <summary>Represents the filesystem target for one embedded LAN credential.</summary>
public sealed record LanCredentialTarget(
    string CredentialPath,
    string MetadataPath,
    string PrimaryKey,
    IReadOnlyList<string> CandidateKeys,
    EmbeddedDeviceTopology Device);
