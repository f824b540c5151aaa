using System.Formats.Tar;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Dorrono.Generated;
using DorronoEmbedded.Tests.Http;
using DorronoEmbedded.Tests.Native;
using Xunit;
using ZstdSharp;

namespace DorronoEmbedded.Tests.LocalAgent;

/// <summary>
/// The fixture library through the running host and its HTTP API, connected to the native SDK
/// stand-in's listed device: sync admission, the device check, the package relay and the notice,
/// and the device's own ensure-SKU request. They share the stand-in tests' collection, because the
/// device's services answer whichever session registered first. Each test has an agent of its
/// own, so no operation left waiting for its package holds up the next test's.
/// </summary>
[Collection(nameof(NativeSdkStandInTests))]
public sealed class FixtureLibraryTests : IAsyncLifetime
{
    private static readonly TimeSpan StepTimeout = TimeSpan.FromSeconds(15);

    private readonly FixtureAgent agent = new();

    public Task InitializeAsync() => agent.InitializeAsync();

    public Task DisposeAsync() => agent.DisposeAsync();

    [Fact]
    public async Task A_synced_sku_waits_for_its_package_then_is_relayed_notified_and_streamed()
    {
        var sku = NewSku();
        var package = BuildPackage();
        var mark = StandInAgent.MessageMark();
        using var events = await agent.OpenFixtureEventsAsync();

        using var admitted = await agent.PostJsonAsync("/api/fixtures/sync", new { sku });
        Assert.Equal(HttpStatusCode.Accepted, admitted.StatusCode);
        var operationId = (await StandInAgent.ReadJsonAsync(admitted)).GetProperty("operationId").GetString()!;
        var listed = await agent.Http.GetStringAsync("/api/fixtures/operations");
        await agent.WaitForOperationAsync(operationId, "awaiting_package");
        using var uploaded = await agent.UploadPackageAsync(operationId, package, Sha256(package));

        Assert.Contains(operationId, listed);
        Assert.Equal(HttpStatusCode.OK, uploaded.StatusCode);
        Assert.Equal("success", (await StandInAgent.ReadJsonAsync(uploaded)).GetProperty("state").GetString());
        Assert.Equal(package, await File.ReadAllBytesAsync(StandInAgent.StoragePath("fixtures", sku)));
        Assert.Contains(
            StandInAgent.ReceivedSince(mark, "notify_sku_assets_ready"),
            message => message.GetProperty("payload").GetString() is { } payload && payload.Contains(sku) && payload.Contains("\"state\":0"));
        await events.WaitForAsync(line => line.Contains(operationId) && line.Contains("\"awaiting_package\""));
        await events.WaitForAsync(line => line.Contains(operationId) && line.Contains("\"success\""));
    }

    [Fact]
    public async Task A_package_whose_digest_does_not_match_fails_with_the_inbox_code_and_the_operation_reports_it()
    {
        using var admitted = await agent.PostJsonAsync("/api/fixtures/sync", new { sku = NewSku() });
        Assert.Equal(HttpStatusCode.Accepted, admitted.StatusCode);
        var operationId = (await StandInAgent.ReadJsonAsync(admitted)).GetProperty("operationId").GetString()!;
        await agent.WaitForOperationAsync(operationId, "awaiting_package");

        using var uploaded = await agent.UploadPackageAsync(operationId, BuildPackage(), new string('0', 64));
        var operation = await agent.WaitForOperationAsync(operationId, "completed");

        Assert.Equal(HttpStatusCode.UnprocessableEntity, uploaded.StatusCode);
        Assert.Equal("PACKAGE_DIGEST_MISMATCH", (await StandInAgent.ReadJsonAsync(uploaded)).GetProperty("code").GetString());
        Assert.Equal("failed", operation.GetProperty("state").GetString());
        Assert.Equal("PACKAGE_DIGEST_MISMATCH", operation.GetProperty("error").GetProperty("code").GetString());
    }

    [Fact]
    public async Task The_devices_ensure_sku_request_reaches_the_registered_handler_and_is_admitted()
    {
        var sku = NewSku();

        var response = await agent.CallEnsureSkuAssetsAsync(sku);
        var operations = await agent.Http.GetStringAsync("/api/fixtures/operations");

        Assert.Equal(1, response.Ret);
        Assert.Equal(3, response.Results![0].State);
        Assert.Contains($"\"sku\":\"{sku}\"", operations);
        Assert.Contains("\"trigger\":\"automatic\"", operations);
    }

    private static string NewSku() => $"FX-{Guid.NewGuid():N}"[..16];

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
    /// The agent on the real path, connected by pairing code to the stand-in's device, whose
    /// session also answers the fixture services (the stand-in's default empty reply carries no
    /// success flag, which 002 counts as a refusal) and sends the device's ensure-SKU request.
    /// </summary>
    private sealed class FixtureAgent : ConnectedStandInAgent
    {
        private IDisposable[] _fixtureAnswers = [];

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            _fixtureAnswers =
            [
                ListFixtureAssetsRequestService.Register(Device, _ => new ListFixtureAssetsResponse
                {
                    Success = true,
                    Message = "ok",
                    Fixtures = [],
                }),
                RequestFileTransferRequestService.Register(Device, request => new RequestFileTransferResponse
                {
                    Success = true,
                    Message = "ok",
                    File_name = request.File_name,
                    Remote_path = request.Remote_directory,
                }),
                NotifySkuAssetsReadyRequestService.Register(Device, _ => new NotifySkuAssetsReadyResponse
                {
                    Success = true,
                    Message = "ok",
                }),
            ];
        }

        public override async Task DisposeAsync()
        {
            foreach (var answer in _fixtureAnswers)
            {
                answer.Dispose();
            }

            await base.DisposeAsync();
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
                var response = Device.Call<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse>(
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
