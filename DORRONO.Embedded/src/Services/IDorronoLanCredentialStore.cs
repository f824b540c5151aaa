/*
 * Tracks LAN device credentials: list saved records, look one up by device topology, build a
 * target, then mark it saved or failed.
 */
namespace DORRONO.Embedded.Services;

public interface IDorronoLanCredentialStore
{
    IReadOnlyList<LanCredentialRecord> ListSaved();

    LanCredentialLookup Lookup(EmbeddedDeviceTopology device);

    LanCredentialTarget CreateTarget(
        EmbeddedDeviceTopology selectedDevice,
        EmbeddedDeviceInfo? connectedDevice = null);

    void MarkSaved(LanCredentialTarget target);

    void MarkFailed(LanCredentialTarget target, string reason);
}
