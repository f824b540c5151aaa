using System.Net;
using Dorrono;
using DORRONO.Embedded.Services;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// A LAN device listed by the native SDK stand-in beside the tests: without saved credentials it
/// asks for a pair code; adding it by pair code saves its credential, which lists it as a saved
/// device and lets a later connect go through without a code.
/// </summary>
public sealed class SavedLanDeviceTests
{
    [Fact]
    public async Task AddDeviceByPairCode_SavesItsCredential_ForListingAndReconnecting()
    {
        await using var container = MockDeviceContainer.Create();
        var manager = container.Manager;
        var (deviceId, ipv4Addr) = await FirstListedLanDeviceAsync(manager);

        var refused = await Assert.ThrowsAsync<EmbeddedPairCodeRequiredException>(() => manager.ConnectAsync(deviceId));
        var added = await manager.AddDeviceByPairCodeAsync(PairCodeFor(ipv4Addr));
        var saved = await manager.ListSavedDevicesAsync();
        await manager.DisconnectAsync();
        await manager.ConnectAsync(deviceId);

        Assert.Equal(EmbeddedPairCodeRequiredReasons.MissingCredentials, refused.Reason);
        Assert.Equal(deviceId, added.Device.DeviceId);
        var device = Assert.Single(saved.Devices);
        Assert.Equal(deviceId, device.ConnectDeviceId);
        Assert.Equal(ipv4Addr, device.LastKnownLanIpv4Addr);
        Assert.Equal(SavedLanDeviceOnlineStatuses.Online, device.OnlineStatus);
        Assert.True(saved.OnlineRefresh.Complete);
        Assert.True(manager.IsConnected);
    }

    [Fact]
    public async Task ListSavedDevices_NothingSaved_IsEmptyWithoutDiscovery()
    {
        await using var container = MockDeviceContainer.Create();

        var saved = await container.Manager.ListSavedDevicesAsync();

        Assert.Empty(saved.Devices);
        Assert.False(saved.OnlineRefresh.Attempted);
    }

    private static async Task<(string DeviceId, string Ipv4Addr)> FirstListedLanDeviceAsync(IEmbeddedSessionManager manager)
    {
        var devices = await manager.ListDevicesV2Async();
        var device = devices.Devices.First(entry =>
            entry.GetProperty("device_id").GetString() != MockDeviceContainer.MockDeviceId);
        return (device.GetProperty("device_id").GetString()!, device.GetProperty("ipv4_addr").GetString()!);
    }

    /// <summary>
    /// The code is made by the loaded SDK library from the device's address, as the device shows it.
    /// </summary>
    private static string PairCodeFor(string ipv4Addr)
    {
        var octets = IPAddress.Parse(ipv4Addr).GetAddressBytes();
        var addressBe = (uint)octets[0] << 24 | (uint)octets[1] << 16 | (uint)octets[2] << 8 | octets[3];
        return DorronoSdk.PairingCodeEncode(1, addressBe, 4242);
    }
}
