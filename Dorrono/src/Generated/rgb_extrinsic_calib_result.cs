using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
/// <summary>Tracks which fields are valid in RgbExtrinsicCalibResult</summary>
public sealed class RgbExtrinsicCalibResultValidity {
    /// <summary>
    /// Flags mirror the result's properties one for one, and the internal setters mean only this
    /// assembly can change them, here the property setters and FromJson.
    /// </summary>
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("status")]
    public bool Status { get; internal set; }
    [JsonPropertyName("calibration_id")]
    public bool Calibration_id { get; internal set; }
    [JsonPropertyName("ret")]
    public bool Ret { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("final_transform")]
    public bool Final_transform { get; internal set; }
    [JsonPropertyName("num_total_poses")]
    public bool Num_total_poses { get; internal set; }
    [JsonPropertyName("num_valid_poses")]
    public bool Num_valid_poses { get; internal set; }
    [JsonPropertyName("num_detected_corners")]
    public bool Num_detected_corners { get; internal set; }
    [JsonPropertyName("rms_reproj_error_px")]
    public bool Rms_reproj_error_px { get; internal set; }
    [JsonPropertyName("deviation_tx_m")]
    public bool Deviation_tx_m { get; internal set; }
    [JsonPropertyName("deviation_ty_m")]
    public bool Deviation_ty_m { get; internal set; }
    [JsonPropertyName("deviation_tz_m")]
    public bool Deviation_tz_m { get; internal set; }
    [JsonPropertyName("deviation_roll_deg")]
    public bool Deviation_roll_deg { get; internal set; }
    [JsonPropertyName("deviation_pitch_deg")]
    public bool Deviation_pitch_deg { get; internal set; }
    [JsonPropertyName("deviation_yaw_deg")]
    public bool Deviation_yaw_deg { get; internal set; }
    [JsonPropertyName("per_pose_reproj_error_px")]
    public bool Per_pose_reproj_error_px { get; internal set; }
    [JsonPropertyName("per_pose_label")]
    public bool Per_pose_label { get; internal set; }
    [JsonPropertyName("per_pose_corner_count")]
    public bool Per_pose_corner_count { get; internal set; }
    [JsonPropertyName("duration_sec")]
    public bool Duration_sec { get; internal set; }
}

/// <summary>
/// Value-type fields are nullable so that a missing value and a zero can be told apart, e.g. Ret
/// absent versus Ret = 0.
/// </summary>
public sealed class RgbExtrinsicCalibResult : IDorronoJsonPayload<RgbExtrinsicCalibResult>
{
    /// <summary>
    /// Each backing field is non-null exactly when its IsValid flag is true, as long as values are
    /// written through the property setters, which update both together.
    /// </summary>
    private RosHeader _Header;
    private bool? _Success;
    private uint? _Status;
    private string _Calibration_id;
    private int? _Ret;
    private string _Message;
    private Transform _Final_transform;
    private uint? _Num_total_poses;
    private uint? _Num_valid_poses;
    private uint? _Num_detected_corners;
    private double? _Rms_reproj_error_px;
    private double? _Deviation_tx_m;
    private double? _Deviation_ty_m;
    private double? _Deviation_tz_m;
    private double? _Deviation_roll_deg;
    private double? _Deviation_pitch_deg;
    private double? _Deviation_yaw_deg;
    /// <summary>
    /// Setters store the caller's own List instances rather than copies, so later changes to a list
    /// show up in this object and in ToDictionary output.
    /// </summary>
    private List<double> _Per_pose_reproj_error_px;
    private List<string> _Per_pose_label;
    private List<uint> _Per_pose_corner_count;
    private double? _Duration_sec;

    [JsonPropertyName("header")]
    public RosHeader Header
    {
        // Reading an absent field throws instead of returning null, so callers must check
        // IsValid.Header first; ToDictionary does exactly that.
        get
        {
            if (!IsValid.Header)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Header is not present in this payload");
            return _Header;
        }
        set
        {
            // Assigning null clears the flag, which both hides the field from ToDictionary and
            // makes the getter throw afterwards.
            _Header = value;
            IsValid.Header = value != null;
        }
    }

    [JsonPropertyName("success")]
    public bool? Success
    {
        // For nullable value properties the getter returns a non-null value whenever it does not
        // throw, because the setter raises the flag only for non-null input.
        get
        {
            if (!IsValid.Success)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Success is not present in this payload");
            return _Success;
        }
        set
        {
            _Success = value;
            // Passing null to a nullable value property clears it the same way as for the
            // reference-type properties.
            IsValid.Success = value != null;
        }
    }

    [JsonPropertyName("status")]
    public uint? Status
    {
        get
        {
            if (!IsValid.Status)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Status is not present in this payload");
            return _Status;
        }
        set
        {
            _Status = value;
            IsValid.Status = value != null;
        }
    }

    /// <summary>
    /// Strings count as present even when empty; only null clears the flag.
    /// </summary>
    [JsonPropertyName("calibration_id")]
    public string Calibration_id
    {
        get
        {
            if (!IsValid.Calibration_id)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Calibration_id is not present in this payload");
            return _Calibration_id;
        }
        set
        {
            _Calibration_id = value;
            IsValid.Calibration_id = value != null;
        }
    }

    [JsonPropertyName("ret")]
    public int? Ret
    {
        get
        {
            if (!IsValid.Ret)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Ret is not present in this payload");
            return _Ret;
        }
        set
        {
            _Ret = value;
            IsValid.Ret = value != null;
        }
    }

    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Message is not present in this payload");
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }

    /// <summary>
    /// Nested object; ToDictionary expands it through its own ToDictionary rather than storing the
    /// object itself.
    /// </summary>
    [JsonPropertyName("final_transform")]
    public Transform Final_transform
    {
        get
        {
            if (!IsValid.Final_transform)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Final_transform is not present in this payload");
            return _Final_transform;
        }
        set
        {
            _Final_transform = value;
            IsValid.Final_transform = value != null;
        }
    }

    /// <summary>
    /// Counts are uint, so FromJson rejects negative or fractional JSON numbers for them and leaves
    /// the field absent.
    /// </summary>
    [JsonPropertyName("num_total_poses")]
    public uint? Num_total_poses
    {
        get
        {
            if (!IsValid.Num_total_poses)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Num_total_poses is not present in this payload");
            return _Num_total_poses;
        }
        set
        {
            _Num_total_poses = value;
            IsValid.Num_total_poses = value != null;
        }
    }

    [JsonPropertyName("num_valid_poses")]
    public uint? Num_valid_poses
    {
        get
        {
            if (!IsValid.Num_valid_poses)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Num_valid_poses is not present in this payload");
            return _Num_valid_poses;
        }
        set
        {
            _Num_valid_poses = value;
            IsValid.Num_valid_poses = value != null;
        }
    }

    [JsonPropertyName("num_detected_corners")]
    public uint? Num_detected_corners
    {
        get
        {
            if (!IsValid.Num_detected_corners)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Num_detected_corners is not present in this payload");
            return _Num_detected_corners;
        }
        set
        {
            _Num_detected_corners = value;
            IsValid.Num_detected_corners = value != null;
        }
    }

    [JsonPropertyName("rms_reproj_error_px")]
    public double? Rms_reproj_error_px
    {
        get
        {
            if (!IsValid.Rms_reproj_error_px)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Rms_reproj_error_px is not present in this payload");
            return _Rms_reproj_error_px;
        }
        set
        {
            _Rms_reproj_error_px = value;
            IsValid.Rms_reproj_error_px = value != null;
        }
    }

    /// <summary>
    /// Deviation values have no range check; any JSON number is accepted and stored as given.
    /// </summary>
    [JsonPropertyName("deviation_tx_m")]
    public double? Deviation_tx_m
    {
        get
        {
            if (!IsValid.Deviation_tx_m)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Deviation_tx_m is not present in this payload");
            return _Deviation_tx_m;
        }
        set
        {
            _Deviation_tx_m = value;
            IsValid.Deviation_tx_m = value != null;
        }
    }

    [JsonPropertyName("deviation_ty_m")]
    public double? Deviation_ty_m
    {
        get
        {
            if (!IsValid.Deviation_ty_m)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Deviation_ty_m is not present in this payload");
            return _Deviation_ty_m;
        }
        set
        {
            _Deviation_ty_m = value;
            IsValid.Deviation_ty_m = value != null;
        }
    }

    [JsonPropertyName("deviation_tz_m")]
    public double? Deviation_tz_m
    {
        get
        {
            if (!IsValid.Deviation_tz_m)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Deviation_tz_m is not present in this payload");
            return _Deviation_tz_m;
        }
        set
        {
            _Deviation_tz_m = value;
            IsValid.Deviation_tz_m = value != null;
        }
    }

    [JsonPropertyName("deviation_roll_deg")]
    public double? Deviation_roll_deg
    {
        get
        {
            if (!IsValid.Deviation_roll_deg)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Deviation_roll_deg is not present in this payload");
            return _Deviation_roll_deg;
        }
        set
        {
            _Deviation_roll_deg = value;
            IsValid.Deviation_roll_deg = value != null;
        }
    }

    [JsonPropertyName("deviation_pitch_deg")]
    public double? Deviation_pitch_deg
    {
        get
        {
            if (!IsValid.Deviation_pitch_deg)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Deviation_pitch_deg is not present in this payload");
            return _Deviation_pitch_deg;
        }
        set
        {
            _Deviation_pitch_deg = value;
            IsValid.Deviation_pitch_deg = value != null;
        }
    }

    [JsonPropertyName("deviation_yaw_deg")]
    public double? Deviation_yaw_deg
    {
        get
        {
            if (!IsValid.Deviation_yaw_deg)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Deviation_yaw_deg is not present in this payload");
            return _Deviation_yaw_deg;
        }
        set
        {
            _Deviation_yaw_deg = value;
            IsValid.Deviation_yaw_deg = value != null;
        }
    }

    /// <summary>
    /// The three per-pose lists are not checked against each other; FromJson accepts each one
    /// independently, so their lengths need not match.
    /// </summary>
    [JsonPropertyName("per_pose_reproj_error_px")]
    public List<double> Per_pose_reproj_error_px
    {
        get
        {
            if (!IsValid.Per_pose_reproj_error_px)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Per_pose_reproj_error_px is not present in this payload");
            return _Per_pose_reproj_error_px;
        }
        set
        {
            _Per_pose_reproj_error_px = value;
            IsValid.Per_pose_reproj_error_px = value != null;
        }
    }

    [JsonPropertyName("per_pose_label")]
    public List<string> Per_pose_label
    {
        get
        {
            if (!IsValid.Per_pose_label)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Per_pose_label is not present in this payload");
            return _Per_pose_label;
        }
        set
        {
            _Per_pose_label = value;
            IsValid.Per_pose_label = value != null;
        }
    }

    [JsonPropertyName("per_pose_corner_count")]
    public List<uint> Per_pose_corner_count
    {
        get
        {
            if (!IsValid.Per_pose_corner_count)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Per_pose_corner_count is not present in this payload");
            return _Per_pose_corner_count;
        }
        set
        {
            _Per_pose_corner_count = value;
            IsValid.Per_pose_corner_count = value != null;
        }
    }

    [JsonPropertyName("duration_sec")]
    public double? Duration_sec
    {
        get
        {
            if (!IsValid.Duration_sec)
                throw new InvalidOperationException("RgbExtrinsicCalibResult.Duration_sec is not present in this payload");
            return _Duration_sec;
        }
        set
        {
            _Duration_sec = value;
            IsValid.Duration_sec = value != null;
        }
    }

    /// <summary>
    /// Builds a map holding only flagged fields, keyed by the same snake_case names FromJson reads,
    /// so absent fields are left out instead of being written as null.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var output = new Dictionary<string, object>();
        // Header goes in as its own nested dictionary, and it is skipped if the reference is null
        // even when the flag is up.
        if (IsValid.Header && Header != null) {
            output["header"] = Header.ToDictionary();
        }
        if (IsValid.Success) {
            // The null-forgiving operator only quiets the compiler; the flag guarantees a value,
            // so the boxed object is the underlying bool.
            output["success"] = Success!;
        }
        if (IsValid.Status) {
            output["status"] = Status!;
        }
        if (IsValid.Calibration_id) {
            output["calibration_id"] = Calibration_id!;
        }
        if (IsValid.Ret) {
            output["ret"] = Ret!;
        }
        if (IsValid.Message) {
            output["message"] = Message!;
        }
        // Final_transform follows the header rule: it becomes a nested dictionary and is skipped
        // when the reference is null.
        if (IsValid.Final_transform && Final_transform != null) {
            output["final_transform"] = Final_transform.ToDictionary();
        }
        if (IsValid.Num_total_poses) {
            output["num_total_poses"] = Num_total_poses!;
        }
        if (IsValid.Num_valid_poses) {
            output["num_valid_poses"] = Num_valid_poses!;
        }
        if (IsValid.Num_detected_corners) {
            output["num_detected_corners"] = Num_detected_corners!;
        }
        if (IsValid.Rms_reproj_error_px) {
            output["rms_reproj_error_px"] = Rms_reproj_error_px!;
        }
        if (IsValid.Deviation_tx_m) {
            output["deviation_tx_m"] = Deviation_tx_m!;
        }
        if (IsValid.Deviation_ty_m) {
            output["deviation_ty_m"] = Deviation_ty_m!;
        }
        if (IsValid.Deviation_tz_m) {
            output["deviation_tz_m"] = Deviation_tz_m!;
        }
        if (IsValid.Deviation_roll_deg) {
            output["deviation_roll_deg"] = Deviation_roll_deg!;
        }
        if (IsValid.Deviation_pitch_deg) {
            output["deviation_pitch_deg"] = Deviation_pitch_deg!;
        }
        if (IsValid.Deviation_yaw_deg) {
            output["deviation_yaw_deg"] = Deviation_yaw_deg!;
        }
        if (IsValid.Per_pose_reproj_error_px) {
            // The list reference itself goes into the map, and the serializer later writes it as a
            // JSON array.
            output["per_pose_reproj_error_px"] = Per_pose_reproj_error_px!;
        }
        if (IsValid.Per_pose_label) {
            output["per_pose_label"] = Per_pose_label!;
        }
        if (IsValid.Per_pose_corner_count) {
            output["per_pose_corner_count"] = Per_pose_corner_count!;
        }
        if (IsValid.Duration_sec) {
            // Last field; the map now holds between zero and twenty-one keys, one for each present
            // field.
            output["duration_sec"] = Duration_sec!;
        }
        return output;
    }

    /// <summary>
    /// IsValid is not in the dictionary, so the JSON never carries an is_valid key even though the
    /// property has a name for one. Example: a result with only Success = true and Ret = 3 set
    /// serializes to an object with just the success and ret keys.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses leniently: malformed JSON text makes JsonDocument.Parse throw, a root that is not an
    /// object returns null, and inside an object each key is tried on its own.
    /// </summary>
    public static RgbExtrinsicCalibResult? FromJson(string json)
    {
        // The using disposes the document when the method ends; GetRawText copies each sub-value
        // out as a new string first, so nothing stored later depends on the document.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
            return null;
        // Starts with every flag false; a key that is missing or fails to convert leaves its field
        // absent rather than failing the whole parse.
        var result = new RgbExtrinsicCalibResult();
        if (root.TryGetProperty("header", out var header_prop)) {
            // Nested parsing is delegated to the header type's FromJson with the raw sub-JSON; no
            // try block wraps it, so any exception it throws leaves this method.
            var header_value = RosHeader.FromJson(header_prop.GetRawText());
            if (header_value != null) {
                result.Header = header_value;
                result.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("success", out var success_prop)) {
            try {
                // Deserialize<bool> throws JsonException for JSON null, strings or numbers, and
                // the empty catch turns that into an absent field; e.g. "success": "true" leaves
                // Success unset.
                var success_value = JsonSerializer.Deserialize<bool>(success_prop.GetRawText());
                result.Success = success_value;
                result.IsValid.Success = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("status", out var status_prop)) {
            try {
                // With default options a quoted number is rejected, so "status": "2" and "status":
                // -1 both end in the catch and leave Status absent.
                var status_value = JsonSerializer.Deserialize<uint>(status_prop.GetRawText());
                result.Status = status_value;
                result.IsValid.Status = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("calibration_id", out var calibration_id_prop)) {
            try {
                // JSON null deserializes to a null string without throwing, hence the explicit
                // null check before marking the field present.
                var calibration_id_value = JsonSerializer.Deserialize<string>(calibration_id_prop.GetRawText());
                if (calibration_id_value != null) {
                    result.Calibration_id = calibration_id_value;
                    result.IsValid.Calibration_id = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("ret", out var ret_prop)) {
            try {
                // Values outside the int range, such as 3000000000, throw JsonException and leave
                // Ret absent.
                var ret_value = JsonSerializer.Deserialize<int>(ret_prop.GetRawText());
                result.Ret = ret_value;
                result.IsValid.Ret = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("message", out var message_prop)) {
            try {
                var message_value = JsonSerializer.Deserialize<string>(message_prop.GetRawText());
                if (message_value != null) {
                    result.Message = message_value;
                    result.IsValid.Message = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("final_transform", out var final_transform_prop)) {
            // Same pattern as header: a null from the nested parser means the key was present but
            // unusable, and the field stays absent.
            var final_transform_value = Transform.FromJson(final_transform_prop.GetRawText());
            if (final_transform_value != null) {
                result.Final_transform = final_transform_value;
                result.IsValid.Final_transform = true;
            }
        }
        if (root.TryGetProperty("num_total_poses", out var num_total_poses_prop)) {
            try {
                // A count of 4.5 or -2 cannot become a uint and is dropped; nothing ties
                // num_valid_poses to num_total_poses.
                var num_total_poses_value = JsonSerializer.Deserialize<uint>(num_total_poses_prop.GetRawText());
                result.Num_total_poses = num_total_poses_value;
                result.IsValid.Num_total_poses = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("num_valid_poses", out var num_valid_poses_prop)) {
            try {
                var num_valid_poses_value = JsonSerializer.Deserialize<uint>(num_valid_poses_prop.GetRawText());
                result.Num_valid_poses = num_valid_poses_value;
                result.IsValid.Num_valid_poses = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("num_detected_corners", out var num_detected_corners_prop)) {
            try {
                var num_detected_corners_value = JsonSerializer.Deserialize<uint>(num_detected_corners_prop.GetRawText());
                result.Num_detected_corners = num_detected_corners_value;
                result.IsValid.Num_detected_corners = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("rms_reproj_error_px", out var rms_reproj_error_px_prop)) {
            try {
                // Any JSON number converts; a quoted number throws and leaves the field absent.
                var rms_reproj_error_px_value = JsonSerializer.Deserialize<double>(rms_reproj_error_px_prop.GetRawText());
                result.Rms_reproj_error_px = rms_reproj_error_px_value;
                result.IsValid.Rms_reproj_error_px = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("deviation_tx_m", out var deviation_tx_m_prop)) {
            try {
                var deviation_tx_m_value = JsonSerializer.Deserialize<double>(deviation_tx_m_prop.GetRawText());
                result.Deviation_tx_m = deviation_tx_m_value;
                result.IsValid.Deviation_tx_m = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("deviation_ty_m", out var deviation_ty_m_prop)) {
            try {
                var deviation_ty_m_value = JsonSerializer.Deserialize<double>(deviation_ty_m_prop.GetRawText());
                result.Deviation_ty_m = deviation_ty_m_value;
                result.IsValid.Deviation_ty_m = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("deviation_tz_m", out var deviation_tz_m_prop)) {
            try {
                var deviation_tz_m_value = JsonSerializer.Deserialize<double>(deviation_tz_m_prop.GetRawText());
                result.Deviation_tz_m = deviation_tz_m_value;
                result.IsValid.Deviation_tz_m = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("deviation_roll_deg", out var deviation_roll_deg_prop)) {
            try {
                var deviation_roll_deg_value = JsonSerializer.Deserialize<double>(deviation_roll_deg_prop.GetRawText());
                result.Deviation_roll_deg = deviation_roll_deg_value;
                result.IsValid.Deviation_roll_deg = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("deviation_pitch_deg", out var deviation_pitch_deg_prop)) {
            try {
                var deviation_pitch_deg_value = JsonSerializer.Deserialize<double>(deviation_pitch_deg_prop.GetRawText());
                result.Deviation_pitch_deg = deviation_pitch_deg_value;
                result.IsValid.Deviation_pitch_deg = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("deviation_yaw_deg", out var deviation_yaw_deg_prop)) {
            try {
                var deviation_yaw_deg_value = JsonSerializer.Deserialize<double>(deviation_yaw_deg_prop.GetRawText());
                result.Deviation_yaw_deg = deviation_yaw_deg_value;
                result.IsValid.Deviation_yaw_deg = true;
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("per_pose_reproj_error_px", out var per_pose_reproj_error_px_prop)) {
            try {
                // One bad element, such as a string inside the array, fails the whole list, so the
                // field is absent rather than partly filled.
                var per_pose_reproj_error_px_value = JsonSerializer.Deserialize<List<double>>(per_pose_reproj_error_px_prop.GetRawText());
                if (per_pose_reproj_error_px_value != null) {
                    result.Per_pose_reproj_error_px = per_pose_reproj_error_px_value;
                    result.IsValid.Per_pose_reproj_error_px = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("per_pose_label", out var per_pose_label_prop)) {
            try {
                // Null entries are allowed; an array like ["a", null] still converts and is kept
                // as is.
                var per_pose_label_value = JsonSerializer.Deserialize<List<string>>(per_pose_label_prop.GetRawText());
                if (per_pose_label_value != null) {
                    result.Per_pose_label = per_pose_label_value;
                    result.IsValid.Per_pose_label = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("per_pose_corner_count", out var per_pose_corner_count_prop)) {
            try {
                // A single negative count in the array makes the whole list fail to convert as
                // List<uint>.
                var per_pose_corner_count_value = JsonSerializer.Deserialize<List<uint>>(per_pose_corner_count_prop.GetRawText());
                if (per_pose_corner_count_value != null) {
                    result.Per_pose_corner_count = per_pose_corner_count_value;
                    result.IsValid.Per_pose_corner_count = true;
                }
            } catch (JsonException) {
            }
        }
        if (root.TryGetProperty("duration_sec", out var duration_sec_prop)) {
            try {
                // No sign check: a negative duration is stored as given.
                var duration_sec_value = JsonSerializer.Deserialize<double>(duration_sec_prop.GetRawText());
                result.Duration_sec = duration_sec_value;
                result.IsValid.Duration_sec = true;
            } catch (JsonException) {
            }
        }
        // The result can have every field absent, e.g. for input {}, so callers must check IsValid
        // before reading.
        return result;
    }

    /// <summary>
    /// Payload bytes are just the UTF-8 encoding of ToJson, with no framing or length prefix. The
    /// reverse path decodes UTF-8 and reparses, so invalid byte sequences become replacement
    /// characters before parsing.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
    public static RgbExtrinsicCalibResult? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Publish and Subscribe below pass this name, the route scope and the encoding to the client,
    /// so both ends must use the same values to exchange this message.
    /// </summary>
    public static string DorronoMessageName => "rgb_extrinsic_calib_result";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    /// <summary>
    /// Publish does not read this value; its own fallback for a missing qos is the literal 0.
    /// </summary>
    public static uint DorronoQos => 0U;
    public static bool DorronoRetain => false;

    /// <summary>
    /// Created once per instance and never replaced, so the flags always belong to this object;
    /// ToDictionary leaves it out of the output.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public RgbExtrinsicCalibResultValidity IsValid { get; } = new RgbExtrinsicCalibResultValidity();

}
public static class RgbExtrinsicCalibResultPubSub
{
    /// <summary>
    /// Serializes first, then picks the send path by the client's runtime type; both paths return
    /// 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, RgbExtrinsicCalibResult message, int? qos = null)
    {
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session client gets the reliable publish call, which takes no qos, so the qos argument
        // is ignored on this path.
        if (client is Session session) {
            session.PublishReliableRawName(RgbExtrinsicCalibResult.DorronoMessageName, RgbExtrinsicCalibResult.DorronoRouteScope, payloadBytes, RgbExtrinsicCalibResult.DorronoEncoding);
            return 0;
        }
        // Any other client gets the plain raw publish, with qos defaulting to 0 when the caller
        // passes null.
        client.PublishRawName(RgbExtrinsicCalibResult.DorronoMessageName, RgbExtrinsicCalibResult.DorronoRouteScope, payloadBytes, RgbExtrinsicCalibResult.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Returns the client's subscription object; the handler decodes each incoming payload into a
    /// message before calling back.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<RgbExtrinsicCalibResult> callback)
    {
        return client.SubscribeRawName(
            RgbExtrinsicCalibResult.DorronoMessageName,
            RgbExtrinsicCalibResult.DorronoRouteScope,
            (topicName, payload, payloadSize, userData) => {
                // Only the first payloadSize bytes are copied into a fresh array before decoding,
                // and the cast to int assumes the size fits. Malformed JSON makes FromJson throw
                // inside this handler.
                var message = RgbExtrinsicCalibResult.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                // Payloads whose JSON root is not an object come back as null and are dropped
                // without calling the callback.
                if (message != null)
                    callback(message);
            },
            null
        );
    }
}
}
