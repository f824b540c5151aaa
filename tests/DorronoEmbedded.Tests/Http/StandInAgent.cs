using System.Text;
using System.Text.Json;
using Dorrono;
using Dorrono.Generated;
using DorronoEmbedded.Tests.LocalAgent;
using Xunit;

namespace DorronoEmbedded.Tests.Http;

/// <summary>
/// One agent on the real path for a test class: "serve --port auto --json --startup-id" without
/// --mock-device, run as Program.Main runs it, so 002's session factory loads the native SDK
/// stand-in named by DORRONO_SDK_NATIVE_DLL (the libimos_sdk.so the build places beside the tests).
/// The stand-in keeps its defaults: one device, STUB-DEVICE-0001 on 127.0.0.1, and its folder
/// beside the library. Its library, log and device are one per process, so the classes that use
/// it share the stand-in tests' collection.
/// </summary>
public class StandInAgent : IAsyncLifetime
{
    public const string DeviceId = "STUB-DEVICE-0001";

    private static readonly string LibraryPath = ResolveLibraryPath();

    /// <summary>
    /// Loaded before the agent's first session, like the other stand-in tests' library: loading it
    /// anew later would end the SDK log the agent started.
    /// </summary>
    private static readonly Lazy<DorronoSdkLibrary> SharedLibrary = new(() => DorronoSdk.GetDefaultLibrary(LibraryPath));

    private CliTestAgent? _serve;

    public HttpClient Http => _serve!.Http;

    public DorronoSdkLibrary Library => SharedLibrary.Value;

    public static string HomeDirectory =>
        Environment.GetEnvironmentVariable("DORRONO_STUB_HOME") is { Length: > 0 } home
            ? home
            : Path.Combine(Path.GetDirectoryName(LibraryPath)!, "dorrono-stub-home");

    public static string StoragePath(params string[] parts) => Path.Combine([HomeDirectory, "storage", .. parts]);

    public virtual async Task InitializeAsync()
    {
        _ = SharedLibrary.Value;
        _serve = await CliTestAgent.StartAsync([]);
    }

    public virtual async Task DisposeAsync()
    {
        if (_serve is not null)
        {
            await _serve.DisposeAsync();
        }
    }

    /// <summary>
    /// A pairing code the stand-in's encoder makes for its device's address.
    /// </summary>
    public string PairCode(uint verifyCode) => DorronoSdk.PairingCodeEncode(1, 0x7F000001, verifyCode, Library);

    public async Task<HttpResponseMessage> PostJsonAsync(string path, object body) =>
        await Http.PostAsync(path, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"));

    public static async Task<JsonElement> ReadJsonAsync(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.Clone();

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

    /// <summary>
    /// 002 reads DORRONO_SDK_NATIVE_DLL; without it, the stand-in beside the tests is named there.
    /// </summary>
    private static string ResolveLibraryPath()
    {
        var configured = Environment.GetEnvironmentVariable("DORRONO_SDK_NATIVE_DLL");
        if (!string.IsNullOrWhiteSpace(configured))
        {
            return Path.GetFullPath(configured);
        }

        var path = Path.Combine(AppContext.BaseDirectory, "libimos_sdk.so");
        Environment.SetEnvironmentVariable("DORRONO_SDK_NATIVE_DLL", path);
        return path;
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
        using var connected = await PostJsonAsync("/api/session/connect-by-pair-code", new { pairCode = PairCode(4242), deviceId = DeviceId });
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
