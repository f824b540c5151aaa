/*
 * Routes a LocalAgent command line to one of the subcommands and turns its outcome, or any
 * exception it throws, into a written message and a process exit code. Parse picks the command
 * name and ExecuteAsync dispatches on it. Every path ends in a single
 * LocalAgentCommandResult.WriteAsync call, so output is produced in one place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DORRONO.Embedded.LocalAgent.Cli;

public static class LocalAgentCommandLine
{
    private static readonly HashSet<string> KnownCommands = new(StringComparer.OrdinalIgnoreCase)
    {
        "serve",
        "status",
        "stop",
        "mock",
        "doctor"
    };

    public static async Task<int> ExecuteAsync(
        string[] args,
        TextWriter stdout,
        TextWriter stderr,
        CancellationToken cancellationToken = default)
    {
        LocalAgentCommandResult result;
        try
        {
            var command = Parse(args);
            result = command.Name.ToLowerInvariant() switch
            {
                "serve" => await ServeCommand.ExecuteAsync(command.Arguments, stdout, stderr, cancellationToken),
                "status" => await StatusCommand.ExecuteAsync(command.Arguments, cancellationToken),
                "stop" => await StopCommand.ExecuteAsync(command.Arguments, cancellationToken),
                "mock" => await MockCommand.ExecuteAsync(command.Arguments, cancellationToken),
                "doctor" => await DoctorCommand.ExecuteAsync(command.Arguments, cancellationToken),
                _ => new LocalAgentCommandResult(2, $"Unknown LocalAgent command '{command.Name}'.")
            };
        }
        catch (CliArgumentException ex)
        {
            // Argument errors become exit code 2 with only their message, which WriteAsync sends
            // to stderr because the code is neither 0 nor 11.
            result = new LocalAgentCommandResult(2, ex.Message);
        }
        catch (Exception ex)
        {
            // Other failures print the full exception to stderr first, then a short generic
            // message with exit code 30.
            await stderr.WriteLineAsync(ex.ToString());
            result = new LocalAgentCommandResult(
                30,
                "LocalAgent CLI failed.");
        }

        await result.WriteAsync(stdout, stderr);
        return result.ExitCode;
    }

    public static ParsedLocalAgentCommand Parse(string[] args)
    {
        // An empty argument list runs serve with no options. A leading option such as '--json'
        // also means serve and passes every argument on. A known name is matched ignoring case and
        // removed from the list, and any other first word throws.
        if (args.Length == 0)
            return new ParsedLocalAgentCommand("serve", []);

        var first = args[0];
        if (KnownCommands.Contains(first))
            return new ParsedLocalAgentCommand(first, args[1..]);

        if (first.StartsWith("-", StringComparison.Ordinal))
            return new ParsedLocalAgentCommand("serve", args);

        throw new CliArgumentException($"Unknown LocalAgent command '{first}'.");
    }
}

public sealed record ParsedLocalAgentCommand(string Name, string[] Arguments);

public sealed class CliArgumentException : Exception
{
    public CliArgumentException(string message) : base(message)
    {
    }
}
