namespace DORRONO.Embedded.Services;

/// <summary>
/// Driving-coordinator adapter for the SDK MachineStateInf broadcast plus
/// MachineStateSrv.MachineStateService request path. Not a CI1 entry service.
/// </summary>
public interface IMachineStateService
{
    /// <summary>
    /// A null timeoutMs leaves the wait time to the implementation instead of fixing it here.
    /// </summary>
    Task<MachineStateQueryResult> GetMachineStateAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
