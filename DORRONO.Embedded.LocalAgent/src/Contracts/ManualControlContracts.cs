/*
 * Request records for jog, per-axis and zero-set commands, with axis defaulting to "ALL".
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record JogRequest(string Axis, double StepSize, double FeedRate);

public sealed record AxisRequest(string Axis = "ALL");

public sealed record ZeroSetRequest(string Axis = "ALL", uint? CenteringMode = null);
