using DORRONO.Embedded.Configuration;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Keeps DORRONO runtime mock switches outside the Avalonia UI assembly.
/// </summary>
public interface IRuntimeMockOptionsAccessor
{
    MockOptions Current { get; }
    EmbeddedDeviceInfo Device { get; }

    /// <summary>
    /// SetDeviceEnabled changes this flag at runtime without rebuilding Current.
    /// </summary>
    bool IsDeviceEnabled { get; }

    void SetDeviceEnabled(bool enabled);
}
