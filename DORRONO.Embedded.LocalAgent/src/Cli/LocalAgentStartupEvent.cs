/*
 * Models the single JSON line the agent writes to report its startup outcome. Running fills it
 * from a runtime descriptor, and Failed records a reason with the ports tried. WriteLineAsync
 * serializes it with web defaults, which use camelCase names. Optional fields that are null are
 * omitted, so every line carries at least schemaVersion, event, state and ownership.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using DORRONO.Embedded.LocalAgent.Lifecycle;

namespace DORRONO.Embedded.LocalAgent.Cli;

public sealed record LocalAgentStartupEvent
{
    /// <summary>
    /// Shared so each serialization reuses the same options instance instead of building new ones.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions =
        new(JsonSerializerDefaults.Web);

    public int SchemaVersion { get; init; } = 1;

    public string Event { get; init; } = "startup";

    public required string State { get; init; }

    public required string Ownership { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? StartupId { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? BaseUrl { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? Port { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? Pid { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? Reused { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Reason { get; init; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public IReadOnlyList<int>? AttemptedPorts { get; init; }

    /// <summary>
    /// Reused is set to false explicitly, so running events include it; Reason and AttemptedPorts
    /// stay null and are left out.
    /// </summary>
    public static LocalAgentStartupEvent Running(
        LocalAgentRuntimeDescriptor descriptor)
    {
        return new LocalAgentStartupEvent
        {
            State = "running",
            Ownership = descriptor.Ownership,
            StartupId = descriptor.StartupId,
            BaseUrl = descriptor.BaseUrl,
            Port = descriptor.Port,
            Pid = descriptor.Pid,
            Reused = false
        };
    }

    /// <summary>
    /// Failed events leave BaseUrl, Port, Pid and Reused null, so none of them appear in the
    /// output.
    /// </summary>
    public static LocalAgentStartupEvent Failed(
        string ownership,
        string? startupId,
        string reason,
        IReadOnlyList<int>? attemptedPorts)
    {
        return new LocalAgentStartupEvent
        {
            State = "failed",
            Ownership = ownership,
            StartupId = startupId,
            Reason = reason,
            AttemptedPorts = attemptedPorts
        };
    }

    internal static async Task WriteLineAsync(
        TextWriter writer,
        LocalAgentStartupEvent startupEvent)
    {
        // Without indentation the serializer emits no newlines, so each event occupies exactly one
        // line.
        await writer.WriteLineAsync(
            JsonSerializer.Serialize(startupEvent, JsonOptions));
        // Flushing makes the line visible to a reader right away, even if the writer buffers.
        await writer.FlushAsync();
    }
}
