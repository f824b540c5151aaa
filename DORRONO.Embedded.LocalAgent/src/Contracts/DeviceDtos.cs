/*
 * Defines request and response shapes for pairing, session connection and device listing; each
 * response record has a static factory that turns a service-layer object into its wire form.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record ConnectByPairCodeRequest(
    [property: Required] string PairCode,
    string? DeviceId = null);

public sealed record AddDeviceByPairCodeRequest(
    [property: Required] string PairCode);

public sealed record ConnectSessionRequest(
    [property: Required] string DeviceId);

public sealed record PairCodeRequiredResponse(
    string ErrorCode,
    string Reason,
    string Message,
    DiscoveredDeviceResponse? Device)
{
    public static PairCodeRequiredResponse FromException(EmbeddedPairCodeRequiredException exception)
    {
        // ErrorCode is fixed to "PairCodeRequired" while Reason and Message come from the
        // exception; Device is mapped only when the exception carries one, otherwise it stays
        // null.
        return new PairCodeRequiredResponse(
            ErrorCode: "PairCodeRequired",
            Reason: exception.Reason,
            Message: exception.Message,
            Device: exception.Device is null ? null : DiscoveredDeviceResponse.FromDevice(exception.Device));
    }
}

public sealed record DeviceListResponse(
    IReadOnlyList<JsonElement> Devices)
{
    public static DeviceListResponse FromDevices(EmbeddedDeviceListV2 devices)
    {
        // Device entries pass through as raw JSON elements without mapping, so their shape is
        // whatever the service list holds.
        return new DeviceListResponse(devices.Devices);
    }
}

public sealed record SavedDeviceListResponse(
    IReadOnlyList<SavedDeviceResponse> Devices,
    SavedDeviceOnlineRefreshResponse OnlineRefresh)
{
    public static SavedDeviceListResponse FromDevices(SavedLanDeviceList devices)
    {
        return new SavedDeviceListResponse(
            Devices: devices.Devices.Select(SavedDeviceResponse.FromDevice).ToArray(),
            OnlineRefresh: SavedDeviceOnlineRefreshResponse.FromRefresh(devices.OnlineRefresh));
    }
}
