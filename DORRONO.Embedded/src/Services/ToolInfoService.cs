using System.Text.Encodings.Web;
using System.Text.Json;
using Dorrono.Generated;
using DORRONO.Embedded.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Provides tool-aware query and mutation operations on top of
/// the request-based embedded SDK transport.
/// </summary>
public sealed class ToolInfoService(
    IEmbeddedSessionStateSource stateSource,
    IOptions<EmbeddedSdkOptions> embeddedOptions,
    ILogger<ToolInfoService> logger) : EmbeddedSessionServiceBase(embeddedOptions, logger), IToolInfoService
{
    private const string GetToolInfoServiceName = "get_tool_info";
    private const string SetToolInfoServiceName = "set_tool_info";

    /// <summary>
    /// Relaxed escaping keeps non-ASCII and HTML-sensitive characters unescaped in request JSON.
    /// </summary>
    private static readonly JsonSerializerOptions RequestJsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    private readonly IEmbeddedSessionStateSource _stateSource = stateSource;
    private readonly ILogger<ToolInfoService> _logger = logger;

    /// <summary>
    /// Retrieves tool information for a single slot.
    /// </summary>
    /// <param name="index">Zero-based slot index.</param>
    /// <param name="cancellationToken">Propagation for task cancellation.</param>
    public async Task<ToolInfoFetchResult> GetToolInfoAsync(int index, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), "Tool index must not be negative.");
        }

        var session = GetConnectedSession(_stateSource, _logger, "tool-info:get");
        var requestTimeoutMs = GetRequestTimeoutMs();
        // The index is checked to be non-negative first, so the cast to uint cannot wrap.
        var request = new GetToolInfoRequest { Id = (uint)index };

        GetToolInfoResponse? response = null;
        // Only a failure to get a response leaves it null, which is then classified as missing
        // instead of being thrown.
        await TryExecuteWithRequestTimeoutAsync(
            "tool-info:get",
            cancellationToken,
            () =>
                    session.Call<GetToolInfoRequest, GetToolInfoResponse>(
                        request,
                        requestTimeoutMs),
            value => response = value).ConfigureAwait(false);

        // Only the response's Info string is classified; an absent or whitespace Info gives
        // Missing.
        var result = ClassifyInfoPayload(response?.IsValid.Info == true ? response.Info : null);

        _logger.LogInformation(
            "Fetched tool info for index {Index}. HasPayload={HasPayload}, HasBusinessError={HasBusinessError}",
            index,
            !string.IsNullOrWhiteSpace(result.InfoJson),
            result.HasBusinessError);

        return result;
    }

    /// <inheritdoc/>
    public async Task SetToolInfoAsync(int index, string infoJson, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        // Blank JSON is rejected before the index check, so a call with both problems reports the
        // JSON argument.
        if (string.IsNullOrWhiteSpace(infoJson))
        {
            throw new ArgumentException("Tool info JSON is required.", nameof(infoJson));
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), "Tool index must not be negative.");
        }

        var session = GetConnectedSession(_stateSource, _logger, "tool-info:set");
        var requestTimeoutMs = GetRequestTimeoutMs();
        var request = new SetToolInfoRequest { Id = (uint)index, Info = infoJson };

        var response = await ExecuteWithRequestTimeoutAsync(
            "tool-info:set",
            cancellationToken,
            () => session.Call<SetToolInfoRequest, SetToolInfoResponse>(request, requestTimeoutMs)).ConfigureAwait(false);
        // Unlike the get path, a set failure is always thrown, using the daemon message when it
        // has one.
        EnsureSetSucceeded(index, response);

        _logger.LogInformation("Updated tool info for index {Index}.", index);
    }

    /// <summary>
    /// Parses and extracts tool info from a raw response payload.
    /// </summary>
    /// <param name="responsePayload">Raw bytes received from the session.</param>
    /// <returns>Representative fetch result.</returns>
    private static ToolInfoFetchResult ExtractToolInfoResult(byte[] responsePayload)
    {
        // An empty byte payload means no tool in the slot, not a protocol error.
        if (responsePayload.Length == 0)
        {
            return ToolInfoFetchResult.Missing();
        }

        // Malformed bytes are not caught here, so a JsonException reaches the caller.
        using var document = JsonDocument.Parse(responsePayload);
        var root = UnwrapResponse(document.RootElement);

        if (IsEmptyObject(root))
        {
            return ToolInfoFetchResult.Missing();
        }

        if (TryExtractBusinessErrorMessage(root, out var businessErrorMessage))
        {
            return ToolInfoFetchResult.BusinessError(businessErrorMessage);
        }

        // A response object with neither an "error" nor an "info" field is a contract violation,
        // not an empty slot.
        if (!TryGetProperty(root, out var infoElement, "info"))
        {
            throw new InvalidOperationException(
                "Embedded SDK get_tool_info response did not contain an info field.");
        }

        // Info may arrive as a JSON string holding JSON or as inline JSON; both are classified as
        // text, and a JSON null means the slot is empty.
        return infoElement.ValueKind switch
        {
            JsonValueKind.String => ClassifyInfoPayload(infoElement.GetString()),
            JsonValueKind.Null => ToolInfoFetchResult.Missing(),
            _ => ClassifyInfoPayload(infoElement.GetRawText())
        };
    }

    /// <summary>
    /// Checks whether an element represents an empty JSON object.
    /// </summary>
    /// <param name="element">Element to inspect.</param>
    /// <returns><c>true</c> if the element is an object without properties; otherwise <c>false</c>.</returns>
    private static bool IsEmptyObject(JsonElement element)
    {
        return element.ValueKind == JsonValueKind.Object && !element.EnumerateObject().Any();
    }

    /// <summary>
    /// Checks the status of a set command response and throws on failure.
    /// </summary>
    /// <param name="index">Target tool slot index.</param>
    /// <param name="response">Response from the daemon.</param>
    /// <exception cref="InvalidOperationException">Thrown if the daemon reported failure.</exception>
    private static void EnsureSetSucceeded(int index, SetToolInfoResponse response)
    {
        // Comparing with true also treats an unset or null Success as failure.
        if (response.IsValid.Success && response.Success == true)
        {
            return;
        }

        throw new InvalidOperationException(
            !response.IsValid.Message || string.IsNullOrWhiteSpace(response.Message)
                ? $"Embedded SDK set_tool_info failed for index {index}."
                : response.Message);
    }

    /// <summary>
    /// Strips an enclosing response wrapper to reach the primary payload.
    /// </summary>
    /// <param name="element">Root JSON element.</param>
    /// <returns>Unwrapped element.</returns>
    private static JsonElement UnwrapResponse(JsonElement element)
    {
        // Only one wrapper level is removed; a "response" nested inside "response" stays wrapped.
        if (element.ValueKind != JsonValueKind.Object ||
            !TryGetProperty(element, out var responseElement, "response"))
        {
            return element;
        }

        return responseElement;
    }

    /// <summary>
    /// Classifies a JSON string payload as success, missing, or business error.
    /// </summary>
    /// <param name="infoPayload">JSON string to evaluate.</param>
    /// <returns>Fetch result with representative classification.</returns>
    private static ToolInfoFetchResult ClassifyInfoPayload(string? infoPayload)
    {
        if (string.IsNullOrWhiteSpace(infoPayload))
        {
            return ToolInfoFetchResult.Missing();
        }

        // Text that isn't valid JSON is not an error here and is returned as a successful payload
        // unchanged.
        if (TryExtractBusinessErrorMessage(infoPayload, out var businessErrorMessage))
        {
            return ToolInfoFetchResult.BusinessError(businessErrorMessage);
        }

        return ToolInfoFetchResult.Success(infoPayload);
    }

    /// <summary>
    /// Inspects a JSON string for an embedded <c>error</c> property indicating a business-layer failure.
    /// </summary>
    /// <param name="payload">JSON string to inspect.</param>
    /// <param name="businessErrorMessage">Extracted error message if found.</param>
    /// <returns><c>true</c> if a business error was found; otherwise <c>false</c>.</returns>
    private static bool TryExtractBusinessErrorMessage(
        string payload,
        out string businessErrorMessage)
    {
        if (string.IsNullOrWhiteSpace(payload))
        {
            businessErrorMessage = string.Empty;
            return false;
        }

        try
        {
            using var document = JsonDocument.Parse(payload);
            return TryExtractBusinessErrorMessage(
                document.RootElement,
                out businessErrorMessage);
        }
        catch (JsonException)
        {
            businessErrorMessage = string.Empty;
            return false;
        }
    }

    /// <summary>
    /// Inspects a JSON element for an <c>error</c> property indicating a business-layer failure.
    /// </summary>
    /// <param name="element">Root element to inspect.</param>
    /// <param name="businessErrorMessage">Extracted error message if found.</param>
    /// <returns><c>true</c> if a business error was found; otherwise <c>false</c>.</returns>
    private static bool TryExtractBusinessErrorMessage(
        JsonElement element,
        out string businessErrorMessage)
    {
        var root = UnwrapResponse(element);

        // Any "error" property counts, even an empty string or a non-string value, whose raw JSON
        // becomes the message; this is broader than the query service's check.
        if (TryGetProperty(root, out var errorElement, "error"))
        {
            businessErrorMessage =
                errorElement.ValueKind == JsonValueKind.String
                    ? errorElement.GetString() ?? "Unknown embedded SDK business error."
                    : errorElement.GetRawText();

            return true;
        }

        businessErrorMessage = string.Empty;
        return false;
    }

    private static bool TryGetProperty(
        JsonElement element,
        out JsonElement value,
        params string[] propertyNames)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            value = default;
            return false;
        }

        foreach (var property in element.EnumerateObject())
        {
            foreach (var propertyName in propertyNames)
            {
                if (string.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    value = property.Value;
                    return true;
                }
            }
        }

        value = default;
        return false;
    }
}
