/*
 * Cooling type codes, Air = 1 and Liquid = 2, and the contract for setting a cooling level as a
 * percentage with an optional timeout.
 */
using Dorrono;
using DORRONO.Embedded.Diagnostics;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

public enum CoolingControlType
{
    Air = 1,
    Liquid = 2
}

public interface ICoolingControlService
{
    Task<CoolingControlResult> SetPercentAsync(
        CoolingControlType coolingType,
        int percent,
        uint? timeoutMs = null,
        CancellationToken ct = default);
}
