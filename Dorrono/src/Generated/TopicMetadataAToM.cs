/*
 * Static classes, one per message topic, each holding compile-time constants: wire name, route
 * scope, QoS, direction label and retain flag. These mirror the static members that
 * IDorronoTopicMessage requires. The Name and RouteScope pair is what the by-name publish,
 * subscribe and register delegates take. Because the values are const, the compiler copies them
 * into callers, so changing one requires rebuilding every dependent assembly. In this file every
 * Retain is false, every entry with an empty Direction is global, and every entry with a non-empty
 * Direction is device-scoped except FileChunkTopic.
 */
namespace Dorrono.Generated;


/// <summary>
/// Device-scoped publish metadata; a by-name call passes "accessory_readiness" with the DEVICE
/// scope value 1.
/// </summary>
public static class AccessoryReadinessTopic
{
    /// <summary>
    /// Name is the snake-case wire string. It need not match the class name, as ImageTopic shows.
    /// </summary>
    public const string Name = "accessory_readiness";
    /// <summary>
    /// A const of an enum type is allowed here; DEVICE compiles into callers as the int 1.
    /// </summary>
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    /// <summary>
    /// Retain mirrors the DorronoRetain member required by IDorronoTopicMessage.
    /// </summary>
    public const bool Retain = false;
}

/// <summary>
/// Global scope, value 0, with an empty Direction.
/// </summary>
public static class AccessoryStatusTopic
{
    public const string Name = "accessory_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    /// <summary>
    /// Direction is the empty string, not null, so code that branches on it must test for ""
    /// explicitly.
    /// </summary>
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; its wire name keeps the "_rpc_request" ending from the class name.
/// </summary>
public static class AlgorithmParamRpcRequestTopic
{
    public const string Name = "algorithm_param_rpc_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Global, empty-direction entry named "centering_capabilities".
/// </summary>
public static class CenteringCapabilitiesTopic
{
    public const string Name = "centering_capabilities";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request with the same QoS 0 as every other request here.
/// </summary>
public static class ConfigureCameraStreamRequestTopic
{
    public const string Name = "configure_camera_stream_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Request half of a pair whose response, ConfirmMachiningStartResponseTopic, is global rather than
/// device-scoped.
/// </summary>
public static class ConfirmMachiningStartRequestTopic
{
    public const string Name = "confirm_machining_start_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Response half: scope GLOBAL (0) and an empty Direction, unlike the request's DEVICE (1) and
/// "request".
/// </summary>
public static class ConfirmMachiningStartResponseTopic
{
    public const string Name = "confirm_machining_start_response";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; its wire name is the snake-case form of the class name without the Topic
/// suffix.
/// </summary>
public static class ControlPowerDomainRequestTopic
{
    public const string Name = "control_power_domain_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish metadata named "cooling_status".
/// </summary>
public static class CoolingStatusTopic
{
    public const string Name = "cooling_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish; a subscriber addresses it by "current_task_status" with scope 1.
/// </summary>
public static class CurrentTaskStatusTopic
{
    public const string Name = "current_task_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// One of three entries whose Direction is "subscribe", alongside HmsReportTopic and
/// JogCommandTopic.
/// </summary>
public static class CustomButtonEventTopic
{
    public const string Name = "custom_button_event";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "subscribe";
    public const bool Retain = false;
}

/// <summary>
/// Publish entry whose name "device_info" is also the start of DeviceInfoRequestTopic's name,
/// though the two are separate entries.
/// </summary>
public static class DeviceInfoTopic
{
    public const string Name = "device_info";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request whose name extends the "device_info" publish name with "_request".
/// </summary>
public static class DeviceInfoRequestTopic
{
    public const string Name = "device_info_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Global entry with an empty Direction, like the response entries.
/// </summary>
public static class DeviceUsageStatsTopic
{
    public const string Name = "device_usage_stats";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Request half of the ensure_sku_assets pair. The response entry differs only in scope and
/// Direction, since both keep QoS 0 and Retain false.
/// </summary>
public static class EnsureSkuAssetsRequestTopic
{
    public const string Name = "ensure_sku_assets_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Response half: global scope and empty Direction.
/// </summary>
public static class EnsureSkuAssetsResponseTopic
{
    public const string Name = "ensure_sku_assets_response";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request addressed by "execute_peripheral_action_request".
/// </summary>
public static class ExecutePeripheralActionRequestTopic
{
    public const string Name = "execute_peripheral_action_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// The only entry here with Qos 1, and the only global entry whose Direction is not empty.
/// </summary>
public static class FileChunkTopic
{
    public const string Name = "file_chunk";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    /// <summary>
    /// Qos 1u reaches the int qos parameter of the by-name publish call as 1.
    /// </summary>
    public const uint Qos = 1u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Global entry with an empty Direction; its name differs from FixtureSkuAssetStatusTopic's only in
/// the middle word.
/// </summary>
public static class FixtureAssetFileStatusTopic
{
    public const string Name = "fixture_asset_file_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Global, empty-direction entry that shares the "fixture_" name prefix with
/// ListFixtureAssetsRequestTopic.
/// </summary>
public static class FixtureSkuAssetStatusTopic
{
    public const string Name = "fixture_sku_asset_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Request half of the current task plan info pair; its response entry follows.
/// </summary>
public static class GetCurrentTaskPlanInfoRequestTopic
{
    public const string Name = "get_current_task_plan_info_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Response half, global with an empty Direction.
/// </summary>
public static class GetCurrentTaskPlanInfoResponseTopic
{
    public const string Name = "get_current_task_plan_info_response";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Each capital letter in the class name starts a new word, so "GCode" becomes "g_code" in the wire
/// name.
/// </summary>
public static class GetGCodeListRequestTopic
{
    public const string Name = "get_g_code_list_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "get_log_list_request".
/// </summary>
public static class GetLogListRequestTopic
{
    public const string Name = "get_log_list_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "get_machine_state_request".
/// </summary>
public static class GetMachineStateRequestTopic
{
    public const string Name = "get_machine_state_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; "One" in the class name appears as the word "one" in the wire name.
/// </summary>
public static class GetOneFrameRequestTopic
{
    public const string Name = "get_one_frame_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; its name differs from ListParametersRequestTopic's in the verb and in the
/// plural.
/// </summary>
public static class GetParameterRequestTopic
{
    public const string Name = "get_parameter_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "get_peripheral_capabilities_request".
/// </summary>
public static class GetPeripheralCapabilitiesRequestTopic
{
    public const string Name = "get_peripheral_capabilities_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request that shares the "get_peripheral_" prefix with the entry above.
/// </summary>
public static class GetPeripheralValuesRequestTopic
{
    public const string Name = "get_peripheral_values_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; "Rtsp" in the class name becomes the single word "rtsp".
/// </summary>
public static class GetRtspUrlRequestTopic
{
    public const string Name = "get_rtsp_url_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "get_tool_info_request".
/// </summary>
public static class GetToolInfoRequestTopic
{
    public const string Name = "get_tool_info_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "get_version_info_request".
/// </summary>
public static class GetVersionInfoRequestTopic
{
    public const string Name = "get_version_info_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Request half of the wifi scan result pair; the response entry below is global with an empty
/// Direction.
/// </summary>
public static class GetWifiScanResultRequestTopic
{
    public const string Name = "get_wifi_scan_result_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Response half of the wifi scan result pair.
/// </summary>
public static class GetWifiScanResultResponseTopic
{
    public const string Name = "get_wifi_scan_result_response";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish, one of four entries whose names start with "hms_".
/// </summary>
public static class HmsEventTopic
{
    public const string Name = "hms_event";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// The only "hms_" entry that is global with an empty Direction.
/// </summary>
public static class HmsItemTopic
{
    public const string Name = "hms_item";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish under "hms_list".
/// </summary>
public static class HmsListTopic
{
    public const string Name = "hms_list";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Unlike the other "hms_" entries, its Direction is "subscribe".
/// </summary>
public static class HmsReportTopic
{
    public const string Name = "hms_report";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "subscribe";
    public const bool Retain = false;
}

/// <summary>
/// The wire name is "ai_seg_mask" rather than anything built from "Image", so by-name calls must
/// use Name instead of deriving a string from the class name.
/// </summary>
public static class ImageTopic
{
    public const string Name = "ai_seg_mask";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// The wire name is "ota_status", unrelated to the class name, so callers must read Name instead of
/// deriving it.
/// </summary>
public static class ImclStringTopic
{
    public const string Name = "ota_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Request half of the scheduler command pair; the response entry follows.
/// </summary>
public static class InvokeSchedulerCommandRequestTopic
{
    public const string Name = "invoke_scheduler_command_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Response half; its name swaps the "_request" suffix for "_response".
/// </summary>
public static class InvokeSchedulerCommandResponseTopic
{
    public const string Name = "invoke_scheduler_command_response";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public const uint Qos = 0u;
    public const string Direction = "";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped entry whose Direction is "subscribe".
/// </summary>
public static class JogCommandTopic
{
    public const string Name = "jog_command";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "subscribe";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish named "line_lidar_calib_preview".
/// </summary>
public static class LineLidarCalibPreviewTopic
{
    public const string Name = "line_lidar_calib_preview";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish that shares the "line_lidar_" prefix with the preview entry above.
/// </summary>
public static class LineLidarExtrinsicCalibResultTopic
{
    public const string Name = "line_lidar_extrinsic_calib_result";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "list_fixture_assets_request".
/// </summary>
public static class ListFixtureAssetsRequestTopic
{
    public const string Name = "list_fixture_assets_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; its wire name keeps the plural "parameters".
/// </summary>
public static class ListParametersRequestTopic
{
    public const string Name = "list_parameters_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; its name differs from the entry above by the added word "nodes".
/// </summary>
public static class ListParameterNodesRequestTopic
{
    public const string Name = "list_parameter_nodes_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "list_peripheral_devices_request".
/// </summary>
public static class ListPeripheralDevicesRequestTopic
{
    public const string Name = "list_peripheral_devices_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request; the wire name uses the plural "power_domains".
/// </summary>
public static class ListPowerDomainsRequestTopic
{
    public const string Name = "list_power_domains_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped request named "list_task_packages_request".
/// </summary>
public static class ListTaskPackagesRequestTopic
{
    public const string Name = "list_task_packages_request";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "request";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish named "machine_state_snapshot".
/// </summary>
public static class MachineStateSnapshotTopic
{
    public const string Name = "machine_state_snapshot";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}

/// <summary>
/// Device-scoped publish with QoS 0, named "machine_status".
/// </summary>
public static class MachineStatusTopic
{
    public const string Name = "machine_status";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public const uint Qos = 0u;
    public const string Direction = "publish";
    public const bool Retain = false;
}
