/*
 * Drives the machining task service of a connected mock container from upload to start. A package
 * uploaded under a file name becomes a task that a start_task_plan command can name, and the
 * task-plan service then reports that task as current. Starting a task that was never uploaded, or
 * uploading under a name that carries a path, is expected to fail.
 */
using System.Text;
using DORRONO.Embedded.Services;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// A task package uploaded by ticket, then started and stopped through scheduler commands.
/// </summary>
public sealed class TaskPackageTests
{
    [Fact]
    public async Task UploadPackage_ThenStartTaskPlan_IsAcceptedForThatTask()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();
        var tasks = container.Get<IMachiningTaskService>();
        using var package = new MemoryStream(Encoding.UTF8.GetBytes("task package bytes"));

        // The test expects the task name to be the file name without its archive suffixes, so
        // bracket.tar.zst gives bracket, with a remote path ending in /tasks/bracket.
        var upload = await tasks.UploadPackageAsync("bracket.tar.zst", package);
        var start = await tasks.StartTaskPlanAsync("""{"task_name":"bracket"}""");
        var plan = await container.Get<IDeviceTaskPlanService>().GetCurrentTaskPlanInfoAsync();

        Assert.Equal("bracket", upload.TaskName);
        Assert.EndsWith("/tasks/bracket", upload.RemotePath);
        Assert.Equal("start_task_plan", start.CommandName);
        Assert.True(start.Accepted);
        Assert.Contains("bracket", start.Result);
        Assert.True(plan.Success);
        Assert.Equal("bracket", plan.TaskName);
    }

    [Fact]
    public async Task StartTaskPlan_UnknownTask_IsRejected()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        // The device's refusal is expected to surface as InvalidOperationException, and its
        // message must name the command that failed.
        var error = await Assert.ThrowsAsync<InvalidOperationException>(
            () => container.Get<IMachiningTaskService>().StartTaskPlanAsync("""{"task_name":"never-uploaded"}"""));

        Assert.Contains("start_task_plan", error.Message);
    }

    [Fact]
    public async Task UploadPackage_NameWithPath_IsRefusedBeforeTheDevice()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        // A name that climbs out of the tasks folder must be refused with ArgumentException before
        // the device is reached.
        await Assert.ThrowsAsync<ArgumentException>(
            () => container.Get<IMachiningTaskService>().UploadPackageAsync("../bracket.tar", new MemoryStream([1])));
    }
}
