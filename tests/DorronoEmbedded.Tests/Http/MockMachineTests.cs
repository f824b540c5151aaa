/*
 * Exercises the machine routes of an agent shared by the class and kept connected to the mock
 * device. Because the device publishes on its own clock, most checks poll a snapshot route or read
 * an event stream until the expected value appears, instead of reading once. Writes go out through
 * POST or PUT and are confirmed twice: by reading back the matching status route and, where one
 * exists, by the event stream. Bad input is checked against the exact status code each route maps
 * it to. The diagnostics routes return zip archives of the agent's own logs.
 */
using System.IO.Compression;
using System.Net;
using System.Text.Json;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// Machine status and telemetry, cooling, the device name, the main light, tool info and
/// diagnostics, through the running agent and the mock device it is connected to.
/// </summary>
public sealed class MockMachineTests(MockAgent agent) : IClassFixture<MockAgent>
{
    [Fact]
    public async Task Machine_status_and_every_telemetry_route_answer_from_the_mock_device()
    {
        // The other machine snapshots are only checked once the device reports idle, so none of
        // them is read before the first publication.
        var status = await agent.WaitForAsync("/api/machine/status", s => s.GetProperty("machineState").GetString() == "idle");
        Assert.True(status.GetProperty("isConnected").GetBoolean());
        Assert.Equal("machine_status_topic", status.GetProperty("machineStateQuery").GetProperty("source").GetString());

        // Each telemetry route must report a connection and carry a receive time, which shows that
        // at least one message from the device has arrived.
        foreach (var route in new[] { "plan-task-status", "spindle-feedback", "movement-feedback", "cooling-status", "accessory-readiness" })
        {
            var snapshot = await agent.WaitForAsync($"/api/machine/{route}", s => s.GetProperty("isConnected").GetBoolean());
            Assert.NotEqual(JsonValueKind.Null, snapshot.GetProperty("receivedAtUtc").ValueKind);
        }

        // The value kind is tested first because TryGetProperty throws on anything that is not a
        // JSON object.
        var peripherals = await agent.WaitForAsync("/api/machine/peripheral-status", s => s.ValueKind == JsonValueKind.Object && s.TryGetProperty("main_light_available", out _));
        Assert.True(peripherals.GetProperty("main_light_available").GetBoolean());
        var readiness = await agent.GetJsonAsync("/api/machine/accessory-readiness");
        Assert.NotEmpty(readiness.GetProperty("accessories").EnumerateArray());
    }

    [Fact]
    public async Task Cooling_percent_reaches_the_device_and_streams_back_as_telemetry()
    {
        // The stream is opened before the write, so the cooling event published in answer to it
        // cannot be missed.
        using var telemetry = await agent.OpenEventsAsync("/api/events/machine-telemetry");
        var reply = await agent.PostJsonAsync("/api/machine/cooling/percent", new { coolingType = "liquid", percent = 60 });
        Assert.Equal("ok", reply.GetProperty("status").GetString());

        // Earlier cooling events are skipped until one carries the new strength of 60.
        var streamed = await telemetry.NextAsync("cooling-status", c => c.GetProperty("strengthPercent").GetDouble() == 60);
        // The request names the type as the text liquid, while the stream carries it as the number
        // 2.
        Assert.Equal(2, streamed.GetProperty("coolingType").GetInt32());
        Assert.True(streamed.GetProperty("working").GetBoolean());
        // The peripheral snapshot updates apart from the stream, so it is polled until the liquid
        // level reads 60.
        var peripherals = await agent.WaitForAsync("/api/machine/peripheral-status", p => p.GetProperty("liquid_cooling_level").GetInt32() == 60);
        Assert.True(peripherals.GetProperty("liquid_cooling_enabled").GetBoolean());
    }

    /// <summary>
    /// Three refusals: an unknown cooling type, a missing percent and a percent above 100.
    /// </summary>
    [Theory]
    [InlineData("steam", 10)]
    [InlineData("air", null)]
    [InlineData("air", 101)]
    public async Task Cooling_percent_refuses_a_bad_type_or_percent_with_400(string coolingType, int? percent)
    {
        using var response = await agent.PostAsync("/api/machine/cooling/percent", new { coolingType, percent });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }

    [Fact]
    public async Task Device_name_change_is_read_back_and_streamed_as_it_happens()
    {
        using var deviceInfo = await agent.OpenEventsAsync("/api/events/device-info");
        // Waiting for the first connected snapshot lets the later wait match only an event that
        // follows the rename.
        await deviceInfo.NextAsync("device-info", d => d.GetProperty("isConnected").GetBoolean());
        // The prefix plus a 32-digit hex Guid is cut to 12 characters, for example Bench followed
        // by a space and six hex digits, so each run writes a name no earlier run used.
        var name = $"Bench {Guid.NewGuid():N}"[..12];

        using var response = await agent.PutAsync("/api/machine/device-name", new { deviceName = name });
        var reply = await MockAgent.ReadJsonAsync(response, HttpStatusCode.OK);
        // This reply spells its flag as Success, with a capital letter, unlike the other routes.
        Assert.True(reply.GetProperty("Success").GetBoolean());

        await deviceInfo.NextAsync("device-info", d => d.GetProperty("deviceName").GetString() == name);
        // The device list must show the new name as well, not only the device-info stream.
        var devices = await agent.GetJsonAsync("/api/session/devices");
        Assert.Contains(devices.GetProperty("devices").EnumerateArray(), d => d.GetProperty("device_name").GetString() == name);
    }

    [Fact]
    public async Task Main_light_is_switched_and_dimmed_and_read_back()
    {
        const string status = "/api/led/main-light/status?deviceId=main_light_0";
        // The light is switched off first, so the later read of enabled true shows a real change.
        await agent.PostJsonAsync("/api/led/main-light/enabled", new { enabled = false });
        Assert.False((await agent.GetJsonAsync(status)).GetProperty("enabled").GetBoolean());

        await agent.PostJsonAsync("/api/led/main-light/enabled", new { enabled = true });
        var brightness = await agent.PostJsonAsync("/api/led/main-light/brightness", new { percent = 35 });
        Assert.True(brightness.GetProperty("success").GetBoolean());
        var light = await agent.GetJsonAsync(status);
        Assert.True(light.GetProperty("enabled").GetBoolean());
        Assert.Equal(35, light.GetProperty("brightnessPercent").GetInt32());
        // The percent is also reported scaled by 10000, so 35 becomes 350000.
        Assert.Equal(350000, light.GetProperty("percentX10000").GetInt32());
    }

    [Fact]
    public async Task Main_light_refuses_a_missing_or_malformed_brightness_with_400_and_an_unknown_light_with_422()
    {
        // A missing percent, a percent that is not a number and an enabled request without a flag
        // are each malformed and answer 400.
        using var missing = await agent.PostAsync("/api/led/main-light/brightness", new { deviceId = "main_light_0" });
        Assert.Equal(HttpStatusCode.BadRequest, missing.StatusCode);
        using var malformed = await agent.PostAsync("/api/led/main-light/brightness", new { percent = "bright" });
        Assert.Equal(HttpStatusCode.BadRequest, malformed.StatusCode);
        using var noEnabled = await agent.PostAsync("/api/led/main-light/enabled", new { });
        Assert.Equal(HttpStatusCode.BadRequest, noEnabled.StatusCode);
        // A well-formed request that names a light the device does not have answers 422 instead of
        // 400.
        using var unknown = await agent.PostAsync("/api/led/main-light/brightness", new { percent = 20, deviceId = "spot_light_9" });
        Assert.Equal(HttpStatusCode.UnprocessableEntity, unknown.StatusCode);
    }

    [Fact]
    public async Task Tool_info_lists_reads_and_writes_the_magazine()
    {
        var list = await agent.GetJsonAsync("/api/tool-info");
        Assert.NotEmpty(list.GetProperty("tools").EnumerateArray());
        var slot = await agent.GetJsonAsync("/api/tool-info/1");
        Assert.Equal(1, slot.GetProperty("index").GetInt32());
        Assert.Contains("\"number\"", slot.GetProperty("infoJson").GetString());

        // The Guid keeps the description unique, so the read-back cannot match an earlier run, and
        // the number inside the JSON is not required to match the slot index.
        var info = $"{{\"number\":3,\"description\":\"Chamfer {Guid.NewGuid():N}\",\"diameter\":5.0}}";
        await MockAgent.ReadJsonAsync(await agent.PutAsync("/api/tool-info/2", new { infoJson = info }), HttpStatusCode.OK);
        var written = await agent.GetJsonAsync("/api/tool-info/2");
        // The stored text must come back exactly as written.
        Assert.Equal(info, written.GetProperty("infoJson").GetString());
        var listed = await agent.GetJsonAsync("/api/tool-info");
        Assert.Contains(listed.GetProperty("tools").EnumerateArray(), t => t.GetProperty("infoJson").GetString() == info);
    }

    [Fact]
    public async Task Tool_info_maps_an_index_out_of_range_an_empty_slot_and_blank_json()
    {
        // The test expects index 64 to be out of range (422), a negative index to be malformed
        // (400) and slot 40 to be empty (404).
        Assert.Equal(HttpStatusCode.UnprocessableEntity, (await agent.Http.GetAsync("/api/tool-info/64")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await agent.Http.GetAsync("/api/tool-info/-1")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await agent.Http.GetAsync("/api/tool-info/40")).StatusCode);
        // JSON that is only whitespace is refused with 400 before it is written.
        using var blank = await agent.PutAsync("/api/tool-info/2", new { infoJson = " " });
        Assert.Equal(HttpStatusCode.BadRequest, blank.StatusCode);
    }

    [Fact]
    public async Task Diagnostics_report_the_connection_and_archive_the_agents_own_logs()
    {
        var current = await agent.GetJsonAsync("/api/diagnostics/current");
        Assert.True(current.GetProperty("isConnected").GetBoolean());
        Assert.Equal(MockAgent.MockDeviceId, current.GetProperty("deviceId").GetString());
        var metrics = await agent.GetJsonAsync("/api/diagnostics/metrics");
        Assert.True(metrics.GetProperty("mqttIsConnected").GetBoolean());

        // The local date in yyyy-MM-dd form names today on both log routes, so each archive must
        // hold the logs written during this run.
        var today = DateTime.Now.ToString("yyyy-MM-dd");
        foreach (var route in new[] { "/api/diagnostics/logs/today", $"/api/diagnostics/logs?startDate={today}&endDate={today}" })
        {
            using var response = await agent.Http.GetAsync(route);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("application/zip", response.Content.Headers.ContentType?.MediaType);
            using var archive = new ZipArchive(await response.Content.ReadAsStreamAsync());
            // At least one entry must be one of the agent's own log files and must not be empty.
            Assert.Contains(archive.Entries, e => e.Name.StartsWith("dorrono-embedded-agent-", StringComparison.Ordinal) && e.Length > 0);
        }

        // A date that is not in yyyy-MM-dd form is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await agent.Http.GetAsync("/api/diagnostics/logs?startDate=13.12.2026")).StatusCode);
    }
}
