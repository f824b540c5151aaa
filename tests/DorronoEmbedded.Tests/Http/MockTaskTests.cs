/*
 * Drives the agent's task routes against its mock device through one MockAgent that every test of
 * the class shares, so a plan one test leaves behind is still there for the next. Each plan test
 * uploads a package under a fresh GUID task name. It then stops whatever is running, waits for
 * idle, starts the plan and waits for preparing. From there it sends commands and waits on the
 * machine status route until machineState reads the expected value. The last two tests check
 * request checks: a missing field or an empty file gives 400, and an announced body over the
 * upload cap gives 413.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// Task packages and task plans through the running agent: the upload lands on the mock device,
/// and the plan runs through the mock machine's phases as the task routes drive it.
/// </summary>
public sealed class MockTaskTests(MockAgent agent) : IClassFixture<MockAgent>
{
    [Fact]
    public async Task Uploaded_package_is_listed_and_becomes_the_current_plan_once_started()
    {
        // The upload helper asserts that the reply echoes the task name and file name, so a failed
        // upload stops the test here.
        var taskName = await UploadAsync();

        var packages = await agent.GetJsonAsync("/api/tasks/packages");
        Assert.True(packages.GetProperty("Success").GetBoolean());
        // The package list uses PascalCase keys (Success, Tasks, TaskName), unlike the camelCase
        // replies of the command routes.
        Assert.Contains(packages.GetProperty("Tasks").EnumerateArray(), t => t.GetProperty("TaskName").GetString() == taskName);

        await StartAsync(taskName);
        var plan = await agent.GetJsonAsync("/api/tasks/current-plan");
        Assert.Equal(taskName, plan.GetProperty("TaskName").GetString());
        // Waited on until the plan status names this task instead of being read once; a totalLine
        // above zero shows the machine counted lines in the plan.
        var planStatus = await agent.WaitForAsync("/api/machine/plan-task-status", s => s.GetProperty("taskName").GetString() == taskName);
        Assert.True(planStatus.GetProperty("totalLine").GetInt32() > 0);
        // Stopped so this plan does not stay current for the next test on the shared fixture.
        await agent.PostJsonAsync("/api/tasks/stop", new { });
    }

    [Fact]
    public async Task Plan_is_confirmed_paused_resumed_and_stopped()
    {
        await StartAsync(await UploadAsync());

        // Confirmation moves a preparing plan to running; the body must carry confirmed, as the
        // 400 test below shows.
        var confirmed = await agent.PostJsonAsync("/api/tasks/confirm-machining-start", new { confirmed = true });
        Assert.True(confirmed.GetProperty("success").GetBoolean());
        await WaitForStateAsync("running");
        // Each command asserts accepted in its reply, and the state wait then checks the phase
        // really changed: pause to paused, resume back to running, stop to idle.
        await Command("pause");
        await WaitForStateAsync("paused");
        await Command("resume");
        await WaitForStateAsync("running");
        await Command("stop");
        await WaitForStateAsync("idle");
    }

    [Fact]
    public async Task Exit_preparation_returns_a_started_plan_to_idle()
    {
        await StartAsync(await UploadAsync());

        // Leaving preparation without confirming ends the plan, so the machine returns to idle
        // without ever running.
        await Command("exit-preparation");
        await WaitForStateAsync("idle");
    }

    [Fact]
    public async Task Start_and_confirm_refuse_a_request_without_their_required_field_with_400()
    {
        // This start body has source but no taskName; the confirm body below has no confirmed
        // field.
        using var start = await agent.PostAsync("/api/tasks/start", new { source = "test" });
        Assert.Equal(HttpStatusCode.BadRequest, start.StatusCode);
        using var confirm = await agent.PostAsync("/api/tasks/confirm-machining-start", new { });
        Assert.Equal(HttpStatusCode.BadRequest, confirm.StatusCode);
    }

    [Fact]
    public async Task Upload_refuses_an_empty_file_with_400_and_an_oversized_body_with_413()
    {
        // A zero-length file part is refused with 400.
        using var form = new MultipartFormDataContent { { new ByteArrayContent([]), "file", "empty.zip" } };
        using var empty = await agent.Http.PostAsync("/api/tasks/package/upload", form);
        Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);

        // Only the headers are sent: a body above the 256 MiB cap is refused from its length.
        using var client = new TcpClient();
        // A raw socket lets the request announce a Content-Length and then send nothing after the
        // headers.
        await client.ConnectAsync(IPAddress.Loopback, agent.Port);
        await using var stream = client.GetStream();
        // The agent token is written into the headers by hand; Content-Length 268435457 is 256 ×
        // 1024 × 1024 + 1, one byte over the cap.
        var head = "POST /api/tasks/package/upload HTTP/1.1\r\nHost: 127.0.0.1\r\n"
            + $"X-DORRONO-Agent-Token: {agent.Token}\r\n"
            + "Content-Type: multipart/form-data; boundary=b\r\nContent-Length: 268435457\r\n\r\n";
        await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
        using var reader = new StreamReader(stream, Encoding.ASCII);
        // Only the status line is read, under the fixture's step timeout, so a server that waits
        // for the missing body fails the test instead of hanging it.
        var statusLine = await reader.ReadLineAsync().WaitAsync(MockAgent.StepTimeout);
        Assert.StartsWith("HTTP/1.1 413", statusLine);
    }

    private async Task<string> UploadAsync()
    {
        // A GUID name keeps packages from different tests and runs apart, so the list and plan
        // checks match only this upload.
        var taskName = $"task-{Guid.NewGuid():N}";
        using var form = new MultipartFormDataContent
        {
            { new ByteArrayContent(Encoding.UTF8.GetBytes("mock task package")), "file", "part.zip" },
            { new StringContent(taskName), "taskName" }
        };
        using var response = await agent.Http.PostAsync("/api/tasks/package/upload", form);
        var reply = await MockAgent.ReadJsonAsync(response, HttpStatusCode.OK);
        Assert.Equal(taskName, reply.GetProperty("taskName").GetString());
        Assert.Equal("part.zip", reply.GetProperty("fileName").GetString());
        return taskName;
    }

    private async Task StartAsync(string taskName)
    {
        // A plan left running by another test of this class is ended first.
        await Command("stop");
        // Waiting for idle first means the start below is not sent while the previous plan is
        // still winding down.
        await WaitForStateAsync("idle");
        var started = await agent.PostJsonAsync("/api/tasks/start", new { taskName });
        Assert.True(started.GetProperty("accepted").GetBoolean(), started.ToString());
        // A started plan stays in preparing until it is confirmed or exit-preparation is sent.
        await WaitForStateAsync("preparing");
    }

    private async Task Command(string action)
    {
        // Every task command is a POST to /api/tasks/{action} with an empty JSON body; the reply
        // text goes into the assert message so that a refusal shows why.
        var reply = await agent.PostJsonAsync($"/api/tasks/{action}", new { });
        Assert.True(reply.GetProperty("accepted").GetBoolean(), reply.ToString());
    }

    /// <summary>
    /// Returns the status element that matched, though the callers here only need the wait.
    /// </summary>
    private Task<JsonElement> WaitForStateAsync(string state)
        => agent.WaitForAsync("/api/machine/status", s => s.GetProperty("machineState").GetString() == state);
}
