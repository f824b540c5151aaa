/*
 * Describes the outcome of a tool info query: the tool snapshots, a status and an optional
 * business error message.
 */
namespace DORRONO.Embedded.Services;

public sealed record ToolInfoQueryResult(
    IReadOnlyList<ToolInfoSnapshot> Tools,
    ToolInfoQueryStatus Status,
    string? BusinessErrorMessage)
{
    public static ToolInfoQueryResult Success(IReadOnlyList<ToolInfoSnapshot> tools)
    {
        return new ToolInfoQueryResult(tools, ToolInfoQueryStatus.Success, null);
    }

    public static ToolInfoQueryResult BusinessError(IReadOnlyList<ToolInfoSnapshot> tools, string message)
    {
        // A business error must carry a non-blank message, and the tools list still comes with it.
        ArgumentException.ThrowIfNullOrWhiteSpace(message);
        return new ToolInfoQueryResult(tools, ToolInfoQueryStatus.BusinessError, message);
    }
}

/// <summary>
/// Describes one tool slot by its index and its JSON text, with a flag for an empty slot.
/// </summary>
public sealed record ToolInfoSnapshot(
    int Index,
    string InfoJson,
    bool IsEmptySlot);
