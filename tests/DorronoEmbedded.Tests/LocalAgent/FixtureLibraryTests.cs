using System.Net;
using System.Text.Json;
using DORRONO.Embedded.Services;
using Dorrono.Generated;
using DorronoEmbedded.Tests.Http;
using DorronoEmbedded.Tests.Native;
using Xunit;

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
    private readonly FixtureAgent agent = new();

    public Task InitializeAsync() => agent.InitializeAsync();

    public Task DisposeAsync() => agent.DisposeAsync();

    [Fact]
    public async Task A_synced_sku_waits_for_its_package_then_is_relayed_notified_and_streamed()
    {
        var sku = NewSku();
        var package = BuildPackage();
        var mark = StandInAgent.MessageMark();
        using var events = await agent.OpenEventsAsync("/api/events/fixture-library-sync");

        using var admitted = await agent.PostAsync("/api/fixtures/sync", new { sku });
        var operationId = (await StandInAgent.ReadJsonAsync(admitted, HttpStatusCode.Accepted)).GetProperty("operationId").GetString()!;
        var listed = await agent.Http.GetStringAsync("/api/fixtures/operations");
        await agent.WaitForOperationAsync(operationId, "awaiting_package");
        using var uploaded = await agent.UploadPackageAsync(operationId, package.Bytes, package.Digest);

        Assert.Contains(operationId, listed);
        Assert.Equal("success", (await StandInAgent.ReadJsonAsync(uploaded, HttpStatusCode.OK)).GetProperty("state").GetString());
        Assert.Equal(package.Bytes, await File.ReadAllBytesAsync(StandInAgent.StoragePath("fixtures", sku)));
        Assert.Contains(
            StandInAgent.ReceivedSince(mark, "notify_sku_assets_ready"),
            message => message.GetProperty("payload").GetString() is { } payload && payload.Contains(sku) && payload.Contains("\"state\":0"));
        // The stream carries each change in order: the wait for the package, then the success.
        await events.NextAsync(SyncEvent, operation => operation.GetProperty("operationId").GetString() == operationId
            && operation.GetProperty("phase").GetString() == "awaiting_package");
        await events.NextAsync(SyncEvent, operation => operation.GetProperty("operationId").GetString() == operationId
            && operation.GetProperty("state").GetString() == "success");
    }

    [Fact]
    public async Task A_package_whose_digest_does_not_match_fails_with_the_inbox_code_and_the_operation_reports_it()
    {
        using var admitted = await agent.PostAsync("/api/fixtures/sync", new { sku = NewSku() });
        var operationId = (await StandInAgent.ReadJsonAsync(admitted, HttpStatusCode.Accepted)).GetProperty("operationId").GetString()!;
        await agent.WaitForOperationAsync(operationId, "awaiting_package");

        using var uploaded = await agent.UploadPackageAsync(operationId, BuildPackage().Bytes, new string('0', 64));
        var operation = await agent.WaitForOperationAsync(operationId, "completed");

        Assert.Equal("PACKAGE_DIGEST_MISMATCH", (await StandInAgent.ReadJsonAsync(uploaded, HttpStatusCode.UnprocessableEntity)).GetProperty("code").GetString());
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
        Assert.Equal((int)FixtureEnsureState.UPLOADING, response.Results![0].State);
        Assert.Contains($"\"sku\":\"{sku}\"", operations);
        Assert.Contains("\"trigger\":\"automatic\"", operations);
    }

    private const string SyncEvent = "fixture-library-sync";

    private static string NewSku() => $"FX-{Guid.NewGuid():N}"[..16];

    /// <summary>
    /// A one-SKU package by the validator's rules: data.yaml at the root.
    /// </summary>
    private static FixturePackage BuildPackage() => FixturePackage.Build(("data.yaml", $"id: {Guid.NewGuid():N}\n"));

    /// <summary>
    /// The agent on the real path, connected by pairing code to the stand-in's device, whose
    /// session also answers the fixture services (the stand-in's default empty reply carries no
    /// success flag, which DORRONO.Embedded counts as a refusal) and sends the device's ensure-SKU request.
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

        public Task<JsonElement> WaitForOperationAsync(string operationId, string phase) =>
            WaitForAsync($"/api/fixtures/operations/{operationId}", operation => operation.GetProperty("phase").GetString() == phase);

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
}
