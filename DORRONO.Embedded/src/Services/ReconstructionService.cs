/*
 * Runs reconstruction through the embedded SDK session: it sends a start command through the
 * scheduler command mapper, and later fetches the result for one setup index. Both requests first
 * check that the shared connection snapshot shows a fully connected session, then call the session
 * under the base class's request timeout. A fetch that fails with a timeout-like or
 * not-implemented error comes back as an unsuccessful result rather than an exception. A
 * successful fetch merges typed stock records with a JSON document carried in the response
 * message. Each point cloud is normalised into a serialized gateway PointCloud2 byte payload with
 * a point count.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using DORRONO.Embedded;
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Diagnostics;
using Dorrono.GatewayRos;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class ReconstructionService : EmbeddedSessionServiceBase, IReconstructionService
{
    /// <summary>
    /// Provides both the connection snapshot checked before each request and the session the
    /// request is sent on.
    /// </summary>
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<ReconstructionService> _logger;

    public ReconstructionService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<ReconstructionService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<SchedulerCommandResult> StartAsync(
        string payloadJson,
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        // Cancellation is checked before the readiness check, so a cancelled call never touches
        // the session or logs a readiness warning.
        ct.ThrowIfCancellationRequested();

        var session = GetReadyConnectedSession("reconstruction:start");
        // The configured request timeout goes both into the command request and into the session
        // call, alongside the caller's optional timeoutMs.
        var requestTimeoutMs = GetRequestTimeoutMs();
        var request = SchedulerCommandMapper.CreateRequest(
            "start_reconstruction",
            payloadJson,
            "local_agent",
            commandId,
            timeoutMs,
            requestTimeoutMs,
            0u);

        var response = await ExecuteWithRequestTimeoutAsync(
            "reconstruction:start",
            ct,
            () => session.Call<
                Dorrono.Generated.InvokeSchedulerCommandRequest,
                Dorrono.Generated.InvokeSchedulerCommandResponse>(request, requestTimeoutMs)).ConfigureAwait(false);

        var result = SchedulerCommandMapper.ToResult("start_reconstruction", request, response);
        // The rejection check runs before logging, so only results that get past it are logged as
        // invoked and returned.
        SchedulerCommandMapper.ThrowIfRejected(result);

        _logger.LogInformation(
            "Invoked scheduler command {CommandName}. CommandId={CommandId} Accepted={Accepted} Status={Status}",
            result.CommandName,
            result.CommandId,
            result.Accepted,
            result.Status);

        return result;
    }

    public async Task<ReconstructionFetchResult> GetReconstructionResultAsync(
        uint setupIndex,
        CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var session = GetReadyConnectedSession("reconstruction:get");
        var requestTimeoutMs = GetRequestTimeoutMs();
        // Ret starts at 0; the result's ret is taken later from the parsed JSON when it carries
        // one.
        var request = new Dorrono.Generated.SyncReconstructionResultRequest
        {
            Setup_idx = setupIndex,
            Ret = 0
        };

        Dorrono.Generated.SyncReconstructionResultResponse response;
        try
        {
            // Only failures accepted by IsRetryableReconstructionFailure are caught here;
            // cancellations and every other exception propagate to the caller unchanged.
            response = await ExecuteWithRequestTimeoutAsync(
                "reconstruction:get",
                cancellationToken,
                () => session.Call<
                    Dorrono.Generated.SyncReconstructionResultRequest,
                    Dorrono.Generated.SyncReconstructionResultResponse>(request, requestTimeoutMs)).ConfigureAwait(false);
        }
        catch (Exception ex) when (IsRetryableReconstructionFailure(ex, cancellationToken))
        {
            // A retryable failure ends the fetch here, with no stocks and no summary, before any
            // response parsing.
            var retryableResult = CreateRetryableFailureResult(ex);
            _logger.LogWarning(
                ex,
                "Reconstruction result is not available yet for setup {SetupIndex}. Returning retryable failure. Message={Message}",
                setupIndex,
                retryableResult.Message);
            return retryableResult;
        }

        // The message text is parsed as JSON only when its validity flag is set; otherwise
        // parsedResponse is null and extraction relies on typed fields alone.
        var parsedResponse = ParseResponseMessage(response?.IsValid.Message == true ? response.Message : null);
        var result = ExtractReconstructionResult(request, response, parsedResponse);

        _logger.LogInformation(
            "Fetched reconstruction result for setup {SetupIndex}. Success={Success}, ResponseSuccess={ResponseSuccess}, Ret={Ret}, StockCount={StockCount}, Message={Message}",
            setupIndex,
            result.Success,
            result.ResponseSuccess,
            result.Ret,
            result.Stocks.Count,
            result.Message);

        return result;
    }

    private IDorronoSdkSession GetReadyConnectedSession(string operationName)
    {
        // The snapshot is read once, so the values written to the warning are the same ones that
        // failed the check.
        var snapshot = _stateSource.CurrentSnapshot;
        // All three conditions must hold. A connected transport whose session is not yet CONNECTED is
        // rejected before any request is sent.
        if (!IsReadyForReconstructionRequest(snapshot))
        {
            _logger.LogWarning(
                "Embedded SDK session is not ready for reconstruction request {OperationName}. Connected={IsConnected} LifecycleState={LifecycleState} SessionState={SessionState}",
                operationName,
                snapshot.IsConnected,
                snapshot.LifecycleState,
                snapshot.SessionState);

            throw new InvalidOperationException("Embedded SDK session is not connected.");
        }

        // The readiness check above is specific to reconstruction; the session itself is still
        // obtained through the shared base helper with the same operation name.
        return GetConnectedSession(_stateSource, _logger, operationName);
    }

    /// <summary>
    /// All three must agree. For example, IsConnected true with a lifecycle state other than
    /// Connected returns false.
    /// </summary>
    private static bool IsReadyForReconstructionRequest(EmbeddedConnectionSnapshot snapshot)
        => snapshot.IsConnected &&
           snapshot.LifecycleState == EmbeddedConnectionLifecycleState.Connected &&
           snapshot.SessionState == Dorrono.dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED;

    private static bool IsRetryableReconstructionFailure(Exception ex, CancellationToken cancellationToken)
    {
        // Cancellation is never treated as retryable, even when its message mentions a timeout, so
        // a cancelled fetch throws instead of returning a "not available yet" result.
        if (cancellationToken.IsCancellationRequested || ex is OperationCanceledException)
        {
            return false;
        }

        return ContainsRetryableStatus(ex);
    }

    private static bool ContainsRetryableStatus(Exception ex)
    {
        // Walks the InnerException chain from the outermost exception. A match at any depth, such
        // as a TimeoutException wrapped in another exception, makes the whole failure retryable.
        for (Exception? current = ex; current is not null; current = current.InnerException)
        {
            // The type test comes before the message test, so a TimeoutException with an empty
            // message still counts.
            if (current is TimeoutException)
            {
                return true;
            }

            var message = current.Message;
            if (string.IsNullOrWhiteSpace(message))
            {
                continue;
            }

            // Matching is case-insensitive substring search. A message like "call timed out after
            // 5000 ms" matches the third pattern.
            if (message.Contains("DORRONO_STATUS_TIMEOUT", StringComparison.OrdinalIgnoreCase) ||
                message.Contains("DORRONO_STATUS_UNIMPLEMENTED", StringComparison.OrdinalIgnoreCase) ||
                message.Contains("timed out", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    private static ReconstructionFetchResult CreateRetryableFailureResult(Exception ex)
    {
        // The diagnostic walks the same exception chain, so the message names the status that made
        // the failure retryable, or falls back to the generic wording when nothing matches.
        var retryableDiagnostic = GetRetryableDiagnostic(ex);
        return new ReconstructionFetchResult
        {
            Success = false,
            ResponseSuccess = false,
            Message = string.IsNullOrWhiteSpace(retryableDiagnostic)
                ? "Embedded reconstruction result is not available yet."
                : $"Embedded reconstruction result is not available yet ({retryableDiagnostic}).",
            Ret = 0,
            Summary = null,
            Stocks = Array.Empty<ReconstructionFetchStock>()
        };
    }

    private static string? GetRetryableDiagnostic(Exception ex)
    {
        for (Exception? current = ex; current is not null; current = current.InnerException)
        {
            var message = current.Message;
            if (string.IsNullOrWhiteSpace(message))
            {
                continue;
            }

            // Precedence is fixed: a named DORRONO status anywhere in an exception is reported before
            // a generic timeout, and the first matching exception in the chain wins.
            if (message.Contains("DORRONO_STATUS_TIMEOUT", StringComparison.OrdinalIgnoreCase))
            {
                return "DORRONO_STATUS_TIMEOUT";
            }

            if (message.Contains("DORRONO_STATUS_UNIMPLEMENTED", StringComparison.OrdinalIgnoreCase))
            {
                return "DORRONO_STATUS_UNIMPLEMENTED";
            }

            // A TimeoutException whose message is blank is skipped by the whitespace check above,
            // so on its own it yields null rather than "timeout".
            if (current is TimeoutException || message.Contains("timed out", StringComparison.OrdinalIgnoreCase))
            {
                return "timeout";
            }
        }

        return null;
    }

    private static ReconstructionFetchResult ExtractReconstructionResult(
        Dorrono.Generated.SyncReconstructionResultRequest request,
        Dorrono.Generated.SyncReconstructionResultResponse response,
        ParsedReconstructionResponse? parsedResponse)
    {
        // Typed stock records are used only when their validity flag is set and the list is
        // non-empty; otherwise the stocks parsed from the JSON message are used. An empty typed
        // list never hides the JSON stocks.
        var stocks = request.IsValid.Stocks ? request.Stocks ?? [] : [];
        ReconstructionFetchStock[] mappedStocks =
            stocks.Count > 0
                ? stocks.Select(MapStock).ToArray()
                : parsedResponse?.Stocks.ToArray() ?? [];
        // A ret in the JSON message wins over the typed one. An invalid typed ret, or a null one,
        // counts as 0.
        var ret = parsedResponse?.Ret ?? (request.IsValid.Ret ? request.Ret ?? 0 : 0);
        // Both the validity flag and the value must be true; a missing response gives false
        // instead of throwing.
        var responseSuccess = response?.IsValid.Success == true && response.Success == true;
        var responseMessage = response?.IsValid.Message == true ? response.Message : null;
        var summary = parsedResponse?.Summary;

        // A nonzero ret always means failure, whatever the stock count. For example, ret=3 with
        // message "busy" gives "busy (ret=3)". Stocks and summary are still returned.
        if (ret != 0)
        {
            return new ReconstructionFetchResult
            {
                Success = false,
                ResponseSuccess = responseSuccess,
                Message = string.IsNullOrWhiteSpace(responseMessage)
                    ? $"Embedded reconstruction failed with ret={ret}."
                    : $"{responseMessage} (ret={ret})",
                Ret = ret,
                Summary = summary,
                Stocks = mappedStocks
            };
        }

        // With ret 0 but no stocks, the result is still unsuccessful. The default message tells
        // "summary available" apart from "acknowledged only" by the response success flag.
        if (mappedStocks.Length == 0)
        {
            return new ReconstructionFetchResult
            {
                Success = false,
                ResponseSuccess = responseSuccess,
                Message = string.IsNullOrWhiteSpace(responseMessage)
                    ? responseSuccess
                        ? "Embedded reconstruction summary is available, but stock data has not been returned yet."
                        : "Embedded reconstruction acknowledged the request but did not return stock data yet."
                    : responseMessage,
                Ret = ret,
                Summary = summary,
                Stocks = mappedStocks
            };
        }

        // Success requires ret 0 and at least one stock. ResponseSuccess is reported separately
        // and may be false here.
        return new ReconstructionFetchResult
        {
            Success = true,
            ResponseSuccess = responseSuccess,
            Message = string.IsNullOrWhiteSpace(responseMessage) ? "ok" : responseMessage,
            Ret = ret,
            Summary = summary,
            Stocks = mappedStocks
        };
    }

    private static ParsedReconstructionResponse? ParseResponseMessage(string? message)
    {
        // Null, empty or whitespace-only messages skip parsing, so the caller falls back to typed
        // fields.
        if (string.IsNullOrWhiteSpace(message))
        {
            return null;
        }

        try
        {
            using var document = JsonDocument.Parse(message);
            var root = document.RootElement;
            // Valid JSON whose root is an array or scalar is treated like no JSON at all.
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var stocks = ParseStocks(root);
            var summary = new ReconstructionFetchSummary
            {
                RawMessage = message,
                StockModelId = TryReadString(root, "stock_model_id") ?? TryReadFirstModelId(root, "stocks"),
                FixtureModelId = TryReadString(root, "fixture_model_id") ?? TryReadFirstModelId(root, "fixtures"),
                StocksCount = TryReadArrayCountOrInt(root, "stocks"),
                FixturesCount = TryReadArrayCountOrInt(root, "fixtures")
            };

            return new ParsedReconstructionResponse
            {
                Ret = TryReadInt32(root, "ret"),
                Summary = string.IsNullOrWhiteSpace(summary.StockModelId) &&
                          string.IsNullOrWhiteSpace(summary.FixtureModelId) &&
                          !summary.StocksCount.HasValue &&
                          !summary.FixturesCount.HasValue
                    ? null
                    : summary,
                Stocks = stocks
            };
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static IReadOnlyList<ReconstructionFetchStock> ParseStocks(JsonElement root)
    {
        // A missing "stocks" property, or one that is not an array, gives an empty list. A numeric
        // "stocks" value still counts toward StocksCount in the summary.
        if (!root.TryGetProperty("stocks", out var stocksElement) || stocksElement.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<ReconstructionFetchStock>();
        }

        var stocks = new List<ReconstructionFetchStock>();
        foreach (var stockElement in stocksElement.EnumerateArray())
        {
            // Non-object entries are skipped, so the list can be shorter than the JSON array it
            // came from.
            if (stockElement.ValueKind != JsonValueKind.Object)
            {
                continue;
            }

            var pointCloudPayload = ParsePointCloudPayload(stockElement);
            stocks.Add(new ReconstructionFetchStock
            {
                StockId = TryReadInt32(stockElement, "id") ?? 0,
                PointCloudPayload = pointCloudPayload,
                PointCount = GetPointCount(pointCloudPayload),
                GeomSize = ParseDoubleArray(stockElement, "geom_size"),
                Transform = ParseTransform(stockElement, "trans_worktable_cam_program") ??
                    ParseTransform(stockElement, "trans_worktable_stock")
            });
        }

        return stocks;
    }

    private static byte[] ParsePointCloudPayload(JsonElement stockElement)
    {
        if (!stockElement.TryGetProperty("points", out var pointsElement) ||
            pointsElement.ValueKind != JsonValueKind.Object)
        {
            return Array.Empty<byte>();
        }

        // Numeric fields that are missing, negative or unparseable default to 0 and flags default
        // to false. Numeric strings such as "640" are accepted.
        var pointCloud = new Dorrono.GatewayRos.PointCloud2
        {
            Width = TryReadUInt32(pointsElement, "width") ?? 0,
            Height = TryReadUInt32(pointsElement, "height") ?? 0,
            PointStep = TryReadUInt32(pointsElement, "point_step") ?? 0,
            RowStep = TryReadUInt32(pointsElement, "row_step") ?? 0,
            IsBigendian = TryReadBoolean(pointsElement, "is_bigendian") ?? false,
            IsDense = TryReadBoolean(pointsElement, "is_dense") ?? false
        };

        if (pointsElement.TryGetProperty("header", out var headerElement) &&
            headerElement.ValueKind == JsonValueKind.Object)
        {
            // The header is set only for an object-valued "header"; otherwise it stays unset on
            // the message.
            pointCloud.Header = new Dorrono.GatewayRos.RosHeader
            {
                FrameId = TryReadString(headerElement, "frame_id") ?? string.Empty
            };
        }

        if (pointsElement.TryGetProperty("fields", out var fieldsElement) &&
            fieldsElement.ValueKind == JsonValueKind.Array)
        {
            foreach (var fieldElement in fieldsElement.EnumerateArray())
            {
                // Non-object field entries are dropped; missing members of an accepted field take
                // empty or zero defaults.
                if (fieldElement.ValueKind != JsonValueKind.Object)
                {
                    continue;
                }

                pointCloud.Fields.Add(new Dorrono.GatewayRos.PointField
                {
                    Name = TryReadString(fieldElement, "name") ?? string.Empty,
                    Offset = TryReadUInt32(fieldElement, "offset") ?? 0,
                    Datatype = TryReadUInt32(fieldElement, "datatype") ?? 0,
                    Count = TryReadUInt32(fieldElement, "count") ?? 0
                });
            }
        }

        var data = ParseByteArray(pointsElement, "data");
        // Data is assigned only when bytes were decoded, so an undecodable "data" leaves the
        // default empty data.
        if (data.Length > 0)
        {
            pointCloud.Data = Google.Protobuf.ByteString.CopyFrom(data);
        }

        // A cloud with no data and no fields serializes to an empty array even if width and height
        // were given, and GetPointCount then reports 0 for it.
        return pointCloud.Data.IsEmpty && pointCloud.Fields.Count == 0
            ? Array.Empty<byte>()
            : pointCloud.ToByteArray();
    }

    private static ReconstructionFetchTransform? ParseTransform(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var transformElement) ||
            transformElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new ReconstructionFetchTransform
        {
            Translation = transformElement.TryGetProperty("translation", out var translationElement) &&
                          translationElement.ValueKind == JsonValueKind.Object
                ? new ReconstructionFetchVector3
                {
                    X = TryReadDouble(translationElement, "x") ?? 0d,
                    Y = TryReadDouble(translationElement, "y") ?? 0d,
                    Z = TryReadDouble(translationElement, "z") ?? 0d
                }
                : null,
            Rotation = transformElement.TryGetProperty("rotation", out var rotationElement) &&
                       rotationElement.ValueKind == JsonValueKind.Object
                ? new ReconstructionFetchQuaternion
                {
                    X = TryReadDouble(rotationElement, "x") ?? 0d,
                    Y = TryReadDouble(rotationElement, "y") ?? 0d,
                    Z = TryReadDouble(rotationElement, "z") ?? 0d,
                    W = TryReadDouble(rotationElement, "w") ?? 1d
                }
                : null
        };
    }

    private static IReadOnlyList<double> ParseDoubleArray(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var arrayElement) ||
            arrayElement.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<double>();
        }

        var values = new List<double>();
        foreach (var element in arrayElement.EnumerateArray())
        {
            // Numbers and invariant-culture numeric strings are kept; anything else is dropped.
            // For example, [1, "2.5", null] gives [1, 2.5].
            var value = element.ValueKind switch
            {
                JsonValueKind.Number when element.TryGetDouble(out var number) => number,
                JsonValueKind.String when double.TryParse(
                    element.GetString(),
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out var number) => number,
                _ => (double?)null
            };

            if (value.HasValue)
            {
                values.Add(value.Value);
            }
        }

        return values;
    }

    private static string? TryReadString(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property))
        {
            return null;
        }

        if (property.ValueKind == JsonValueKind.String)
        {
            return property.GetString();
        }

        // Non-string values come back as their raw JSON text. For example, a numeric model id 42
        // becomes "42", while an explicit null stays null.
        return property.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null
            ? null
            : property.ToString();
    }

    private static int? TryReadInt32(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property))
        {
            return null;
        }

        // Numbers with a fraction or outside the Int32 range fail TryGetInt32 and fall through.
        // Since they are not strings, the result is null.
        if (property.ValueKind == JsonValueKind.Number && property.TryGetInt32(out var intValue))
        {
            return intValue;
        }

        return property.ValueKind == JsonValueKind.String &&
                             int.TryParse(
                                 property.GetString(),
                                 NumberStyles.Integer,
                                 CultureInfo.InvariantCulture,
                                 out var parsedInt32)
            ? parsedInt32
            : null;
    }

    private static int? TryReadArrayCountOrInt(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property))
        {
            return null;
        }

        // Accepts either form of a count. "stocks": [{}, {}] gives 2, "stocks": 3 gives 3, and
        // "stocks": "3" also gives 3 through TryReadInt32.
        return property.ValueKind == JsonValueKind.Array
            ? property.GetArrayLength()
            : TryReadInt32(root, propertyName);
    }

    private static string? TryReadFirstModelId(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var arrayElement) ||
            arrayElement.ValueKind != JsonValueKind.Array ||
            arrayElement.GetArrayLength() == 0)
        {
            return null;
        }

        // Only the first element is consulted. If it is not an object, the result is null even
        // when later elements carry a model_id.
        var first = arrayElement[0];
        return first.ValueKind == JsonValueKind.Object
            ? TryReadString(first, "model_id")
            : null;
    }

    private static double? TryReadDouble(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property))
        {
            return null;
        }

        if (property.ValueKind == JsonValueKind.Number && property.TryGetDouble(out var doubleValue))
        {
            return doubleValue;
        }

        return property.ValueKind == JsonValueKind.String &&
                             double.TryParse(
                                 property.GetString(),
                                 NumberStyles.Float,
                                 CultureInfo.InvariantCulture,
                                 out var parsedDouble)
            ? parsedDouble
            : null;
    }

    private static uint? TryReadUInt32(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property))
        {
            return null;
        }

        // Negative numbers fail TryGetUInt32 and return null, which callers turn into 0.
        if (property.ValueKind == JsonValueKind.Number && property.TryGetUInt32(out var uintValue))
        {
            return uintValue;
        }

        return property.ValueKind == JsonValueKind.String &&
                             uint.TryParse(
                                 property.GetString(),
                                 NumberStyles.Integer,
                                 CultureInfo.InvariantCulture,
                                 out var parsedUInt32)
            ? parsedUInt32
            : null;
    }

    private static bool? TryReadBoolean(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property))
        {
            return null;
        }

        if (property.ValueKind is JsonValueKind.True or JsonValueKind.False)
        {
            return property.GetBoolean();
        }

        // bool.TryParse is case-insensitive, so "True" and "false" strings are accepted. Other
        // strings and numbers like 1 give null.
        return property.ValueKind == JsonValueKind.String && bool.TryParse(property.GetString(), out var parsed)
            ? parsed
            : null;
    }

    private static byte[] ParseByteArray(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var dataElement))
        {
            return Array.Empty<byte>();
        }

        // String data is decoded as Base64 first; hex is tried only if Base64 parsing throws.
        if (dataElement.ValueKind == JsonValueKind.String)
        {
            var value = dataElement.GetString();
            if (string.IsNullOrWhiteSpace(value))
            {
                return Array.Empty<byte>();
            }

            try
            {
                return Convert.FromBase64String(value);
            }
            catch (FormatException)
            {
                // Odd-length strings cannot be hex, so they go straight to empty. For example,
                // "0a1b2c" (six characters) fails Base64 and decodes as three hex bytes. A string
                // that is valid Base64 is never read as hex, even if it looks like hex.
                if (value.Length % 2 == 0)
                {
                    try
                    {
                        return Convert.FromHexString(value);
                    }
                    catch (FormatException)
                    {
                        return Array.Empty<byte>();
                    }
                }

                return Array.Empty<byte>();
            }
        }

        if (dataElement.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<byte>();
        }

        var bytes = new List<byte>();
        foreach (var item in dataElement.EnumerateArray())
        {
            // Array items must be integers from 0 to 255. Values like 256, -1 or 1.5 are skipped
            // silently rather than failing the whole payload.
            if (item.ValueKind == JsonValueKind.Number && item.TryGetByte(out var value))
            {
                bytes.Add(value);
            }
        }

        return bytes.ToArray();
    }

    private static ReconstructionFetchStock MapStock(Dorrono.Generated.Stock stock)
    {
        var pointCloudPayload = EncodePointCloudPayload(stock.Points);
        return new ReconstructionFetchStock
        {
            StockId = checked((int)stock.Id.GetValueOrDefault()),
            PointCloudPayload = pointCloudPayload,
            PointCount = GetPointCount(stock.Points, pointCloudPayload),
            GeomSize = stock.Geom_size?.Select(static value => (double)value).ToArray() ?? Array.Empty<double>(),
            Transform = MapTransform(stock.Trans_worktable_cam_program)
        };
    }

    private static ReconstructionFetchTransform? MapTransform(Dorrono.Generated.Transform? transform)
    {
        if (transform is null)
        {
            return null;
        }

        return new ReconstructionFetchTransform
        {
            Translation = transform.Translation is null
                ? null
                : new ReconstructionFetchVector3
                {
                    X = transform.Translation.X ?? 0d,
                    Y = transform.Translation.Y ?? 0d,
                    Z = transform.Translation.Z ?? 0d
                },
            Rotation = transform.Rotation is null
                ? null
                : new ReconstructionFetchQuaternion
                {
                    X = transform.Rotation.X ?? 0d,
                    Y = transform.Rotation.Y ?? 0d,
                    Z = transform.Rotation.Z ?? 0d,
                    W = transform.Rotation.W ?? 0d
                }
        };
    }

    private static byte[] EncodePointCloudPayload(Dorrono.Generated.PointCloud2? pointCloud)
    {
        if (pointCloud is null)
        {
            return Array.Empty<byte>();
        }

        // The generated cloud is copied field by field into the gateway PointCloud2, with nulls
        // replaced by defaults. Any non-null typed cloud gives a non-empty serialized payload,
        // even when it has no data or fields.
        var normalizedPointCloud = new Dorrono.GatewayRos.PointCloud2
        {
            Header = pointCloud.Header is null
                ? null
                : new Dorrono.GatewayRos.RosHeader
                {
                    FrameId = pointCloud.Header.Frame_id ?? string.Empty
                },
            Width = pointCloud.Width ?? 0,
            Height = pointCloud.Height ?? 0,
            PointStep = pointCloud.Point_step ?? 0,
            RowStep = pointCloud.Row_step ?? 0,
            IsBigendian = pointCloud.Is_bigendian ?? false,
            IsDense = pointCloud.Is_dense ?? false,
            Data = Google.Protobuf.ByteString.CopyFrom(pointCloud.Data ?? Array.Empty<byte>())
        };

        foreach (var field in pointCloud.Fields ?? [])
        {
            normalizedPointCloud.Fields.Add(new Dorrono.GatewayRos.PointField
            {
                Name = field.Name ?? string.Empty,
                Offset = field.Offset ?? 0,
                Datatype = field.Datatype ?? 0,
                Count = field.Count ?? 0
            });
        }

        return normalizedPointCloud.ToByteArray();
    }

    private static int GetPointCount(Dorrono.Generated.PointCloud2? pointCloud, byte[] pointPayload)
    {
        // Width wins when positive, with a missing height read as 1. For example, 640×480 gives
        // 307200. The checked context makes an oversized product throw OverflowException instead
        // of wrapping.
        if ((pointCloud?.Width ?? 0) > 0)
        {
            return checked((int)((pointCloud!.Width ?? 0) * (pointCloud.Height ?? 1)));
        }

        // Without a width, the count comes from the data length divided by point_step when at
        // least one full point fits. For example, 1600 bytes at step 16 gives 100 points, and any
        // remainder is truncated.
        if ((pointCloud?.Point_step ?? 0) > 0 &&
            pointCloud!.Data?.Length is { } dataLength &&
            dataLength >= (long)(pointCloud.Point_step ?? 0))
        {
            return dataLength / checked((int)(pointCloud.Point_step ?? 0));
        }

        // Falls back to decoding the serialized payload, which is the only route the JSON-parsed
        // stocks use.
        return GetPointCount(pointPayload);
    }

    private static int GetPointCount(byte[] pointPayload)
    {
        // An empty payload, such as the JSON path's result for a cloud without data or fields,
        // counts as zero points without attempting a parse.
        if (pointPayload.Length == 0)
        {
            return 0;
        }

        try
        {
            var pointCloud = Dorrono.GatewayRos.PointCloud2.Parser.ParseFrom(pointPayload);
            // Here width and height are plain uint, so a height of 0 gives 0 points even when
            // width is set, and an oversized product throws OverflowException.
            return checked((int)(pointCloud.Width * pointCloud.Height));
        }
        catch (Google.Protobuf.InvalidProtocolBufferException)
        {
            return 0;
        }
    }

    /// <summary>
    /// Holds what ParseResponseMessage extracted from the JSON message. A null Ret means the
    /// message had no usable ret, which lets ExtractReconstructionResult fall back to the typed
    /// value.
    /// </summary>
    private sealed record ParsedReconstructionResponse
    {
        public int? Ret { get; init; }
        public ReconstructionFetchSummary? Summary { get; init; }
        /// <summary>
        /// Defaults to empty, so callers can read Stocks without null checks when the JSON had no
        /// stocks array.
        /// </summary>
        public IReadOnlyList<ReconstructionFetchStock> Stocks { get; init; } = Array.Empty<ReconstructionFetchStock>();
    }
}
