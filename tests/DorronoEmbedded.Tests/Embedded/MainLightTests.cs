/*
 * Each test drives the default main light on its own connected mock container and checks the
 * device's status or refusal after each action.
 */
using DORRONO.Embedded.Services;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// The main light switched and dimmed through the peripheral action service, and its status read
/// back from the mock device.
/// </summary>
public sealed class MainLightTests
{
    [Fact]
    public async Task SwitchMainLightOnAndOff_StatusFollows()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();
        var light = container.Get<IMainLightService>();

        await light.SetEnabledAsync(true);
        var on = await light.GetStatusAsync();
        await light.SetEnabledAsync(false);
        // The status is read after each switch, so the first read must show the light on before it
        // is switched off again.
        var off = await light.GetStatusAsync();

        Assert.True(on.Enabled);
        Assert.False(off.Enabled);
    }

    [Fact]
    public async Task SetBrightness_StatusReportsThePercent()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();
        var light = container.Get<IMainLightService>();

        await light.SetBrightnessPercentAsync(37);
        var status = await light.GetStatusAsync();

        Assert.Equal(37, status.BrightnessPercent);
        // The status reports the same level twice: as a plain percent and scaled by 10000 (37 ×
        // 10000 = 370_000).
        Assert.Equal(370_000, status.PercentX10000);
    }

    [Fact]
    public async Task SwitchUnknownLight_IsRefusedByTheDevice()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        // The device's refusal of an unknown light id reaches the caller as
        // EmbeddedDeviceBusinessException, not as a failed result.
        await Assert.ThrowsAsync<EmbeddedDeviceBusinessException>(
            () => container.Get<IMainLightService>().SetEnabledAsync(true, deviceId: "no_such_light"));
    }
}
