/*
 * Maps action and axis strings to the unsigned codes sent to the embedded device, and checks
 * zero-set centering modes. Each mapper first runs Normalize, so case and surrounding spaces do
 * not matter. Blank input throws ArgumentException, and an unknown word throws
 * ArgumentOutOfRangeException carrying the original text.
 */
using System;

namespace DORRONO.Embedded.Services;

public static class EmbeddedCommandValues
{
    public const uint ProgramStart = 0;
    public const uint ProgramPause = 1;
    public const uint ProgramStop = 2;
    public const uint ProgramResume = 3;

    /// <summary>
    /// Zero-set codes reuse 0 and 1 from the program codes, so a value only has meaning together
    /// with the kind of command it belongs to.
    /// </summary>
    public const uint ZeroSet = 0;
    public const uint ReturnZero = 1;

    public const uint ZeroSetCenteringModeDirect = 0;
    public const uint ZeroSetCenteringModeManualMidpoint = 1;
    public const uint ZeroSetCenteringModeManualCorner = 2;

    public static uint ToProgramCommand(string action) => Normalize(action) switch
    {
        "start" => ProgramStart,
        "pause" => ProgramPause,
        "stop" => ProgramStop,
        "resume" => ProgramResume,
        _ => throw new ArgumentOutOfRangeException(nameof(action), action, "Unsupported program command."),
    };

    public static uint ToZeroSetCommand(string action) => Normalize(action) switch
    {
        "set_zero" => ZeroSet,
        "return_zero" => ReturnZero,
        _ => throw new ArgumentOutOfRangeException(nameof(action), action, "Unsupported zero-set command."),
    };

    /// <summary>
    /// Axis letters map in order X..C to 0..5. For example, " B " normalizes to "b" and gives 4.
    /// </summary>
    public static uint ToAxisCode(string axis) => Normalize(axis) switch
    {
        "x" => 0,
        "y" => 1,
        "z" => 2,
        "a" => 3,
        "b" => 4,
        "c" => 5,
        _ => throw new ArgumentOutOfRangeException(nameof(axis), axis, "Unsupported axis."),
    };

    public static string NormalizeAxisName(string axis)
    {
        // Returns the uppercased name, so " all " becomes "ALL". Unlike ToAxisCode, ALL is
        // accepted here but has no numeric code.
        var normalized = Normalize(axis).ToUpperInvariant();
        return normalized switch
        {
            "X" or "Y" or "Z" or "A" or "B" or "C" or "ALL" => normalized,
            _ => throw new ArgumentOutOfRangeException(nameof(axis), axis, "Unsupported axis."),
        };
    }

    public static bool IsZeroSetCenteringModeSupported(uint centeringMode) =>
        centeringMode is ZeroSetCenteringModeDirect
            or ZeroSetCenteringModeManualMidpoint
            or ZeroSetCenteringModeManualCorner;

    private static string Normalize(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException("A value is required.", nameof(value));
        }

        return value.Trim().ToLowerInvariant();
    }
}
