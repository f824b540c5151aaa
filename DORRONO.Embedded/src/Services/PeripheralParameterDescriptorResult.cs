namespace DORRONO.Embedded.Services;

/// <summary>
/// One argument of a peripheral action. Values stay as JSON text, because their type is given by
/// ValueType; EnumOptions is empty when the argument has none.
/// </summary>
public sealed record PeripheralParameterDescriptorResult(
    string? ParameterId,
    string? DisplayName,
    uint? ValueType,
    bool? Required,
    bool? Readable,
    bool? Writable,
    string? Unit,
    string? DefaultValueJson,
    string? MinValueJson,
    string? MaxValueJson,
    IReadOnlyList<string> EnumOptions,
    string? Description);
