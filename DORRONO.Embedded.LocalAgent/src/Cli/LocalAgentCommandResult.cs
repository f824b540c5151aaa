/*
 * Writes a command's outcome. When Json is set and a payload is present, only the payload goes to
 * stdout, either as a startup-event line or as indented camel-case JSON, and Message is ignored.
 * Otherwise a non-blank Message goes to stdout for exit codes 0 and 11 and to stderr for every
 * other code.
 */
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace DORRONO.Embedded.LocalAgent.Cli;

public sealed record LocalAgentCommandResult(
    int ExitCode,
    string? Message = null,
    object? Payload = null,
    bool Json = false)
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true
    };

    public async Task WriteAsync(TextWriter stdout, TextWriter stderr)
    {
        if (Json && Payload is not null)
        {
            if (Payload is LocalAgentStartupEvent startupEvent)
                await LocalAgentStartupEvent.WriteLineAsync(stdout, startupEvent);
            else
                await stdout.WriteLineAsync(JsonSerializer.Serialize(Payload, JsonOptions));
            return;
        }

        if (!string.IsNullOrWhiteSpace(Message))
        {
            var writer = ExitCode == 0 ||
                         ExitCode == 11
                ? stdout
                : stderr;
            await writer.WriteLineAsync(Message);
        }
    }
}
