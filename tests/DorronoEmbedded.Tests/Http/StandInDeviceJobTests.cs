using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using Dorrono;
using Dorrono.Generated;
using DorronoEmbedded.Tests.Native;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// The device jobs of the agent's HTTP API on the real path: each request goes through DORRONO.Embedded's
/// service and the SDK's session into the native SDK stand-in, and what the device received is read
/// back from the stand-in's received-messages file and storage folder.
/// </summary>
[Collection(nameof(NativeSdkStandInTests))]
public sealed class StandInDeviceJobTests(ConnectedStandInAgent agent) : IClassFixture<ConnectedStandInAgent>
{
    [Fact]
    public async Task Jog_publishes_the_axis_step_and_feed_of_the_request()
    {
        var mark = StandInAgent.MessageMark();
        // Dividing by 8 gives a multiple of 0.125, which is exact as a double, so the published
        // step_size can be compared for equality after the JSON round trip.
        var stepSize = Random.Shared.Next(1, 1000) / 8.0;
        var feedRate = Random.Shared.Next(100, 5000);

        // The axis is sent in lower case; the device receives it as a number, with z published as
        // 2.
        using var response = await agent.PostAsync("/api/jog", new { axis = "z", stepSize, feedRate });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // ReceivedPayload asserts that exactly one jog_command arrived after the mark and parses
        // its JSON payload.
        var jog = StandInAgent.ReceivedPayload(mark, "jog_command");
        Assert.Equal(2, jog.GetProperty("axis").GetInt32());
        Assert.Equal(stepSize, jog.GetProperty("step_size").GetDouble());
        Assert.Equal(feedRate, jog.GetProperty("feed_rate").GetDouble());
    }

    [Fact]
    public async Task Zero_set_publishes_set_zero_for_the_axis_and_centering_mode()
    {
        var mark = StandInAgent.MessageMark();

        // A centeringMode of 2 is accepted; 3 is refused in the theory below.
        using var response = await agent.PostAsync("/api/zero/set", new { axis = "y", centeringMode = 2 });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var zero = StandInAgent.ReceivedPayload(mark, "zero_set_command");
        // Set and return share the zero_set_command topic: command 0 sets the zero, 1 returns to
        // it, and the axis letter is published in upper case.
        Assert.Equal(0, zero.GetProperty("command").GetInt32());
        Assert.Equal("Y", zero.GetProperty("axis").GetString());
        Assert.Equal(2, zero.GetProperty("centering_mode").GetInt32());
    }

    [Fact]
    public async Task Zero_return_publishes_return_zero_for_the_axis()
    {
        var mark = StandInAgent.MessageMark();

        using var response = await agent.PostAsync("/api/zero/return", new { axis = "a" });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var zero = StandInAgent.ReceivedPayload(mark, "zero_set_command");
        Assert.Equal(1, zero.GetProperty("command").GetInt32());
        Assert.Equal("A", zero.GetProperty("axis").GetString());
        // A return carries no centering_mode at all, not a default value.
        Assert.False(zero.TryGetProperty("centering_mode", out _));
    }

    /// <summary>
    /// Each case breaks one rule: an unknown axis W, a zero feed rate, or centering mode 3.
    /// </summary>
    [Theory]
    [InlineData("/api/jog", "{\"axis\":\"W\",\"stepSize\":1,\"feedRate\":100}")]
    [InlineData("/api/jog", "{\"axis\":\"X\",\"stepSize\":1,\"feedRate\":0}")]
    [InlineData("/api/zero/set", "{\"axis\":\"X\",\"centeringMode\":3}")]
    public async Task A_motion_value_out_of_range_is_a_bad_request_and_reaches_no_device(string path, string body)
    {
        var mark = StandInAgent.MessageMark();

        using var response = await agent.SendAsync("POST", path, body);

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        // An unchanged line count shows the request was refused before anything was published to
        // the device.
        Assert.Equal(mark, StandInAgent.MessageMark());
    }

    [Fact]
    public async Task Measuring_start_calls_measuring_control_with_the_setup_and_part_height()
    {
        var mark = StandInAgent.MessageMark();
        var setupIndex = Random.Shared.Next(1, 50);
        // Quarter steps keep partHeight exact as a double for the equality check.
        var partHeight = Random.Shared.Next(1, 400) / 4.0;

        using var response = await agent.PostAsync("/api/measuring/start", new { setupIndex, partHeight });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var call = StandInAgent.ReceivedPayload(mark, "measuring_control");
        // The published names differ from the request: setupIndex becomes setup_idx and partHeight
        // becomes partheight, under the action start.
        Assert.Equal("start", call.GetProperty("action").GetString());
        Assert.Equal(setupIndex, call.GetProperty("setup_idx").GetInt32());
        Assert.Equal(partHeight, call.GetProperty("partheight").GetDouble());
    }

    [Fact]
    public async Task Program_commands_reach_the_device_in_order_and_the_last_one_is_reported()
    {
        var mark = StandInAgent.MessageMark();
        var program = $"part-{Guid.NewGuid():N}.nc";

        // Only start names the program; pause, resume and stop send an empty gCode, so the program
        // name they publish has to come from the agent.
        foreach (var (command, gCode) in new[] { ("start", program), ("pause", ""), ("resume", ""), ("stop", "") })
        {
            using var response = await agent.PostAsync($"/api/program/{command}", new { gCode });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }

        // last-command reports the most recent request under recorded, with the name the agent
        // resolved and whether publishing succeeded.
        var last = (await agent.GetJsonAsync("/api/program/last-command")).GetProperty("recorded");
        var published = StandInAgent.ReceivedSince(mark, "program_command")
            .Select(message => JsonDocument.Parse(message.GetProperty("payload").GetString()!).RootElement)
            .ToArray();
        // The published command codes follow request order: start 0, pause 1, resume 3, stop 2.
        Assert.Equal([0, 1, 3, 2], published.Select(payload => payload.GetProperty("command").GetInt32()));
        // Every message carries the started program's name, including the three sent with an empty
        // gCode.
        Assert.All(published, payload => Assert.Equal(program, payload.GetProperty("program_name").GetString()));
        Assert.Equal("stop", last.GetProperty("command").GetString());
        Assert.Equal(program, last.GetProperty("resolvedProgramName").GetString());
        Assert.True(last.GetProperty("publishSucceeded").GetBoolean());
    }

    [Fact]
    public async Task Current_program_is_the_one_the_device_reports_in_its_machine_status()
    {
        var program = $"running-{Guid.NewGuid():N}.nc";
        // A minimal machine status in JSON: the program name the agent should report and an
        // operational_state of 1.
        var status = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { program_name = program, operational_state = 1 }));

        // The agent subscribes once its session's warm-up has passed, so the device repeats its
        // status until the agent has one.
        var deadline = DateTime.UtcNow + TimeSpan.FromSeconds(10);
        JsonElement current;
        do
        {
            // Published from the device session under the machine status message name, with device
            // scope and JSON encoding. The loop repeats it every 100 ms until the reported program
            // matches or 10 seconds pass.
            agent.Device.PublishRawName(MachineStatus.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, status, dorrono_encoding_t.DORRONO_ENCODING_JSON, 1);
            await Task.Delay(100);
            current = await agent.GetJsonAsync("/api/program/current");
        }
        while (current.GetProperty("programName").GetString() != program && DateTime.UtcNow < deadline);

        // If the deadline passed without a match, this assert fails and shows the last reported
        // name.
        Assert.Equal(program, current.GetProperty("programName").GetString());
        Assert.True(current.GetProperty("isConnected").GetBoolean());
    }

    [Fact]
    public async Task GCode_upload_stores_the_files_bytes_in_the_devices_storage()
    {
        var name = $"upload-{Guid.NewGuid():N}.nc";
        var bytes = Encoding.ASCII.GetBytes($"G21\nG0 X{Random.Shared.Next(1000)} Y{Random.Shared.Next(1000)}\nM30\n");

        using var response = await agent.Http.PostAsync("/api/gcodes/upload", GCodeForm(name, bytes));

        var result = await StandInAgent.ReadJsonAsync(response, HttpStatusCode.OK);
        Assert.Equal(name, result.GetProperty("fileName").GetString());
        Assert.Equal($"/gcode/{name}", result.GetProperty("remotePath").GetString());
        // An exact byte comparison, so any change to the content on the way fails the test.
        Assert.Equal(bytes, await File.ReadAllBytesAsync(StandInAgent.StoragePath("gcode", name)));
    }

    [Fact]
    public async Task GCode_upload_and_start_stores_the_file_then_starts_it()
    {
        var mark = StandInAgent.MessageMark();
        var name = $"start-{Guid.NewGuid():N}.nc";
        var bytes = Encoding.ASCII.GetBytes("G21\nG1 Z-1 F200\nM30\n");

        using var response = await agent.Http.PostAsync("/api/gcodes/upload-and-start", GCodeForm(name, bytes));

        // started true means the upload and the start both succeeded in one request.
        Assert.True((await StandInAgent.ReadJsonAsync(response, HttpStatusCode.OK)).GetProperty("started").GetBoolean());
        Assert.Equal(bytes, await File.ReadAllBytesAsync(StandInAgent.StoragePath("gcode", name)));
        Assert.Single(StandInAgent.ReceivedSince(mark, "get_gcode_list"));
        var start = StandInAgent.ReceivedPayload(mark, "program_command");
        // The single program_command is a start (0) for the uploaded name.
        Assert.Equal(0, start.GetProperty("command").GetInt32());
        Assert.Equal(name, start.GetProperty("program_name").GetString());
    }

    [Fact]
    public async Task GCode_list_is_the_devices_list()
    {
        var name = $"listed-{Guid.NewGuid():N}.nc";
        using (var uploaded = await agent.Http.PostAsync("/api/gcodes/upload", GCodeForm(name, "G0 X0\n"u8.ToArray())))
        {
            Assert.Equal(HttpStatusCode.OK, uploaded.StatusCode);
        }

        // The list comes from the device's get_gcode_list answer, which the fixture builds from
        // the storage folder, so the file just uploaded must appear in it.
        var names = JsonSerializer.Deserialize<string[]>(await agent.Http.GetStringAsync("/api/gcodes"))!;

        Assert.Contains(name, names);
    }

    [Fact]
    public async Task GCode_upload_without_a_file_is_a_bad_request_and_stores_nothing()
    {
        var mark = StandInAgent.MessageMark();
        // The form has a name field but no file part.
        using var form = new MultipartFormDataContent { { new StringContent("part.nc"), "name" } };

        using var response = await agent.Http.PostAsync("/api/gcodes/upload", form);

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Equal(mark, StandInAgent.MessageMark());
    }

    [Fact]
    public async Task Main_light_devices_are_the_peripherals_the_device_lists()
    {
        using var response = await agent.Http.GetAsync("/api/led/devices");

        // The fixture's device lists exactly one peripheral; the agent maps its Device_id and
        // Display_name to deviceId and displayName.
        var device = Assert.Single((await StandInAgent.ReadJsonAsync(response, HttpStatusCode.OK)).GetProperty("devices").EnumerateArray());
        Assert.Equal(agent.MainLightId, device.GetProperty("deviceId").GetString());
        Assert.Equal("Main light", device.GetProperty("displayName").GetString());
    }

    [Fact]
    public async Task Main_light_capabilities_ask_the_device_for_the_requested_peripheral()
    {
        var mark = StandInAgent.MessageMark();

        using var response = await agent.Http.GetAsync($"/api/led/main-light/capabilities?deviceId={agent.MainLightId}");

        var result = await StandInAgent.ReadJsonAsync(response, HttpStatusCode.OK);
        // The deviceId from the query string reaches the device as device_id, and the fixture
        // echoes it back in the descriptor.
        Assert.Equal(agent.MainLightId, StandInAgent.ReceivedPayload(mark, "get_peripheral_capabilities").GetProperty("device_id").GetString());
        Assert.True(result.GetProperty("success").GetBoolean());
        Assert.Equal(agent.MainLightId, result.GetProperty("device").GetProperty("deviceId").GetString());
    }

    [Fact]
    public async Task Rtsp_url_is_the_address_the_device_gives_for_the_camera_and_client()
    {
        var mark = StandInAgent.MessageMark();
        var cameraId = $"camera-{Random.Shared.Next(1, 99)}";

        // The fixture builds the URL from the request's client host and camera id on port 8554,
        // with a 90-second expiry, which the last two asserts check.
        using var response = await agent.PostAsync("/api/video/rtsp-url", new { cameraId, clientHost = "127.0.0.1" });

        var result = await StandInAgent.ReadJsonAsync(response, HttpStatusCode.OK);
        var call = StandInAgent.ReceivedPayload(mark, "get_rtsp_url");
        Assert.Equal(cameraId, call.GetProperty("camera_id").GetString());
        Assert.Equal("127.0.0.1", call.GetProperty("client_host").GetString());
        Assert.Equal($"rtsp://127.0.0.1:8554/{cameraId}", result.GetProperty("rtspUrl").GetString());
        Assert.Equal(90u, result.GetProperty("expiresInSec").GetUInt32());
    }

    [Fact]
    public async Task Rtsp_url_the_device_refuses_is_unprocessable_with_the_devices_message()
    {
        // This camera id makes the fixture answer Success false with a message; the agent turns
        // that into 422 and passes the message through.
        using var response = await agent.PostAsync("/api/video/rtsp-url", new { cameraId = ConnectedStandInAgent.RefusedCameraId });

        Assert.Equal(
            $"{ConnectedStandInAgent.RefusedCameraId} is not streaming",
            (await StandInAgent.ReadJsonAsync(response, HttpStatusCode.UnprocessableEntity)).GetProperty("message").GetString());
    }

    [Fact]
    public async Task Stream_configure_sends_the_camera_and_format_and_answers_what_the_device_applied()
    {
        var mark = StandInAgent.MessageMark();
        // The format is a random value from 1 to 4, so the echo checks cannot pass on a fixed
        // default.
        var format = (uint)Random.Shared.Next(1, 5);

        using var response = await agent.PostAsync("/api/video/stream/configure", new { cameraId = "camera-1", format });

        var result = await StandInAgent.ReadJsonAsync(response, HttpStatusCode.OK);
        var call = Assert.Single(StandInAgent.ReceivedSince(mark, "configure_camera_stream"));
        // This service's payload is binary, so the recorded message holds it base64-encoded under
        // payload_base64, and the generated request type decodes it.
        var request = ConfigureCameraStreamRequest.FromDorronoPayloadBytes(Convert.FromBase64String(call.GetProperty("payload_base64").GetString()!))!;
        Assert.Equal("camera-1", request.Camera_id);
        Assert.Equal(format, request.Format);
        // appliedFormat is what the device answered; the fixture echoes the requested format.
        Assert.Equal(format, result.GetProperty("appliedFormat").GetUInt32());
        Assert.Equal("camera/camera-1/stream", result.GetProperty("topicName").GetString());
    }

    [Fact]
    public async Task Diagnostic_logs_carry_the_sdks_package_of_its_own_log()
    {
        // The stand-in logs each transfer, so an upload leaves a line only this run wrote.
        var name = $"logged-{Guid.NewGuid():N}.nc";
        using (var uploaded = await agent.Http.PostAsync("/api/gcodes/upload", GCodeForm(name, "G0 X0\n"u8.ToArray())))
        {
            Assert.Equal(HttpStatusCode.OK, uploaded.StatusCode);
        }

        using var response = await agent.Http.GetAsync("/api/diagnostics/logs/today");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        using var zip = new ZipArchive(new MemoryStream(await response.Content.ReadAsByteArrayAsync()));
        // The agent's diagnostic zip carries the SDK's own log package as a tar under sdk/.
        var sdkPackage = zip.GetEntry("sdk/dorrono-sdk-logs.tar");
        Assert.NotNull(sdkPackage);
        // The tar must contain the GUID file name, which only this run's upload could have logged.
        Assert.True(NativeSdkStandIn.LogPackageHolds(sdkPackage.Open(), name));
    }

    /// <summary>
    /// A multipart form whose only part is the file field, named after the G-code file.
    /// </summary>
    private static MultipartFormDataContent GCodeForm(string name, byte[] bytes) =>
        new() { { new ByteArrayContent(bytes), "file", name } };
}
