/*
 * Each operation takes an SDK session the caller already holds. With it, the caller can list
 * assets for a set of SKUs, upload a packaged directory, and report a per-SKU ensure state with a
 * message.
 */
namespace DORRONO.Embedded.Services;

/// <summary>
/// Fixture 访问线：SDK 会话 + CAME 服务安装/上传 + asset 清单查询。
/// </summary>
public interface IFixtureDeviceService
{
    Task<FixtureAssetListResult> ListAssetsAsync(
        IDorronoSdkSession capturedSession,
        IReadOnlyList<string> skus,
        CancellationToken ct = default);

    /// <summary>
    /// Both the source inputPath and the built package's path and byte length are passed.
    /// </summary>
    Task UploadDirectoryPackageAsync(
        IDorronoSdkSession capturedSession,
        string inputPath,
        string packagePath,
        long packageLength,
        CancellationToken ct = default);

    Task NotifySkuResultAsync(
        IDorronoSdkSession capturedSession,
        string sku,
        FixtureEnsureState state,
        string message,
        CancellationToken ct = default);
}
