/*
 * Each test connects a fresh container to the mock device, calls one service and checks what the
 * device reports back, without reaching into the mock.
 */
using System.Text;
using DORRONO.Embedded.Services;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// The cooling, device-name and task-plan services, each through its device call against the
/// mock device.
/// </summary>
public sealed class DeviceServicesTests
{
    [Fact]
    public async Task SetCoolingPercent_DeviceReportsTheLevel()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        var result = await container.Get<ICoolingControlService>().SetPercentAsync(CoolingControlType.Liquid, 40);
        // The cooling level is read back as a peripheral status through the main light service,
        // addressed by the liquid cooling device id.
        var status = await container.Get<IMainLightService>().GetStatusAsync(CoolingControlService.LiquidCoolingDeviceId);

        Assert.Equal(CoolingControlType.Liquid, result.CoolingType);
        Assert.Equal(40, result.Percent);
        // The status carries the percent scaled by 10000: 40 × 10000 = 400_000.
        Assert.Equal(400_000, status.PercentX10000);
    }

    [Fact]
    public async Task SetDeviceName_DeviceReportsTheNewName()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        // The name is given with surrounding spaces, and the device reports it trimmed.
        var result = await container.Get<IDeviceInfoService>().SetDeviceNameAsync("  Workshop mill ");

        Assert.True(result.Success);
        Assert.Equal("Workshop mill", result.DeviceName);
    }

    [Fact]
    public async Task SetDeviceName_DeviceRefusesIt_ReportsFailureWithTheDeviceMessage()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        // A 65-character name is refused by the mock; the refusal comes back as a failed result
        // with the device's message, not as an exception.
        var result = await container.Get<IDeviceInfoService>().SetDeviceNameAsync(new string('x', 65));

        Assert.False(result.Success);
        Assert.False(string.IsNullOrWhiteSpace(result.Message));
    }

    [Fact]
    public async Task ListTaskPackages_AfterUpload_ListsThePackage()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();
        // The upload is the only one in this container, so the listing must hold exactly that
        // package, named by its file name without the ".tar".
        await container.Get<IMachiningTaskService>().UploadPackageAsync("housing.tar", new MemoryStream(Encoding.UTF8.GetBytes("tar")));

        var list = await container.Get<IDeviceTaskPlanService>().ListTaskPackagesAsync();

        Assert.True(list.Success);
        var task = Assert.Single(list.Tasks);
        Assert.Equal("housing", task.TaskName);
        Assert.False(string.IsNullOrWhiteSpace(task.TaskId));
    }
}
