/*
 * Request that starts measuring for a setup index and part height.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record MeasuringStartRequest(uint SetupIndex, double PartHeight);
