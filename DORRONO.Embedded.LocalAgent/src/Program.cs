/*
 * Entry point passes arguments and console streams to the local agent command line, and separately
 * exposes the agent's host builder.
 */
using DORRONO.Embedded.LocalAgent.Hosting;
using DORRONO.Embedded.LocalAgent.Cli;

public class Program
{
    public static Task<int> Main(string[] args)
        => LocalAgentCommandLine.ExecuteAsync(args, Console.Out, Console.Error);

    public static Microsoft.Extensions.Hosting.IHostBuilder CreateHostBuilder(string[] args)
        => LocalAgentHost.CreateHostBuilder(args);
}
