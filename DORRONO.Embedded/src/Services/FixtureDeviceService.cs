/*
 * Runs the fixture exchange with the device over a session the caller holds, not the current one.
 * Each public method checks its arguments and cancellation and reads the request timeout once for
 * the native call. It runs that call through ExecuteWithRequestTimeoutAsync, so the wait is
 * bounded by the same value. The reply then goes through the private EnsureSucceeded overload,
 * which the error-code argument selects over the base one. An upload takes two calls in order: a
 * transfer request that grants a ticket, then the upload by that ticket; if the ticket is refused,
 * nothing is uploaded.
 */
using DORRONO.Embedded.Configuration;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Lists the device's fixture assets, uploads fixture packages by ticket and reports per-SKU results,
/// each on the session the caller captured. A failed step is thrown with the
/// FixtureDeviceOperationErrorCode of that step at the start of its message.
/// </summary>
public sealed class FixtureDeviceService : EmbeddedSessionServiceBase, IFixtureDeviceService
{
    /// <summary>
    /// The base keeps its logger private, so this class holds its own reference for the success
    /// messages.
    /// </summary>
    private readonly ILogger<FixtureDeviceService> _logger;

    public FixtureDeviceService(
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<FixtureDeviceService> logger)
        : base(embeddedOptions, logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Hashes and incomplete entries are both asked for, so the caller can tell a damaged SKU from
    /// a missing one.
    /// </summary>
    public async Task<FixtureAssetListResult> ListAssetsAsync(
        IDorronoSdkSession capturedSession,
        IReadOnlyList<string> skus,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(capturedSession);
        ArgumentNullException.ThrowIfNull(skus);
        ct.ThrowIfCancellationRequested();
        // The native Call gets this value as its own timeout, and the base bounds the wait on that
        // call with the same configured value, so both limits agree.
        var requestTimeoutMs = GetRequestTimeoutMs();
        // ToList copies the SKUs, so the request does not hold on to the caller's list.
        var request = new ListFixtureAssetsRequest
        {
            Skus = skus.ToList(),
            Include_hashes = true,
            Include_incomplete = true
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                "fixture:list-assets",
                ct,
                () => capturedSession.Call<ListFixtureAssetsRequest, ListFixtureAssetsResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);
        // A reply without a Success field passes null, which the fixture overload of
        // EnsureSucceeded treats as done; only an explicit false throws LIST_FAILED.
        EnsureSucceeded(
            response.IsValid.Success ? response.Success : null,
            response.IsValid.Message ? response.Message : null,
            FixtureDeviceOperationErrorCode.LIST_FAILED);

        // Both an absent field and a null list become an empty array, so the result's Fixtures is
        // never null.
        var fixtures = response.IsValid.Fixtures ? (response.Fixtures ?? []).ToArray() : [];
        _logger.LogInformation(
            "Listed fixture assets. RequestedSkus={RequestedSkuCount} Fixtures={FixtureCount}",
            skus.Count,
            fixtures.Length);
        return new FixtureAssetListResult(
            LibraryRoot: response.IsValid.Library_root ? response.Library_root : null,
            Fixtures: fixtures);
    }

    /// <summary>
    /// inputPath is the directory on the device that the package unpacks into, e.g. "fixtures/SKU";
    /// its last segment names the transfer and the rest is the remote directory. The package is a
    /// zstd-compressed tar.
    /// </summary>
    public async Task UploadDirectoryPackageAsync(
        IDorronoSdkSession capturedSession,
        string inputPath,
        string packagePath,
        long packageLength,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(capturedSession);
        ArgumentException.ThrowIfNullOrWhiteSpace(inputPath);
        ArgumentException.ThrowIfNullOrWhiteSpace(packagePath);
        // Being non-negative, the length keeps its value when it is cast to ulong for
        // Expected_size_bytes.
        ArgumentOutOfRangeException.ThrowIfNegative(packageLength);
        ct.ThrowIfCancellationRequested();

        // For example, " fixtures\SKU-1/ " becomes "fixtures/SKU-1": backslashes turn into
        // slashes, and leading and trailing slashes are dropped, so the split below finds the last
        // real separator.
        var normalizedInputPath = inputPath.Trim().Replace('\\', '/').Trim('/');
        var separator = normalizedInputPath.LastIndexOf('/');
        // With "fixtures/SKU-1" the separator is at 8, giving remote directory "fixtures" and file
        // name "SKU-1"; a single segment such as "SKU" has no separator (-1), so the directory is
        // empty and the whole text is the name.
        var remoteDirectory = separator < 0 ? string.Empty : normalizedInputPath[..separator];
        var fileName = normalizedInputPath[(separator + 1)..];
        var requestTimeoutMs = GetRequestTimeoutMs();
        var request = new RequestFileTransferRequest
        {
            Direction = (uint)dorrono_file_transfer_direction_t.DORRONO_FILE_TRANSFER_DIRECTION_UPLOAD,
            File_type = (uint)dorrono_file_type_t.DORRONO_FILE_TYPE_FILE,
            Packaging = (uint)dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_ZSTD,
            Remote_directory = remoteDirectory,
            File_name = fileName,
            Overwrite = true,
            Preferred_link = 0,
            Type = "dir",
            Input_path = normalizedInputPath,
            Expected_size_bytes = (ulong)packageLength
        };

        // If the device refuses the ticket, TICKET_FAILED is thrown here and the upload below
        // never starts.
        var response = await ExecuteWithRequestTimeoutAsync(
                "fixture:request-transfer",
                ct,
                () => capturedSession.Call<RequestFileTransferRequest, RequestFileTransferResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);
        EnsureSucceeded(
            response.IsValid.Success ? response.Success : null,
            response.IsValid.Message ? response.Message : null,
            FixtureDeviceOperationErrorCode.TICKET_FAILED);

        // The file name taken from inputPath fills in when the reply carries none.
        var ticket = CreateUploadTicket(response, fileName);
        // The upload is bounded by the same request timeout; when that passes first, the caller
        // gets a TimeoutException while the upload itself goes on in the background.
        var result = await ExecuteWithRequestTimeoutAsync(
                "fixture:upload-by-ticket",
                ct,
                () => capturedSession.UploadFileByTicket(ticket, packagePath))
            .ConfigureAwait(false);
        // A transfer counts as done only when the status is OK and the state is COMPLETED;
        // anything else is thrown as UPLOAD_FAILED, with both values and the SDK message.
        if (result.Status != dorrono_status_t.DORRONO_STATUS_OK ||
            result.State != dorrono_file_transfer_state_t.DORRONO_FILE_TRANSFER_STATE_COMPLETED)
        {
            throw new InvalidOperationException(
                $"{FixtureDeviceOperationErrorCode.UPLOAD_FAILED}: status={result.Status} state={result.State} message={result.Message}");
        }

        _logger.LogInformation(
            "Uploaded fixture package to {InputPath}. Bytes={PackageLength}",
            normalizedInputPath,
            packageLength);
    }

    public async Task NotifySkuResultAsync(
        IDorronoSdkSession capturedSession,
        string sku,
        FixtureEnsureState state,
        string message,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(capturedSession);
        ArgumentException.ThrowIfNullOrWhiteSpace(sku);
        ct.ThrowIfCancellationRequested();
        var requestTimeoutMs = GetRequestTimeoutMs();
        // The state goes on the wire as its number, as in the ensure-SKU replies.
        var request = new NotifySkuAssetsReadyRequest
        {
            Results =
            [
                new EnsureSkuAssetResult
                {
                    // The same message is sent on this single result and on the request as a
                    // whole.
                    Sku = sku,
                    State = (int)state,
                    Message = message
                }
            ],
            Message = message
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                "fixture:notify-sku",
                ct,
                () => capturedSession.Call<NotifySkuAssetsReadyRequest, NotifySkuAssetsReadyResponse>(request, requestTimeoutMs))
            .ConfigureAwait(false);
        EnsureSucceeded(
            response.IsValid.Success ? response.Success : null,
            response.IsValid.Message ? response.Message : null,
            FixtureDeviceOperationErrorCode.NOTIFY_FAILED);
        _logger.LogInformation("Notified fixture SKU {Sku} as {State}.", sku, state);
    }

    /// <summary>
    /// Only an explicit false counts as a refusal, as in GCodeService; a reply without success is
    /// taken as done.
    /// </summary>
    private static void EnsureSucceeded(bool? success, string? message, FixtureDeviceOperationErrorCode errorCode)
    {
        if (success != false)
        {
            return;
        }

        // For example, a refusal with message " busy " under LIST_FAILED reads "LIST_FAILED:
        // busy"; with a blank message the fixed refusal text follows the code.
        throw new InvalidOperationException(
            string.IsNullOrWhiteSpace(message)
                ? $"{errorCode}: the device refused the fixture request."
                : $"{errorCode}: {message.Trim()}");
    }
}
