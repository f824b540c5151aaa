/*
 * Bundles an event name with an untyped payload object into one immutable telemetry record.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record DeviceTelemetryEvent(string EventName, object Payload);
