/*
 * Turns caller input into scheduler command requests and turns responses back into
 * SchedulerCommandResult values. CreateRequest checks the names, requires the payload to be a JSON
 * object and resolves the timeout. ToResult uses the response's command id when it is usable, and
 * otherwise the request's, and fills null or empty values for fields the response does not flag as
 * valid. ThrowIfRejected then turns an explicit refusal or a nonzero status into an exception.
 */
using System.Text.Json;
using Dorrono.Generated;

namespace DORRONO.Embedded.Services;

internal static class SchedulerCommandMapper
{
    public static InvokeSchedulerCommandRequest CreateRequest(
        string commandName,
        string payloadJson,
        string source,
        string? commandId,
        uint? timeoutMs,
        uint defaultTimeoutMs,
        uint targetMode = 0)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(commandName);
        ArgumentException.ThrowIfNullOrWhiteSpace(source);
        string normalizedPayloadJson = NormalizePayload(payloadJson);
        // A null or zero timeout falls back to the default, so timeoutMs=null with
        // defaultTimeoutMs=30000 gives 30000; a uint such as 3000000000 exceeds int.MaxValue and
        // is rejected before the cast to int.
        uint requestTimeoutMs = timeoutMs is > 0 ? timeoutMs.Value : defaultTimeoutMs;
        if (requestTimeoutMs > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(timeoutMs), "Timeout must fit into a signed 32-bit millisecond value.");
        }

        // A blank commandId is replaced by a generated one and a given one is trimmed;
        // Runtime_name and Completion_mode are fixed values.
        return new InvokeSchedulerCommandRequest
        {
            Runtime_name = "main",
            Command_name = commandName,
            Command_id = string.IsNullOrWhiteSpace(commandId) ? CreateCommandId(commandName) : commandId.Trim(),
            Source = source,
            Target_mode = targetMode,
            Completion_mode = 1u,
            Payload_json = normalizedPayloadJson,
            Timeout_ms = (int)requestTimeoutMs
        };
    }

    public static SchedulerCommandResult ToResult(
        string commandName,
        InvokeSchedulerCommandRequest request,
        InvokeSchedulerCommandResponse response)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(response);

        return new SchedulerCommandResult(
            commandName,
            !response.IsValid.Command_id || string.IsNullOrWhiteSpace(response.Command_id) ? request.Command_id ?? string.Empty : response.Command_id,
            response.IsValid.Accepted ? response.Accepted : null,
            response.IsValid.Status ? response.Status : null,
            response.IsValid.Message ? response.Message : string.Empty,
            response.IsValid.Result ? response.Result : string.Empty,
            response.IsValid.Handler_path ? response.Handler_path : string.Empty);
    }

    public static void ThrowIfRejected(SchedulerCommandResult result)
    {
        // Only an explicit false or a status above zero counts as rejection, so Accepted=true with
        // Status=2 throws; null fields, which mean not flagged valid, do not throw.
        if (result.Accepted == false || result.Status is > 0)
        {
            throw new InvalidOperationException(
                $"Scheduler command '{result.CommandName}' failed: accepted={result.Accepted} status={result.Status} message={result.Message}");
        }
    }

    private static string NormalizePayload(string payloadJson)
    {
        // Blank input becomes "{}". The text is parsed only to check its shape, and the trimmed
        // text is what gets returned.
        string normalized = string.IsNullOrWhiteSpace(payloadJson) ? "{}" : payloadJson.Trim();
        try
        {
            using JsonDocument document = JsonDocument.Parse(normalized);
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                // This ArgumentException is not a JsonException, so it passes through the catch
                // below unwrapped; an array such as "[1]" ends here.
                throw new ArgumentException("Scheduler command payload must be a JSON object.", nameof(payloadJson));
            }
        }
        catch (JsonException ex)
        {
            throw new ArgumentException("Scheduler command payload must be valid JSON.", nameof(payloadJson), ex);
        }

        return normalized;
    }

    private static string CreateCommandId(string commandName)
    {
        // The timestamp has millisecond resolution, so two calls with the same name in the same
        // millisecond produce the same id.
        return $"local_agent_{commandName}_{DateTimeOffset.UtcNow:yyyyMMddHHmmssfff}";
    }
}

public sealed record SchedulerCommandResult(
    string CommandName,
    string CommandId,
    bool? Accepted,
    uint? Status,
    string Message,
    string Result,
    string HandlerPath)
{
}
