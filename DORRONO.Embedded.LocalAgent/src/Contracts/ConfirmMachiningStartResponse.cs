/*
 * Copies a service-layer machining-start confirmation result into a response record holding its
 * success flag and message.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.Services;

public sealed record ConfirmMachiningStartResponse(
    string Status,
    bool Success,
    string Message)
{
    public static ConfirmMachiningStartResponse FromResult(ConfirmMachiningStartResult result)
    {
        // Status is "ok" even when the result failed, so callers must read Success for the
        // outcome.
        return new ConfirmMachiningStartResponse("ok", result.Success, result.Message);
    }
}
