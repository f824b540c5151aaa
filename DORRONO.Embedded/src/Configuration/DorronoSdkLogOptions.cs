/*
 * Holds an optional file path for SDK logging; null leaves it unset.
 */
namespace DORRONO.Embedded.Configuration;

public sealed class DorronoSdkLogOptions
{
    public string? FilePath { get; set; }
}
