/*
 * Immutable record of light and cooling peripheral status whose properties map through
 * System.Text.Json to snake_case names such as main_light_level. Each field is nullable, so an
 * unreported value stays distinct from false or zero.
 */
using System.Text.Json.Serialization;

namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// Main light, air cooling and liquid cooling each carry availability, enabled and level, followed
/// by separate cooling_type, cooling_state and cooling_level fields; levels are doubles with no
/// range enforced here.
/// </summary>
public sealed record PeripheralStatusSnapshot(
    [property: JsonPropertyName("main_light_available")] bool? MainLightAvailable,
    [property: JsonPropertyName("main_light_enabled")] bool? MainLightEnabled,
    [property: JsonPropertyName("main_light_level")] double? MainLightLevel,
    [property: JsonPropertyName("air_cooling_available")] bool? AirCoolingAvailable,
    [property: JsonPropertyName("air_cooling_enabled")] bool? AirCoolingEnabled,
    [property: JsonPropertyName("air_cooling_level")] double? AirCoolingLevel,
    [property: JsonPropertyName("liquid_cooling_available")] bool? LiquidCoolingAvailable,
    [property: JsonPropertyName("liquid_cooling_enabled")] bool? LiquidCoolingEnabled,
    [property: JsonPropertyName("liquid_cooling_level")] double? LiquidCoolingLevel,
    [property: JsonPropertyName("cooling_type")] uint? CoolingType,
    [property: JsonPropertyName("cooling_state")] uint? CoolingState,
    [property: JsonPropertyName("cooling_level")] double? CoolingLevel)
{
    /// <summary>
    /// One shared instance with every field null; because the record is immutable, a with
    /// expression makes a copy instead of altering it.
    /// </summary>
    public static PeripheralStatusSnapshot Empty { get; } = new(
        MainLightAvailable: null,
        MainLightEnabled: null,
        MainLightLevel: null,
        AirCoolingAvailable: null,
        AirCoolingEnabled: null,
        AirCoolingLevel: null,
        LiquidCoolingAvailable: null,
        LiquidCoolingEnabled: null,
        LiquidCoolingLevel: null,
        CoolingType: null,
        CoolingState: null,
        CoolingLevel: null);
}
