/*
 * Carries the outcome of a line-lidar extrinsic calibration as a payload in which every field may
 * be absent, and converts it to and from UTF-8 JSON. Each property keeps its value in a private
 * field and its presence in the IsValid flag object: the setter marks the field present exactly
 * when the assigned value is non-null, and the getter throws while the flag is clear. ToDictionary
 * reads only flagged fields and ToJson serializes that map. FromJson rebuilds an instance field by
 * field, leaving absent any field that is missing or fails to convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
public sealed class LineLidarExtrinsicCalibResult : IDorronoJsonPayload<LineLidarExtrinsicCalibResult>, IDorronoPayload<LineLidarExtrinsicCalibResult>, IDorronoTopicMessage<LineLidarExtrinsicCalibResult>
{
    /// <summary>
    /// Created once per instance and never replaced, since the property has no setter; every setter
    /// and FromJson write these flags and every getter reads them. Although it carries a JSON name,
    /// ToDictionary never emits an is_valid entry.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public LineLidarExtrinsicCalibResultValidity IsValid { get; } = new LineLidarExtrinsicCalibResultValidity();
    private RosHeader _Header;
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            // A field is absent when it was never set, was set to null, or was missing or
            // unconvertible in parsed JSON; reading it then throws instead of returning null, so
            // callers test IsValid.Header first.
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Header is not present in this payload");
            }

            return _Header;
        }
        set
        {
            _Header = value;
            // Presence follows the assigned value, so assigning null clears the flag and a later
            // read of Header throws.
            IsValid.Header = (value != null);
        }
    }
    /// <summary>
    /// Nullable so that null can act as the clear value. After a non-null assignment, the getter
    /// always returns a value with HasValue true.
    /// </summary>
    private bool? _Success;
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Success is not present in this payload");
            }

            return _Success;
        }
        set
        {
            // Example: Success = false sets the flag, and the getter returns false. Success = null
            // clears the flag, and the getter then throws, so false and absent stay distinct.
            _Success = value;
            IsValid.Success = (value != null);
        }
    }
    private uint? _Status;
    [JsonPropertyName("status")]
    public uint? Status
    {
        get
        {
            if (!IsValid.Status)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Status is not present in this payload");
            }

            return _Status;
        }
        set
        {
            _Status = value;
            IsValid.Status = (value != null);
        }
    }
    private string _Calibration_id;
    [JsonPropertyName("calibration_id")]
    public string Calibration_id
    {
        get
        {
            if (!IsValid.Calibration_id)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Calibration_id is not present in this payload");
            }

            return _Calibration_id;
        }
        set
        {
            _Calibration_id = value;
            IsValid.Calibration_id = (value != null);
        }
    }
    private int? _Ret;
    [JsonPropertyName("ret")]
    public int? Ret
    {
        get
        {
            if (!IsValid.Ret)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Ret is not present in this payload");
            }

            return _Ret;
        }
        set
        {
            _Ret = value;
            IsValid.Ret = (value != null);
        }
    }
    private string _Message;
    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Message is not present in this payload");
            }

            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = (value != null);
        }
    }
    /// <summary>
    /// Transform is compared with null and tested with is not null, so it is a reference type. The
    /// setter stores the instance it is given, and later changes to that object show through this
    /// property and ToDictionary.
    /// </summary>
    private Transform _Final_transform;
    [JsonPropertyName("final_transform")]
    public Transform Final_transform
    {
        get
        {
            if (!IsValid.Final_transform)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Final_transform is not present in this payload");
            }

            return _Final_transform;
        }
        set
        {
            _Final_transform = value;
            IsValid.Final_transform = (value != null);
        }
    }
    /// <summary>
    /// Unsigned, so FromJson cannot fill it from a negative count such as -1; that input leaves the
    /// field absent.
    /// </summary>
    private uint? _Num_total_landmarks;
    [JsonPropertyName("num_total_landmarks")]
    public uint? Num_total_landmarks
    {
        get
        {
            if (!IsValid.Num_total_landmarks)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Num_total_landmarks is not present in this payload");
            }

            return _Num_total_landmarks;
        }
        set
        {
            _Num_total_landmarks = value;
            IsValid.Num_total_landmarks = (value != null);
        }
    }
    private uint? _Num_valid_observations;
    [JsonPropertyName("num_valid_observations")]
    public uint? Num_valid_observations
    {
        get
        {
            if (!IsValid.Num_valid_observations)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Num_valid_observations is not present in this payload");
            }

            return _Num_valid_observations;
        }
        set
        {
            _Num_valid_observations = value;
            IsValid.Num_valid_observations = (value != null);
        }
    }
    private double? _Rms_residual_m;
    [JsonPropertyName("rms_residual_m")]
    public double? Rms_residual_m
    {
        get
        {
            if (!IsValid.Rms_residual_m)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Rms_residual_m is not present in this payload");
            }

            return _Rms_residual_m;
        }
        set
        {
            _Rms_residual_m = value;
            IsValid.Rms_residual_m = (value != null);
        }
    }
    private double? _Deviation_tx_m;
    [JsonPropertyName("deviation_tx_m")]
    public double? Deviation_tx_m
    {
        get
        {
            if (!IsValid.Deviation_tx_m)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Deviation_tx_m is not present in this payload");
            }

            return _Deviation_tx_m;
        }
        set
        {
            _Deviation_tx_m = value;
            IsValid.Deviation_tx_m = (value != null);
        }
    }
    private double? _Deviation_ty_m;
    [JsonPropertyName("deviation_ty_m")]
    public double? Deviation_ty_m
    {
        get
        {
            if (!IsValid.Deviation_ty_m)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Deviation_ty_m is not present in this payload");
            }

            return _Deviation_ty_m;
        }
        set
        {
            _Deviation_ty_m = value;
            IsValid.Deviation_ty_m = (value != null);
        }
    }
    private double? _Deviation_tz_m;
    [JsonPropertyName("deviation_tz_m")]
    public double? Deviation_tz_m
    {
        get
        {
            if (!IsValid.Deviation_tz_m)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Deviation_tz_m is not present in this payload");
            }

            return _Deviation_tz_m;
        }
        set
        {
            _Deviation_tz_m = value;
            IsValid.Deviation_tz_m = (value != null);
        }
    }
    private double? _Deviation_roll_deg;
    [JsonPropertyName("deviation_roll_deg")]
    public double? Deviation_roll_deg
    {
        get
        {
            if (!IsValid.Deviation_roll_deg)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Deviation_roll_deg is not present in this payload");
            }

            return _Deviation_roll_deg;
        }
        set
        {
            _Deviation_roll_deg = value;
            IsValid.Deviation_roll_deg = (value != null);
        }
    }
    private double? _Deviation_pitch_deg;
    [JsonPropertyName("deviation_pitch_deg")]
    public double? Deviation_pitch_deg
    {
        get
        {
            if (!IsValid.Deviation_pitch_deg)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Deviation_pitch_deg is not present in this payload");
            }

            return _Deviation_pitch_deg;
        }
        set
        {
            _Deviation_pitch_deg = value;
            IsValid.Deviation_pitch_deg = (value != null);
        }
    }
    private double? _Deviation_yaw_deg;
    [JsonPropertyName("deviation_yaw_deg")]
    public double? Deviation_yaw_deg
    {
        get
        {
            if (!IsValid.Deviation_yaw_deg)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Deviation_yaw_deg is not present in this payload");
            }

            return _Deviation_yaw_deg;
        }
        set
        {
            _Deviation_yaw_deg = value;
            IsValid.Deviation_yaw_deg = (value != null);
        }
    }
    /// <summary>
    /// The list is stored as given, not copied, so adding to it after assignment changes what the
    /// getter and ToDictionary return. An empty list still counts as present.
    /// </summary>
    private List<double> _Per_landmark_residual_m;
    [JsonPropertyName("per_landmark_residual_m")]
    public List<double> Per_landmark_residual_m
    {
        get
        {
            if (!IsValid.Per_landmark_residual_m)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Per_landmark_residual_m is not present in this payload");
            }

            return _Per_landmark_residual_m;
        }
        set
        {
            _Per_landmark_residual_m = value;
            IsValid.Per_landmark_residual_m = (value != null);
        }
    }
    private List<string> _Per_landmark_label;
    [JsonPropertyName("per_landmark_label")]
    public List<string> Per_landmark_label
    {
        get
        {
            if (!IsValid.Per_landmark_label)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Per_landmark_label is not present in this payload");
            }

            return _Per_landmark_label;
        }
        set
        {
            _Per_landmark_label = value;
            IsValid.Per_landmark_label = (value != null);
        }
    }
    private double? _Duration_sec;
    [JsonPropertyName("duration_sec")]
    public double? Duration_sec
    {
        get
        {
            if (!IsValid.Duration_sec)
            {
                throw new InvalidOperationException("LineLidarExtrinsicCalibResult.Duration_sec is not present in this payload");
            }

            return _Duration_sec;
        }
        set
        {
            _Duration_sec = value;
            IsValid.Duration_sec = (value != null);
        }
    }

    /// <summary>
    /// Builds a map keyed by the same snake_case names the properties carry, holding only fields
    /// whose flag is set; absent fields are left out rather than written as null. Header and
    /// Final_transform become nested dictionaries, while the two lists go in as the same list
    /// objects. Example: with only Status = 3 and Message = "ok" set, the map holds exactly status
    /// → 3 and message → "ok".
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        // The flag is tested first so the getter is called only when it cannot throw. The flag has
        // an internal setter and can be set apart from the value, so the null test still guards
        // the nested ToDictionary call.
        if (IsValid.Header && Header is not null)
        {
            result["header"] = Header.ToDictionary();
        }
        // Scalar fields need only the flag test. The nullable value is boxed as its underlying
        // type, so a Success of true is stored as a boxed bool true.
        if (IsValid.Success)
        {
            result["success"] = Success;
        }
        if (IsValid.Status)
        {
            result["status"] = Status;
        }
        if (IsValid.Calibration_id)
        {
            result["calibration_id"] = Calibration_id;
        }
        if (IsValid.Ret)
        {
            result["ret"] = Ret;
        }
        if (IsValid.Message)
        {
            result["message"] = Message;
        }
        if (IsValid.Final_transform && Final_transform is not null)
        {
            result["final_transform"] = Final_transform.ToDictionary();
        }
        if (IsValid.Num_total_landmarks)
        {
            result["num_total_landmarks"] = Num_total_landmarks;
        }
        if (IsValid.Num_valid_observations)
        {
            result["num_valid_observations"] = Num_valid_observations;
        }
        if (IsValid.Rms_residual_m)
        {
            result["rms_residual_m"] = Rms_residual_m;
        }
        if (IsValid.Deviation_tx_m)
        {
            result["deviation_tx_m"] = Deviation_tx_m;
        }
        if (IsValid.Deviation_ty_m)
        {
            result["deviation_ty_m"] = Deviation_ty_m;
        }
        if (IsValid.Deviation_tz_m)
        {
            result["deviation_tz_m"] = Deviation_tz_m;
        }
        if (IsValid.Deviation_roll_deg)
        {
            result["deviation_roll_deg"] = Deviation_roll_deg;
        }
        if (IsValid.Deviation_pitch_deg)
        {
            result["deviation_pitch_deg"] = Deviation_pitch_deg;
        }
        if (IsValid.Deviation_yaw_deg)
        {
            result["deviation_yaw_deg"] = Deviation_yaw_deg;
        }
        if (IsValid.Per_landmark_residual_m)
        {
            result["per_landmark_residual_m"] = Per_landmark_residual_m;
        }
        if (IsValid.Per_landmark_label)
        {
            result["per_landmark_label"] = Per_landmark_label;
        }
        if (IsValid.Duration_sec)
        {
            result["duration_sec"] = Duration_sec;
        }
        return result;
    }

    /// <summary>
    /// Because the dictionary is sparse, an instance with nothing set serializes to {} and absent
    /// fields never appear as null in the text.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// The whole text is parsed first; malformed JSON makes JsonDocument.Parse throw, and that
    /// exception is not caught here. Property names are matched case-sensitively, so "Header" does
    /// not fill Header, and names this method does not look up are ignored.
    /// </summary>
    public static LineLidarExtrinsicCalibResult FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        // Valid JSON whose root is not an object, such as [] or 42, yields null rather than an
        // empty instance, so callers must handle a null result.
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        // Every flag starts clear; each block below sets one field only when its property exists
        // and converts.
        var result = new LineLidarExtrinsicCalibResult();
        if (root.TryGetProperty("header", out var headerProperty))
        {
            // If RosHeader.FromJson returns null, Header stays absent. This block has no try, so
            // anything that call throws leaves FromJson.
            var nested = RosHeader.FromJson(headerProperty.GetRawText());
            if (nested is not null)
            {
                result.Header = nested;
                result.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("success", out var successProperty))
        {
            try
            {
                // Only JsonException is swallowed. A wrong JSON type such as "yes", or an explicit
                // null, cannot become a bool, so Success stays absent instead of failing the whole
                // parse.
                var value = JsonSerializer.Deserialize<bool>(successProperty.GetRawText());
                result.Success = value;
                result.IsValid.Success = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("status", out var statusProperty))
        {
            try
            {
                // A number that does not fit a uint, such as -1 or 4294967296, throws
                // JsonException here, so Status stays absent.
                var value = JsonSerializer.Deserialize<uint>(statusProperty.GetRawText());
                result.Status = value;
                result.IsValid.Status = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("calibration_id", out var calibration_idProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(calibration_idProperty.GetRawText());
                // A JSON null deserializes to a null string without throwing, so this test keeps
                // "calibration_id": null from counting as present. A number such as 7 throws
                // instead and is skipped.
                if (value is not null)
                {
                    result.Calibration_id = value;
                    result.IsValid.Calibration_id = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("ret", out var retProperty))
        {
            try
            {
                // Unlike Status, Ret is signed, so a negative code such as -2 is kept. A
                // fractional number such as 1.5 cannot become an int and leaves Ret absent.
                var value = JsonSerializer.Deserialize<int>(retProperty.GetRawText());
                result.Ret = value;
                result.IsValid.Ret = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var messageProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(messageProperty.GetRawText());
                if (value is not null)
                {
                    result.Message = value;
                    result.IsValid.Message = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("final_transform", out var final_transformProperty))
        {
            // Handled like the header: a null from Transform.FromJson leaves the field absent, and
            // exceptions from that call are not caught.
            var nested = Transform.FromJson(final_transformProperty.GetRawText());
            if (nested is not null)
            {
                result.Final_transform = nested;
                result.IsValid.Final_transform = true;
            }
        }
        if (root.TryGetProperty("num_total_landmarks", out var num_total_landmarksProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<uint>(num_total_landmarksProperty.GetRawText());
                result.Num_total_landmarks = value;
                result.IsValid.Num_total_landmarks = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("num_valid_observations", out var num_valid_observationsProperty))
        {
            try
            {
                // The two counts are read independently. Nothing here relates them to each other
                // or to the lengths of the per-landmark lists.
                var value = JsonSerializer.Deserialize<uint>(num_valid_observationsProperty.GetRawText());
                result.Num_valid_observations = value;
                result.IsValid.Num_valid_observations = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("rms_residual_m", out var rms_residual_mProperty))
        {
            try
            {
                // Integer JSON such as 0 converts to a double as well as fractions do. A quoted
                // number such as "0.01" throws under the default options and leaves the field
                // absent.
                var value = JsonSerializer.Deserialize<double>(rms_residual_mProperty.GetRawText());
                result.Rms_residual_m = value;
                result.IsValid.Rms_residual_m = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("deviation_tx_m", out var deviation_tx_mProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(deviation_tx_mProperty.GetRawText());
                result.Deviation_tx_m = value;
                result.IsValid.Deviation_tx_m = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("deviation_ty_m", out var deviation_ty_mProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(deviation_ty_mProperty.GetRawText());
                result.Deviation_ty_m = value;
                result.IsValid.Deviation_ty_m = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("deviation_tz_m", out var deviation_tz_mProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(deviation_tz_mProperty.GetRawText());
                result.Deviation_tz_m = value;
                result.IsValid.Deviation_tz_m = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("deviation_roll_deg", out var deviation_roll_degProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(deviation_roll_degProperty.GetRawText());
                result.Deviation_roll_deg = value;
                result.IsValid.Deviation_roll_deg = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("deviation_pitch_deg", out var deviation_pitch_degProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(deviation_pitch_degProperty.GetRawText());
                result.Deviation_pitch_deg = value;
                result.IsValid.Deviation_pitch_deg = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("deviation_yaw_deg", out var deviation_yaw_degProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(deviation_yaw_degProperty.GetRawText());
                result.Deviation_yaw_deg = value;
                result.IsValid.Deviation_yaw_deg = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("per_landmark_residual_m", out var per_landmark_residual_mProperty))
        {
            try
            {
                // A single element that is not a number, such as the null in [0.1, null], makes
                // the whole list fail, so the field is absent rather than partly filled. An empty
                // array [] is present with zero entries.
                var value = JsonSerializer.Deserialize<List<double>>(per_landmark_residual_mProperty.GetRawText());
                if (value is not null)
                {
                    result.Per_landmark_residual_m = value;
                    result.IsValid.Per_landmark_residual_m = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("per_landmark_label", out var per_landmark_labelProperty))
        {
            try
            {
                // Unlike the residual list, null elements convert here, so a label list can hold
                // null entries.
                var value = JsonSerializer.Deserialize<List<string>>(per_landmark_labelProperty.GetRawText());
                if (value is not null)
                {
                    result.Per_landmark_label = value;
                    result.IsValid.Per_landmark_label = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("duration_sec", out var duration_secProperty))
        {
            try
            {
                var value = JsonSerializer.Deserialize<double>(duration_secProperty.GetRawText());
                result.Duration_sec = value;
                result.IsValid.Duration_sec = true;
            }
            catch (JsonException) { }
        }
        // Returned even when no known field was found, so FromJson("{}") gives an instance on
        // which every getter throws.
        return result;
    }

    /// <summary>
    /// The payload on the wire is UTF-8 encoded JSON text, matching DorronoEncoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        // Goes through ToJson, so the bytes carry only the present fields.
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static LineLidarExtrinsicCalibResult FromDorronoPayloadBytes(byte[] payload)
    {
        // Inherits the behaviour of FromJson: it returns null for a non-object root and throws for
        // malformed JSON. A null array throws in the UTF-8 decoder before any parsing.
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// These fixed values describe how the message travels. Every publish and subscribe passes the
    /// name, route scope and encoding, while Publish takes its qos from its own argument rather
    /// than from DorronoQos.
    /// </summary>
    public static string DorronoMessageName => "line_lidar_extrinsic_calib_result";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

}
