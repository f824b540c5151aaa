/*
 * Holds, as compile-time constants, the routing metadata for a set of named message topics. Each
 * static class carries the topic's wire Name, a RouteScope of DEVICE or GLOBAL, a Qos level, a
 * Direction string and a Retain flag. The classes have no methods, instances or mutable state, so
 * nothing here depends on call order, and callers read the constants directly by class name.
 * Because the members are const, the C# compiler copies their values into every assembly that uses
 * them, so a changed value only reaches code that is rebuilt against this file. Retain is false in
 * every class, and Qos is 0 in every class except MoveCommandTopic.
 */
namespace Dorrono.Generated
{
    /// <summary>
    /// Classes are in ordinal alphabetical order of class name, from MachineToolSlotItemTopic to
    /// ZeroSetCommandTopic, which makes a topic easy to find and a repeated one easy to spot. Every
    /// class repeats the same five members with the same names and types, so code written against
    /// one class's members reads any other class the same way.
    /// </summary>
    public static class MachineToolSlotItemTopic
    {
        /// <summary>
        /// Name is the wire string, in lowercase snake_case, while the class name is PascalCase.
        /// When tracing where a topic is used, search for this value as well as the class name,
        /// because the two do not always line up.
        /// </summary>
        public const string Name = "machine_tool_slot_item";
        /// <summary>
        /// dorrono_topic_route_scope_t must be an enum, because C# allows const fields only of
        /// primitive, string or enum types. Only its DEVICE and GLOBAL members occur in this file.
        /// </summary>
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        /// <summary>
        /// Qos is a uint. The only values used in this file are 0 and 1, and 1 appears only in
        /// MoveCommandTopic.
        /// </summary>
        public const uint Qos = 0;
        /// <summary>
        /// Direction is empty here. It is empty in every GLOBAL-scoped class except
        /// MoveCommandTopic and QueryMachineStatusRequestTopic. The non-empty values used elsewhere
        /// in the file are request, publish and subscribe.
        /// </summary>
        public const string Direction = "";
        /// <summary>
        /// No class in this file sets Retain to true.
        /// </summary>
        public const bool Retain = false;
    }
    /// <summary>
    /// Has the same GLOBAL scope and empty Direction as MachineToolSlotItemTopic above. The two
    /// Names differ only in machine versus machining in the first word, so compare the exact string
    /// when matching one of them.
    /// </summary>
    public static class MachiningToolCheckItemTopic
    {
        public const string Name = "machining_tool_check_item";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// One of four subscribe-direction topics here, with MockTestCMDTopic, ProgramCommandTopic and
    /// ZeroSetCommandTopic, and all four are DEVICE-scoped.
    /// </summary>
    public static class ManualGCodeCommandTopic
    {
        /// <summary>
        /// The Name writes gcode as one lowercase word, while the class name splits it as GCode. A
        /// snake_case conversion of the class name would give g_code, not this value.
        /// </summary>
        public const string Name = "manual_gcode_command";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "subscribe";
        public const bool Retain = false;
    }
    /// <summary>
    /// Request-direction topics in this file are DEVICE-scoped, with one exception:
    /// QueryMachineStatusRequestTopic is GLOBAL.
    /// </summary>
    public static class McuUpgradeRpcRequestTopic
    {
        public const string Name = "mcu_upgrade_rpc_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// Shares the mcu_upgrade stem with the request class above it, but it is a separate topic with
    /// Direction publish. Publish topics here are DEVICE-scoped except MoveCommandTopic.
    /// </summary>
    public static class McuUpgradeStatusTopic
    {
        public const string Name = "mcu_upgrade_status";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class MeasuringControlRequestTopic
    {
        public const string Name = "measuring_control_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// The class name capitalises CMD, while the Name uses mock_test_cmd. Its other four values
    /// match the other DEVICE subscribe topics.
    /// </summary>
    public static class MockTestCMDTopic
    {
        public const string Name = "mock_test_cmd";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "subscribe";
        public const bool Retain = false;
    }
    public static class ModuleVersionInfoTopic
    {
        public const string Name = "module_version_info";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// Stands apart from every other class here in three ways: its Name contains a slash, its Qos
    /// is 1, and it is the only publish-direction topic with GLOBAL scope. Any code that assumes
    /// Name is a single snake_case word does not hold for this class.
    /// </summary>
    public static class MoveCommandTopic
    {
        /// <summary>
        /// This is the only Name in the file with a path-like form, made of cmd and move joined by
        /// a slash.
        /// </summary>
        public const string Name = "cmd/move";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        /// <summary>
        /// The single non-zero Qos in this file; every other class uses 0.
        /// </summary>
        public const uint Qos = 1;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    /// <summary>
    /// Its Name shares the word move with MoveCommandTopic, but this topic is DEVICE-scoped, uses
    /// Qos 0 and has a flat snake_case Name.
    /// </summary>
    public static class MovementFeedbackTopic
    {
        public const string Name = "movement_feedback";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class NotifySkuAssetsReadyRequestTopic
    {
        public const string Name = "notify_sku_assets_ready_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// Starts the first of several request/response pairs whose Names share a stem and end in
    /// _request or _response. In every such pair here, the request is DEVICE-scoped with Direction
    /// request, and the response is GLOBAL with an empty Direction, as this class and the next one
    /// show.
    /// </summary>
    public static class OtaCheckCloudVersionRequestTopic
    {
        public const string Name = "ota_check_cloud_version_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// This is the response half of the pair above. When renaming, keep the shared stem identical
    /// on both sides so the two classes stay visibly paired by name.
    /// </summary>
    public static class OtaCheckCloudVersionResponseTopic
    {
        public const string Name = "ota_check_cloud_version_response";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// Follows the same request/response pattern as the OtaCheckCloudVersion pair: DEVICE request
    /// here, GLOBAL empty-Direction response next.
    /// </summary>
    public static class OtaGetUpgradeResultRequestTopic
    {
        public const string Name = "ota_get_upgrade_result_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class OtaGetUpgradeResultResponseTopic
    {
        public const string Name = "ota_get_upgrade_result_response";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    public static class OtaRpcRequestTopic
    {
        public const string Name = "ota_rpc_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// A third Ota request/response pair with the same split of scope and Direction between its two
    /// classes.
    /// </summary>
    public static class OtaStartSpecifiedVersionRequestTopic
    {
        public const string Name = "ota_start_specified_version_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class OtaStartSpecifiedVersionResponseTopic
    {
        public const string Name = "ota_start_specified_version_response";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// The three parameter_* topics all have GLOBAL scope and an empty Direction.
    /// SetParametersRequestTopic further down is a separate DEVICE-scoped request topic, despite
    /// the overlapping wording.
    /// </summary>
    public static class ParameterAttributesTopic
    {
        public const string Name = "parameter_attributes";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    public static class ParameterEntryTopic
    {
        public const string Name = "parameter_entry";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// The Name orders its words as parameter_set_value, while the request topic below uses
    /// set_parameters_request. The two strings share no common prefix, so a search for one will not
    /// find the other.
    /// </summary>
    public static class ParameterSetValueTopic
    {
        public const string Name = "parameter_set_value";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    public static class PathDataTopic
    {
        public const string Name = "path_data";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class PeripheralStatusTopic
    {
        public const string Name = "peripheral_status";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class PingRequestTopic
    {
        public const string Name = "ping_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// The Name is tsdf_point_cloud, which is not derived from the class name. Searching for
    /// point_cloud2 or PointCloud2 will not find this topic's wire string.
    /// </summary>
    public static class PointCloud2Topic
    {
        public const string Name = "tsdf_point_cloud";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    /// <summary>
    /// The probe ring topics are this status publisher, StartProbeRingCalibrationRequestTopic and
    /// WriteProbeRingCalibrationResultRequestTopic. All three are DEVICE-scoped: this one publishes
    /// and the other two are requests.
    /// </summary>
    public static class ProbeRingCalibrationStatusTopic
    {
        public const string Name = "probe_ring_calibration_status";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class ProcessMonitorTopic
    {
        public const string Name = "process_monitor";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class ProgramCommandTopic
    {
        public const string Name = "program_command";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "subscribe";
        public const bool Retain = false;
    }
    /// <summary>
    /// The only request-direction topic in this file with GLOBAL scope rather than DEVICE. Code
    /// that groups request topics by scope should treat it as a separate case.
    /// </summary>
    public static class QueryMachineStatusRequestTopic
    {
        public const string Name = "query_machine_status_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class ReconstructionStatusTopic
    {
        public const string Name = "reconstruction_status";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    /// <summary>
    /// The Name both begins and ends with request, because its stem already starts with
    /// request_file_transfer before the usual _request suffix is added.
    /// RequestLogDownloadRequestTopic below follows the same form.
    /// </summary>
    public static class RequestFileTransferRequestTopic
    {
        public const string Name = "request_file_transfer_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class RequestLogDownloadRequestTopic
    {
        public const string Name = "request_log_download_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// The two rgb_* publish topics and StartRgbExtrinsicCalibRequestTopic are all DEVICE-scoped,
    /// with the request listed further down under its Start prefix.
    /// </summary>
    public static class RgbCalibPreviewTopic
    {
        public const string Name = "rgb_calib_preview";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class RgbExtrinsicCalibResultTopic
    {
        public const string Name = "rgb_extrinsic_calib_result";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class SemiAutomaticMeasurementStatusTopic
    {
        public const string Name = "semi_automatic_measurement_status";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class SensorControlRequestTopic
    {
        public const string Name = "sensor_control_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// A DEVICE-scoped request, unlike the GLOBAL parameter_* topics above. Sending on this Name
    /// and on parameter_set_value means two different topics.
    /// </summary>
    public static class SetParametersRequestTopic
    {
        public const string Name = "set_parameters_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// Both this request and TimeSyncTopic concern time, but they have different Names and
    /// directions (request here, publish there), so they are separate topics even though both are
    /// DEVICE-scoped.
    /// </summary>
    public static class SetSystemTimeRequestTopic
    {
        public const string Name = "set_system_time_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class SetToolInfoRequestTopic
    {
        public const string Name = "set_tool_info_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class SpindleFeedbackTopic
    {
        public const string Name = "spindle_feedback";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    /// <summary>
    /// The four Start*RequestTopic classes are all DEVICE-scoped requests, and their Names all
    /// begin with start_. Their status or result topics appear elsewhere in the file under
    /// different prefixes.
    /// </summary>
    public static class StartLineLidarExtrinsicCalibRequestTopic
    {
        public const string Name = "start_line_lidar_extrinsic_calib_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class StartProbeRingCalibrationRequestTopic
    {
        public const string Name = "start_probe_ring_calibration_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class StartRgbExtrinsicCalibRequestTopic
    {
        public const string Name = "start_rgb_extrinsic_calib_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class StartSemiAutomaticMeasurementRequestTopic
    {
        public const string Name = "start_semi_automatic_measurement_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// A single-word Name, with GLOBAL scope and an empty Direction, the same as the other data
    /// topics such as TaskPackageSummaryTopic and ToolDataTopic.
    /// </summary>
    public static class StockTopic
    {
        public const string Name = "stock";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// Shares the reconstruction wording with ReconstructionStatusTopic, but this is a DEVICE
    /// request and that one is a DEVICE publish topic.
    /// </summary>
    public static class SyncReconstructionResultRequestTopic
    {
        public const string Name = "sync_reconstruction_result_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class SystemLogTopic
    {
        public const string Name = "system_log";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    public static class TaskPackageSummaryTopic
    {
        public const string Name = "task_package_summary";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    public static class TimeSyncTopic
    {
        public const string Name = "time_sync";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    /// <summary>
    /// ToolDataTopic, SetToolInfoRequestTopic and ToolHolderCalibrationStatusTopic all mention
    /// tools but differ in scope and Direction. Only this one is GLOBAL with an empty Direction.
    /// </summary>
    public static class ToolDataTopic
    {
        public const string Name = "tool_data";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    public static class ToolHolderCalibrationStatusTopic
    {
        public const string Name = "tool_holder_calibration_status";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "publish";
        public const bool Retain = false;
    }
    /// <summary>
    /// Starts three Wifi request/response pairs. Each pair follows the same pattern as the Ota
    /// pairs: a DEVICE-scoped request with Direction request, then a GLOBAL response with an empty
    /// Direction.
    /// </summary>
    public static class WifiConnectionConfigRequestTopic
    {
        public const string Name = "wifi_connection_config_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class WifiConnectionConfigResponseTopic
    {
        public const string Name = "wifi_connection_config_response";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    public static class WifiScanControlRequestTopic
    {
        public const string Name = "wifi_scan_control_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class WifiScanControlResponseTopic
    {
        public const string Name = "wifi_scan_control_response";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// The last of the Wifi pairs. Its response class directly below keeps the wifi_switch_control
    /// stem unchanged.
    /// </summary>
    public static class WifiSwitchControlRequestTopic
    {
        public const string Name = "wifi_switch_control_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    public static class WifiSwitchControlResponseTopic
    {
        public const string Name = "wifi_switch_control_response";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public const uint Qos = 0;
        public const string Direction = "";
        public const bool Retain = false;
    }
    /// <summary>
    /// This class's Name is the longest in the file. It is a DEVICE request that belongs with the
    /// other probe ring topics, even though alphabetical order by class name places it here.
    /// </summary>
    public static class WriteProbeRingCalibrationResultRequestTopic
    {
        public const string Name = "write_probe_ring_calibration_result_request";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "request";
        public const bool Retain = false;
    }
    /// <summary>
    /// The last class in alphabetical order. A new topic class whose name sorts after
    /// ZeroSetCommandTopic goes below it, and any other new class goes at its sorted position
    /// above.
    /// </summary>
    public static class ZeroSetCommandTopic
    {
        public const string Name = "zero_set_command";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public const uint Qos = 0;
        public const string Direction = "subscribe";
        public const bool Retain = false;
    }
}
