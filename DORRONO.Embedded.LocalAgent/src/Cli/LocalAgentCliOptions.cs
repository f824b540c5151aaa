/*
 * Turns the argument list of a LocalAgent command into an immutable options object, rejecting
 * options the calling command does not allow. Parse walks the arguments once and tries each known
 * option in turn. Value options go through TryReadOptionValue, which accepts both --name=value and
 * --name value and moves the shared index past a consumed value. Each match is checked against the
 * caller's allowed-option flags before its value is parsed. Rules that involve more than one
 * option are checked only after the loop, once every argument has been seen.
 */
using System.Collections.Generic;

namespace DORRONO.Embedded.LocalAgent.Cli;

/// <summary>
/// The defaults here match the ones Parse starts from, so an object built with an initializer and
/// one parsed from an empty argument list agree.
/// </summary>
public sealed class LocalAgentCliOptions
{
    public bool Json { get; init; }
    public int TimeoutMs { get; init; } = 10000;

    /// <summary>
    /// The wait for a control-pipe reply: TimeoutMs capped at 30 seconds, as "mock" caps it, so a
    /// large --timeout-ms cannot hang the command.
    /// </summary>
    public TimeSpan ControlTimeout => TimeSpan.FromMilliseconds(Math.Min(TimeoutMs, 30000));
    public string? Urls { get; init; }
    public bool MockDevice { get; init; }
    public bool AutoPort { get; init; }
    public int PreferredPort { get; init; } = LocalAgentPortSelector.DefaultPreferredPort;
    public IReadOnlyList<int> FallbackPorts { get; init; } = LocalAgentPortSelector.DefaultFallbackPorts;
    public LocalAgentOwnershipMode? Ownership { get; init; }
    public string? StartupId { get; init; }

    /// <summary>
    /// Options are matched ignoring case, and a repeated option overwrites the earlier value, so
    /// the last occurrence wins.
    /// </summary>
    public static LocalAgentCliOptions Parse(string[] args, LocalAgentCliOption allowedOptions)
    {
        var json = false;
        var timeoutMs = 10000;
        string? urls = null;
        var mockDevice = false;
        var autoPort = false;
        var preferredPort = LocalAgentPortSelector.DefaultPreferredPort;
        IReadOnlyList<int> fallbackPorts = LocalAgentPortSelector.DefaultFallbackPorts;
        LocalAgentOwnershipMode? ownership = null;
        string? startupId = null;
        // These record whether the port options were given explicitly, since their values alone
        // cannot tell an explicit default apart from no option at all.
        var sawPreferredPort = false;
        var sawFallbackPorts = false;

        for (var index = 0; index < args.Length; index++)
        {
            var argument = args[index];
            if (string.Equals(argument, "--json", System.StringComparison.OrdinalIgnoreCase))
            {
                EnsureAllowed(LocalAgentCliOption.Json, allowedOptions, argument);
                json = true;
                continue;
            }

            // Because TryReadOptionValue runs before EnsureAllowed, a value option given without a
            // value fails with 'requires a value' even where the option itself is not allowed.
            if (TryReadOptionValue(args, ref index, "--timeout-ms", argument, out var timeoutText))
            {
                EnsureAllowed(LocalAgentCliOption.Timeout, allowedOptions, "--timeout-ms");
                // int.TryParse also fails on values beyond Int32 range, so '--timeout-ms
                // 99999999999' is rejected the same way as '0' or '-5'.
                if (!int.TryParse(timeoutText, out timeoutMs) || timeoutMs <= 0)
                    throw new CliArgumentException("--timeout-ms must be a positive integer.");
                continue;
            }

            if (TryReadOptionValue(args, ref index, "--urls", argument, out var urlText))
            {
                EnsureAllowed(LocalAgentCliOption.Urls, allowedOptions, "--urls");
                urls = urlText;
                continue;
            }

            if (string.Equals(argument, "--mock-device", System.StringComparison.OrdinalIgnoreCase))
            {
                EnsureAllowed(LocalAgentCliOption.MockDevice, allowedOptions, argument);
                mockDevice = true;
                continue;
            }

            if (TryReadOptionValue(args, ref index, "--port", argument, out var portText))
            {
                EnsureAllowed(LocalAgentCliOption.Port, allowedOptions, "--port");
                // The value is compared ignoring case, so 'AUTO' passes, while a number such as
                // '--port 5000' is refused.
                if (!string.Equals(portText, "auto", System.StringComparison.OrdinalIgnoreCase))
                    throw new CliArgumentException("--port only supports the value 'auto'.");
                autoPort = true;
                continue;
            }

            if (TryReadOptionValue(args, ref index, "--preferred-port", argument, out var preferredPortText))
            {
                EnsureAllowed(LocalAgentCliOption.PreferredPort, allowedOptions, "--preferred-port");
                preferredPort = ParsePort(preferredPortText, "--preferred-port");
                sawPreferredPort = true;
                continue;
            }

            if (TryReadOptionValue(args, ref index, "--fallback-ports", argument, out var fallbackPortsText))
            {
                EnsureAllowed(LocalAgentCliOption.FallbackPorts, allowedOptions, "--fallback-ports");
                fallbackPorts = LocalAgentPortSelector.ParsePorts(fallbackPortsText);
                sawFallbackPorts = true;
                continue;
            }

            if (TryReadOptionValue(args, ref index, "--ownership", argument, out var ownershipText))
            {
                EnsureAllowed(LocalAgentCliOption.Ownership, allowedOptions, "--ownership");
                // Lower-casing first lets 'Exclusive' or 'REUSE-EXISTING' match the lower-case
                // arms.
                ownership = ownershipText.ToLowerInvariant() switch
                {
                    "exclusive" => LocalAgentOwnershipMode.Exclusive,
                    "reuse-existing" => LocalAgentOwnershipMode.ReuseExisting,
                    _ => throw new CliArgumentException("--ownership must be 'exclusive' or 'reuse-existing'.")
                };
                continue;
            }

            if (TryReadOptionValue(args, ref index, "--startup-id", argument, out var startupIdText))
            {
                EnsureAllowed(LocalAgentCliOption.StartupId, allowedOptions, "--startup-id");
                if (!System.Guid.TryParse(startupIdText, out var guid))
                    throw new CliArgumentException("--startup-id must be a UUID.");
                // Guid.TryParse accepts several layouts, including braces or no hyphens, and
                // formatting with "D" stores one lower-case hyphenated form of 36 characters.
                startupId = guid.ToString("D");
                continue;
            }

            throw new CliArgumentException($"Unknown option '{argument}'.");
        }

        // Blank URLs never reach this point because TryReadOptionValue rejects whitespace values,
        // so any --urls combined with --port auto fails.
        if (autoPort && !string.IsNullOrWhiteSpace(urls))
            throw new CliArgumentException("--port auto cannot be combined with --urls.");

        // Example: '--preferred-port 5100' alone throws here, while '--port auto --preferred-port
        // 5100' passes.
        if (!autoPort && (sawPreferredPort || sawFallbackPorts))
            throw new CliArgumentException("--preferred-port and --fallback-ports require --port auto.");

        return new LocalAgentCliOptions
        {
            Json = json,
            TimeoutMs = timeoutMs,
            Urls = urls,
            MockDevice = mockDevice,
            AutoPort = autoPort,
            PreferredPort = preferredPort,
            FallbackPorts = fallbackPorts,
            Ownership = ownership,
            StartupId = startupId
        };
    }

    private static int ParsePort(string value, string optionName)
    {
        // Example: '0', '65536' and 'abc' all throw, and '8080' returns 8080.
        if (!int.TryParse(value, out var port) || port is < 1 or > 65535)
        {
            throw new CliArgumentException($"{optionName} must be an integer from 1 to 65535.");
        }

        return port;
    }

    private static void EnsureAllowed(
        LocalAgentCliOption option,
        LocalAgentCliOption allowedOptions,
        string argument)
    {
        // allowedOptions is tested as a set of flags, and a disallowed option gets the same
        // unknown-option message as a misspelt one.
        if (!allowedOptions.HasFlag(option))
            throw new CliArgumentException($"Unknown option '{argument}'.");
    }

    /// <summary>
    /// Returns false and leaves index unchanged when the argument is a different option. In the
    /// separate form the next argument is taken as the value whatever it looks like, so '--urls
    /// --json' stores '--json' as the URL list; only a missing or blank next argument throws.
    /// </summary>
    private static bool TryReadOptionValue(
        string[] args,
        ref int index,
        string optionName,
        string currentArgument,
        out string value)
    {
        value = string.Empty;
        var equalsPrefix = $"{optionName}=";
        if (currentArgument.StartsWith(equalsPrefix, System.StringComparison.OrdinalIgnoreCase))
        {
            // '--urls=' with nothing after it, or with only spaces, throws rather than yielding an
            // empty value.
            value = currentArgument[equalsPrefix.Length..];
            if (string.IsNullOrWhiteSpace(value))
                throw new CliArgumentException($"{optionName} requires a value.");
            return true;
        }

        if (!string.Equals(currentArgument, optionName, System.StringComparison.OrdinalIgnoreCase))
            return false;

        if (index + 1 >= args.Length || string.IsNullOrWhiteSpace(args[index + 1]))
            throw new CliArgumentException($"{optionName} requires a value.");

        // Advancing the caller's index here makes the for loop skip the consumed value on its next
        // step.
        index++;
        value = args[index];
        return true;
    }
}
