/*
 * Immutable result records for a reconstruction fetch. They hold an outcome with two success
 * flags, a message and a return code; a summary of model ids and counts; and, for each stock,
 * point-cloud bytes, a point count, a geometry size and a pose made of a translation and a
 * quaternion rotation.
 */
using System.Runtime.CompilerServices;

namespace DORRONO.Embedded.Services;

public sealed record ReconstructionFetchResult
{
    public bool Success { get; init; }

    public bool ResponseSuccess { get; init; }

    public string? Message { get; init; }

    public int Ret { get; init; }

    /// <summary>
    /// Summary, Stocks, and each stock's payload and transform default to empty instances, so
    /// leaving them unset yields empty values rather than null.
    /// </summary>
    public ReconstructionFetchSummary Summary { get; init; } = new();

    public IReadOnlyList<ReconstructionFetchStock> Stocks { get; init; } = [];
}

public sealed record ReconstructionFetchSummary
{
    public string? RawMessage { get; init; }

    public string? StockModelId { get; init; }

    public string? FixtureModelId { get; init; }

    public int? StocksCount { get; init; }

    public int? FixturesCount { get; init; }
}

public sealed record ReconstructionFetchStock
{
    public int StockId { get; init; }

    public byte[] PointCloudPayload { get; init; } = [];

    public int PointCount { get; init; }

    public IReadOnlyList<double> GeomSize { get; init; } = [];

    public ReconstructionFetchTransform Transform { get; init; } = new();
}

public sealed record ReconstructionFetchTransform
{
    /// <summary>
    /// Translation and Rotation have no initializer, so they stay null unless set.
    /// </summary>
    public ReconstructionFetchVector3 Translation { get; init; }

    public ReconstructionFetchQuaternion Rotation { get; init; }
}

public sealed record ReconstructionFetchVector3
{
    public double X { get; init; }

    public double Y { get; init; }

    public double Z { get; init; }
}

public sealed record ReconstructionFetchQuaternion
{
    public double X { get; init; }

    public double Y { get; init; }

    public double Z { get; init; }

    public double W { get; init; }
}
