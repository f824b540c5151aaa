/*
 * Defines the cooling-control wire shapes: a request with a required cooling type plus optional
 * percent and timeout, and a response built from a service result that always reports "ok".
 */
using System.ComponentModel.DataAnnotations;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record CoolingControlRequest(
    [property: Required] string CoolingType,
    int? Percent,
    uint? TimeoutMs);

public sealed record CoolingControlResponse(
    string Status,
    string CoolingType,
    int Percent)
{
    public static CoolingControlResponse FromResult(CoolingControlResult result)
    {
        return new CoolingControlResponse(
            Status: "ok",
            CoolingType: FormatCoolingType(result.CoolingType),
            Percent: result.Percent);
    }

    private static string FormatCoolingType(CoolingControlType coolingType)
    {
        // Only Liquid maps to "liquid"; every other enum value becomes "air".
        return coolingType switch
        {
            CoolingControlType.Liquid => "liquid",
            _ => "air"
        };
    }
}
