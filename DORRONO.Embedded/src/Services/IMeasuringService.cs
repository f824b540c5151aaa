/*
 * Starts measuring for one setup index at a given part height.
 */
namespace DORRONO.Embedded.Services;

/// <summary>无结果返回——IDP 的"start = tap"语义。</summary>
public interface IMeasuringService
{
    Task StartAsync(uint setupIdx, double partHeight, CancellationToken ct = default);
}
