using DORRONO.Embedded.Configuration;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Shared plumbing for the services that talk to the connected device: it hands out the connected
/// session and bounds each blocking SDK call by the configured request timeout.
/// </summary>
public abstract class EmbeddedSessionServiceBase
{
    private readonly IOptions<EmbeddedSdkOptions> _embeddedOptions;
    private readonly ILogger _logger;

    protected EmbeddedSessionServiceBase(
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger logger)
    {
        _embeddedOptions = embeddedOptions;
        _logger = logger;
    }

    /// <summary>
    /// The message says "not connected" on purpose: the HTTP layer maps exactly that text to 409.
    /// The lease is preferred when the state source offers one, because it checks the session and
    /// the connected snapshot together.
    /// </summary>
    protected IDorronoSdkSession GetConnectedSession(
        IEmbeddedSessionStateSource stateSource,
        ILogger logger,
        string operationName)
    {
        ArgumentNullException.ThrowIfNull(stateSource);
        if (stateSource is IEmbeddedSessionLeaseSource leaseSource)
        {
            if (leaseSource.TryGetConnectedSession(out var leasedSession, out _))
            {
                return leasedSession;
            }
        }
        else if (stateSource.CurrentSnapshot.IsConnected && stateSource.CurrentSession is { } currentSession)
        {
            return currentSession;
        }

        logger.LogWarning(
            "Embedded SDK operation {OperationName} rejected because the machine is not connected.",
            operationName);
        throw new InvalidOperationException(
            $"Machine is not connected. Connect a device before '{operationName}'.");
    }

    /// <summary>
    /// A configured value of zero or less falls back to the 2500 ms default, so the cast to uint
    /// never wraps.
    /// </summary>
    protected uint GetRequestTimeoutMs()
    {
        var configured = _embeddedOptions.Value.RequestTimeoutMs;
        return configured > 0 ? (uint)configured : 2_500U;
    }

    /// <summary>
    /// A caller's positive timeout wins; null or zero means "not given" and takes the configured one.
    /// </summary>
    protected uint GetRequestTimeoutMs(uint? timeoutMs)
        => timeoutMs is > 0 ? timeoutMs.Value : GetRequestTimeoutMs();

    /// <summary>
    /// Only an explicit true counts as success; a missing success flag is treated as failure, and a
    /// blank device message is replaced with a generic one naming the operation.
    /// </summary>
    protected static void EnsureSucceeded(bool? success, string? message, string operation)
    {
        if (success == true)
        {
            return;
        }

        throw new EmbeddedDeviceBusinessException(
            string.IsNullOrWhiteSpace(message)
                ? $"Embedded SDK {operation} request failed."
                : message);
    }

    /// <summary>
    /// Blank strings collapse to null so callers only need one test for "no value".
    /// </summary>
    protected static string? NormalizeOptional(string? value)
        => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>
    /// The upload ticket for a granted file transfer request. Missing fields fall back to empty
    /// strings, fallbackFileName, or "http" for the protocol; a present field is never null in the
    /// generated types and reading an absent one throws, so IsValid alone picks the value.
    /// </summary>
    protected static FileTransferTicket CreateUploadTicket(
        RequestFileTransferResponse response,
        string fallbackFileName)
    {
        return new FileTransferTicket(
            dorrono_file_transfer_direction_t.DORRONO_FILE_TRANSFER_DIRECTION_UPLOAD,
            dorrono_file_type_t.DORRONO_FILE_TYPE_FILE,
            dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_ZSTD,
            response.IsValid.File_id ? response.File_id : string.Empty,
            response.IsValid.File_name ? response.File_name : fallbackFileName,
            response.IsValid.Remote_path ? response.Remote_path : string.Empty,
            response.IsValid.Protocol ? response.Protocol : "http",
            response.IsValid.Transfer_path ? response.Transfer_path : string.Empty);
    }

    protected Task ExecuteWithRequestTimeoutAsync(
        string operationName,
        CancellationToken ct,
        Action action)
    {
        ArgumentNullException.ThrowIfNull(action);
        return ExecuteWithRequestTimeoutAsync(
            operationName,
            ct,
            () =>
            {
                action();
                return true;
            });
    }

    /// <summary>
    /// The blocking SDK call runs on the thread pool. When the request timeout passes first, the
    /// caller gets a TimeoutException while the abandoned call finishes in the background;
    /// cancellation through ct ends the wait the same way.
    /// </summary>
    protected async Task<T> ExecuteWithRequestTimeoutAsync<T>(
        string operationName,
        CancellationToken ct,
        Func<T> action)
    {
        ArgumentNullException.ThrowIfNull(action);
        ct.ThrowIfCancellationRequested();
        var timeoutMs = GetRequestTimeoutMs();
        try
        {
            return await Task.Run(action, ct)
                .WaitAsync(TimeSpan.FromMilliseconds(timeoutMs), ct)
                .ConfigureAwait(false);
        }
        catch (TimeoutException exception) when (!ct.IsCancellationRequested)
        {
            _logger.LogWarning(
                "Embedded SDK operation {OperationName} timed out after {TimeoutMs} ms.",
                operationName,
                timeoutMs);
            throw new TimeoutException(
                $"Embedded SDK operation '{operationName}' timed out after {timeoutMs} ms.",
                exception);
        }
    }

    /// <summary>
    /// Any failure other than the caller's own cancellation is logged and leaves onSuccess
    /// uncalled, so the caller decides what a missing result means.
    /// </summary>
    protected async Task TryExecuteWithRequestTimeoutAsync<T>(
        string operationName,
        CancellationToken ct,
        Func<T> action,
        Action<T> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(onSuccess);
        T result;
        try
        {
            result = await ExecuteWithRequestTimeoutAsync(operationName, ct, action).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "Embedded SDK operation {OperationName} failed.", operationName);
            return;
        }

        onSuccess(result);
    }
}
