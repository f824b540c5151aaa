namespace DORRONO.Embedded.Services;

/// <summary>
/// The cooling setting the device accepted; a refused setting is thrown, never returned.
/// </summary>
public sealed record CoolingControlResult(
    CoolingControlType CoolingType,
    int Percent);
