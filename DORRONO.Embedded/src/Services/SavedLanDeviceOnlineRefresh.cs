namespace DORRONO.Embedded.Services;

/// <summary>
/// Attempted is false when no discovery ran; Complete is false when the discovery failed or did not
/// cover every link, and Error then carries the reason when there is one.
/// </summary>
public sealed record SavedLanDeviceOnlineRefresh(
    bool Attempted,
    bool Succeeded,
    bool Complete,
    DateTimeOffset RefreshedAtUtc,
    string? Error);
