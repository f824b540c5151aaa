/*
 * Maps a service-layer peripheral status descriptor result into a response record, copying each
 * field unchanged, nullable ones included.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record PeripheralStatusDescriptorResponse(
    string StatusId,
    string DisplayName,
    uint? ValueType,
    string? Unit,
    bool? EventDriven,
    string? Description)
{
    /// <summary>
    /// Fields are passed by position, so their order must match the record's parameter order.
    /// </summary>
    public static PeripheralStatusDescriptorResponse FromResult(DORRONO.Embedded.Services.PeripheralStatusDescriptorResult result)
        => new(
            result.StatusId,
            result.DisplayName,
            result.ValueType,
            result.Unit,
            result.EventDriven,
            result.Description);
}
