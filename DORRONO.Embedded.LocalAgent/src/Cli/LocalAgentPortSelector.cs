/*
 * Picks loopback TCP ports for the agent. BuildCandidates orders the preferred port first and then
 * the fallbacks, dropping repeats. ParsePorts turns a "--fallback-ports" value of single ports and
 * ascending ranges into a list. IsAvailable tests a port by binding an IPv4 loopback socket. Bad
 * input is reported as CliArgumentException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace DORRONO.Embedded.LocalAgent.Cli;

public static class LocalAgentPortSelector
{
    public const int DefaultPreferredPort = 17688;

    /// <summary>
    /// Thirty-two ports following the preferred one: 17689 through 17720.
    /// </summary>
    public static IReadOnlyList<int> DefaultFallbackPorts { get; } =
        Enumerable.Range(DefaultPreferredPort + 1, 32).ToArray();

    public static IReadOnlyList<int> BuildCandidates(
        int preferredPort,
        IReadOnlyList<int> fallbackPorts)
    {
        var candidates = new List<int>(fallbackPorts.Count + 1);
        // Tracks ports already taken so the first occurrence keeps its position; preferred 17688
        // with fallbacks [17688, 17690] gives [17688, 17690].
        var seen = new HashSet<int>();
        AddCandidate(preferredPort);

        foreach (var port in fallbackPorts)
        {
            AddCandidate(port);
        }

        return candidates;

        void AddCandidate(int port)
        {
            // The range check runs before the duplicate check, so an out-of-range port throws even
            // when it repeats.
            if (port is < 1 or > 65535)
            {
                throw new CliArgumentException("Ports must be integers from 1 to 65535.");
            }

            if (seen.Add(port))
            {
                candidates.Add(port);
            }
        }
    }

    public static IReadOnlyList<int> ParsePorts(string value)
    {
        var ports = new List<int>();
        foreach (var segment in value.Split(
            ',',
            StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            // "8000-8003" yields 8000, 8001, 8002, 8003; "1-2-3" has three parts and is rejected,
            // and "8000-" fails because its empty end does not parse.
            var parts = segment.Split('-', StringSplitOptions.TrimEntries);
            if (parts.Length == 1)
            {
                ports.Add(ParsePort(parts[0]));
                continue;
            }

            if (parts.Length != 2)
            {
                throw InvalidFallbackPorts();
            }

            var start = ParsePort(parts[0]);
            var end = ParsePort(parts[1]);
            // Descending ranges are rejected, and a range may span at most 1024 ports (end - start
            // <= 1023).
            if (end < start || end - start > 1023)
            {
                throw InvalidFallbackPorts();
            }

            for (var port = start; port <= end; port++)
            {
                ports.Add(port);
            }
        }

        if (ports.Count == 0)
        {
            throw InvalidFallbackPorts();
        }

        // Distinct keeps first-occurrence order, and the 1024 cap applies to the combined unique
        // ports across all segments.
        var distinctPorts = ports.Distinct().ToArray();
        if (distinctPorts.Length > 1024)
        {
            throw InvalidFallbackPorts();
        }

        return distinctPorts;
    }

    public static bool IsAvailable(int port)
    {
        try
        {
            // Exclusive address use keeps the bind from succeeding by sharing a port another
            // socket already holds.
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                ExclusiveAddressUse = true
            };
            // The socket is disposed when the method returns, so the port is free again by the
            // time the caller gets true.
            socket.Bind(new IPEndPoint(IPAddress.Loopback, port));

            return true;
        }
        catch (SocketException exception) when (
            exception.SocketErrorCode is SocketError.AddressAlreadyInUse or SocketError.AccessDenied)
        {
            // Only "in use" and "access denied" count as unavailable; any other socket error
            // propagates to the caller.
            return false;
        }
    }

    private static int ParsePort(string value)
    {
        if (!int.TryParse(value, out var port) || port is < 1 or > 65535)
        {
            throw InvalidFallbackPorts();
        }

        return port;
    }

    private static CliArgumentException InvalidFallbackPorts()
    {
        return new CliArgumentException(
            "--fallback-ports must be a comma-separated list of ports or ascending ranges.");
    }
}
