/*
 * Turns the raw tool-info result fetched from IToolInfoService into a list of per-slot snapshots,
 * or into a business error with no snapshots. GetToolInfoAsync checks three things in order: an
 * error flagged by the fetch, a non-blank string error at the JSON root, and a missing or empty
 * payload. Only then does it hand the text to ParseToolInfoPayload. An object root yields one
 * snapshot, an array yields one per element sorted by index, and any other or unparseable JSON is
 * kept as one raw snapshot at the start index. Slot numbers in the JSON are one-based and become
 * zero-based indexes, and the helpers are static and share no state.
 */
namespace DORRONO.Embedded.Services;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System.Text.Json;

/// <summary>
/// Orchestrates tool-info retrieval by converting tool-info JSON payloads
/// into structured snapshot DTOs.
/// </summary>
public sealed class ToolInfoQueryService(
    IToolInfoService toolInfoService,
    ILogger<ToolInfoQueryService> logger) : IToolInfoQueryService
{
    /// <summary>
    /// Highest one-based slot number accepted from a "number" or "id" property; values outside
    /// 1..10 are ignored and the positional fallback index is used instead.
    /// </summary>
    private const int MaximumSlotNumber = 10;

    private readonly IToolInfoService _toolInfoService = toolInfoService;

    /// <inheritdoc/>
    public async Task<ToolInfoQueryResult> GetToolInfoAsync(
        int startIndex = 0,
        CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        if (startIndex < 0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(startIndex),
                startIndex,
                "Start index must be non-negative.");
        }

        var result = await _toolInfoService.GetToolInfoAsync(startIndex, cancellationToken)
            .ConfigureAwait(false);

        // Errors flagged by the fetch itself take precedence over anything in the payload, and
        // every error result carries an empty snapshot list.
        if (result.HasBusinessError)
        {
            return ToolInfoQueryResult.BusinessError([], result.BusinessErrorMessage);
        }

        // Checked before the empty test so a root like {"error":"busy"} becomes an error rather
        // than a filled slot; a whitespace-only error string does not count and falls through to
        // parsing.
        if (TryReadTopLevelErrorMessage(result.InfoJson, out var topLevelBusinessError))
        {
            return ToolInfoQueryResult.BusinessError([], topLevelBusinessError);
        }

        // Blank text and a bare {} both mean the requested slot is empty: one snapshot at
        // startIndex with no payload and the empty flag set.
        if (result.IsMissing || IsEmptyObjectPayload(result.InfoJson))
        {
            return ToolInfoQueryResult.Success(
            [
                new ToolInfoSnapshot(startIndex, null, true)
            ]);
        }

        // InfoJson is non-blank here because IsEmptyObjectPayload treats blank text as empty.
        return ToolInfoQueryResult.Success(
            ParseToolInfoPayload(startIndex, result.InfoJson!));
    }

    /// <summary>
    /// Parses raw JSON into a collection of snapshots, accounting for
    /// array formats vs single slot responses.
    /// </summary>
    private static IReadOnlyList<ToolInfoSnapshot> ParseToolInfoPayload(
        int startIndex,
        string infoJson)
    {
        try
        {
            using var document = JsonDocument.Parse(infoJson);
            // A single object is not run through IsEmptySlot, so an object with a statusCode or
            // error field still counts as a filled slot; strings, numbers and other scalars are
            // kept as raw text.
            return document.RootElement.ValueKind switch
            {
                JsonValueKind.Object =>
                [
                    CreateSingleSlotSnapshot(startIndex, document.RootElement)
                ],
                JsonValueKind.Array =>
                    ParseArrayResponse(startIndex, document.RootElement),
                _ =>
                [
                    new ToolInfoSnapshot(startIndex, infoJson, false)
                ]
            };
        }
        catch (JsonException)
        {
            // Text that is not valid JSON is not treated as an error: it comes back as a single
            // filled snapshot holding the text unchanged.
            return
            [
                new ToolInfoSnapshot(startIndex, infoJson, false)
            ];
        }
    }

    /// <summary>
    /// Extracts slot data from a JSON array and maps it to snapshots.
    /// </summary>
    private static IReadOnlyList<ToolInfoSnapshot> ParseArrayResponse(
        int startIndex,
        JsonElement array)
    {
        var snapshots = new List<ToolInfoSnapshot>();
        // Tracks array position; element i falls back to index startIndex + i when it has no
        // usable slot number.
        var fallbackIndex = 0;

        foreach (var element in array.EnumerateArray())
        {
            snapshots.Add(CreateSlotSnapshot(startIndex + fallbackIndex, element));
            fallbackIndex++;
        }

        // Explicit slot numbers can put elements out of order, so the list is sorted by index;
        // OrderBy is stable, so duplicate indexes keep array order. Example: startIndex 2 with
        // [{"number":5,...}, {}] gives index 4 and fallback index 3 (empty), returned as 3 then 4.
        return snapshots
            .OrderBy(tool => tool.Index)
            .ToArray();
    }

    private static ToolInfoSnapshot CreateSingleSlotSnapshot(
        int fallbackIndex,
        JsonElement element)
    {
        return new ToolInfoSnapshot(
            TryReadSlotIndex(element, out var index) ? index : fallbackIndex,
            element.GetRawText(),
            false);
    }

    private static ToolInfoSnapshot CreateSlotSnapshot(
        int fallbackIndex,
        JsonElement element)
    {
        var resolvedIndex = TryReadSlotIndex(element, out var index)
            ? index
            : fallbackIndex;

        // An empty slot keeps its resolved index but drops the raw JSON.
        if (IsEmptySlot(element))
        {
            return new ToolInfoSnapshot(resolvedIndex, null, true);
        }

        return new ToolInfoSnapshot(
            resolvedIndex,
            element.GetRawText(),
            false);
    }

    private static bool TryReadSlotIndex(JsonElement element, out int index)
    {
        index = 0;

        // Example: "number": 3 or "id": "3" gives index 2, while 0, 11 or a non-integer value
        // returns false.
        if (!TryReadIntProperty(element, out var slotNumber, "number", "id") ||
            slotNumber < 1 ||
            slotNumber > MaximumSlotNumber)
        {
            return false;
        }

        index = slotNumber - 1;
        return true;
    }

    private static bool TryReadIntProperty(
        JsonElement element,
        out int value,
        params string[] propertyNames)
    {
        value = 0;

        // Only the first matching property is examined; if it has the wrong type, the other names
        // are not tried.
        if (!TryGetProperty(element, out var property, propertyNames))
        {
            return false;
        }

        if (property.ValueKind == JsonValueKind.Number)
        {
            return property.TryGetInt32(out value);
        }

        // The string form is parsed with the invariant culture and integer style, so "+4" or " 4 "
        // are accepted but "4.0" is not.
        return property.ValueKind == JsonValueKind.String &&
            int.TryParse(
                property.GetString(),
                NumberStyles.Integer,
                CultureInfo.InvariantCulture,
                out value);
    }

    /// <summary>
    /// A slot is empty when it is not an object, has no properties, has a non-empty string error
    /// (whitespace counts here, unlike the root check), or has a numeric non-zero status code; a
    /// status code given as a string is ignored.
    /// </summary>
    private static bool IsEmptySlot(JsonElement element)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            return true;
        }

        if (!element.EnumerateObject().Any())
        {
            return true;
        }

        if (TryGetProperty(element, out var error, "error") &&
            error.ValueKind == JsonValueKind.String &&
            !string.IsNullOrEmpty(error.GetString()))
        {
            return true;
        }

        if (TryGetStatusCode(element, out var statusCode) && statusCode != 0)
        {
            return true;
        }

        return false;
    }

    private static bool TryGetStatusCode(
        JsonElement element,
        out int statusCode)
    {
        statusCode = 0;

        // Only a numeric status code that fits in Int32 is read; a string or out-of-range value
        // makes the status count as absent.
        if (TryGetProperty(
                element,
                out var statusCodeElement,
                "statusCode",
                "status_code") &&
            statusCodeElement.ValueKind == JsonValueKind.Number &&
            statusCodeElement.TryGetInt32(out var parsedStatusCode))
        {
            statusCode = parsedStatusCode;
            return true;
        }

        return false;
    }

    private static bool TryReadTopLevelErrorMessage(
        string? infoJson,
        out string message)
    {
        message = string.Empty;

        if (string.IsNullOrWhiteSpace(infoJson))
        {
            return false;
        }

        // Unparseable JSON yields false here and is left for ParseToolInfoPayload, which keeps it
        // as raw text.
        try
        {
            using var document = JsonDocument.Parse(infoJson);

            // Only a non-blank string "error" at the root counts here; a non-string error value is
            // passed on to parsing.
            if (document.RootElement.ValueKind == JsonValueKind.Object &&
                TryGetProperty(document.RootElement, out var error, "error") &&
                error.ValueKind == JsonValueKind.String)
            {
                var value = error.GetString();

                if (!string.IsNullOrWhiteSpace(value))
                {
                    message = value;
                    return true;
                }
            }
        }
        catch (JsonException)
        {
        }

        return false;
    }

    private static bool IsEmptyObjectPayload(string? infoJson)
    {
        if (string.IsNullOrWhiteSpace(infoJson))
        {
            return true;
        }

        try
        {
            using var document = JsonDocument.Parse(infoJson);
            return document.RootElement.ValueKind == JsonValueKind.Object &&
                !document.RootElement.EnumerateObject().Any();
        }
        catch (JsonException)
        {
            // Invalid JSON is not treated as empty; it goes on to parsing and is kept as raw text.
            return false;
        }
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

        // Names match case-insensitively, and the outer loop walks the object's properties, so the
        // first property in document order that matches any name wins, not the first name in the
        // list.
        foreach (var property in element.EnumerateObject())
        {
            foreach (var propertyName in propertyNames)
            {
                if (string.Equals(
                        property.Name,
                        propertyName,
                        StringComparison.OrdinalIgnoreCase))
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
