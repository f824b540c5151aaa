using System.Formats.Tar;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Dorrono;
using Dorrono.Generated;
using DORRONO.Embedded.LocalAgent.Hosting;
using DORRONO.Embedded.LocalAgent.Security;
using DorronoEmbedded.Tests.Native;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;
using ZstdSharp;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// The fixture library through the running host and its HTTP API, connected to the native SDK
/// stand-in's listed device: sync admission, the device check, the package relay and the notice,
/// and the device's own ensure-SKU request. They share the stand-in tests' collection, because the
/// device's services answer whichever session registered first.
/// </summary>
[Collection(nameof(NativeSdkStandInTests))]
public sealed class FixtureLibraryTests
{
    private static readonly TimeSpan StepTimeout = TimeSpan.FromSeconds(15);

    [Fact]
    public async Task A_synced_sku_waits_for_its_package_then_is_relayed_notified_and_streamed()
    {
        await using var agent = await StandInAgent.StartAsync();
        var sku = NewSku();
        var package = BuildPackage();
        using var events = await agent.OpenFixtureEventsAsync();

        using var admitted = await agent.Http.PostAsync("/api/fixtures/sync", Json(new { sku }));
        Assert.Equal(HttpStatusCode.Accepted, admitted.StatusCode);
        var operationId = (await ReadJsonAsync(admitted)).GetProperty("operationId").GetString()!;
        var listed = await agent.Http.GetStringAsync("/api/fixtures/operations");
        await agent.WaitForOperationAsync(operationId, "awaiting_package");
        using var uploaded = await agent.UploadPackageAsync(operationId, package, Sha256(package));

        Assert.Contains(operationId, listed);
        Assert.Equal(HttpStatusCode.OK, uploaded.StatusCode);
        Assert.Equal("success", (await ReadJsonAsync(uploaded)).GetProperty("state").GetString());
        Assert.Equal(package, await File.ReadAllBytesAsync(Path.Combine(StandIn.HomeDirectory, "storage", "fixtures", sku)));
        Assert.Contains(
            StandIn.ReceivedMessages(),
            message => message.Contains("\"notify_sku_assets_ready\"") && message.Contains(sku) && message.Contains("\\\"state\\\":0"));
        await events.WaitForAsync(line => line.Contains(operationId) && line.Contains("\"awaiting_package\""));
        await events.WaitForAsync(line => line.Contains(operationId) && line.Contains("\"success\""));
    }

    [Fact]
    public async Task A_package_whose_digest_does_not_match_fails_with_the_inbox_code_and_the_operation_reports_it()
    {
        await using var agent = await StandInAgent.StartAsync();
        using var admitted = await agent.Http.PostAsync("/api/fixtures/sync", Json(new { sku = NewSku() }));
        Assert.Equal(HttpStatusCode.Accepted, admitted.StatusCode);
        var operationId = (await ReadJsonAsync(admitted)).GetProperty("operationId").GetString()!;
        await agent.WaitForOperationAsync(operationId, "awaiting_package");

        using var uploaded = await agent.UploadPackageAsync(operationId, BuildPackage(), new string('0', 64));
        var operation = await agent.WaitForOperationAsync(operationId, "completed");

        Assert.Equal(HttpStatusCode.UnprocessableEntity, uploaded.StatusCode);
        Assert.Equal("PACKAGE_DIGEST_MISMATCH", (await ReadJsonAsync(uploaded)).GetProperty("code").GetString());
        Assert.Equal("failed", operation.GetProperty("state").GetString());
        Assert.Equal("PACKAGE_DIGEST_MISMATCH", operation.GetProperty("error").GetProperty("code").GetString());
    }

    [Fact]
    public async Task The_devices_ensure_sku_request_reaches_the_registered_handler_and_is_admitted()
    {
        await using var agent = await StandInAgent.StartAsync();
        var sku = NewSku();

        var response = await agent.CallEnsureSkuAssetsAsync(sku);
        var operations = await agent.Http.GetStringAsync("/api/fixtures/operations");

        Assert.Equal(1, response.Ret);
        Assert.Equal(3, response.Results![0].State);
        Assert.Contains($"\"sku\":\"{sku}\"", operations);
        Assert.Contains("\"trigger\":\"automatic\"", operations);
    }

    private static string NewSku() => $"FX-{Guid.NewGuid():N}"[..16];

    private static StringContent Json(object value) =>
        new(JsonSerializer.Serialize(value), Encoding.UTF8, "application/json");

    private static async Task<JsonElement> ReadJsonAsync(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.Clone();

    private static string Sha256(byte[] bytes) => Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant();

    /// <summary>
    /// A one-SKU package by the validator's rules: ustar entries with data.yaml at the root,
    /// zstd-compressed.
    /// </summary>
    private static byte[] BuildPackage()
    {
        using var tar = new MemoryStream();
        using (var writer = new TarWriter(tar, TarEntryFormat.Ustar, leaveOpen: true))
        {
            writer.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, "data.yaml")
            {
                DataStream = new MemoryStream(Encoding.UTF8.GetBytes($"id: {Guid.NewGuid():N}\n")),
            });
        }

        using var compressor = new Compressor();
        return compressor.Wrap(tar.ToArray()).ToArray();
    }

    /// <summary>
    /// The stand-in library as 002 loads it, and the folder where it keeps storage and the
    /// received-messages file.
    /// </summary>
    private static class StandIn
    {
        public const string DeviceId = "STUB-DEVICE-0001";

        public static readonly string LibraryPath = ResolveLibraryPath();

        public static readonly Lazy<DorronoSdkLibrary> Library = new(() => DorronoSdk.GetDefaultLibrary(LibraryPath));

        public static string HomeDirectory =>
            Environment.GetEnvironmentVariable("DORRONO_STUB_HOME") is { Length: > 0 } home
                ? home
                : Path.Combine(Path.GetDirectoryName(LibraryPath)!, "dorrono-stub-home");

        public static IReadOnlyList<string> ReceivedMessages() =>
            File.ReadAllLines(Path.Combine(HomeDirectory, "received-messages.jsonl"));

        /// <summary>
        /// 002 reads DORRONO_SDK_NATIVE_DLL; without it, the stand-in the build places beside the
        /// tests is named there, the same library the native stand-in tests load.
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
    /// The agent's host as the program builds it, on a free loopback port, connected by pairing
    /// code to the stand-in's device. A session of its own plays the device: it answers the
    /// fixture services (the stand-in's default empty reply carries no success flag, which 002
    /// counts as a refusal) and sends the device's ensure-SKU request.
    /// </summary>
    private sealed class StandInAgent : IAsyncDisposable
    {
        private readonly IHost _host;
        private readonly Session _device;
        private readonly IDisposable[] _answers;

        private StandInAgent(IHost host, HttpClient http, Session device, IDisposable[] answers)
        {
            _host = host;
            Http = http;
            _device = device;
            _answers = answers;
        }

        public HttpClient Http { get; }

        public static async Task<StandInAgent> StartAsync()
        {
            var library = StandIn.Library.Value;
            var baseUrl = $"http://127.0.0.1:{FreePort()}";
            var host = LocalAgentHost.CreateHostBuilder(["--urls", baseUrl]).Build();
            await host.StartAsync();
            var token = await host.Services.GetRequiredService<AgentTokenStore>().GetOrCreateTokenAsync();
            var http = new HttpClient { BaseAddress = new Uri(baseUrl), Timeout = StepTimeout * 2 };
            http.DefaultRequestHeaders.Add("X-DORRONO-Agent-Token", token);

            var pairCode = DorronoSdk.PairingCodeEncode(1, 0x7F000001, 4242, library);
            using var connected = await http.PostAsync(
                "/api/session/connect-by-pair-code",
                Json(new { pairCode, deviceId = StandIn.DeviceId }));
            Assert.True(connected.IsSuccessStatusCode, await connected.Content.ReadAsStringAsync());

            var device = Session.Create(library);
            device.ConnectDeviceInfoV2(StandIn.DeviceId);
            device.WaitForConnected(1000);
            IDisposable[] answers =
            [
                ListFixtureAssetsRequestService.Register(device, _ => new ListFixtureAssetsResponse
                {
                    Success = true,
                    Message = "ok",
                    Fixtures = [],
                }),
                RequestFileTransferRequestService.Register(device, request => new RequestFileTransferResponse
                {
                    Success = true,
                    Message = "ok",
                    File_name = request.File_name,
                    Remote_path = request.Remote_directory,
                }),
                NotifySkuAssetsReadyRequestService.Register(device, _ => new NotifySkuAssetsReadyResponse
                {
                    Success = true,
                    Message = "ok",
                }),
            ];
            return new StandInAgent(host, http, device, answers);
        }

        public async Task<FixtureEvents> OpenFixtureEventsAsync()
        {
            var response = await Http.GetAsync("/api/events/fixture-library-sync", HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            return new FixtureEvents(response);
        }

        public async Task<HttpResponseMessage> UploadPackageAsync(string operationId, byte[] package, string digest)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, $"/api/fixtures/operations/{operationId}/package")
            {
                Content = new ByteArrayContent(package),
            };
            request.Headers.Add("X-DORRONO-Package-Scope", "sku");
            request.Headers.Add("X-DORRONO-Package-Digest", digest);
            request.Headers.Add("X-DORRONO-Catalog-Digest", new string('c', 64));
            return await Http.SendAsync(request);
        }

        public async Task<JsonElement> WaitForOperationAsync(string operationId, string phase)
        {
            var deadline = DateTime.UtcNow + StepTimeout;
            while (true)
            {
                var operation = JsonDocument.Parse(await Http.GetStringAsync($"/api/fixtures/operations/{operationId}")).RootElement.Clone();
                if (operation.GetProperty("phase").GetString() == phase)
                {
                    return operation;
                }

                Assert.True(DateTime.UtcNow < deadline, $"operation never reached {phase}: {operation}");
                await Task.Delay(100);
            }
        }

        /// <summary>
        /// The agent registers its handler once the session's warm-up has passed; until then the
        /// stand-in answers the call itself, with no Ret.
        /// </summary>
        public async Task<EnsureSkuAssetsResponse> CallEnsureSkuAssetsAsync(string sku)
        {
            var deadline = DateTime.UtcNow + StepTimeout;
            while (true)
            {
                var response = _device.Call<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse>(
                    new EnsureSkuAssetsRequest { Skus = [sku] },
                    2000);
                if (response.IsValid.Ret)
                {
                    return response;
                }

                Assert.True(DateTime.UtcNow < deadline, "the agent never registered its ensure-SKU handler");
                await Task.Delay(200);
            }
        }

        public async ValueTask DisposeAsync()
        {
            foreach (var answer in _answers)
            {
                answer.Dispose();
            }

            _device.Dispose();
            Http.Dispose();
            await _host.StopAsync();
            _host.Dispose();
        }

        private static int FreePort()
        {
            using var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }

    /// <summary>
    /// Collects the data lines of the fixture SSE stream in the background.
    /// </summary>
    private sealed class FixtureEvents : IDisposable
    {
        private readonly HttpResponseMessage _response;
        private readonly List<string> _lines = [];
        private readonly CancellationTokenSource _stop = new();

        public FixtureEvents(HttpResponseMessage response)
        {
            _response = response;
            _ = ReadAsync();
        }

        public async Task WaitForAsync(Func<string, bool> match)
        {
            var deadline = DateTime.UtcNow + StepTimeout;
            while (true)
            {
                lock (_lines)
                {
                    if (_lines.Any(match))
                    {
                        return;
                    }
                }

                Assert.True(DateTime.UtcNow < deadline, "the expected fixture sync event never arrived");
                await Task.Delay(100);
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            _response.Dispose();
        }

        private async Task ReadAsync()
        {
            try
            {
                using var reader = new StreamReader(await _response.Content.ReadAsStreamAsync(_stop.Token));
                while (await reader.ReadLineAsync(_stop.Token) is { } line)
                {
                    if (line.StartsWith("data: ", StringComparison.Ordinal))
                    {
                        lock (_lines)
                        {
                            _lines.Add(line);
                        }
                    }
                }
            }
            catch (Exception exception) when (exception is OperationCanceledException or IOException or ObjectDisposedException)
            {
            }
        }
    }
}
