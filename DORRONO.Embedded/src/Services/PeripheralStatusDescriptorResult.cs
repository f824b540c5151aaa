namespace DORRONO.Embedded.Services;

/// <summary>
/// One status a peripheral reports; EventDriven tells whether it is pushed on change rather than
/// only read on request.
/// </summary>
public sealed record PeripheralStatusDescriptorResult(
    string? StatusId,
    string? DisplayName,
    uint? ValueType,
    string? Unit,
    bool? EventDriven,
    string? Description);
