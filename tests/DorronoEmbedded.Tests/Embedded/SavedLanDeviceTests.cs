using DORRONO.Embedded.Services;
using DorronoEmbedded.Tests.Http;
using DorronoEmbedded.Tests.Native;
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
        var added = await manager.AddDeviceByPairCodeAsync(NativeSdkStandIn.PairCode(ipv4Addr, 4242));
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
            entry.GetProperty("device_id").GetString() != MockAgent.MockDeviceId);
        return (device.GetProperty("device_id").GetString()!, device.GetProperty("ipv4_addr").GetString()!);
    }
}
