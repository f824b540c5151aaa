using System.Text.Json;
using Dorrono;
using Dorrono.Generated;
using DorronoEmbedded.Tests.Native;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// One agent on the real path for a test class: "serve --port auto --json --startup-id" without
/// --mock-device, run as Program.Main runs it, so DORRONO.Embedded's session factory loads the native SDK
/// stand-in named by DORRONO_SDK_NATIVE_DLL (the libimos_sdk.so the build places beside the tests).
/// The stand-in keeps its defaults: one device, STUB-DEVICE-0001 on 127.0.0.1, and its folder
/// beside the library. Its library, log and device are one per process, so the classes that use
/// it share the stand-in tests' collection.
/// </summary>
public class StandInAgent : AgentFixture
{
    public const string DeviceId = "STUB-DEVICE-0001";

    public DorronoSdkLibrary Library => NativeSdkStandIn.Library;

    public static string HomeDirectory =>
        Environment.GetEnvironmentVariable("DORRONO_STUB_HOME") is { Length: > 0 } home
            ? home
            : Path.Combine(Path.GetDirectoryName(NativeSdkStandIn.LibraryPath)!, "dorrono-stub-home");

    public static string StoragePath(params string[] parts) => Path.Combine([HomeDirectory, "storage", .. parts]);

    /// <summary>
    /// No "--mock-device": the real path.
    /// </summary>
    protected override string[] ModeArgs => [];

    public override async Task InitializeAsync()
    {
        // DORRONO.Embedded reads DORRONO_SDK_NATIVE_DLL; without it, the stand-in beside the tests is named there.
        Environment.SetEnvironmentVariable("DORRONO_SDK_NATIVE_DLL", NativeSdkStandIn.LibraryPath);
        // Loaded before the agent's first session: loading it anew later would end the SDK log the
        // agent started.
        _ = NativeSdkStandIn.Library;
        await base.InitializeAsync();
    }

    /// <summary>
    /// A pairing code the stand-in's encoder makes for its device's address.
    /// </summary>
    public string PairCode(uint verifyCode) => NativeSdkStandIn.PairCode("127.0.0.1", verifyCode, Library);

    /// <summary>
    /// Where the stand-in's received-messages file ends now; messages after it came later.
    /// </summary>
    public static int MessageMark() => ReadReceivedMessages().Count;

    /// <summary>
    /// The messages that reached the device after the mark under the given message or service
    /// name, oldest first.
    /// </summary>
    public static IReadOnlyList<JsonElement> ReceivedSince(int mark, string name) =>
        ReadReceivedMessages()
            .Skip(mark)
            .Select(line => JsonDocument.Parse(line).RootElement.Clone())
            .Where(message => message.GetProperty("topic").GetString() == $"device/{DeviceId}/{name}")
            .ToArray();

    /// <summary>
    /// The JSON payload of the one message that reached the device after the mark under the name.
    /// </summary>
    public static JsonElement ReceivedPayload(int mark, string name) =>
        JsonDocument.Parse(Assert.Single(ReceivedSince(mark, name)).GetProperty("payload").GetString()!).RootElement.Clone();

    private static IReadOnlyList<string> ReadReceivedMessages()
    {
        var path = Path.Combine(HomeDirectory, "received-messages.jsonl");
        return File.Exists(path) ? File.ReadAllLines(path) : [];
    }
}

/// <summary>
/// The agent connected to the stand-in's device by a pairing code, and a session of its own that
/// plays the device: it answers the services whose reply the agent reads (the stand-in answers an
/// unanswered call with an empty reply) and publishes the device's machine status.
/// </summary>
public class ConnectedStandInAgent : StandInAgent
{
    public const string RefusedCameraId = "camera-offline";

    private readonly List<IDisposable> _answers = [];

    public Session Device { get; private set; } = null!;

    /// <summary>
    /// Main-light devices the device reports.
    /// </summary>
    public string MainLightId { get; } = $"main-light-{Guid.NewGuid():N}"[..20];

    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        using var connected = await PostAsync("/api/session/connect-by-pair-code", new { pairCode = PairCode(4242), deviceId = DeviceId });
        Assert.True(connected.IsSuccessStatusCode, await connected.Content.ReadAsStringAsync());

        Device = Session.Create(Library);
        Device.ConnectDeviceInfoV2(DeviceId);
        Device.WaitForConnected(1000);
        _answers.Add(GetGCodeListRequestService.Register(Device, _ => new GetGCodeListResponse
        {
            Success = true,
            File_names = Directory.Exists(StoragePath("gcode"))
                ? Directory.GetFiles(StoragePath("gcode")).Select(Path.GetFileName).OfType<string>().ToList()
                : [],
        }));
        _answers.Add(ListPeripheralDevicesRequestService.Register(Device, _ => new ListPeripheralDevicesResponse
        {
            Devices = [new PeripheralDeviceDescriptor { Device_id = MainLightId, Display_name = "Main light", Online = true }],
        }));
        _answers.Add(GetPeripheralCapabilitiesRequestService.Register(Device, request => new GetPeripheralCapabilitiesResponse
        {
            Success = true,
            Device = new PeripheralDeviceDescriptor { Device_id = request.Device_id ?? string.Empty, Display_name = "Main light", Online = true },
        }));
        _answers.Add(GetRtspUrlRequestService.Register(Device, request => request.Camera_id == RefusedCameraId
            ? new GetRtspUrlResponse { Success = false, Message = $"{request.Camera_id} is not streaming" }
            : new GetRtspUrlResponse
            {
                Success = true,
                Rtsp_url = $"rtsp://{request.Client_host}:8554/{request.Camera_id}",
                Expires_in_sec = 90,
            }));
        _answers.Add(ConfigureCameraStreamRequestService.Register(Device, request => new ConfigureCameraStreamResponse
        {
            Success = true,
            Applied_format = request.Format,
            Topic_name = $"camera/{request.Camera_id}/stream",
        }));
    }

    public override async Task DisposeAsync()
    {
        foreach (var answer in _answers)
        {
            answer.Dispose();
        }

        Device?.Dispose();
        await base.DisposeAsync();
    }
}
