/*
 * Turns a reconstruction fetch result for one setup into response records. Each stock's raw
 * point-cloud bytes are exposed two ways: as a Base64 string and as a parsed payload response.
 */
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record CalibrationCoordinateResultResponse(
    uint SetupIndex,
    bool Success,
    bool ResponseSuccess,
    string? Message,
    int Ret,
    ReconstructionFetchSummary Summary,
    IReadOnlyList<CalibrationCoordinateStockResponse> Stocks)
{
    /// <summary>
    /// Copies the result's flags, message, return code and summary unchanged. ToArray runs the
    /// stock projection once, so the response holds a fixed list rather than a deferred query.
    /// </summary>
    public static CalibrationCoordinateResultResponse FromResult(
        uint setupIndex,
        ReconstructionFetchResult result) =>
        new(
            setupIndex,
            result.Success,
            result.ResponseSuccess,
            result.Message,
            result.Ret,
            result.Summary,
            result.Stocks
                .Select(CalibrationCoordinateStockResponse.FromStock)
                .ToArray());
}

public sealed record CalibrationCoordinateStockResponse(
    int StockId,
    string PointCloudPayload,
    PointCloudPayloadResponse PointCloud,
    int PointCount,
    IReadOnlyList<double> GeomSize,
    ReconstructionFetchTransform Transform)
{
    /// <summary>
    /// The same payload bytes feed two fields: the Base64 text and the structured view built by
    /// FromGatewayPayload.
    /// </summary>
    public static CalibrationCoordinateStockResponse FromStock(ReconstructionFetchStock stock) =>
        new(
            stock.StockId,
            Convert.ToBase64String(stock.PointCloudPayload),
            PointCloudPayloadResponse.FromGatewayPayload(stock.PointCloudPayload),
            stock.PointCount,
            stock.GeomSize,
            stock.Transform);
}
