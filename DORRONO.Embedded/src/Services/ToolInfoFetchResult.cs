/*
 * Three-way outcome of a tool info lookup, built through its factories: JSON found, nothing found,
 * or a business error message.
 */
using System.Runtime.CompilerServices;

namespace DORRONO.Embedded.Services;

public sealed record ToolInfoFetchResult
{
    public string? InfoJson { get; init; }

    public string? BusinessErrorMessage { get; init; }

    public bool HasBusinessError => !string.IsNullOrWhiteSpace(BusinessErrorMessage);

    /// <summary>
    /// A whitespace-only error message counts as no error, so a result with that message and null
    /// JSON reports as missing.
    /// </summary>
    public bool IsMissing => InfoJson is null && !HasBusinessError;

    public static ToolInfoFetchResult Success(string infoJson)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(infoJson);
        return new ToolInfoFetchResult { InfoJson = infoJson };
    }

    public static ToolInfoFetchResult Missing() => new();

    public static ToolInfoFetchResult BusinessError(string message)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(message);
        return new ToolInfoFetchResult { BusinessErrorMessage = message };
    }
}
