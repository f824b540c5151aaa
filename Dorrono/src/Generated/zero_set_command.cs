using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated {
/// <summary>
/// All fields are optional and are tracked by IsValid, so the message can describe a partial
/// command. Callers must test the flag for a field before reading it.
/// </summary>
public sealed class ZeroSetCommand : IDorronoJsonPayload<ZeroSetCommand>, IDorronoPayload<ZeroSetCommand>, IDorronoTopicMessage<ZeroSetCommand> {
    /// <summary>
    /// Each backing field is nullable so that "not set" can be stored; the matching IsValid flag,
    /// not the nullability, decides what the getter and ToDictionary treat as present.
    /// </summary>
    private RosHeader _Header;
    private uint? _Command;
    private string _Axis;
    private uint? _Coordinate_system;
    private uint? _Work_offset_index;
    private double? _X_position;
    private double? _Y_position;
    private double? _Z_position;
    private double? _A_position;
    private double? _B_position;
    private double? _C_position;
    private double? _Approach_speed;
    private double? _Final_speed;
    private bool? _Use_probe;
    private double? _Probe_tolerance;
    private bool? _Check_limits;
    private bool? _Require_clearance;
    private double? _Clearance_height;
    private string _Command_id;
    private string _Source;
    /// <summary>
    /// The keys and values are held in two separate lists. Each list is decoded on its own, so the
    /// lengths arrive as sent and nothing here pairs them up.
    /// </summary>
    private List<string> _Param_keys;
    private List<double> _Param_values;
    private uint? _Centering_mode;

    [JsonPropertyName("header")]
    public RosHeader Header {
        get {
            // The getter guards on the flag only. A header that was set stays readable until it is
            // set to null.
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("ZeroSetCommand.Header is not present in this payload");
            }
            return _Header;
        }
        set {
            _Header = value;
            // Null clears the flag, so clearing the header removes the "header" key from later
            // encodings.
            IsValid.Header = value != null;
        }
    }
    [JsonPropertyName("command")]
    public uint? Command {
        get {
            // While the flag is true, the getter returns a uint? that always has a value, because
            // the setter ties the flag to HasValue.
            if (!IsValid.Command)
            {
                throw new InvalidOperationException("ZeroSetCommand.Command is not present in this payload");
            }
            return _Command;
        }
        set {
            _Command = value;
            // For nullable value fields, presence follows HasValue. Assigning 0 counts as present
            // and is encoded as 0, unlike assigning null.
            IsValid.Command = value.HasValue;
        }
    }
    [JsonPropertyName("axis")]
    public string Axis {
        get {
            if (!IsValid.Axis)
            {
                throw new InvalidOperationException("ZeroSetCommand.Axis is not present in this payload");
            }
            return _Axis;
        }
        set {
            _Axis = value;
            IsValid.Axis = value != null;
        }
    }
    [JsonPropertyName("coordinate_system")]
    public uint? Coordinate_system {
        get {
            if (!IsValid.Coordinate_system)
            {
                throw new InvalidOperationException("ZeroSetCommand.Coordinate_system is not present in this payload");
            }
            return _Coordinate_system;
        }
        set {
            _Coordinate_system = value;
            IsValid.Coordinate_system = value.HasValue;
        }
    }
    [JsonPropertyName("work_offset_index")]
    public uint? Work_offset_index {
        get {
            if (!IsValid.Work_offset_index)
            {
                throw new InvalidOperationException("ZeroSetCommand.Work_offset_index is not present in this payload");
            }
            return _Work_offset_index;
        }
        set {
            _Work_offset_index = value;
            IsValid.Work_offset_index = value.HasValue;
        }
    }
    [JsonPropertyName("x_position")]
    public double? X_position {
        get {
            if (!IsValid.X_position)
            {
                throw new InvalidOperationException("ZeroSetCommand.X_position is not present in this payload");
            }
            return _X_position;
        }
        set {
            _X_position = value;
            IsValid.X_position = value.HasValue;
        }
    }
    [JsonPropertyName("y_position")]
    public double? Y_position {
        get {
            if (!IsValid.Y_position)
            {
                throw new InvalidOperationException("ZeroSetCommand.Y_position is not present in this payload");
            }
            return _Y_position;
        }
        set {
            _Y_position = value;
            IsValid.Y_position = value.HasValue;
        }
    }
    [JsonPropertyName("z_position")]
    public double? Z_position {
        get {
            if (!IsValid.Z_position)
            {
                throw new InvalidOperationException("ZeroSetCommand.Z_position is not present in this payload");
            }
            return _Z_position;
        }
        set {
            _Z_position = value;
            IsValid.Z_position = value.HasValue;
        }
    }
    [JsonPropertyName("a_position")]
    public double? A_position {
        get {
            if (!IsValid.A_position)
            {
                throw new InvalidOperationException("ZeroSetCommand.A_position is not present in this payload");
            }
            return _A_position;
        }
        set {
            _A_position = value;
            IsValid.A_position = value.HasValue;
        }
    }
    [JsonPropertyName("b_position")]
    public double? B_position {
        get {
            if (!IsValid.B_position)
            {
                throw new InvalidOperationException("ZeroSetCommand.B_position is not present in this payload");
            }
            return _B_position;
        }
        set {
            _B_position = value;
            IsValid.B_position = value.HasValue;
        }
    }
    [JsonPropertyName("c_position")]
    public double? C_position {
        get {
            if (!IsValid.C_position)
            {
                throw new InvalidOperationException("ZeroSetCommand.C_position is not present in this payload");
            }
            return _C_position;
        }
        set {
            _C_position = value;
            IsValid.C_position = value.HasValue;
        }
    }
    [JsonPropertyName("approach_speed")]
    public double? Approach_speed {
        get {
            if (!IsValid.Approach_speed)
            {
                throw new InvalidOperationException("ZeroSetCommand.Approach_speed is not present in this payload");
            }
            return _Approach_speed;
        }
        set {
            _Approach_speed = value;
            IsValid.Approach_speed = value.HasValue;
        }
    }
    [JsonPropertyName("final_speed")]
    public double? Final_speed {
        get {
            if (!IsValid.Final_speed)
            {
                throw new InvalidOperationException("ZeroSetCommand.Final_speed is not present in this payload");
            }
            return _Final_speed;
        }
        set {
            _Final_speed = value;
            IsValid.Final_speed = value.HasValue;
        }
    }
    [JsonPropertyName("use_probe")]
    public bool? Use_probe {
        get {
            if (!IsValid.Use_probe)
            {
                throw new InvalidOperationException("ZeroSetCommand.Use_probe is not present in this payload");
            }
            return _Use_probe;
        }
        set {
            _Use_probe = value;
            IsValid.Use_probe = value.HasValue;
        }
    }
    [JsonPropertyName("probe_tolerance")]
    public double? Probe_tolerance {
        get {
            if (!IsValid.Probe_tolerance)
            {
                throw new InvalidOperationException("ZeroSetCommand.Probe_tolerance is not present in this payload");
            }
            return _Probe_tolerance;
        }
        set {
            _Probe_tolerance = value;
            IsValid.Probe_tolerance = value.HasValue;
        }
    }
    [JsonPropertyName("check_limits")]
    public bool? Check_limits {
        get {
            if (!IsValid.Check_limits)
            {
                throw new InvalidOperationException("ZeroSetCommand.Check_limits is not present in this payload");
            }
            return _Check_limits;
        }
        set {
            _Check_limits = value;
            IsValid.Check_limits = value.HasValue;
        }
    }
    [JsonPropertyName("require_clearance")]
    public bool? Require_clearance {
        get {
            if (!IsValid.Require_clearance)
            {
                throw new InvalidOperationException("ZeroSetCommand.Require_clearance is not present in this payload");
            }
            return _Require_clearance;
        }
        set {
            _Require_clearance = value;
            IsValid.Require_clearance = value.HasValue;
        }
    }
    [JsonPropertyName("clearance_height")]
    public double? Clearance_height {
        get {
            if (!IsValid.Clearance_height)
            {
                throw new InvalidOperationException("ZeroSetCommand.Clearance_height is not present in this payload");
            }
            return _Clearance_height;
        }
        set {
            _Clearance_height = value;
            IsValid.Clearance_height = value.HasValue;
        }
    }
    [JsonPropertyName("command_id")]
    public string Command_id {
        get {
            if (!IsValid.Command_id)
            {
                throw new InvalidOperationException("ZeroSetCommand.Command_id is not present in this payload");
            }
            return _Command_id;
        }
        set {
            _Command_id = value;
            IsValid.Command_id = value != null;
        }
    }
    [JsonPropertyName("source")]
    public string Source {
        get {
            if (!IsValid.Source)
            {
                throw new InvalidOperationException("ZeroSetCommand.Source is not present in this payload");
            }
            return _Source;
        }
        set {
            _Source = value;
            IsValid.Source = value != null;
        }
    }
    [JsonPropertyName("param_keys")]
    public List<string> Param_keys {
        get {
            if (!IsValid.Param_keys)
            {
                throw new InvalidOperationException("ZeroSetCommand.Param_keys is not present in this payload");
            }
            return _Param_keys;
        }
        set {
            // The caller's list object is stored as given, so later changes to that list show up
            // in this message and in its next encoding.
            _Param_keys = value;
            IsValid.Param_keys = value != null;
        }
    }
    [JsonPropertyName("param_values")]
    public List<double> Param_values {
        get {
            if (!IsValid.Param_values)
            {
                throw new InvalidOperationException("ZeroSetCommand.Param_values is not present in this payload");
            }
            return _Param_values;
        }
        set {
            _Param_values = value;
            IsValid.Param_values = value != null;
        }
    }
    [JsonPropertyName("centering_mode")]
    public uint? Centering_mode {
        get {
            if (!IsValid.Centering_mode)
            {
                throw new InvalidOperationException("ZeroSetCommand.Centering_mode is not present in this payload");
            }
            return _Centering_mode;
        }
        set {
            _Centering_mode = value;
            IsValid.Centering_mode = value.HasValue;
        }
    }

    /// <summary>
    /// Builds the object that ToJson serializes. Keys match the JsonPropertyName values, and unset
    /// fields are left out instead of written as null. For example, with only Axis = "z" and
    /// X_position = 2.5 set, the dictionary holds "axis" and "x_position", and ToJson writes
    /// {"axis":"z","x_position":2.5}.
    /// </summary>
    public Dictionary<string, object> ToDictionary() {
        var obj = new Dictionary<string, object>();
        if (IsValid.Header && Header != null)
        {
            // The header goes in as its own dictionary, not as the RosHeader object, so it nests
            // as a JSON object built by RosHeader's own encoding.
            obj["header"] = Header.ToDictionary();
        }
        if (IsValid.Command)
        {
            // The uint? is boxed as a plain uint, so the serializer writes a number and not a
            // wrapper.
            obj["command"] = Command;
        }
        if (IsValid.Axis)
        {
            obj["axis"] = Axis;
        }
        if (IsValid.Coordinate_system)
        {
            obj["coordinate_system"] = Coordinate_system;
        }
        if (IsValid.Work_offset_index)
        {
            obj["work_offset_index"] = Work_offset_index;
        }
        if (IsValid.X_position)
        {
            obj["x_position"] = X_position;
        }
        if (IsValid.Y_position)
        {
            obj["y_position"] = Y_position;
        }
        if (IsValid.Z_position)
        {
            obj["z_position"] = Z_position;
        }
        if (IsValid.A_position)
        {
            obj["a_position"] = A_position;
        }
        if (IsValid.B_position)
        {
            obj["b_position"] = B_position;
        }
        if (IsValid.C_position)
        {
            obj["c_position"] = C_position;
        }
        if (IsValid.Approach_speed)
        {
            obj["approach_speed"] = Approach_speed;
        }
        if (IsValid.Final_speed)
        {
            obj["final_speed"] = Final_speed;
        }
        if (IsValid.Use_probe)
        {
            obj["use_probe"] = Use_probe;
        }
        if (IsValid.Probe_tolerance)
        {
            obj["probe_tolerance"] = Probe_tolerance;
        }
        if (IsValid.Check_limits)
        {
            obj["check_limits"] = Check_limits;
        }
        if (IsValid.Require_clearance)
        {
            obj["require_clearance"] = Require_clearance;
        }
        if (IsValid.Clearance_height)
        {
            obj["clearance_height"] = Clearance_height;
        }
        if (IsValid.Command_id)
        {
            obj["command_id"] = Command_id;
        }
        if (IsValid.Source)
        {
            obj["source"] = Source;
        }
        if (IsValid.Param_keys)
        {
            // Lists are placed by reference and serialized as JSON arrays.
            obj["param_keys"] = Param_keys;
        }
        if (IsValid.Param_values)
        {
            obj["param_values"] = Param_values;
        }
        if (IsValid.Centering_mode)
        {
            obj["centering_mode"] = Centering_mode;
        }
        return obj;
    }

    /// <summary>
    /// The serializer's default options apply, so a NaN or infinite double in any position or speed
    /// field makes this throw instead of producing JSON.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Decodes each known key independently and ignores all others. A bad value for one field
    /// leaves only that field unset and does not fail the whole message.
    /// </summary>
    public static ZeroSetCommand FromJson(string json) {
        // Malformed JSON throws JsonException from Parse, which is not caught here. Only a
        // well-formed root that is not an object returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var result = new ZeroSetCommand();
        if (root.TryGetProperty("header", out var prop_header))
        {
            // The header is parsed by RosHeader.FromJson from the property's raw text. When that
            // returns null, for example because "header" is an array, the header stays unset.
            var nested = RosHeader.FromJson(prop_header.GetRawText());
            if (nested != null)
            {
                result.Header = nested;
                result.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("command", out var prop_command))
        {
            try
            {
                // Parsing into a non-nullable uint means a JSON null or a value of the wrong kind
                // throws JsonException, which is swallowed. For example, {"command": null, "axis":
                // "x"} yields Command unset and Axis = "x".
                var parsed = JsonSerializer.Deserialize<uint>(prop_command.GetRawText());
                result.Command = parsed;
                result.IsValid.Command = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("axis", out var prop_axis))
        {
            try
            {
                // For strings, a JSON null deserializes to null without throwing, so the null
                // check is what keeps the field unset.
                var parsed = JsonSerializer.Deserialize<string>(prop_axis.GetRawText());
                if (parsed != null)
                {
                    result.Axis = parsed;
                    result.IsValid.Axis = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("coordinate_system", out var prop_coordinate_system))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<uint>(prop_coordinate_system.GetRawText());
                result.Coordinate_system = parsed;
                result.IsValid.Coordinate_system = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("work_offset_index", out var prop_work_offset_index))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<uint>(prop_work_offset_index.GetRawText());
                result.Work_offset_index = parsed;
                result.IsValid.Work_offset_index = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("x_position", out var prop_x_position))
        {
            try
            {
                // Positions, speeds and heights all parse as double the same way, so an integer
                // JSON number such as 3 is read as 3.0.
                var parsed = JsonSerializer.Deserialize<double>(prop_x_position.GetRawText());
                result.X_position = parsed;
                result.IsValid.X_position = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("y_position", out var prop_y_position))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_y_position.GetRawText());
                result.Y_position = parsed;
                result.IsValid.Y_position = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("z_position", out var prop_z_position))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_z_position.GetRawText());
                result.Z_position = parsed;
                result.IsValid.Z_position = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("a_position", out var prop_a_position))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_a_position.GetRawText());
                result.A_position = parsed;
                result.IsValid.A_position = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("b_position", out var prop_b_position))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_b_position.GetRawText());
                result.B_position = parsed;
                result.IsValid.B_position = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("c_position", out var prop_c_position))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_c_position.GetRawText());
                result.C_position = parsed;
                result.IsValid.C_position = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("approach_speed", out var prop_approach_speed))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_approach_speed.GetRawText());
                result.Approach_speed = parsed;
                result.IsValid.Approach_speed = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("final_speed", out var prop_final_speed))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_final_speed.GetRawText());
                result.Final_speed = parsed;
                result.IsValid.Final_speed = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("use_probe", out var prop_use_probe))
        {
            try
            {
                // Only JSON true or false are accepted; a number or string throws JsonException
                // and the flag stays unset.
                var parsed = JsonSerializer.Deserialize<bool>(prop_use_probe.GetRawText());
                result.Use_probe = parsed;
                result.IsValid.Use_probe = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("probe_tolerance", out var prop_probe_tolerance))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_probe_tolerance.GetRawText());
                result.Probe_tolerance = parsed;
                result.IsValid.Probe_tolerance = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("check_limits", out var prop_check_limits))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<bool>(prop_check_limits.GetRawText());
                result.Check_limits = parsed;
                result.IsValid.Check_limits = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("require_clearance", out var prop_require_clearance))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<bool>(prop_require_clearance.GetRawText());
                result.Require_clearance = parsed;
                result.IsValid.Require_clearance = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("clearance_height", out var prop_clearance_height))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<double>(prop_clearance_height.GetRawText());
                result.Clearance_height = parsed;
                result.IsValid.Clearance_height = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("command_id", out var prop_command_id))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<string>(prop_command_id.GetRawText());
                if (parsed != null)
                {
                    result.Command_id = parsed;
                    result.IsValid.Command_id = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("source", out var prop_source))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<string>(prop_source.GetRawText());
                if (parsed != null)
                {
                    result.Source = parsed;
                    result.IsValid.Source = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("param_keys", out var prop_param_keys))
        {
            try
            {
                // A list with one item of the wrong type, such as a number among strings, fails as
                // a whole and leaves Param_keys unset.
                var parsed = JsonSerializer.Deserialize<List<string>>(prop_param_keys.GetRawText());
                if (parsed != null)
                {
                    result.Param_keys = parsed;
                    result.IsValid.Param_keys = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("param_values", out var prop_param_values))
        {
            try
            {
                // Likewise for values: [1, "a"] throws JsonException and Param_values stays unset,
                // while Param_keys may still have been decoded.
                var parsed = JsonSerializer.Deserialize<List<double>>(prop_param_values.GetRawText());
                if (parsed != null)
                {
                    result.Param_values = parsed;
                    result.IsValid.Param_values = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("centering_mode", out var prop_centering_mode))
        {
            try
            {
                var parsed = JsonSerializer.Deserialize<uint>(prop_centering_mode.GetRawText());
                result.Centering_mode = parsed;
                result.IsValid.Centering_mode = true;
            }
            catch (JsonException) {}
        }
        // Never null once the root is an object. An empty object gives a message with every flag
        // false.
        return result;
    }

    /// <summary>
    /// The wire format is the UTF-8 bytes of ToJson, which matches the JSON encoding declared in
    /// DorronoEncoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Decoding is UTF-8 and then FromJson, so it returns null for a non-object root and throws on
    /// malformed JSON.
    /// </summary>
    public static ZeroSetCommand FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Name and route scope together pick the topic that ZeroSetCommandPubSub publishes to and
    /// subscribes to.
    /// </summary>
    public static string DorronoMessageName => "zero_set_command";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "subscribe";
    /// <summary>
    /// The declared QoS and retain settings are not read by ZeroSetCommandPubSub.Publish, which
    /// takes its QoS from the qos argument.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
    [JsonPropertyName("is_valid")]
    public ZeroSetCommandValidity IsValid { get; } = new ZeroSetCommandValidity();
}

public static class ZeroSetCommandPubSub {
    /// <summary>
    /// Encodes the message once and sends it by one of two paths. The return value is 0 on both
    /// paths, so failures can only surface as exceptions from the client.
    /// </summary>
    public static int Publish(IRawMessageClient client, ZeroSetCommand message, int? qos = null) {
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session gets the reliable publish, and the qos argument is not passed on that path.
        if (client is Session dorronoSession)
        {
            dorronoSession.PublishReliableRawName(ZeroSetCommand.DorronoMessageName, ZeroSetCommand.DorronoRouteScope, payloadBytes, ZeroSetCommand.DorronoEncoding);
            return 0;
        }
        // Other clients get a plain publish, with qos defaulting to 0 when the caller passes null.
        client.PublishRawName(ZeroSetCommand.DorronoMessageName, ZeroSetCommand.DorronoRouteScope, payloadBytes, ZeroSetCommand.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Registers a raw handler that turns each payload back into a ZeroSetCommand before calling
    /// the callback. The returned Subscription comes straight from the client.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<ZeroSetCommand> callback) {
        return client.SubscribeRawName(ZeroSetCommand.DorronoMessageName, ZeroSetCommand.DorronoRouteScope, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded, so any trailing bytes in the buffer
            // are ignored.
            var bytes = payload.Take((int)payloadSize).ToArray();
            // Malformed JSON throws out of the raw handler here, since FromJson does not catch
            // Parse errors.
            var decoded = ZeroSetCommand.FromDorronoPayloadBytes(bytes);
            // A payload whose root is not a JSON object decodes to null and is dropped without
            // calling the callback.
            if (decoded != null)
            {
                callback(decoded);
            }
        }, null);
    }
}
}
