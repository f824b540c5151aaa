/*
 * Copies a saved-device online refresh into a response record, field for field, with no checks or
 * conversion.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record SavedDeviceOnlineRefreshResponse(
    bool Attempted,
    bool Succeeded,
    bool Complete,
    DateTimeOffset RefreshedAtUtc,
    string Error)
{
    /// <summary>
    /// Arguments are positional, so their order must match the record's parameters.
    /// </summary>
    public static SavedDeviceOnlineRefreshResponse FromRefresh(SavedLanDeviceOnlineRefresh refresh) =>
        new(
            refresh.Attempted,
            refresh.Succeeded,
            refresh.Complete,
            refresh.RefreshedAtUtc,
            refresh.Error);
}
