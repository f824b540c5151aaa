/*
 * Defines a measurement status message that is published on a device-scoped topic, a sensor
 * control request for a service, and a static helper that publishes and subscribes the status.
 * Each message keeps one private backing field per property plus a validity object whose flags
 * record which properties are present; getters throw while a flag is clear, and setters set or
 * clear it. Outgoing data goes from the properties to ToDictionary (present keys only), then
 * ToJson, then UTF-8 bytes. Incoming bytes take the reverse path through FromDorronoPayloadBytes
 * and FromJson, which skip absent or unreadable fields instead of failing the whole message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Linq;
using Google.Protobuf;


namespace Dorrono.Generated
{
    /// <summary>
    /// Every field of this message is optional: each property pairs with a flag in IsValid, and a
    /// reader must test that flag, or catch InvalidOperationException, before using a value. The
    /// static Dorrono members give its transport settings: JSON encoding, device route scope,
    /// publish direction, QoS 0 and no retain.
    /// </summary>
    public sealed class SemiAutomaticMeasurementStatus : IDorronoJsonPayload<SemiAutomaticMeasurementStatus>, IDorronoPayload<SemiAutomaticMeasurementStatus>, IDorronoTopicMessage<SemiAutomaticMeasurementStatus>
    {
        /// <summary>
        /// Backing fields hold the raw values, but presence is decided by the IsValid flags rather
        /// than by these fields being null.
        /// </summary>
        private RosHeader _Header;
        private string _Request_uuid;
        private uint? _State;
        private uint? _Mode;
        private uint? _Shape;
        private string _Stage;
        private float? _Progress;
        private string _Message;
        private string _Error_code;
        private double? _Center_x_mm;
        private double? _Center_y_mm;
        private double? _Center_z_mm;
        private double? _Length_mm;
        private double? _Width_mm;
        private double? _Diameter_mm;
        private double? _X_positive_mm;
        private double? _X_negative_mm;
        private double? _Y_positive_mm;
        private double? _Y_negative_mm;
        private double? _Z_mm;
        private uint? _Measurement_type;
        private double? _Reference_z_mm;
        private double? _Side_probe_z_mm;

        [JsonPropertyName("header")]
        public RosHeader Header
        {
            // Reading an absent property throws instead of returning null, so code that handles
            // partial messages should check IsValid.Header first.
            get
            {
                if (!IsValid.Header)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Header is not present in this payload");
                }
                return _Header;
            }
            set
            {
                _Header = value;
                // Assigning null clears the flag. Setting a property to null is therefore how a
                // caller drops it from the next ToDictionary or ToJson output.
                IsValid.Header = value != null;
            }
        }
        [JsonPropertyName("request_uuid")]
        public string Request_uuid
        {
            get
            {
                if (!IsValid.Request_uuid)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Request_uuid is not present in this payload");
                }
                return _Request_uuid;
            }
            set
            {
                _Request_uuid = value;
                // For reference types, presence is simply non-null, so an empty string counts as
                // present and is written as "".
                IsValid.Request_uuid = value != null;
            }
        }
        [JsonPropertyName("state")]
        public uint? State
        {
            get
            {
                if (!IsValid.State)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.State is not present in this payload");
                }
                return _State;
            }
            set
            {
                _State = value;
                // For value types, presence follows HasValue. State = 0 is present and serializes
                // as 0, while State = null marks it absent.
                IsValid.State = value.HasValue;
            }
        }
        [JsonPropertyName("mode")]
        public uint? Mode
        {
            get
            {
                if (!IsValid.Mode)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Mode is not present in this payload");
                }
                return _Mode;
            }
            set
            {
                _Mode = value;
                IsValid.Mode = value.HasValue;
            }
        }
        [JsonPropertyName("shape")]
        public uint? Shape
        {
            get
            {
                if (!IsValid.Shape)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Shape is not present in this payload");
                }
                return _Shape;
            }
            set
            {
                _Shape = value;
                IsValid.Shape = value.HasValue;
            }
        }
        [JsonPropertyName("stage")]
        public string Stage
        {
            get
            {
                if (!IsValid.Stage)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Stage is not present in this payload");
                }
                return _Stage;
            }
            set
            {
                _Stage = value;
                IsValid.Stage = value != null;
            }
        }
        [JsonPropertyName("progress")]
        public float? Progress
        {
            // Progress is a float, unlike the double measurement fields, so any value set or
            // parsed here is rounded to single precision.
            get
            {
                if (!IsValid.Progress)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Progress is not present in this payload");
                }
                return _Progress;
            }
            set
            {
                _Progress = value;
                IsValid.Progress = value.HasValue;
            }
        }
        [JsonPropertyName("message")]
        public string Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Message is not present in this payload");
                }
                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value != null;
            }
        }
        [JsonPropertyName("error_code")]
        public string Error_code
        {
            get
            {
                if (!IsValid.Error_code)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Error_code is not present in this payload");
                }
                return _Error_code;
            }
            set
            {
                _Error_code = value;
                IsValid.Error_code = value != null;
            }
        }
        /// <summary>
        /// The measurement fields are independent of one another and of Shape or Mode; nothing here
        /// requires any of them to be set together, so a reader must check each flag it relies on.
        /// </summary>
        [JsonPropertyName("center_x_mm")]
        public double? Center_x_mm
        {
            get
            {
                if (!IsValid.Center_x_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Center_x_mm is not present in this payload");
                }
                return _Center_x_mm;
            }
            set
            {
                _Center_x_mm = value;
                IsValid.Center_x_mm = value.HasValue;
            }
        }
        [JsonPropertyName("center_y_mm")]
        public double? Center_y_mm
        {
            get
            {
                if (!IsValid.Center_y_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Center_y_mm is not present in this payload");
                }
                return _Center_y_mm;
            }
            set
            {
                _Center_y_mm = value;
                IsValid.Center_y_mm = value.HasValue;
            }
        }
        [JsonPropertyName("center_z_mm")]
        public double? Center_z_mm
        {
            get
            {
                if (!IsValid.Center_z_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Center_z_mm is not present in this payload");
                }
                return _Center_z_mm;
            }
            set
            {
                _Center_z_mm = value;
                IsValid.Center_z_mm = value.HasValue;
            }
        }
        [JsonPropertyName("length_mm")]
        public double? Length_mm
        {
            get
            {
                if (!IsValid.Length_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Length_mm is not present in this payload");
                }
                return _Length_mm;
            }
            set
            {
                _Length_mm = value;
                IsValid.Length_mm = value.HasValue;
            }
        }
        [JsonPropertyName("width_mm")]
        public double? Width_mm
        {
            get
            {
                if (!IsValid.Width_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Width_mm is not present in this payload");
                }
                return _Width_mm;
            }
            set
            {
                _Width_mm = value;
                IsValid.Width_mm = value.HasValue;
            }
        }
        [JsonPropertyName("diameter_mm")]
        public double? Diameter_mm
        {
            get
            {
                if (!IsValid.Diameter_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Diameter_mm is not present in this payload");
                }
                return _Diameter_mm;
            }
            set
            {
                _Diameter_mm = value;
                IsValid.Diameter_mm = value.HasValue;
            }
        }
        [JsonPropertyName("x_positive_mm")]
        public double? X_positive_mm
        {
            get
            {
                if (!IsValid.X_positive_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.X_positive_mm is not present in this payload");
                }
                return _X_positive_mm;
            }
            set
            {
                _X_positive_mm = value;
                IsValid.X_positive_mm = value.HasValue;
            }
        }
        [JsonPropertyName("x_negative_mm")]
        public double? X_negative_mm
        {
            get
            {
                if (!IsValid.X_negative_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.X_negative_mm is not present in this payload");
                }
                return _X_negative_mm;
            }
            set
            {
                _X_negative_mm = value;
                IsValid.X_negative_mm = value.HasValue;
            }
        }
        [JsonPropertyName("y_positive_mm")]
        public double? Y_positive_mm
        {
            get
            {
                if (!IsValid.Y_positive_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Y_positive_mm is not present in this payload");
                }
                return _Y_positive_mm;
            }
            set
            {
                _Y_positive_mm = value;
                IsValid.Y_positive_mm = value.HasValue;
            }
        }
        [JsonPropertyName("y_negative_mm")]
        public double? Y_negative_mm
        {
            get
            {
                if (!IsValid.Y_negative_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Y_negative_mm is not present in this payload");
                }
                return _Y_negative_mm;
            }
            set
            {
                _Y_negative_mm = value;
                IsValid.Y_negative_mm = value.HasValue;
            }
        }
        [JsonPropertyName("z_mm")]
        public double? Z_mm
        {
            get
            {
                if (!IsValid.Z_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Z_mm is not present in this payload");
                }
                return _Z_mm;
            }
            set
            {
                _Z_mm = value;
                IsValid.Z_mm = value.HasValue;
            }
        }
        /// <summary>
        /// Measurement_type follows the same presence rule as State: 0 is a present value and only
        /// null means absent.
        /// </summary>
        [JsonPropertyName("measurement_type")]
        public uint? Measurement_type
        {
            get
            {
                if (!IsValid.Measurement_type)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Measurement_type is not present in this payload");
                }
                return _Measurement_type;
            }
            set
            {
                _Measurement_type = value;
                IsValid.Measurement_type = value.HasValue;
            }
        }
        [JsonPropertyName("reference_z_mm")]
        public double? Reference_z_mm
        {
            get
            {
                if (!IsValid.Reference_z_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Reference_z_mm is not present in this payload");
                }
                return _Reference_z_mm;
            }
            set
            {
                _Reference_z_mm = value;
                IsValid.Reference_z_mm = value.HasValue;
            }
        }
        [JsonPropertyName("side_probe_z_mm")]
        public double? Side_probe_z_mm
        {
            get
            {
                if (!IsValid.Side_probe_z_mm)
                {
                    throw new InvalidOperationException("SemiAutomaticMeasurementStatus.Side_probe_z_mm is not present in this payload");
                }
                return _Side_probe_z_mm;
            }
            set
            {
                _Side_probe_z_mm = value;
                IsValid.Side_probe_z_mm = value.HasValue;
            }
        }

        /// <summary>
        /// Builds the wire shape: one entry for each present property, keyed by the same snake_case
        /// names FromJson looks up, so a round trip keeps the same set of fields. Absent properties
        /// are left out entirely rather than written as null. The ! operators only silence nullable
        /// warnings and do not change what is stored.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>();
            // The header is stored as a nested dictionary built by RosHeader.ToDictionary, so it
            // serializes as a JSON object. The null test is checked together with the flag before
            // RosHeader is called.
            if (IsValid.Header && Header != null) result["header"] = Header.ToDictionary();
            if (IsValid.Request_uuid) result["request_uuid"] = Request_uuid;
            // Boxing a uint? that holds a value produces a boxed uint, so the serializer writes a
            // plain number; for example State = 3 gives "state":3.
            if (IsValid.State) result["state"] = State!;
            if (IsValid.Mode) result["mode"] = Mode!;
            if (IsValid.Shape) result["shape"] = Shape!;
            if (IsValid.Stage) result["stage"] = Stage;
            // Progress boxes as a float, so the serializer writes it from the float value rather
            // than from a widened double.
            if (IsValid.Progress) result["progress"] = Progress!;
            if (IsValid.Message) result["message"] = Message;
            if (IsValid.Error_code) result["error_code"] = Error_code;
            if (IsValid.Center_x_mm) result["center_x_mm"] = Center_x_mm!;
            if (IsValid.Center_y_mm) result["center_y_mm"] = Center_y_mm!;
            if (IsValid.Center_z_mm) result["center_z_mm"] = Center_z_mm!;
            if (IsValid.Length_mm) result["length_mm"] = Length_mm!;
            if (IsValid.Width_mm) result["width_mm"] = Width_mm!;
            if (IsValid.Diameter_mm) result["diameter_mm"] = Diameter_mm!;
            if (IsValid.X_positive_mm) result["x_positive_mm"] = X_positive_mm!;
            if (IsValid.X_negative_mm) result["x_negative_mm"] = X_negative_mm!;
            if (IsValid.Y_positive_mm) result["y_positive_mm"] = Y_positive_mm!;
            if (IsValid.Y_negative_mm) result["y_negative_mm"] = Y_negative_mm!;
            if (IsValid.Z_mm) result["z_mm"] = Z_mm!;
            if (IsValid.Measurement_type) result["measurement_type"] = Measurement_type!;
            if (IsValid.Reference_z_mm) result["reference_z_mm"] = Reference_z_mm!;
            if (IsValid.Side_probe_z_mm) result["side_probe_z_mm"] = Side_probe_z_mm!;
            return result;
        }

        /// <summary>
        /// Because the root is a Dictionary&lt;string, object&gt;, System.Text.Json serializes each
        /// value by its runtime type. The JsonPropertyName attributes on this class play no part in
        /// this output.
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Parsing is lenient field by field. A missing key leaves its flag clear, and a value that
        /// cannot be read as the target type is caught and also left absent, so one bad field does
        /// not discard the others. Only malformed JSON, on which JsonDocument.Parse throws, or a
        /// non-object root, which returns null, rejects the whole message. Key lookup is
        /// case-sensitive, so "State" does not fill State.
        /// </summary>
        public static SemiAutomaticMeasurementStatus? FromJson(string json)
        {
            // The document is disposed at the end of the method. GetRawText copies each value out
            // as a string first, so the parsed fields do not depend on the document afterwards.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            // A JSON array, string or number at the root yields null here; Subscribe treats that
            // result as a message to drop.
            if (root.ValueKind != JsonValueKind.Object) return null;

            var instance = new SemiAutomaticMeasurementStatus();

            if (root.TryGetProperty("header", out var headerEl))
            {
                // Header parsing is handed to RosHeader.FromJson and sits outside any try block,
                // so whatever that call throws reaches the caller. A null result just leaves
                // Header absent.
                var headerDeserialized = RosHeader.FromJson(headerEl.GetRawText());
                if (headerDeserialized != null)
                {
                    instance.Header = headerDeserialized;
                    instance.IsValid.Header = true;
                }
            }
            if (root.TryGetProperty("request_uuid", out var request_uuidEl))
            {
                try
                {
                    // A JSON null deserializes to a null string and is skipped, so "request_uuid":
                    // null reads the same as a missing key. A number or an object here throws
                    // JsonException and is skipped as well.
                    var request_uuidDeserialized = JsonSerializer.Deserialize<string>(request_uuidEl.GetRawText());
                    if (request_uuidDeserialized != null)
                    {
                        instance.Request_uuid = request_uuidDeserialized;
                        instance.IsValid.Request_uuid = true;
                    }
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("state", out var stateEl))
            {
                try
                {
                    // Deserializing into a non-nullable uint means that JSON null, negative
                    // numbers, fractions and quoted numbers all throw JsonException, which is
                    // caught below. For example, "state": -1 leaves State absent rather than
                    // wrapping to a large value.
                    var stateDeserialized = JsonSerializer.Deserialize<uint>(stateEl.GetRawText());
                    instance.State = stateDeserialized;
                    instance.IsValid.State = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("mode", out var modeEl))
            {
                try
                {
                    var modeDeserialized = JsonSerializer.Deserialize<uint>(modeEl.GetRawText());
                    instance.Mode = modeDeserialized;
                    instance.IsValid.Mode = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("shape", out var shapeEl))
            {
                try
                {
                    var shapeDeserialized = JsonSerializer.Deserialize<uint>(shapeEl.GetRawText());
                    instance.Shape = shapeDeserialized;
                    instance.IsValid.Shape = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("stage", out var stageEl))
            {
                try
                {
                    // Stage follows the same string rule as request_uuid: null or a non-string
                    // value leaves it absent.
                    var stageDeserialized = JsonSerializer.Deserialize<string>(stageEl.GetRawText());
                    if (stageDeserialized != null)
                    {
                        instance.Stage = stageDeserialized;
                        instance.IsValid.Stage = true;
                    }
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("progress", out var progressEl))
            {
                try
                {
                    // Any JSON number is accepted and narrowed to float; for example "progress":
                    // 0.75 becomes 0.75f. No range such as 0 to 1 is enforced here.
                    var progressDeserialized = JsonSerializer.Deserialize<float>(progressEl.GetRawText());
                    instance.Progress = progressDeserialized;
                    instance.IsValid.Progress = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("message", out var messageEl))
            {
                try
                {
                    // The message text is taken exactly as sent; an empty string is kept and
                    // marked present.
                    var messageDeserialized = JsonSerializer.Deserialize<string>(messageEl.GetRawText());
                    if (messageDeserialized != null)
                    {
                        instance.Message = messageDeserialized;
                        instance.IsValid.Message = true;
                    }
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("error_code", out var error_codeEl))
            {
                try
                {
                    var error_codeDeserialized = JsonSerializer.Deserialize<string>(error_codeEl.GetRawText());
                    if (error_codeDeserialized != null)
                    {
                        instance.Error_code = error_codeDeserialized;
                        instance.IsValid.Error_code = true;
                    }
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("center_x_mm", out var center_x_mmEl))
            {
                try
                {
                    // Measurements are read as double, so an integer such as 12 is accepted and
                    // becomes 12.0. A quoted number such as "12" throws and leaves the field
                    // absent.
                    var center_x_mmDeserialized = JsonSerializer.Deserialize<double>(center_x_mmEl.GetRawText());
                    instance.Center_x_mm = center_x_mmDeserialized;
                    instance.IsValid.Center_x_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("center_y_mm", out var center_y_mmEl))
            {
                try
                {
                    var center_y_mmDeserialized = JsonSerializer.Deserialize<double>(center_y_mmEl.GetRawText());
                    instance.Center_y_mm = center_y_mmDeserialized;
                    instance.IsValid.Center_y_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("center_z_mm", out var center_z_mmEl))
            {
                try
                {
                    var center_z_mmDeserialized = JsonSerializer.Deserialize<double>(center_z_mmEl.GetRawText());
                    instance.Center_z_mm = center_z_mmDeserialized;
                    instance.IsValid.Center_z_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("length_mm", out var length_mmEl))
            {
                try
                {
                    var length_mmDeserialized = JsonSerializer.Deserialize<double>(length_mmEl.GetRawText());
                    instance.Length_mm = length_mmDeserialized;
                    instance.IsValid.Length_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("width_mm", out var width_mmEl))
            {
                try
                {
                    var width_mmDeserialized = JsonSerializer.Deserialize<double>(width_mmEl.GetRawText());
                    instance.Width_mm = width_mmDeserialized;
                    instance.IsValid.Width_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("diameter_mm", out var diameter_mmEl))
            {
                try
                {
                    var diameter_mmDeserialized = JsonSerializer.Deserialize<double>(diameter_mmEl.GetRawText());
                    instance.Diameter_mm = diameter_mmDeserialized;
                    instance.IsValid.Diameter_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("x_positive_mm", out var x_positive_mmEl))
            {
                try
                {
                    var x_positive_mmDeserialized = JsonSerializer.Deserialize<double>(x_positive_mmEl.GetRawText());
                    instance.X_positive_mm = x_positive_mmDeserialized;
                    instance.IsValid.X_positive_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("x_negative_mm", out var x_negative_mmEl))
            {
                try
                {
                    var x_negative_mmDeserialized = JsonSerializer.Deserialize<double>(x_negative_mmEl.GetRawText());
                    instance.X_negative_mm = x_negative_mmDeserialized;
                    instance.IsValid.X_negative_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("y_positive_mm", out var y_positive_mmEl))
            {
                try
                {
                    var y_positive_mmDeserialized = JsonSerializer.Deserialize<double>(y_positive_mmEl.GetRawText());
                    instance.Y_positive_mm = y_positive_mmDeserialized;
                    instance.IsValid.Y_positive_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("y_negative_mm", out var y_negative_mmEl))
            {
                try
                {
                    var y_negative_mmDeserialized = JsonSerializer.Deserialize<double>(y_negative_mmEl.GetRawText());
                    instance.Y_negative_mm = y_negative_mmDeserialized;
                    instance.IsValid.Y_negative_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("z_mm", out var z_mmEl))
            {
                try
                {
                    var z_mmDeserialized = JsonSerializer.Deserialize<double>(z_mmEl.GetRawText());
                    instance.Z_mm = z_mmDeserialized;
                    instance.IsValid.Z_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("measurement_type", out var measurement_typeEl))
            {
                try
                {
                    // Measurement_type uses the same uint parsing as State, with the same
                    // rejection of negatives, fractions and null.
                    var measurement_typeDeserialized = JsonSerializer.Deserialize<uint>(measurement_typeEl.GetRawText());
                    instance.Measurement_type = measurement_typeDeserialized;
                    instance.IsValid.Measurement_type = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("reference_z_mm", out var reference_z_mmEl))
            {
                try
                {
                    var reference_z_mmDeserialized = JsonSerializer.Deserialize<double>(reference_z_mmEl.GetRawText());
                    instance.Reference_z_mm = reference_z_mmDeserialized;
                    instance.IsValid.Reference_z_mm = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("side_probe_z_mm", out var side_probe_z_mmEl))
            {
                try
                {
                    var side_probe_z_mmDeserialized = JsonSerializer.Deserialize<double>(side_probe_z_mmEl.GetRawText());
                    instance.Side_probe_z_mm = side_probe_z_mmDeserialized;
                    instance.IsValid.Side_probe_z_mm = true;
                }
                catch (JsonException) { }
            }
            // The result can have no flags set at all, for example for "{}". That is still a
            // non-null instance, distinct from the null returned for a non-object root.
            return instance;
        }

        /// <summary>
        /// The payload is the UTF-8 bytes of ToJson. The receiving side must decode it with
        /// FromDorronoPayloadBytes, which reverses both steps.
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // The bytes are exactly the UTF-8 encoding of ToJson, with no framing or length prefix
            // added.
            var payload = ToJson();
            return Encoding.UTF8.GetBytes(payload);
        }

        public static SemiAutomaticMeasurementStatus? FromDorronoPayloadBytes(byte[] payload)
        {
            // Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing. An
            // empty array gives an empty string, which JsonDocument.Parse rejects with an
            // exception rather than a null result.
            var jsonString = Encoding.UTF8.GetString(payload);
            return FromJson(jsonString);
        }

        /// <summary>
        /// These static members expose the topic settings. The name and scope must match the
        /// literals used in SemiAutomaticMeasurementStatusPubSub.
        /// </summary>
        public static string DorronoMessageName => "semi_automatic_measurement_status";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "publish";
        /// <summary>
        /// QoS 0 here matches what Publish sends to a non-Session client when qos is left null.
        /// </summary>
        public static uint DorronoQos => 0u;
        public static bool DorronoRetain => false;

        /// <summary>
        /// IsValid has no setter, so each instance keeps the same validity object for its whole
        /// life, and the property setters and FromJson change its flags in place. Although it is
        /// declared last, its initializer runs before any constructor code.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public SemiAutomaticMeasurementStatusValidity IsValid { get; } = new SemiAutomaticMeasurementStatusValidity();
    }

    public static class SemiAutomaticMeasurementStatusPubSub
    {
        public static int Publish(IRawMessageClient client, SemiAutomaticMeasurementStatus message, int? qos = null)
        {
            // Encoding happens before the client check, so both publish paths send identical
            // bytes.
            var payload = message.ToDorronoPayloadBytes();
            // A Session takes the PublishReliableRawName path, which has no qos parameter, so the
            // qos argument is ignored there.
            if (client is Session session)
            {
                session.PublishReliableRawName("semi_automatic_measurement_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, SemiAutomaticMeasurementStatus.DorronoEncoding);
                // Both paths return 0. This method reports no other status itself, so failures can
                // only surface as exceptions from the client calls.
                return 0;
            }
            // The topic name and scope here are written out again rather than read from
            // DorronoMessageName and DorronoRouteScope. A rename must change both places, or
            // publishers and subscribers will drift apart.
            client.PublishRawName("semi_automatic_measurement_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, SemiAutomaticMeasurementStatus.DorronoEncoding, qos.GetValueOrDefault());
            return 0;
        }

        /// <summary>
        /// The returned Subscription comes straight from SubscribeRawName. The handler ignores
        /// topicName, and null is passed as its userData.
        /// </summary>
        public static Subscription Subscribe(IRawMessageClient client, Action<SemiAutomaticMeasurementStatus> callback)
        {
            return client.SubscribeRawName("semi_automatic_measurement_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, byte[] payload, nuint payloadSize, object userData) => {
                // Only the first payloadSize bytes are decoded, copied into a new array; for
                // example, a 64-byte buffer with payloadSize 20 decodes 20 bytes. Exceptions from
                // decoding, such as those for malformed JSON, are not caught in this handler.
                var decoded = SemiAutomaticMeasurementStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                // A null result, from JSON whose root is not an object, drops the message without
                // calling the callback.
                if (decoded != null)
                {
                    callback(decoded);
                }
            }, null);
        }
    }

    /// <summary>
    /// Presence flags for SensorControlRequest. The setters are internal, so code outside the
    /// assembly can only read the flags and has to change presence through the request's property
    /// setters.
    /// </summary>
    public sealed class SensorControlRequestValidity
    {
        [JsonPropertyName("header")]
        public bool Header
        {
            get;
            internal set;
        }
        [JsonPropertyName("sensor_types")]
        public bool Sensor_types
        {
            get;
            internal set;
        }
        [JsonPropertyName("action")]
        public bool Action
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// Service request named sensor_control that carries a header, a byte array and a uint, using
    /// the same presence-flag pattern as the status message. The interface arguments pair it with
    /// SensorControlResponse.
    /// </summary>
    public sealed class SensorControlRequest : IDorronoJsonPayload<SensorControlRequest>, IDorronoPayload<SensorControlRequest>, IDorronoServiceRequest<SensorControlRequest, SensorControlResponse>
    {
        private RosHeader _Header;
        private byte[] _Sensor_types;
        private uint? _Action;

        /// <summary>
        /// All three flags start false, so a new request reads as empty until its properties are
        /// set.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public SensorControlRequestValidity IsValid { get; } = new SensorControlRequestValidity();

        [JsonPropertyName("header")]
        public RosHeader Header
        {
            get
            {
                if (!IsValid.Header)
                {
                    throw new InvalidOperationException("SensorControlRequest.Header is not present in this payload");
                }
                return _Header;
            }
            set
            {
                _Header = value;
                IsValid.Header = value != null;
            }
        }
        /// <summary>
        /// An empty array is non-null, so it counts as present and serializes as an empty string;
        /// only null clears the flag.
        /// </summary>
        [JsonPropertyName("sensor_types")]
        public byte[] Sensor_types
        {
            get
            {
                if (!IsValid.Sensor_types)
                {
                    throw new InvalidOperationException("SensorControlRequest.Sensor_types is not present in this payload");
                }
                return _Sensor_types;
            }
            set
            {
                _Sensor_types = value;
                IsValid.Sensor_types = value != null;
            }
        }
        [JsonPropertyName("action")]
        public uint? Action
        {
            get
            {
                if (!IsValid.Action)
                {
                    throw new InvalidOperationException("SensorControlRequest.Action is not present in this payload");
                }
                return _Action;
            }
            set
            {
                _Action = value;
                // As with the status fields, Action = 0 is present and only null marks it absent.
                IsValid.Action = value.HasValue;
            }
        }

        /// <summary>
        /// Uses the same present-keys-only rule as the status message, with three possible entries.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>();
            if (IsValid.Header && Header != null) result["header"] = Header.ToDictionary();
            // System.Text.Json writes a byte[] as a Base64 string, not as a JSON array; for
            // example {1, 2, 3} becomes "AQID".
            if (IsValid.Sensor_types) result["sensor_types"] = Sensor_types;
            if (IsValid.Action) result["action"] = Action!;
            return result;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static SensorControlRequest? FromJson(string json)
        {
            // As in the status message, malformed JSON throws from Parse, and only a non-object
            // root returns null.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;

            var instance = new SensorControlRequest();

            if (root.TryGetProperty("header", out var headerEl))
            {
                // As with the status header, RosHeader.FromJson is called outside any try block.
                var headerDeserialized = RosHeader.FromJson(headerEl.GetRawText());
                if (headerDeserialized != null)
                {
                    instance.Header = headerDeserialized;
                    instance.IsValid.Header = true;
                }
            }
            if (root.TryGetProperty("sensor_types", out var sensor_typesEl))
            {
                try
                {
                    // Reading a byte[] expects that Base64 string. A JSON array such as [1,2,3]
                    // throws JsonException, which leaves Sensor_types absent.
                    var sensor_typesDeserialized = JsonSerializer.Deserialize<byte[]>(sensor_typesEl.GetRawText());
                    instance.Sensor_types = sensor_typesDeserialized;
                    instance.IsValid.Sensor_types = true;
                }
                catch (JsonException) { }
            }
            if (root.TryGetProperty("action", out var actionEl))
            {
                try
                {
                    // Action must be a non-negative integer within uint range; any other value is
                    // caught and skipped.
                    var actionDeserialized = JsonSerializer.Deserialize<uint>(actionEl.GetRawText());
                    instance.Action = actionDeserialized;
                    instance.IsValid.Action = true;
                }
                catch (JsonException) { }
            }
            // The request is returned even when no field could be read, so callers must check the
            // flags before using it.
            return instance;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            // The payload is the UTF-8 bytes of ToJson, which FromDorronoPayloadBytes reverses.
            var payload = ToJson();
            return Encoding.UTF8.GetBytes(payload);
        }

        public static SensorControlRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            // Decoding follows the same path as the status message: UTF-8 text into FromJson,
            // where malformed JSON still throws.
            var jsonString = Encoding.UTF8.GetString(payload);
            return FromJson(jsonString);
        }

        /// <summary>
        /// Service settings are sensor_control, device scope, JSON encoding and the request
        /// direction. Unlike the topic message, this request has no QoS or retain members.
        /// </summary>
        public static string DorronoServiceName => "sensor_control";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
    }
}
