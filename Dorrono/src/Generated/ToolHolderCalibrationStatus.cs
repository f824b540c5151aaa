using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// Field validity markers for ToolHolderCalibrationStatus
    /// </summary>
    public sealed class ToolHolderCalibrationStatusValidity
    {
        /// <summary>
        /// There is one flag per message field, serialized under the same JSON name as that field.
        /// Only code in this assembly can set the flags, normally through the message's setters or
        /// FromJson.
        /// </summary>
        [JsonPropertyName("header")]
        public bool Header { get; internal set; }

        /// <summary>
        /// The State flag is tracked separately from Stage, so a message may carry a state without
        /// a stage or the reverse.
        /// </summary>
        [JsonPropertyName("state")]
        public bool State { get; internal set; }

        [JsonPropertyName("stage")]
        public bool Stage { get; internal set; }

        /// <summary>
        /// Stage_index and Stage_total have independent flags, so a reader showing a position such
        /// as index 1 of 4 needs both flags set.
        /// </summary>
        [JsonPropertyName("stage_index")]
        public bool Stage_index { get; internal set; }

        [JsonPropertyName("stage_total")]
        public bool Stage_total { get; internal set; }

        /// <summary>
        /// A false Progress flag means the sender gave no progress, which differs from a present
        /// value of 0.
        /// </summary>
        [JsonPropertyName("progress")]
        public bool Progress { get; internal set; }

        [JsonPropertyName("message")]
        public bool Message { get; internal set; }

        /// <summary>
        /// Error_code is flagged independently of State, so this class does not tie its presence to
        /// a failed state.
        /// </summary>
        [JsonPropertyName("error_code")]
        public bool Error_code { get; internal set; }

        [JsonPropertyName("active_tool")]
        public bool Active_tool { get; internal set; }

        [JsonPropertyName("active_point")]
        public bool Active_point { get; internal set; }

        /// <summary>
        /// Setter_z and Side_probe_z each have their own flag, so either measurement can appear
        /// without the other.
        /// </summary>
        [JsonPropertyName("setter_z")]
        public bool Setter_z { get; internal set; }

        [JsonPropertyName("side_probe_z")]
        public bool Side_probe_z { get; internal set; }

        /// <summary>
        /// Result_json is flagged present even for an empty string, because the setters test only
        /// for null.
        /// </summary>
        [JsonPropertyName("result_json")]
        public bool Result_json { get; internal set; }
    }

    /// <summary>
    /// Live status for a static tool-holder calibration session
    /// </summary>
    public sealed class ToolHolderCalibrationStatus : IDorronoJsonPayload<ToolHolderCalibrationStatus>, IDorronoTopicMessage<ToolHolderCalibrationStatus>
    {
        /// <summary>
        /// Field validity markers
        /// </summary>
        [JsonPropertyName("is_valid")]
        public ToolHolderCalibrationStatusValidity IsValid { get; } = new ToolHolderCalibrationStatusValidity();

        /// <summary>
        /// These backing fields sit behind the guarded properties. The numeric ones are nullable so
        /// that null can mean absent, and through the setters each flag is false exactly when its
        /// field is null.
        /// </summary>
        private RosHeader _Header;
        private string _State;
        private string _Stage;
        private uint? _Stage_index;
        private uint? _Stage_total;
        private float? _Progress;
        private string _Message;
        private string _Error_code;
        private uint? _Active_tool;
        private string _Active_point;
        private double? _Setter_z;
        private double? _Side_probe_z;
        private string _Result_json;

        /// <summary>
        /// ROS 2 header containing timestamp and frame_id
        /// </summary>
        [JsonPropertyName("header")]
        public RosHeader Header
        {
            get
            {
                // Throws rather than returning null for an absent header, so read IsValid.Header
                // first.
                if (!IsValid.Header)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Header is not present in this payload");
                return _Header;
            }
            set
            {
                _Header = value;
                // Assigning null clears the flag, so a later ToDictionary leaves out the "header"
                // key.
                IsValid.Header = value != null;
            }
        }

        /// <summary>
        /// Current calibration state: idle, seeding, capturing, solving, completed, failed, or cancelled
        /// </summary>
        [JsonPropertyName("state")]
        public string State
        {
            get
            {
                // Reading State before checking IsValid.State throws whenever the payload had no
                // usable "state" key.
                if (!IsValid.State)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.State is not present in this payload");
                return _State;
            }
            set
            {
                _State = value;
                // Nothing restricts State to the names in the summary; any non-null string, even
                // an empty one, is stored and flagged present.
                IsValid.State = value != null;
            }
        }

        /// <summary>
        /// Current wizard stage, such as seed or sweep
        /// </summary>
        [JsonPropertyName("stage")]
        public string Stage
        {
            get
            {
                if (!IsValid.Stage)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Stage is not present in this payload");
                return _Stage;
            }
            set
            {
                _Stage = value;
                // Setting Stage to an empty string keeps it present; only null makes it absent.
                IsValid.Stage = value != null;
            }
        }

        /// <summary>
        /// Zero-based stage index
        /// </summary>
        [JsonPropertyName("stage_index")]
        public uint? Stage_index
        {
            get
            {
                if (!IsValid.Stage_index)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Stage_index is not present in this payload");
                return _Stage_index;
            }
            set
            {
                _Stage_index = value;
                // The flag follows HasValue, so 0, the first stage, is a present value and only
                // null clears it.
                IsValid.Stage_index = value.HasValue;
            }
        }

        /// <summary>
        /// Total number of wizard stages
        /// </summary>
        [JsonPropertyName("stage_total")]
        public uint? Stage_total
        {
            get
            {
                if (!IsValid.Stage_total)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Stage_total is not present in this payload");
                return _Stage_total;
            }
            set
            {
                _Stage_total = value;
                // No relation to Stage_index is checked; an index of 5 with a total of 3 is stored
                // as given.
                IsValid.Stage_total = value.HasValue;
            }
        }

        /// <summary>
        /// Overall progress from 0 to 1
        /// </summary>
        [JsonPropertyName("progress")]
        public float? Progress
        {
            get
            {
                if (!IsValid.Progress)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Progress is not present in this payload");
                return _Progress;
            }
            set
            {
                _Progress = value;
                // Progress is stored without clamping, so a value such as 1.5 or -0.2 is kept and
                // sent unchanged.
                IsValid.Progress = value.HasValue;
            }
        }

        /// <summary>
        /// Human-readable status message
        /// </summary>
        [JsonPropertyName("message")]
        public string Message
        {
            get
            {
                if (!IsValid.Message)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Message is not present in this payload");
                return _Message;
            }
            set
            {
                _Message = value;
                // An empty message string still counts as present; only null clears the flag.
                IsValid.Message = value != null;
            }
        }

        /// <summary>
        /// Machine-readable error code for failed calibrations
        /// </summary>
        [JsonPropertyName("error_code")]
        public string Error_code
        {
            get
            {
                if (!IsValid.Error_code)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Error_code is not present in this payload");
                return _Error_code;
            }
            set
            {
                _Error_code = value;
                // Error_code is stored whatever State holds; nothing here clears it when the state
                // changes.
                IsValid.Error_code = value != null;
            }
        }

        /// <summary>
        /// One-based tool index currently being measured
        /// </summary>
        [JsonPropertyName("active_tool")]
        public uint? Active_tool
        {
            get
            {
                if (!IsValid.Active_tool)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Active_tool is not present in this payload");
                return _Active_tool;
            }
            set
            {
                _Active_tool = value;
                // The setter accepts 0 like any other uint and flags it present, so the one-based
                // reading is up to producers and consumers.
                IsValid.Active_tool = value.HasValue;
            }
        }

        /// <summary>
        /// Point currently being measured
        /// </summary>
        [JsonPropertyName("active_point")]
        public string Active_point
        {
            get
            {
                if (!IsValid.Active_point)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Active_point is not present in this payload");
                return _Active_point;
            }
            set
            {
                _Active_point = value;
                // Active_point is free text with no format check; any non-null string is flagged
                // present.
                IsValid.Active_point = value != null;
            }
        }

        /// <summary>
        /// Latest recorded setter-mode TCP Z target or measurement in mechanical zero coordinates
        /// </summary>
        [JsonPropertyName("setter_z")]
        public double? Setter_z
        {
            get
            {
                if (!IsValid.Setter_z)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Setter_z is not present in this payload");
                return _Setter_z;
            }
            set
            {
                _Setter_z = value;
                // A setter Z of 0.0 counts as present; only null clears the flag.
                IsValid.Setter_z = value.HasValue;
            }
        }

        /// <summary>
        /// Latest recorded side-load probe Z contact in mechanical zero coordinates
        /// </summary>
        [JsonPropertyName("side_probe_z")]
        public double? Side_probe_z
        {
            get
            {
                if (!IsValid.Side_probe_z)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Side_probe_z is not present in this payload");
                return _Side_probe_z;
            }
            set
            {
                _Side_probe_z = value;
                // Side_probe_z is set and flagged independently of Setter_z, so updating one
                // leaves the other unchanged.
                IsValid.Side_probe_z = value.HasValue;
            }
        }

        /// <summary>
        /// Promotion-ready JSON result document when state is completed; empty otherwise
        /// </summary>
        [JsonPropertyName("result_json")]
        public string Result_json
        {
            get
            {
                if (!IsValid.Result_json)
                    throw new InvalidOperationException("ToolHolderCalibrationStatus.Result_json is not present in this payload");
                return _Result_json;
            }
            set
            {
                _Result_json = value;
                // The empty string that the summary mentions for non-completed states still counts
                // as present here, so a reader must check for empty text and not just the flag.
                IsValid.Result_json = value != null;
            }
        }

        /// <summary>
        /// Converts this message to a dictionary representation
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();

            // The flag is tested before Header is read, so the throwing getter is never reached
            // for an absent header. The nested header becomes its own dictionary.
            if (IsValid.Header && Header != null)
                dict["header"] = Header.ToDictionary();
            if (IsValid.State)
                dict["state"] = State;
            if (IsValid.Stage)
                dict["stage"] = Stage;
            // Nullable numbers are boxed into the dictionary, so a Stage_index of 2 serializes as
            // "stage_index":2 and an absent one adds no key.
            if (IsValid.Stage_index)
                dict["stage_index"] = Stage_index;
            if (IsValid.Stage_total)
                dict["stage_total"] = Stage_total;
            // Progress is boxed as a float, and the serializer's float formatting produces the
            // JSON number text.
            if (IsValid.Progress)
                dict["progress"] = Progress;
            if (IsValid.Message)
                dict["message"] = Message;
            if (IsValid.Error_code)
                dict["error_code"] = Error_code;
            if (IsValid.Active_tool)
                dict["active_tool"] = Active_tool;
            if (IsValid.Active_point)
                dict["active_point"] = Active_point;
            if (IsValid.Setter_z)
                dict["setter_z"] = Setter_z;
            if (IsValid.Side_probe_z)
                dict["side_probe_z"] = Side_probe_z;
            // Result_json is written as a string value, so a JSON document held here appears as
            // escaped text inside the outer JSON, not as a nested object.
            if (IsValid.Result_json)
                dict["result_json"] = Result_json;

            return dict;
        }

        /// <summary>
        /// Serializes this message to JSON
        /// </summary>
        public string ToJson()
        {
            // Only keys that ToDictionary added appear in the output; the IsValid object is not
            // serialized.
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Deserializes a message from JSON
        /// </summary>
        public static ToolHolderCalibrationStatus? FromJson(string json)
        {
            // JsonDocument.Parse throws JsonException on invalid text, and that exception leaves
            // this method. A valid root that is not an object, such as an array, returns null
            // instead.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
                return null;

            // Every flag starts false. Each block below flags its field only when the key exists
            // and its value converts.
            var msg = new ToolHolderCalibrationStatus();

            if (root.TryGetProperty("header", out var headerProp))
            {
                // Header is parsed by RosHeader.FromJson from the raw nested text; when that
                // returns null, the header stays absent.
                var nestedMsg = RosHeader.FromJson(headerProp.GetRawText());
                if (nestedMsg != null)
                {
                    msg.Header = nestedMsg;
                    msg.IsValid.Header = true;
                }
            }
            if (root.TryGetProperty("state", out var stateProp))
            {
                try
                {
                    // A JSON null yields a null string rather than an exception, so the null check
                    // keeps {"state":null} from marking State present.
                    var value = JsonSerializer.Deserialize<string>(stateProp.GetRawText());
                    if (value != null)
                    {
                        msg.State = value;
                        msg.IsValid.State = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("stage", out var stageProp))
            {
                try
                {
                    // A non-string value such as "stage": 3 throws JsonException, which is caught,
                    // so Stage stays absent while later keys still load.
                    var value = JsonSerializer.Deserialize<string>(stageProp.GetRawText());
                    if (value != null)
                    {
                        msg.Stage = value;
                        msg.IsValid.Stage = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("stage_index", out var stage_indexProp))
            {
                try
                {
                    // Converting to uint throws JsonException for strings, fractions or negatives.
                    // For example, "stage_index":-1 or "stage_index":"2" leaves Stage_index absent
                    // without affecting other keys.
                    var value = JsonSerializer.Deserialize<uint>(stage_indexProp.GetRawText());
                    msg.Stage_index = value;
                    msg.IsValid.Stage_index = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("stage_total", out var stage_totalProp))
            {
                try
                {
                    // Stage_total is parsed on its own; nothing here checks it against
                    // Stage_index.
                    var value = JsonSerializer.Deserialize<uint>(stage_totalProp.GetRawText());
                    msg.Stage_total = value;
                    msg.IsValid.Stage_total = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("progress", out var progressProp))
            {
                try
                {
                    // Progress accepts a JSON number that converts to float; a non-number such as
                    // "50%" throws JsonException and is skipped.
                    var value = JsonSerializer.Deserialize<float>(progressProp.GetRawText());
                    msg.Progress = value;
                    msg.IsValid.Progress = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("message", out var messageProp))
            {
                try
                {
                    // As with the other string fields, both a JSON null and a non-string value
                    // leave Message absent.
                    var value = JsonSerializer.Deserialize<string>(messageProp.GetRawText());
                    if (value != null)
                    {
                        msg.Message = value;
                        msg.IsValid.Message = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("error_code", out var error_codeProp))
            {
                try
                {
                    // Error_code is read whatever "state" says, so a status can carry an error
                    // code in any state.
                    var value = JsonSerializer.Deserialize<string>(error_codeProp.GetRawText());
                    if (value != null)
                    {
                        msg.Error_code = value;
                        msg.IsValid.Error_code = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("active_tool", out var active_toolProp))
            {
                try
                {
                    // The uint conversion rejects negative or fractional numbers, but 0 is
                    // accepted and flagged present.
                    var value = JsonSerializer.Deserialize<uint>(active_toolProp.GetRawText());
                    msg.Active_tool = value;
                    msg.IsValid.Active_tool = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("active_point", out var active_pointProp))
            {
                try
                {
                    // Active_point keeps any non-null string exactly as sent.
                    var value = JsonSerializer.Deserialize<string>(active_pointProp.GetRawText());
                    if (value != null)
                    {
                        msg.Active_point = value;
                        msg.IsValid.Active_point = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("setter_z", out var setter_zProp))
            {
                try
                {
                    // Setter_z takes a JSON number as double. A JSON null throws JsonException for
                    // the non-nullable double and leaves the field absent.
                    var value = JsonSerializer.Deserialize<double>(setter_zProp.GetRawText());
                    msg.Setter_z = value;
                    msg.IsValid.Setter_z = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("side_probe_z", out var side_probe_zProp))
            {
                try
                {
                    // Side_probe_z follows the same rules as Setter_z: numbers load, while null or
                    // non-numbers are skipped.
                    var value = JsonSerializer.Deserialize<double>(side_probe_zProp.GetRawText());
                    msg.Side_probe_z = value;
                    msg.IsValid.Side_probe_z = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("result_json", out var result_jsonProp))
            {
                try
                {
                    // result_json must arrive as a JSON string. If a sender embeds the result as
                    // an object instead, Deserialize<string> throws and the field stays absent.
                    var value = JsonSerializer.Deserialize<string>(result_jsonProp.GetRawText());
                    if (value != null)
                    {
                        msg.Result_json = value;
                        msg.IsValid.Result_json = true;
                    }
                }
                catch (JsonException)
                {
                }
            }

            // An instance is returned even when no key matched, so {} yields a message with every
            // flag false.
            return msg;
        }

        /// <summary>
        /// Serializes this message to DORRONO registered payload bytes
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // Produces the UTF-8 bytes of ToJson's text, and FromDorronoPayloadBytes decodes them
            // with the same encoding.
            return Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Deserializes this message from DORRONO registered payload bytes
        /// </summary>
        public static ToolHolderCalibrationStatus? FromDorronoPayloadBytes(byte[] payload)
        {
            // Decodes the whole array, so null input and invalid JSON behave as GetString and
            // FromJson do.
            return FromJson(Encoding.UTF8.GetString(payload));
        }
        /// <summary>
        /// These members are descriptive metadata. Publish and Subscribe repeat the topic name and
        /// the device scope as literals, so a rename has to change both places.
        /// </summary>
        public static string DorronoMessageName => "tool_holder_calibration_status";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "publish";
        /// <summary>
        /// Publish uses this as the quality-of-service default when a non-session client gets a
        /// null qos.
        /// </summary>
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Publish/subscribe helpers for ToolHolderCalibrationStatus on DORRONO logical request/response halves
    /// </summary>
    public static class ToolHolderCalibrationStatusPubSub
    {
        /// <summary>
        /// Publishes a ToolHolderCalibrationStatus message on an DORRONO serve half
        /// </summary>
        public static int Publish(IRawMessageClient client, ToolHolderCalibrationStatus message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // A Session takes the reliable path, which receives no qos, so a caller's qos is not
            // used there.
            if (client is Session session)
            {
                session.PublishReliableRawName("tool_holder_calibration_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, ToolHolderCalibrationStatus.DorronoEncoding);
                // The method returns 0 here and on the other path, whatever the client calls did.
                return 0;
            }

            // qos falls back to DorronoQos (0) only when the caller passes null.
            client.PublishRawName("tool_holder_calibration_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, dorrono_encoding_t.DORRONO_ENCODING_JSON, qos ?? (int)ToolHolderCalibrationStatus.DorronoQos);
            return 0;
        }

        /// <summary>
        /// Subscribes to ToolHolderCalibrationStatus messages. Registering any callback starts one background receive thread for the session.
        /// </summary>
        public static Subscription Subscribe(IRawMessageClient client, Action<ToolHolderCalibrationStatus> callback)
        {
            // The raw callback ignores its topic-name and user-data arguments, and null is
            // registered as the user data.
            return client.SubscribeRawName("tool_holder_calibration_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
            {
                // Only the first payloadSize bytes are copied before decoding, so bytes past the
                // reported size never reach the parser.
                var decoded = ToolHolderCalibrationStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                // Payloads whose JSON root is not an object produce null and are dropped without
                // calling the callback.
                if (decoded != null)
                    callback(decoded);
            }, null);
        }
    }
}
