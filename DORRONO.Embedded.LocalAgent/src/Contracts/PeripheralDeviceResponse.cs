/*
 * Converts peripheral descriptor results from the services layer into response records, carrying
 * each field across one-to-one. Converting a device walks down the tree: each action goes through
 * PeripheralActionResponse.FromResult, each action argument goes through
 * PeripheralParameterResponse.FromResult, and each status goes through
 * PeripheralStatusDescriptorResponse.FromResult. Nested lists are built eagerly with ToArray, so
 * the response holds finished arrays rather than lazy queries over the result.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

using System.Collections.Generic;
using System.Linq;
using DORRONO.Embedded.Services;

public sealed record PeripheralDeviceResponse(
  string DeviceId,
  string DisplayName,
  string DriverName,
  string PowerDomain,
  uint?                              InteractionModel,
  bool?                              Online,
  IReadOnlyList<PeripheralActionResponse>           Actions,
  IReadOnlyList<PeripheralStatusDescriptorResponse> Statuses) {

  /// <summary>
  /// Actions and Statuses on the result must not be null, because Select throws on a null source;
  /// empty lists give empty arrays.
  /// </summary>
  public static PeripheralDeviceResponse FromResult(PeripheralDeviceDescriptorResult result) =>
      new(
          DeviceId:         result.DeviceId,
          DisplayName:      result.DisplayName,
          DriverName:       result.DriverName,
          PowerDomain:      result.PowerDomain,
          InteractionModel: result.InteractionModel,
          Online:           result.Online,
          Actions:          result.Actions.Select(PeripheralActionResponse.FromResult).ToArray(),
          Statuses:         result.Statuses.Select(PeripheralStatusDescriptorResponse.FromResult).ToArray());
}

public sealed record PeripheralActionResponse(
  string ActionId,
  string              DisplayName,
  bool?               Standard,
  bool?               Interruptible,
  string?             Description,
  IReadOnlyList<PeripheralParameterResponse> Arguments) {

  /// <summary>
  /// Arguments must be non-null for the same reason, and an action with no arguments yields an
  /// empty array.
  /// </summary>
  public static PeripheralActionResponse FromResult(PeripheralActionDescriptorResult result) =>
      new(
          ActionId:       result.ActionId,
          DisplayName:    result.DisplayName,
          Standard:       result.Standard,
          Interruptible:  result.Interruptible,
          Description:    result.Description,
          Arguments:      result.Arguments.Select(PeripheralParameterResponse.FromResult).ToArray());
}

public sealed record PeripheralParameterResponse(
  string ParameterId,
  string DisplayName,
  uint?               ValueType,
  bool?               Required,
  bool?               Readable,
  bool?               Writable,
  string?             Unit,
  string?             DefaultValueJson,
  string?             MinValueJson,
  string?             MaxValueJson,
  IReadOnlyList<string>? EnumOptions,
  string?             Description) {

  /// <summary>
  /// EnumOptions is assigned directly instead of going through ToArray, so null stays null. The
  /// default, min and max values are passed on as JSON text without being parsed.
  /// </summary>
  public static PeripheralParameterResponse FromResult(PeripheralParameterDescriptorResult result) =>
      new(
          ParameterId:      result.ParameterId,
          DisplayName:      result.DisplayName,
          ValueType:        result.ValueType,
          Required:         result.Required,
          Readable:         result.Readable,
          Writable:         result.Writable,
          Unit:             result.Unit,
          DefaultValueJson: result.DefaultValueJson,
          MinValueJson:     result.MinValueJson,
          MaxValueJson:     result.MaxValueJson,
          EnumOptions:      result.EnumOptions,
          Description:      result.Description);
}
