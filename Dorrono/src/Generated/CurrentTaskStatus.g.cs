using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono;

namespace Dorrono.Generated;

public sealed class CurrentTaskStatusValidity {
    [System.Text.Json.Serialization.JsonPropertyName("task_name")] public bool Task_name { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("operation_name")] public bool Operation_name { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("est_time")] public bool Est_time { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("passed_time")] public bool Passed_time { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("now_gcode_line")] public bool Now_gcode_line { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("total_line")] public bool Total_line { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("operation_index")] public bool Operation_index { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("operation_total")] public bool Operation_total { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("setup_progress_percent")] public bool Setup_progress_percent { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("setup_remaining_time_sec")] public bool Setup_remaining_time_sec { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("setup_index")] public bool Setup_index { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("setup_total")] public bool Setup_total { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("setup_operation_index")] public bool Setup_operation_index { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("setup_operation_total")] public bool Setup_operation_total { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("pic")] public bool Pic { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("task_est_seconds_total")] public bool Task_est_seconds_total { get; internal set; }
}

public sealed class CurrentTaskStatus : IDorronoJsonPayload<CurrentTaskStatus>, IDorronoPayload<CurrentTaskStatus>, IDorronoTopicMessage<CurrentTaskStatus> {
    private string? _Task_name;
    [System.Text.Json.Serialization.JsonPropertyName("task_name")]
    public string? Task_name {
        get {
            if (!IsValid.Task_name) {
                throw new InvalidOperationException("CurrentTaskStatus.Task_name is not present in this payload");
            }
            return _Task_name;
        }
        set {
            _Task_name = value;
            IsValid.Task_name = value != null;
        }
    }
    private List<string>? _Operation_name;
    [System.Text.Json.Serialization.JsonPropertyName("operation_name")]
    public List<string>? Operation_name {
        get {
            if (!IsValid.Operation_name) {
                throw new InvalidOperationException("CurrentTaskStatus.Operation_name is not present in this payload");
            }
            return _Operation_name;
        }
        set {
            _Operation_name = value;
            IsValid.Operation_name = value != null;
        }
    }
    private double? _Est_time;
    [System.Text.Json.Serialization.JsonPropertyName("est_time")]
    public double? Est_time {
        get {
            if (!IsValid.Est_time) {
                throw new InvalidOperationException("CurrentTaskStatus.Est_time is not present in this payload");
            }
            return _Est_time;
        }
        set {
            _Est_time = value;
            IsValid.Est_time = value != null;
        }
    }
    private double? _Passed_time;
    [System.Text.Json.Serialization.JsonPropertyName("passed_time")]
    public double? Passed_time {
        get {
            if (!IsValid.Passed_time) {
                throw new InvalidOperationException("CurrentTaskStatus.Passed_time is not present in this payload");
            }
            return _Passed_time;
        }
        set {
            _Passed_time = value;
            IsValid.Passed_time = value != null;
        }
    }
    private int? _Now_gcode_line;
    [System.Text.Json.Serialization.JsonPropertyName("now_gcode_line")]
    public int? Now_gcode_line {
        get {
            if (!IsValid.Now_gcode_line) {
                throw new InvalidOperationException("CurrentTaskStatus.Now_gcode_line is not present in this payload");
            }
            return _Now_gcode_line;
        }
        set {
            _Now_gcode_line = value;
            IsValid.Now_gcode_line = value != null;
        }
    }
    private int? _Total_line;
    [System.Text.Json.Serialization.JsonPropertyName("total_line")]
    public int? Total_line {
        get {
            if (!IsValid.Total_line) {
                throw new InvalidOperationException("CurrentTaskStatus.Total_line is not present in this payload");
            }
            return _Total_line;
        }
        set {
            _Total_line = value;
            IsValid.Total_line = value != null;
        }
    }
    private uint? _Operation_index;
    [System.Text.Json.Serialization.JsonPropertyName("operation_index")]
    public uint? Operation_index {
        get {
            if (!IsValid.Operation_index) {
                throw new InvalidOperationException("CurrentTaskStatus.Operation_index is not present in this payload");
            }
            return _Operation_index;
        }
        set {
            _Operation_index = value;
            IsValid.Operation_index = value != null;
        }
    }
    private uint? _Operation_total;
    [System.Text.Json.Serialization.JsonPropertyName("operation_total")]
    public uint? Operation_total {
        get {
            if (!IsValid.Operation_total) {
                throw new InvalidOperationException("CurrentTaskStatus.Operation_total is not present in this payload");
            }
            return _Operation_total;
        }
        set {
            _Operation_total = value;
            IsValid.Operation_total = value != null;
        }
    }
    private double? _Setup_progress_percent;
    [System.Text.Json.Serialization.JsonPropertyName("setup_progress_percent")]
    public double? Setup_progress_percent {
        get {
            if (!IsValid.Setup_progress_percent) {
                throw new InvalidOperationException("CurrentTaskStatus.Setup_progress_percent is not present in this payload");
            }
            return _Setup_progress_percent;
        }
        set {
            _Setup_progress_percent = value;
            IsValid.Setup_progress_percent = value != null;
        }
    }
    private double? _Setup_remaining_time_sec;
    [System.Text.Json.Serialization.JsonPropertyName("setup_remaining_time_sec")]
    public double? Setup_remaining_time_sec {
        get {
            if (!IsValid.Setup_remaining_time_sec) {
                throw new InvalidOperationException("CurrentTaskStatus.Setup_remaining_time_sec is not present in this payload");
            }
            return _Setup_remaining_time_sec;
        }
        set {
            _Setup_remaining_time_sec = value;
            IsValid.Setup_remaining_time_sec = value != null;
        }
    }
    private uint? _Setup_index;
    [System.Text.Json.Serialization.JsonPropertyName("setup_index")]
    public uint? Setup_index {
        get {
            if (!IsValid.Setup_index) {
                throw new InvalidOperationException("CurrentTaskStatus.Setup_index is not present in this payload");
            }
            return _Setup_index;
        }
        set {
            _Setup_index = value;
            IsValid.Setup_index = value != null;
        }
    }
    private uint? _Setup_total;
    [System.Text.Json.Serialization.JsonPropertyName("setup_total")]
    public uint? Setup_total {
        get {
            if (!IsValid.Setup_total) {
                throw new InvalidOperationException("CurrentTaskStatus.Setup_total is not present in this payload");
            }
            return _Setup_total;
        }
        set {
            _Setup_total = value;
            IsValid.Setup_total = value != null;
        }
    }
    private uint? _Setup_operation_index;
    [System.Text.Json.Serialization.JsonPropertyName("setup_operation_index")]
    public uint? Setup_operation_index {
        get {
            if (!IsValid.Setup_operation_index) {
                throw new InvalidOperationException("CurrentTaskStatus.Setup_operation_index is not present in this payload");
            }
            return _Setup_operation_index;
        }
        set {
            _Setup_operation_index = value;
            IsValid.Setup_operation_index = value != null;
        }
    }
    private uint? _Setup_operation_total;
    [System.Text.Json.Serialization.JsonPropertyName("setup_operation_total")]
    public uint? Setup_operation_total {
        get {
            if (!IsValid.Setup_operation_total) {
                throw new InvalidOperationException("CurrentTaskStatus.Setup_operation_total is not present in this payload");
            }
            return _Setup_operation_total;
        }
        set {
            _Setup_operation_total = value;
            IsValid.Setup_operation_total = value != null;
        }
    }
    private string? _Pic;
    [System.Text.Json.Serialization.JsonPropertyName("pic")]
    public string? Pic {
        get {
            if (!IsValid.Pic) {
                throw new InvalidOperationException("CurrentTaskStatus.Pic is not present in this payload");
            }
            return _Pic;
        }
        set {
            _Pic = value;
            IsValid.Pic = value != null;
        }
    }
    private double? _Task_est_seconds_total;
    [System.Text.Json.Serialization.JsonPropertyName("task_est_seconds_total")]
    public double? Task_est_seconds_total {
        get {
            if (!IsValid.Task_est_seconds_total) {
                throw new InvalidOperationException("CurrentTaskStatus.Task_est_seconds_total is not present in this payload");
            }
            return _Task_est_seconds_total;
        }
        set {
            _Task_est_seconds_total = value;
            IsValid.Task_est_seconds_total = value != null;
        }
    }
    [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
    public CurrentTaskStatusValidity IsValid { get; } = new CurrentTaskStatusValidity();
    public Dictionary<string, object?> ToDictionary() {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Task_name) payload["task_name"] = Task_name;
        if (IsValid.Operation_name) payload["operation_name"] = Operation_name;
        if (IsValid.Est_time) payload["est_time"] = Est_time;
        if (IsValid.Passed_time) payload["passed_time"] = Passed_time;
        if (IsValid.Now_gcode_line) payload["now_gcode_line"] = Now_gcode_line;
        if (IsValid.Total_line) payload["total_line"] = Total_line;
        if (IsValid.Operation_index) payload["operation_index"] = Operation_index;
        if (IsValid.Operation_total) payload["operation_total"] = Operation_total;
        if (IsValid.Setup_progress_percent) payload["setup_progress_percent"] = Setup_progress_percent;
        if (IsValid.Setup_remaining_time_sec) payload["setup_remaining_time_sec"] = Setup_remaining_time_sec;
        if (IsValid.Setup_index) payload["setup_index"] = Setup_index;
        if (IsValid.Setup_total) payload["setup_total"] = Setup_total;
        if (IsValid.Setup_operation_index) payload["setup_operation_index"] = Setup_operation_index;
        if (IsValid.Setup_operation_total) payload["setup_operation_total"] = Setup_operation_total;
        if (IsValid.Pic) payload["pic"] = Pic;
        if (IsValid.Task_est_seconds_total) payload["task_est_seconds_total"] = Task_est_seconds_total;
        return payload;
    }
    public string ToJson() {
        return JsonSerializer.Serialize(ToDictionary());
    }
    public static CurrentTaskStatus? FromJson(string json) {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object) return null;
        var instance = new CurrentTaskStatus();
        if (document.RootElement.TryGetProperty("task_name", out var _val_task_name)) {
            try {
                var value = JsonSerializer.Deserialize<string>(_val_task_name.GetRawText());
                if (value != null) {
                    instance.Task_name = value; instance.IsValid.Task_name = true;
                }
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("operation_name", out var _val_operation_name)) {
            try {
                var value = JsonSerializer.Deserialize<List<string>>(_val_operation_name.GetRawText());
                if (value != null) {
                    instance.Operation_name = value; instance.IsValid.Operation_name = true;
                }
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("est_time", out var _val_est_time)) {
            try {
                var value = JsonSerializer.Deserialize<double>(_val_est_time.GetRawText());
                instance.Est_time = value; instance.IsValid.Est_time = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("passed_time", out var _val_passed_time)) {
            try {
                var value = JsonSerializer.Deserialize<double>(_val_passed_time.GetRawText());
                instance.Passed_time = value; instance.IsValid.Passed_time = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("now_gcode_line", out var _val_now_gcode_line)) {
            try {
                var value = JsonSerializer.Deserialize<int>(_val_now_gcode_line.GetRawText());
                instance.Now_gcode_line = value; instance.IsValid.Now_gcode_line = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("total_line", out var _val_total_line)) {
            try {
                var value = JsonSerializer.Deserialize<int>(_val_total_line.GetRawText());
                instance.Total_line = value; instance.IsValid.Total_line = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("operation_index", out var _val_operation_index)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(_val_operation_index.GetRawText());
                instance.Operation_index = value; instance.IsValid.Operation_index = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("operation_total", out var _val_operation_total)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(_val_operation_total.GetRawText());
                instance.Operation_total = value; instance.IsValid.Operation_total = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("setup_progress_percent", out var _val_setup_progress_percent)) {
            try {
                var value = JsonSerializer.Deserialize<double>(_val_setup_progress_percent.GetRawText());
                instance.Setup_progress_percent = value; instance.IsValid.Setup_progress_percent = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("setup_remaining_time_sec", out var _val_setup_remaining_time_sec)) {
            try {
                var value = JsonSerializer.Deserialize<double>(_val_setup_remaining_time_sec.GetRawText());
                instance.Setup_remaining_time_sec = value; instance.IsValid.Setup_remaining_time_sec = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("setup_index", out var _val_setup_index)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(_val_setup_index.GetRawText());
                instance.Setup_index = value; instance.IsValid.Setup_index = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("setup_total", out var _val_setup_total)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(_val_setup_total.GetRawText());
                instance.Setup_total = value; instance.IsValid.Setup_total = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("setup_operation_index", out var _val_setup_operation_index)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(_val_setup_operation_index.GetRawText());
                instance.Setup_operation_index = value; instance.IsValid.Setup_operation_index = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("setup_operation_total", out var _val_setup_operation_total)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(_val_setup_operation_total.GetRawText());
                instance.Setup_operation_total = value; instance.IsValid.Setup_operation_total = true;
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("pic", out var _val_pic)) {
            try {
                var value = JsonSerializer.Deserialize<string>(_val_pic.GetRawText());
                if (value != null) {
                    instance.Pic = value; instance.IsValid.Pic = true;
                }
            } catch (JsonException) { }
        }
        if (document.RootElement.TryGetProperty("task_est_seconds_total", out var _val_task_est_seconds_total)) {
            try {
                var value = JsonSerializer.Deserialize<double>(_val_task_est_seconds_total.GetRawText());
                instance.Task_est_seconds_total = value; instance.IsValid.Task_est_seconds_total = true;
            } catch (JsonException) { }
        }
        return instance;
    }
    public byte[] ToDorronoPayloadBytes() { return Encoding.UTF8.GetBytes(ToJson()); }
    public static CurrentTaskStatus FromDorronoPayloadBytes(byte[] payload) { return FromJson(Encoding.UTF8.GetString(payload)); }
    public static string DorronoMessageName => "current_task_status";
    public static Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static Dorrono.dorrono_encoding_t DorronoEncoding => Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0u;
    public static bool DorronoRetain => false;
}
