/*
 * Maps the HTTP endpoints under /api/tasks for uploading a task package, starting a machining task
 * plan, pausing, resuming, stopping or exiting preparation, reading the current plan and package
 * list, and confirming a machining start. Handlers that take input parse and check it first and
 * return a 400 or 413 result without touching the queue. The device call then runs through
 * DataEndpointResults.ExecuteQueuedAsync under a named command on the shared MachineCommandQueue.
 * Several handlers store the service result in a local variable that the success callback turns
 * into a 200 response.
 */
using System.Text.Json;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Primitives;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class TaskEndpoints
{
    /// <summary>
    /// Fallback upload limit of 268435456 bytes (256 MiB), used when the configured value is
    /// missing or not positive.
    /// </summary>
    private const long DefaultMaxUploadBytes = 268435456;

    /// <summary>
    /// Registers every route on one group and returns the same builder so that calls can be
    /// chained.
    /// </summary>
    public static IEndpointRouteBuilder MapTaskEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/tasks");

        group.MapPost("/package/upload", UploadPackageAsync);
        group.MapPost("/start", StartTaskPlanAsync);
        group.MapPost("/pause", PauseTaskAsync);
        group.MapPost("/resume", ResumeTaskAsync);
        group.MapPost("/stop", StopTaskAsync);
        group.MapPost("/exit-preparation", ExitPreparationAsync);
        group.MapGet("/current-plan", GetCurrentTaskPlanAsync);
        group.MapGet("/packages", ListTaskPackagesAsync);
        group.MapPost("/confirm-machining-start", ConfirmMachiningStartAsync);

        return endpoints;
    }

    private static async Task<IResult> UploadPackageAsync(
        HttpRequest request,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        IConfiguration configuration,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        // The form is read and checked before anything is queued, so a malformed or oversized
        // upload never takes a queue slot.
        var uploadFile = await ReadUploadFileAsync(request, configuration, ct).ConfigureAwait(false);
        if (uploadFile.Error != null)
        {
            return uploadFile.Error;
        }

        // Set by the queued action and read by the success callback; the `!` there relies on the
        // callback running only after the action has assigned it.
        TaskPackageUploadResult? uploadResult = null;
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                "task-package.upload",
                async (token) =>
                {
                    // The upload stream is opened inside the queued action, so the file is read
                    // only when this command actually runs, and it is disposed once the service
                    // call returns.
                    await using var stream = uploadFile.File!.OpenReadStream();
                    uploadResult = await taskService
                        .UploadPackageAsync(uploadFile.Filename, stream, uploadFile.TaskName, token)
                        .ConfigureAwait(false);
                },
                () => Results.Ok(new TaskPackageUploadResponse(
                    "ok",
                    uploadResult!.FileName,
                    uploadResult.TaskName,
                    uploadResult.RemotePath)),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// The payload is built inside the queued action, so an ArgumentException from
    /// BuildMachiningPayloadJson is raised there rather than caught by this method.
    /// </summary>
    private static async Task<IResult> StartTaskPlanAsync(
        MachiningTaskStartRequest request,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        SchedulerCommandResult? commandResult = null;
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                "task.start",
                async (token) =>
                {
                    var payloadJson = BuildMachiningPayloadJson(request);
                    commandResult = await taskService
                        .StartTaskPlanAsync(payloadJson, request.CommandId, request.TimeoutMs, token)
                        .ConfigureAwait(false);
                },
                () => Results.Ok(SchedulerCommandResponse.FromResult(commandResult!)),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// timeoutMs has no matching route segment, so it binds from the query string; the service
    /// result is mapped straight to the response with no captured local.
    /// </summary>
    private static async Task<IResult> GetCurrentTaskPlanAsync(
        uint? timeoutMs,
        IDeviceTaskPlanService taskPlanService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                "task.current-plan",
                (token) => taskPlanService.GetCurrentTaskPlanInfoAsync(timeoutMs, token),
                result => Results.Ok(CurrentTaskPlanInfoResponse.FromResult(result)),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Same pattern as the current-plan query, with the package list mapped through
    /// TaskPackageListResponse.
    /// </summary>
    private static async Task<IResult> ListTaskPackagesAsync(
        uint? timeoutMs,
        IDeviceTaskPlanService taskPlanService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                "task.packages",
                (token) => taskPlanService.ListTaskPackagesAsync(timeoutMs, token),
                result => Results.Ok(TaskPackageListResponse.FromResult(result)),
                ct)
            .ConfigureAwait(false);
    }

    private static async Task<IResult> ConfirmMachiningStartAsync(
        ConfirmMachiningStartRequest request,
        IDeviceTaskPlanService taskPlanService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        // A missing confirmed value is rejected rather than treated as false, so only an explicit
        // true or false reaches the device.
        if (request.Confirmed == null)
        {
            return Results.BadRequest(new { error = "confirmed is required." });
        }

        ConfirmMachiningStartResult? commandResult = null;
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                "task.confirm-machining-start",
                async (token) =>
                {
                    commandResult = await taskPlanService
                        .ConfirmMachiningStartAsync(
                            request.Confirmed.Value,
                            request.Source,
                            request.TimeoutMs,
                            token)
                        .ConfigureAwait(false);
                },
                () => Results.Ok(ConfirmMachiningStartResponse.FromResult(commandResult!)),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Takes the raw HttpRequest instead of a bound body so that a request with no body is still
    /// accepted; ReadControlRequestAsync supplies an empty request in that case.
    /// </summary>
    private static async Task<IResult> PauseTaskAsync(
        HttpRequest request,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        return await InvokeTaskControlAsync(
                request,
                taskService,
                queue,
                logger,
                "task.pause",
                (service, payloadJson, commandId, timeoutMs, token) =>
                    service.PauseAsync(payloadJson, commandId, timeoutMs, token),
                ct)
            .ConfigureAwait(false);
    }

    private static async Task<IResult> ResumeTaskAsync(
        HttpRequest request,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        return await InvokeTaskControlAsync(
                request,
                taskService,
                queue,
                logger,
                "task.resume",
                (service, payloadJson, commandId, timeoutMs, token) =>
                    service.ResumeAsync(payloadJson, commandId, timeoutMs, token),
                ct)
            .ConfigureAwait(false);
    }

    private static async Task<IResult> StopTaskAsync(
        HttpRequest request,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        return await InvokeTaskControlAsync(
                request,
                taskService,
                queue,
                logger,
                "task.stop",
                (service, payloadJson, commandId, timeoutMs, token) =>
                    service.StopAsync(payloadJson, commandId, timeoutMs, token),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// forceEmptyPayload makes the device always receive "{}" here; the body is still parsed, so
    /// invalid JSON is rejected and its CommandId and TimeoutMs are still used.
    /// </summary>
    private static async Task<IResult> ExitPreparationAsync(
        HttpRequest request,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        return await InvokeTaskControlAsync(
                request,
                taskService,
                queue,
                logger,
                "task.exit-preparation",
                (service, payloadJson, commandId, timeoutMs, token) =>
                    service.ExitPreparationAsync(payloadJson, commandId, timeoutMs, token),
                ct,
                forceEmptyPayload: true)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Shared path for the four control endpoints: parse the optional JSON body, then queue the
    /// delegate that the caller passes in with the payload string, command id and timeout.
    /// </summary>
    private static async Task<IResult> InvokeTaskControlAsync(
        HttpRequest httpRequest,
        IMachiningTaskService taskService,
        MachineCommandQueue queue,
        ILogger<CommandEndpointLogCategory> logger,
        string queueCommandName,
        Func<
            IMachiningTaskService,
            string,
            string?,
            uint?,
            CancellationToken,
            Task<SchedulerCommandResult>> invoke,
        CancellationToken ct,
        bool forceEmptyPayload = false)
    {
        // Parsing happens outside the queue, so a bad body returns 400 without waiting for earlier
        // commands.
        var readResult = await ReadControlRequestAsync(httpRequest, ct).ConfigureAwait(false);
        if (readResult.Error != null)
        {
            return readResult.Error;
        }

        SchedulerCommandResult? commandResult = null;
        return await DataEndpointResults
            .ExecuteQueuedAsync(
                logger,
                queue,
                queueCommandName,
                async (token) =>
                {
                    // Built inside the queued action; TryGetPayloadJson can throw here when the
                    // payload is not a JSON object.
                    var payloadJson = forceEmptyPayload
                        ? "{}"
                        : BuildTaskControlPayloadJson(readResult.Request);
                    commandResult = await invoke(
                            taskService,
                            payloadJson,
                            readResult.Request.CommandId,
                            readResult.Request.TimeoutMs,
                            token)
                        .ConfigureAwait(false);
                },
                () => Results.Ok(SchedulerCommandResponse.FromResult(commandResult!)),
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Checks the request in a fixed order: form content type, declared length, multipart parse
    /// under the size limit, file presence and size, filename, then the optional taskName field.
    /// </summary>
    private static async Task<UploadFileReadResult> ReadUploadFileAsync(
        HttpRequest request,
        IConfiguration configuration,
        CancellationToken ct)
    {
        if (!request.HasFormContentType)
        {
            return UploadFileReadResult.Failed(
                Results.BadRequest(new { error = "Multipart form data is required." }));
        }

        var maxUploadBytes = GetMaxUploadBytes(configuration);
        // Rejects early from the declared Content-Length; a request with no declared length skips
        // this check and relies on the multipart limit set below.
        if (request.ContentLength is > 0 && request.ContentLength > maxUploadBytes)
        {
            return UploadFileReadResult.Failed(UploadTooLarge(maxUploadBytes));
        }

        // Replaces the form feature with one that carries the configured limit; it has to be set
        // before ReadFormAsync, or the form would be parsed with the default options.
        request.HttpContext.Features.Set<IFormFeature>(new FormFeature(request, new FormOptions
        {
            MultipartBodyLengthLimit = maxUploadBytes,
        }));

        IFormCollection form;
        try
        {
            form = await request.ReadFormAsync(ct).ConfigureAwait(false);
        }
        catch (InvalidDataException ex) when (IsMultipartLimitException(ex))
        {
            return UploadFileReadResult.Failed(UploadTooLarge(maxUploadBytes));
        }
        catch (InvalidDataException)
        {
            return UploadFileReadResult.Failed(
                Results.BadRequest(new { error = "Request body is not valid multipart form data." }));
        }
        catch (BadHttpRequestException)
        {
            return UploadFileReadResult.Failed(
                Results.BadRequest(new { error = "Request body is not valid multipart form data." }));
        }

        // Prefers the form field named "file" and otherwise takes the first uploaded file of any
        // name.
        var file = form.Files.GetFile("file") ?? form.Files.FirstOrDefault();
        if (file == null || file.Length == 0)
        {
            return UploadFileReadResult.Failed(
                Results.BadRequest(new { error = "A non-empty file is required." }));
        }

        // Checks the parsed file itself as well, since the declared Content-Length may have been
        // absent.
        if (file.Length > maxUploadBytes)
        {
            return UploadFileReadResult.Failed(UploadTooLarge(maxUploadBytes));
        }

        if (!TryGetSafeFilename(file.FileName, out var filename))
        {
            return UploadFileReadResult.Failed(
                Results.BadRequest(new { error = "Filename must not contain a path." }));
        }

        // Uses the first taskName value, trimmed; a missing or blank value becomes null. For
        // example, "  Part A  " becomes "Part A".
        var taskName = form.TryGetValue("taskName", out var taskNameValues)
                       && !string.IsNullOrWhiteSpace(taskNameValues.FirstOrDefault())
            ? taskNameValues.First()!.Trim()
            : null;

        return new UploadFileReadResult(file, filename, taskName, null);
    }

    /// <summary>
    /// A raw payload object takes precedence and is passed through unchanged; otherwise taskName is
    /// required and a payload is built from the individual fields.
    /// </summary>
    private static string BuildMachiningPayloadJson(MachiningTaskStartRequest request)
    {
        if (TryGetPayloadJson(request.Payload, out var payloadJson))
        {
            return payloadJson;
        }

        if (string.IsNullOrWhiteSpace(request.TaskName))
        {
            throw new ArgumentException("Either payload or taskName is required.");
        }

        // Fallback payload when no raw payload object is sent. start_setup_index defaults to 1,
        // and source defaults to "dorrono" when it is blank.
        var payload = new Dictionary<string, object?>
        {
            ["task_name"] = request.TaskName.Trim(),
            ["start_setup_index"] = request.StartSetupIndex ?? 1,
            ["source"] = string.IsNullOrWhiteSpace(request.Source) ? "dorrono" : request.Source.Trim(),
        };

        // For example, TaskName " job1 " with no StartSetupIndex and an empty Source serializes to
        // {"task_name":"job1","start_setup_index":1,"source":"dorrono"}.
        return JsonSerializer.Serialize(payload);
    }

    private static string BuildTaskControlPayloadJson(MachiningTaskControlRequest request)
    {
        if (TryGetPayloadJson(request.Payload, out var payloadJson))
        {
            return payloadJson;
        }

        // With no payload, control commands send an empty JSON object.
        return "{}";
    }

    private static async Task<ControlRequestReadResult> ReadControlRequestAsync(
        HttpRequest request,
        CancellationToken ct)
    {
        // A body counts as absent only when its length is zero or unknown and no content type is
        // set; a chunked request that has a content type is still parsed.
        if ((request.ContentLength == 0 || request.ContentLength == null)
            && string.IsNullOrWhiteSpace(request.ContentType))
        {
            return new ControlRequestReadResult(new MachiningTaskControlRequest(null, null, null), null);
        }

        try
        {
            var body = await request
                .ReadFromJsonAsync<MachiningTaskControlRequest>(ct)
                .ConfigureAwait(false);
            // A literal JSON null body deserializes to null and is replaced by an all-null
            // request, so callers never see a null Request.
            return new ControlRequestReadResult(body ?? new MachiningTaskControlRequest(null, null, null), null);
        }
        catch (JsonException)
        {
            return ControlRequestReadResult.Failed(
                Results.BadRequest(new { error = "Request body must be valid JSON." }));
        }
        catch (BadHttpRequestException)
        {
            return ControlRequestReadResult.Failed(
                Results.BadRequest(new { error = "Request body must be valid JSON." }));
        }
    }

    /// <summary>
    /// Returns false for a missing or JSON-null payload, returns true with the raw text for an
    /// object, and throws for any other kind. For example, {"a":1} yields its text, while [1] or
    /// "x" throws.
    /// </summary>
    internal static bool TryGetPayloadJson(JsonElement? payload, out string payloadJson)
    {
        payloadJson = string.Empty;
        if (payload == null || payload.Value.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null)
        {
            return false;
        }

        if (payload.Value.ValueKind != JsonValueKind.Object)
        {
            throw new ArgumentException("payload must be a JSON object.");
        }

        // GetRawText keeps the element's original text, so the device receives the client's JSON
        // unchanged.
        payloadJson = payload.Value.GetRawText();
        return true;
    }

    internal static long GetMaxUploadBytes(IConfiguration configuration)
    {
        var value = configuration.GetValue<long?>("Agent:TaskPackageMaxUploadBytes");
        // For example, a configured 1048576 is used as is, while 0, a negative value or a missing
        // key falls back to 268435456.
        return value is > 0 ? value.Value : DefaultMaxUploadBytes;
    }

    private static IResult UploadTooLarge(long maxUploadBytes)
    {
        // For example, with the default limit the 413 body reads "Upload exceeds the 268435456
        // byte limit."
        return Results.Json(
            new { error = $"Upload exceeds the {maxUploadBytes} byte limit." },
            statusCode: StatusCodes.Status413PayloadTooLarge);
    }

    private static bool IsMultipartLimitException(InvalidDataException exception)
    {
        // Matches case-insensitively on "limit" or "too large" in the message; any other
        // InvalidDataException is reported as invalid form data.
        return exception.Message.Contains(
                   "limit",
                   StringComparison.OrdinalIgnoreCase)
               || exception.Message.Contains(
                   "too large",
                   StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Accepts only a bare name after trimming. For example, "  a.zip " gives "a.zip", while
    /// "dir/a.zip" is rejected because Path.GetFileName returns "a.zip", which differs from the
    /// input.
    /// </summary>
    private static bool TryGetSafeFilename(string value, out string filename)
    {
        filename = string.Empty;
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        var trimmed = value.Trim();
        var fileName = Path.GetFileName(trimmed);
        // A name passes only if no directory part was stripped, it is not rooted, and it has none
        // of the platform's invalid filename characters.
        if (!string.Equals(trimmed, fileName, StringComparison.Ordinal)
            || Path.IsPathRooted(trimmed)
            || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            return false;
        }

        filename = fileName;
        return true;
    }

    /// <summary>
    /// Carries either a usable file or an Error; callers check Error first and use the other
    /// members only when it is null.
    /// </summary>
    private sealed record UploadFileReadResult(
        IFormFile? File,
        string Filename,
        string? TaskName,
        IResult? Error)
    {
        public static UploadFileReadResult Failed(IResult error)
        {
            // A failed result has a null File and an empty Filename, so it must not be used once
            // Error is set.
            return new UploadFileReadResult(null, string.Empty, null, error);
        }
    }

    private sealed record ControlRequestReadResult(
        MachiningTaskControlRequest Request,
        IResult? Error)
    {
        public static ControlRequestReadResult Failed(IResult error)
        {
            // Even on failure, Request is an all-null request rather than null, which keeps the
            // record's non-nullable Request member valid.
            return new ControlRequestReadResult(new MachiningTaskControlRequest(null, null, null), error);
        }
    }
}
