/*
 * Answers a device's request to ensure fixture assets for a list of SKUs, giving a state for each
 * SKU plus an overall code and message. Handle reads the SKUs and checks the enabled option. It
 * then calls HandleSku for each entry, which normalizes the SKU and asks the shared coordinator to
 * admit it for automatic synchronization. AggregateRet turns the per-SKU states into Ret, and
 * SummaryMessage derives its text from that same value, so the two agree. Any exception after the
 * SKUs are read is logged and becomes a response that marks every requested SKU failed.
 */
using System.Linq;
using Dorrono.Generated;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class FixtureEnsureHandler
{
    /// <summary>
    /// Shared fallback text, used both for unexpected exceptions and for admission outcomes other
    /// than started, rebased or queue full.
    /// </summary>
    private const string FailedMessage = "Fixture synchronization is unavailable.";
    private readonly FixtureLibraryOptions _options;
    private readonly FixtureSyncCoordinator _coordinator;
    private readonly ILogger<FixtureEnsureHandler> _logger;

    public FixtureEnsureHandler(
        IOptions<FixtureLibraryOptions> options,
        FixtureSyncCoordinator coordinator,
        ILogger<FixtureEnsureHandler> logger)
    {
        // Options are read and normalized once, so the handler keeps the values it saw when it was
        // built.
        _options = (options ?? throw new ArgumentNullException(nameof(options))).Value.Normalize();
        _coordinator = coordinator ?? throw new ArgumentNullException(nameof(coordinator));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public EnsureSkuAssetsResponse Handle(EnsureSkuAssetsRequest request, IDorronoSdkSession session, string deviceId)
    {
        var requestedSkus = ReadRequestedSkus(request);
        // An empty or unreadable list returns Ret -1 with no results, before the session and
        // device checks run.
        if (requestedSkus.Length == 0)
        {
            return new EnsureSkuAssetsResponse
            {
                Ret = -1,
                Results = [],
                Message = "No fixture SKUs were requested.",
            };
        }

        try
        {
            // These checks sit inside the try, so a null session or a blank device id yields a
            // logged all-failed response instead of an exception to the caller.
            ArgumentNullException.ThrowIfNull(session);
            ArgumentException.ThrowIfNullOrWhiteSpace(deviceId);

            if (!_options.Enabled)
            {
                return FailedResponse(requestedSkus, "Fixture synchronization is disabled.");
            }

            // Results keep the request order, with one entry for each requested SKU, invalid ones
            // included.
            var results = new EnsureSkuAssetResult[requestedSkus.Length];
            for (var index = 0; index < requestedSkus.Length; index++)
            {
                results[index] = HandleSku(requestedSkus[index], session, deviceId);
            }

            return new EnsureSkuAssetsResponse
            {
                Ret = AggregateRet(results),
                Results = results.ToList(),
                Message = SummaryMessage(results),
            };
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Fixture ensure callback failed.");
            return FailedResponse(requestedSkus, FailedMessage);
        }
    }

    private EnsureSkuAssetResult HandleSku(string requestedSku, IDorronoSdkSession session, string deviceId)
    {
        if (!FixtureSku.TryNormalize(requestedSku, out var sku))
        {
            // An invalid SKU never reaches the coordinator; it is echoed back trimmed and cut to
            // 64 characters so the caller can match it.
            return Result(NormalizeForResponse(requestedSku), FixtureEnsureState.FAILED, "Fixture SKU is invalid.");
        }

        var admission = _coordinator.AdmitAutomatic(sku, session, deviceId);
        // Started and Rebased both mean work is pending, so both report UPLOADING; any other outcome
        // reports the generic failure text.
        return admission.Outcome switch
        {
            FixtureSyncAdmissionOutcome.Started or FixtureSyncAdmissionOutcome.Rebased =>
                Result(sku, FixtureEnsureState.UPLOADING, "Fixture synchronization is queued."),
            FixtureSyncAdmissionOutcome.QueueFull =>
                Result(sku, FixtureEnsureState.FAILED, "Fixture synchronization queue is full."),
            _ =>
                Result(sku, FixtureEnsureState.FAILED, FailedMessage),
        };
    }

    private static string[] ReadRequestedSkus(EnsureSkuAssetsRequest request)
    {
        try
        {
            // Cast throws if an element is not a string. The catch turns that, and any other read
            // failure, into an empty list, so Handle reports that nothing was requested.
            return request?.Skus?.Cast<string>().ToArray() ?? [];
        }
        catch
        {
            return [];
        }
    }

    private static EnsureSkuAssetsResponse FailedResponse(
        IEnumerable<string> requestedSkus,
        string message)
    {
        // Every requested SKU gets a FAILED entry that carries the same message as the response.
        var results = requestedSkus
            .Select(sku => Result(NormalizeForResponse(sku), FixtureEnsureState.FAILED, message))
            .ToArray();

        return new EnsureSkuAssetsResponse
        {
            Ret = -1,
            Results = results.ToList(),
            Message = message,
        };
    }

    /// <summary>
    /// State holds the enum's integer value, which AggregateRet compares against.
    /// </summary>
    private static EnsureSkuAssetResult Result(string sku, FixtureEnsureState state, string message) =>
        new()
        {
            Sku = sku,
            State = (int)state,
            Message = message,
        };

    /// <summary>
    /// Any MISSING or FAILED wins with -1; otherwise 1 if anything is UPLOADING, else 0.
    /// For example, UPLOADING plus FAILED gives -1.
    /// </summary>
    private static int AggregateRet(IEnumerable<EnsureSkuAssetResult> results)
    {
        var states = results.Select(result => result.State).ToArray();
        if (states.Any(state => state is (int)FixtureEnsureState.MISSING or (int)FixtureEnsureState.FAILED))
        {
            return -1;
        }

        return states.Any(state => state == (int)FixtureEnsureState.UPLOADING) ? 1 : 0;
    }

    /// <summary>
    /// Because this recomputes AggregateRet, the text matches Ret: 0 means ready, 1 means queued,
    /// and anything else means unavailable.
    /// </summary>
    private static string? SummaryMessage(IEnumerable<EnsureSkuAssetResult> results) =>
        AggregateRet(results) switch
        {
            0 => "Fixture assets are ready.",
            1 => "Fixture synchronization is queued.",
            _ => "One or more fixture SKUs are unavailable.",
        };

    private static string NormalizeForResponse(string? sku)
    {
        var normalized = sku?.Trim() ?? "";
        // For example, "  ABC  " becomes "ABC", a 70-character value keeps its first 64
        // characters, and null becomes an empty string.
        return normalized.Length <= 64 ? normalized : normalized[..64];
    }
}
