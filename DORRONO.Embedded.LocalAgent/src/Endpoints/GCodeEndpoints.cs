/*
 * Exposes HTTP endpoints under /api/gcodes that list the device's G-code files, upload one, or
 * upload one and then start it as a program. Both upload handlers first run ReadUploadFileAsync,
 * which checks the multipart request, the size limit and the filename before any device work
 * begins. A failed check returns an HTTP error at once. Otherwise the device calls run inside
 * DataEndpointResults.ExecuteQueuedAsync together with the MachineCommandQueue.
 * UploadFileToDeviceAsync is shared by both upload paths, and it rejects an SDK result that has no
 * remote path.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class GCodeEndpoints
{
    /// <summary>
    /// Fallback limit of 10 MiB (10 * 1024 * 1024 = 10485760 bytes), used when
    /// Agent:GCodeMaxUploadBytes is missing or not positive.
    /// </summary>
    private const long DefaultMaxUploadBytes = 10 * 1024 * 1024;

    public static IEndpointRouteBuilder MapGCodeEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/gcodes");

        // The list call goes through the same queued helper as the uploads, under the operation
        // name "gcode.list", and the returned names become the 200 body.
        group.MapGet("/", async (
            IGCodeService gcodeService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) => await DataEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "gcode.list",
                token => gcodeService.GetListAsync(token),
                names => Results.Ok(names),
                ct).ConfigureAwait(false));

        group.MapPost("/upload", UploadAsync);
        group.MapPost("/upload-and-start", UploadAndStartAsync);

        return endpoints;
    }

    private static async Task<IResult> UploadAsync(
        HttpRequest request,
        IGCodeService gcodeService,
        MachineCommandQueue queue,
        IConfiguration configuration,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        var uploadFile = await ReadUploadFileAsync(request, configuration, ct).ConfigureAwait(false);
        if (uploadFile.Error is not null)
        {
            return uploadFile.Error;
        }

        // Declared outside the lambdas because the work delegate assigns it and the success
        // projection reads it afterwards with the null-forgiving operator.
        GCodeUploadResult? uploadResult = null;
        return await DataEndpointResults.ExecuteQueuedAsync(
            logger,
            queue,
            "gcode.upload",
            async token => uploadResult = await UploadFileToDeviceAsync(gcodeService, uploadFile.File!, uploadFile.Filename, token).ConfigureAwait(false),
            () => Results.Ok(new GCodeUploadResponse("ok", uploadResult!.FileName, uploadResult.RemotePath)),
            ct).ConfigureAwait(false);
    }

    private static async Task<IResult> UploadAndStartAsync(
        HttpRequest request,
        IGCodeService gcodeService,
        IProgramService programService,
        MachineCommandQueue queue,
        IConfiguration configuration,
        ILogger<CommandEndpointLogCategory> logger,
        CancellationToken ct)
    {
        var uploadFile = await ReadUploadFileAsync(request, configuration, ct).ConfigureAwait(false);
        if (uploadFile.Error is not null)
        {
            return uploadFile.Error;
        }

        // Shared between the queued work delegate and the success projection in the same way as in
        // UploadAsync.
        GCodeUploadResult? uploadResult = null;
        return await DataEndpointResults.ExecuteQueuedAsync(
            logger,
            queue,
            "gcode.upload-and-start",
            async token =>
            {
                uploadResult = await UploadFileToDeviceAsync(gcodeService, uploadFile.File!, uploadFile.Filename, token).ConfigureAwait(false);
                // The device list is read back after the upload to confirm the file is there
                // before it is started.
                var files = await gcodeService.GetListAsync(token).ConfigureAwait(false);
                // An empty list skips the check, so the start still goes ahead. A non-empty list
                // must contain the exact name under ordinal, case-sensitive comparison.
                if (files.Count > 0 && !files.Contains(uploadResult.FileName, StringComparer.Ordinal))
                {
                    throw new ArgumentException($"Uploaded file '{uploadResult.FileName}' was not visible in the device G-code list.");
                }

                await programService.StartAsync(uploadResult.FileName, token).ConfigureAwait(false);
            },
            () => Results.Ok(new GCodeUploadAndStartResponse("ok", uploadResult!.FileName, uploadResult.RemotePath, true)),
            ct).ConfigureAwait(false);
    }

    private static async Task<GCodeUploadResult> UploadFileToDeviceAsync(
        IGCodeService gcodeService,
        IFormFile file,
        string filename,
        CancellationToken ct)
    {
        // The form file's stream is disposed once the upload call finishes, whether or not the
        // call succeeds.
        await using var stream = file.OpenReadStream();
        var result = await gcodeService.UploadAsync(filename, stream, ct).ConfigureAwait(false);
        // A null, empty or whitespace RemotePath counts as a failed upload, so callers never get a
        // response without a path.
        if (string.IsNullOrWhiteSpace(result.RemotePath))
        {
            throw new InvalidOperationException("G-code upload completed but the SDK did not return a remotePath.");
        }

        return result;
    }

    private static async Task<UploadFileReadResult> ReadUploadFileAsync(
        HttpRequest request,
        IConfiguration configuration,
        CancellationToken ct)
    {
        // Both upload routes require multipart form data, and anything else gets a 400 response
        // before the size is checked.
        if (!request.HasFormContentType)
        {
            return UploadFileReadResult.Failed(Results.BadRequest(new { error = "Multipart form data is required." }));
        }

        var maxUploadBytes = GetMaxUploadBytes(configuration);
        // This early check applies only when the client declares a positive Content-Length. A
        // missing length or a length of zero falls through, and the multipart limit set below
        // enforces the size while the body is read.
        if (request.ContentLength is > 0 && request.ContentLength > maxUploadBytes)
        {
            return UploadFileReadResult.Failed(UploadTooLarge(maxUploadBytes));
        }

        // The form feature is replaced before ReadFormAsync so that reading uses
        // MultipartBodyLengthLimit equal to the configured maximum.
        request.HttpContext.Features.Set<IFormFeature>(new FormFeature(request, CreateFormOptions(maxUploadBytes)));
        IFormCollection form;
        try
        {
            form = await request.ReadFormAsync(ct).ConfigureAwait(false);
        }
        catch (InvalidDataException exception) when (IsMultipartLimitException(exception))
        {
            return UploadFileReadResult.Failed(UploadTooLarge(maxUploadBytes));
        }
        catch (InvalidDataException)
        {
            return UploadFileReadResult.Failed(Results.BadRequest(new { error = "Request body is not valid multipart form data." }));
        }
        catch (BadHttpRequestException)
        {
            return UploadFileReadResult.Failed(Results.BadRequest(new { error = "Request body is not valid multipart form data." }));
        }

        // A part named "file" is preferred. Otherwise the first uploaded file in the form is
        // taken.
        var file = form.Files.GetFile("file") ?? form.Files.FirstOrDefault();
        if (file is null || file.Length <= 0)
        {
            return UploadFileReadResult.Failed(Results.BadRequest(new { error = "A non-empty file is required." }));
        }

        // The per-file length is checked again because the early Content-Length check may have
        // been skipped.
        if (file.Length > maxUploadBytes)
        {
            return UploadFileReadResult.Failed(UploadTooLarge(maxUploadBytes));
        }

        if (!TryGetSafeFilename(file.FileName, out var filename))
        {
            return UploadFileReadResult.Failed(Results.BadRequest(new { error = "Filename must not contain a path." }));
        }

        return new UploadFileReadResult(file, filename, null);
    }

    private static long GetMaxUploadBytes(IConfiguration configuration)
    {
        var configured = configuration.GetValue<long?>("Agent:GCodeMaxUploadBytes");
        // A null configured value compares false to 0, so a missing, zero or negative setting all
        // yield the default.
        return configured > 0 ? configured.Value : DefaultMaxUploadBytes;
    }

    private static FormOptions CreateFormOptions(long maxUploadBytes) =>
        new() { MultipartBodyLengthLimit = maxUploadBytes };

    private static IResult UploadTooLarge(long maxUploadBytes) =>
        Results.Json(new { error = $"Upload exceeds the {maxUploadBytes} byte limit." }, statusCode: StatusCodes.Status413PayloadTooLarge);

    private static bool IsMultipartLimitException(InvalidDataException exception) =>
        exception.Message.Contains("limit", StringComparison.OrdinalIgnoreCase)
        || exception.Message.Contains("too large", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Accepts only a bare file name. For example, " job.nc " trims to "job.nc" and passes, while
    /// "dir/job.nc" fails because GetFileName returns "job.nc", which differs from the trimmed
    /// input. The set of invalid characters comes from Path and depends on the platform.
    /// </summary>
    private static bool TryGetSafeFilename(string? value, out string filename)
    {
        filename = string.Empty;
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        var trimmed = value.Trim();
        var name = Path.GetFileName(trimmed);
        if (!string.Equals(trimmed, name, StringComparison.Ordinal) ||
            Path.IsPathRooted(trimmed) ||
            name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            return false;
        }

        filename = name;
        return true;
    }

    /// <summary>
    /// A non-null Error marks a failed read. In that case File is null and Filename is empty, so
    /// callers check Error before using File.
    /// </summary>
    private sealed record UploadFileReadResult(IFormFile? File, string Filename, IResult? Error)
    {
        public static UploadFileReadResult Failed(IResult error) => new(null, string.Empty, error);
    }
}
