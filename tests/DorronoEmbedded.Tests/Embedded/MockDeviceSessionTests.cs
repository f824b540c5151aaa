using Dorrono;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Services;
using DorronoEmbedded.Tests.Http;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// The session manager with the mock device on: connecting by the mock id, the machine state read
/// through the connected session, and the errors a caller gets when it cannot connect or is not
/// connected.
/// </summary>
public sealed class MockDeviceSessionTests
{
    [Fact]
    public async Task ConnectMockDevice_ThenReadMachineState_ReportsTheMachine()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        var state = await container.Get<IMachineStateService>().GetMachineStateAsync();

        Assert.True(container.Manager.IsConnected);
        Assert.Equal(MockAgent.MockDeviceId, container.Get<IEmbeddedSessionStateSource>().CurrentSnapshot.DeviceId);
        Assert.True(state.Success);
        Assert.NotNull(state.Snapshot);
        Assert.False(string.IsNullOrWhiteSpace(state.Snapshot.MachineState));
    }

    /// <summary>
    /// An id that is neither the mock nor listed goes to the native SDK (the stand-in beside the
    /// tests), which refuses it; the manager passes that error on and records the attempt as lost.
    /// </summary>
    [Fact]
    public async Task Connect_IdNeitherMockNorListed_FailsWithTheSdkError()
    {
        await using var container = MockDeviceContainer.Create();
        var deviceId = $"not-listed-{Guid.NewGuid():N}";

        var error = await Assert.ThrowsAsync<DorronoError>(() => container.Manager.ConnectAsync(deviceId));

        var snapshot = container.Get<IEmbeddedSessionStateSource>().CurrentSnapshot;
        Assert.Equal(dorrono_status_t.DORRONO_STATUS_NOT_FOUND, error.Status);
        Assert.False(container.Manager.IsConnected);
        Assert.Equal(EmbeddedConnectionLifecycleState.Lost, snapshot.LifecycleState);
        Assert.Equal(error.Message, snapshot.LastError);
    }

    [Fact]
    public async Task Connect_WhileConnected_IsRefusedWithTheLifecycleState()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        var error = await Assert.ThrowsAsync<EmbeddedSessionLifecycleException>(
            () => container.Manager.ConnectAsync(MockAgent.MockDeviceId));

        Assert.Equal(EmbeddedConnectionLifecycleState.Connected, error.LifecycleState);
        Assert.True(container.Manager.IsConnected);
    }

    [Fact]
    public async Task Disconnect_ThenDeviceCall_IsRefusedAsNotConnected()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        await container.Manager.DisconnectAsync();

        Assert.False(container.Manager.IsConnected);
        var error = await Assert.ThrowsAsync<InvalidOperationException>(
            () => container.Get<IMachineStateService>().GetMachineStateAsync());
        Assert.Contains("not connected", error.Message, StringComparison.OrdinalIgnoreCase);
    }
}
