/*
 * Sends a measuring start command over the connected embedded session and logs what was sent.
 * StartAsync builds one control request with the setup index and, only when positive, a part
 * height. It runs the request through the base class's timeout wrapper with the base timeout and
 * discards the response.
 */
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class MeasuringService : EmbeddedSessionServiceBase, IMeasuringService
{
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<MeasuringService> _logger;

    public MeasuringService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<MeasuringService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    /// <summary>
    /// Unlike MainLightService, this takes no per-call timeout; GetRequestTimeoutMs supplies it.
    /// </summary>
    public async Task StartAsync(uint setupIdx, double partHeight, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, "measuring:start");
        var requestTimeoutMs = GetRequestTimeoutMs();
        var request = new MeasuringControlRequest
        {
            Action = "start",
            Source = "DORRONO.Desktop",
            Setup_idx = setupIdx
        };

        // A zero, negative or NaN height leaves Partheight unset, since NaN > 0 is false.
        if (partHeight > 0)
            request.Partheight = partHeight;

        await ExecuteWithRequestTimeoutAsync(
            "measuring:start",
            ct,
            () => session.Call<MeasuringControlRequest, MeasuringControlResponse>(request, requestTimeoutMs)).ConfigureAwait(false);

        // Logging happens only after the call returns, and the logged height is null whenever the
        // request's IsValid.Partheight flag is not set.
        _logger.LogInformation(
            "Called MeasuringControlRequest SetupIdx={SetupIdx} HasPartheight={HasPartheight} Partheight={PartHeight}",
            setupIdx,
            request.IsValid.Partheight,
            request.IsValid.Partheight ? partHeight : null);
    }
}
