/*
 * Defines the JSON request and response for the start_semi_automatic_measurement service, plus
 * helpers that send or serve it over a Session. Each payload keeps its fields in private nullable
 * slots behind properties that check a per-field presence flag in IsValid, so a value that was
 * never set, or that failed to decode, throws on read instead of looking like null. Sending goes
 * from the request through ToDictionary and ToJson to UTF-8 bytes and Session.CallRawServiceName,
 * and the reply bytes return through FromDorronoPayloadBytes and FromJson into a response;
 * Register runs the same path the other way for a handler. Only fields whose flag is set reach the
 * wire, and unknown JSON keys are dropped on decode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Dorrono.Generated
{
    /// <summary>
    /// Request payload with up to eight optional fields, each with its own presence flag. A fresh
    /// instance has every flag false, so ToJson gives {} until properties are set.
    /// </summary>
    public sealed class StartSemiAutomaticMeasurementRequest : IDorronoJsonPayload<StartSemiAutomaticMeasurementRequest>, IDorronoServiceRequest<StartSemiAutomaticMeasurementRequest, StartSemiAutomaticMeasurementResponse>
    {
        /// <summary>
        /// The backing slots are JsonIgnore'd so that only the checked public properties carry the
        /// JSON names; a slot's value means nothing unless the matching IsValid flag is true.
        /// </summary>
        [JsonIgnore]
        private string? _Request_uuid;
        /// <summary>
        /// Mode, Shape and Measurement_type are carried as unsigned integers and passed through
        /// without any range check here.
        /// </summary>
        [JsonIgnore]
        private uint? _Mode;
        [JsonIgnore]
        private uint? _Shape;
        [JsonIgnore]
        private double? _Length_mm;
        [JsonIgnore]
        private double? _Width_mm;
        [JsonIgnore]
        private double? _Diameter_mm;
        [JsonIgnore]
        private uint? _Measurement_type;
        [JsonIgnore]
        private double? _Reference_z_mm;

        [JsonPropertyName("request_uuid")]
        public string? Request_uuid
        {
            // Reading an absent field throws InvalidOperationException rather than returning null,
            // so callers must test IsValid.Request_uuid first when the field is optional.
            get
            {
                if (!IsValid.Request_uuid) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Request_uuid is not present in this payload");
                return _Request_uuid;
            }
            // Assigning null clears the flag, which is how a field is removed from the next ToJson
            // output.
            set
            {
                _Request_uuid = value;
                IsValid.Request_uuid = value is not null;
            }
        }
        [JsonPropertyName("mode")]
        public uint? Mode
        {
            get
            {
                if (!IsValid.Mode) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Mode is not present in this payload");
                return _Mode;
            }
            // Presence follows HasValue: Mode = 0 counts as present and is sent as 0, while Mode =
            // null drops the key.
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
                if (!IsValid.Shape) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Shape is not present in this payload");
                return _Shape;
            }
            set
            {
                _Shape = value;
                IsValid.Shape = value.HasValue;
            }
        }
        [JsonPropertyName("length_mm")]
        public double? Length_mm
        {
            get
            {
                if (!IsValid.Length_mm) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Length_mm is not present in this payload");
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
                if (!IsValid.Width_mm) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Width_mm is not present in this payload");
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
                if (!IsValid.Diameter_mm) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Diameter_mm is not present in this payload");
                return _Diameter_mm;
            }
            set
            {
                _Diameter_mm = value;
                IsValid.Diameter_mm = value.HasValue;
            }
        }
        [JsonPropertyName("measurement_type")]
        public uint? Measurement_type
        {
            get
            {
                if (!IsValid.Measurement_type) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Measurement_type is not present in this payload");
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
                if (!IsValid.Reference_z_mm) throw new InvalidOperationException("StartSemiAutomaticMeasurementRequest.Reference_z_mm is not present in this payload");
                return _Reference_z_mm;
            }
            set
            {
                _Reference_z_mm = value;
                IsValid.Reference_z_mm = value.HasValue;
            }
        }

        /// <summary>
        /// Created once per instance and never replaced; the setters and FromJson only flip its
        /// flags. ToJson never includes it, because ToDictionary lists only the eight data keys.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public StartSemiAutomaticMeasurementRequestValidity IsValid { get; } = new StartSemiAutomaticMeasurementRequestValidity();

        /// <summary>
        /// Builds the wire map from present fields only, reading each through its property after
        /// the flag check so the getter cannot throw. Example: Mode = 2 and Length_mm = 40.5, with
        /// nothing else set, gives {"mode": 2, "length_mm": 40.5}.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.Request_uuid) values["request_uuid"] = Request_uuid;
            if (IsValid.Mode) values["mode"] = Mode;
            if (IsValid.Shape) values["shape"] = Shape;
            if (IsValid.Length_mm) values["length_mm"] = Length_mm;
            if (IsValid.Width_mm) values["width_mm"] = Width_mm;
            if (IsValid.Diameter_mm) values["diameter_mm"] = Diameter_mm;
            if (IsValid.Measurement_type) values["measurement_type"] = Measurement_type;
            if (IsValid.Reference_z_mm) values["reference_z_mm"] = Reference_z_mm;
            return values;
        }

        /// <summary>
        /// The dictionary values are boxed uint, double and string, which JsonSerializer writes as
        /// JSON numbers and strings under the dictionary's keys.
        /// </summary>
        public string ToJson() => JsonSerializer.Serialize(ToDictionary());

        /// <summary>
        /// Decodes leniently, field by field. Malformed JSON text still throws JsonException from
        /// Parse, and a root that is not an object returns null. Any known key that is missing or
        /// fails to convert simply leaves its flag false.
        /// </summary>
        public static StartSemiAutomaticMeasurementRequest? FromJson(string json)
        {
            // The document is disposed when the method ends, but every value is copied out through
            // GetRawText and a fresh Deserialize, so the result keeps no reference to it.
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new StartSemiAutomaticMeasurementRequest();
            if (root.TryGetProperty("request_uuid", out var request_uuidElement))
            {
                try
                {
                    // A JSON null yields a null string, which is skipped so the flag stays false;
                    // a number or object here throws JsonException, which is caught below.
                    var request_uuidValue = JsonSerializer.Deserialize<string>(request_uuidElement.GetRawText());
                    if (request_uuidValue is not null)
                    {
                        result.Request_uuid = request_uuidValue;
                        result.IsValid.Request_uuid = true;
                    }
                }
                catch (JsonException)
                {
                    // Missing value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("mode", out var modeElement))
            {
                try
                {
                    // Deserialize<uint> throws JsonException for null, negative, fractional,
                    // quoted or above-4294967295 values, so "mode": -1 or "mode": 2.5 leaves Mode
                    // absent.
                    var modeValue = JsonSerializer.Deserialize<uint>(modeElement.GetRawText());
                    result.Mode = modeValue;
                    result.IsValid.Mode = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("shape", out var shapeElement))
            {
                try
                {
                    var shapeValue = JsonSerializer.Deserialize<uint>(shapeElement.GetRawText());
                    result.Shape = shapeValue;
                    result.IsValid.Shape = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("length_mm", out var length_mmElement))
            {
                try
                {
                    // JSON numbers such as 0 or -12.5 are accepted as they are; strings and null
                    // throw and are ignored, leaving Length_mm absent.
                    var length_mmValue = JsonSerializer.Deserialize<double>(length_mmElement.GetRawText());
                    result.Length_mm = length_mmValue;
                    result.IsValid.Length_mm = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("width_mm", out var width_mmElement))
            {
                try
                {
                    var width_mmValue = JsonSerializer.Deserialize<double>(width_mmElement.GetRawText());
                    result.Width_mm = width_mmValue;
                    result.IsValid.Width_mm = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("diameter_mm", out var diameter_mmElement))
            {
                try
                {
                    var diameter_mmValue = JsonSerializer.Deserialize<double>(diameter_mmElement.GetRawText());
                    result.Diameter_mm = diameter_mmValue;
                    result.IsValid.Diameter_mm = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("measurement_type", out var measurement_typeElement))
            {
                try
                {
                    var measurement_typeValue = JsonSerializer.Deserialize<uint>(measurement_typeElement.GetRawText());
                    result.Measurement_type = measurement_typeValue;
                    result.IsValid.Measurement_type = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("reference_z_mm", out var reference_z_mmElement))
            {
                try
                {
                    var reference_z_mmValue = JsonSerializer.Deserialize<double>(reference_z_mmElement.GetRawText());
                    result.Reference_z_mm = reference_z_mmValue;
                    result.IsValid.Reference_z_mm = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            // A result may have no flags set at all, for example from {} or from an object with
            // only unknown keys; callers cannot tell that apart from an empty request.
            return result;
        }

        /// <summary>
        /// The wire payload is the UTF-8 bytes of ToJson, which matches the JSON encoding
        /// advertised by DorronoEncoding.
        /// </summary>
        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        /// <summary>
        /// Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing, so bad
        /// bytes surface later as a JSON parse error or a skipped field.
        /// </summary>
        public static StartSemiAutomaticMeasurementRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

        /// <summary>
        /// Type-level service description. Name and RouteScope in
        /// StartSemiAutomaticMeasurementRequestService hold the same two values, so a change to one
        /// must be mirrored in the other.
        /// </summary>
        public static string DorronoServiceName => "start_semi_automatic_measurement";

        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>
        /// This is the encoding sent with each call, and it has to stay JSON because the payload
        /// bytes are always UTF-8 JSON text.
        /// </summary>
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "request";
    }

    /// <summary>
    /// Typed wrappers around the Session's raw service calls for this service name, converting
    /// between payload objects and bytes on both the calling and the serving side.
    /// </summary>
    public static class StartSemiAutomaticMeasurementRequestService
    {
        public const string Name = "start_semi_automatic_measurement";

        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>
        /// Passes timeoutMs (1000 ms by default) through to the Session along with the JSON
        /// encoding and device route scope. Only the Payload of the raw result is decoded.
        /// </summary>
        public static StartSemiAutomaticMeasurementResponse Call(Session client, StartSemiAutomaticMeasurementRequest request, uint timeoutMs = 1000u)
        {
            var requestPayload = request.ToDorronoPayloadBytes();
            var response = StartSemiAutomaticMeasurementResponse.FromDorronoPayloadBytes(client.CallRawServiceName(Name, RouteScope, requestPayload, StartSemiAutomaticMeasurementRequest.DorronoEncoding, timeoutMs).Payload);
            // A reply whose JSON root is not an object ends here; malformed reply text has already
            // thrown JsonException from FromJson, and a reply whose fields all failed to decode
            // still returns a response with every flag false.
            if (response is null) throw new InvalidOperationException("typed service response must decode from payload bytes");
            return response;
        }

        /// <summary>
        /// Checks handler before registering, so a null handler fails at once instead of on the
        /// first incoming request.
        /// </summary>
        public static ServiceRegistration Register(Session client, Func<StartSemiAutomaticMeasurementRequest, StartSemiAutomaticMeasurementResponse> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
            // The callback uses only requestPayload; topic name, service name, size, encoding and
            // user data are ignored, and userData is registered as null. A request that decodes to
            // null throws out of the callback, and whatever the handler returns is encoded with
            // the same JSON path as a request.
            return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                var request = StartSemiAutomaticMeasurementRequest.FromDorronoPayloadBytes(requestPayload);
                if (request is null) throw new InvalidOperationException("typed service request must decode from payload bytes");
                return handler(request).ToDorronoPayloadBytes();
            }, null);
        }
    }

    /// <summary>
    /// Presence flags for the three response fields; all start false and are changed only by the
    /// response's setters and FromJson.
    /// </summary>
    public sealed class StartSemiAutomaticMeasurementResponseValidity
    {
        [JsonPropertyName("accepted")]
        public bool Accepted { get; internal set; }
        [JsonPropertyName("request_uuid")]
        public bool Request_uuid { get; internal set; }
        [JsonPropertyName("message")]
        public bool Message { get; internal set; }
    }

    /// <summary>
    /// Reply payload for the service, built by handlers and decoded by Call. It follows the
    /// request's pattern but carries no service name, scope or direction, so it is only encoded and
    /// decoded, never sent on its own.
    /// </summary>
    public sealed class StartSemiAutomaticMeasurementResponse : IDorronoJsonPayload<StartSemiAutomaticMeasurementResponse>, IDorronoPayload<StartSemiAutomaticMeasurementResponse>
    {
        [JsonIgnore]
        private bool? _Accepted;
        [JsonIgnore]
        private string? _Request_uuid;
        [JsonIgnore]
        private string? _Message;

        [JsonPropertyName("accepted")]
        public bool? Accepted
        {
            get
            {
                if (!IsValid.Accepted) throw new InvalidOperationException("StartSemiAutomaticMeasurementResponse.Accepted is not present in this payload");
                return _Accepted;
            }
            set
            {
                _Accepted = value;
                // Accepted = false still counts as present and is sent as false; only null clears
                // the flag.
                IsValid.Accepted = value.HasValue;
            }
        }
        [JsonPropertyName("request_uuid")]
        public string? Request_uuid
        {
            get
            {
                if (!IsValid.Request_uuid) throw new InvalidOperationException("StartSemiAutomaticMeasurementResponse.Request_uuid is not present in this payload");
                return _Request_uuid;
            }
            set
            {
                _Request_uuid = value;
                IsValid.Request_uuid = value is not null;
            }
        }
        [JsonPropertyName("message")]
        public string? Message
        {
            get
            {
                if (!IsValid.Message) throw new InvalidOperationException("StartSemiAutomaticMeasurementResponse.Message is not present in this payload");
                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value is not null;
            }
        }

        [JsonPropertyName("is_valid")]
        public StartSemiAutomaticMeasurementResponseValidity IsValid { get; } = new StartSemiAutomaticMeasurementResponseValidity();

        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            // With Accepted = true and Message unset, the output is {"accepted": true}, with no
            // request_uuid key.
            if (IsValid.Accepted) values["accepted"] = Accepted;
            if (IsValid.Request_uuid) values["request_uuid"] = Request_uuid;
            if (IsValid.Message) values["message"] = Message;
            return values;
        }

        public string ToJson() => JsonSerializer.Serialize(ToDictionary());

        public static StartSemiAutomaticMeasurementResponse? FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new StartSemiAutomaticMeasurementResponse();
            if (root.TryGetProperty("accepted", out var acceptedElement))
            {
                try
                {
                    // Only JSON true or false decode here; 1, "true" or null throw and leave
                    // Accepted absent, which reads differently from an explicit false.
                    var acceptedValue = JsonSerializer.Deserialize<bool>(acceptedElement.GetRawText());
                    result.Accepted = acceptedValue;
                    result.IsValid.Accepted = true;
                }
                catch (JsonException)
                {
                    // Invalid value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("request_uuid", out var request_uuidElement))
            {
                try
                {
                    var request_uuidValue = JsonSerializer.Deserialize<string>(request_uuidElement.GetRawText());
                    if (request_uuidValue is not null)
                    {
                        result.Request_uuid = request_uuidValue;
                        result.IsValid.Request_uuid = true;
                    }
                }
                catch (JsonException)
                {
                    // Missing value is a set-bit miss, not a local decode error.
                }
            }
            if (root.TryGetProperty("message", out var messageElement))
            {
                try
                {
                    // As with request_uuid, a JSON null message is skipped rather than stored, so
                    // Message stays absent.
                    var messageValue = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                    if (messageValue is not null)
                    {
                        result.Message = messageValue;
                        result.IsValid.Message = true;
                    }
                }
                catch (JsonException)
                {
                    // Missing value is a set-bit miss, not a local decode error.
                }
            }
            return result;
        }

        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        /// <summary>
        /// Uses the same UTF-8 then FromJson path as the request, so the same null and exception
        /// cases apply to replies.
        /// </summary>
        public static StartSemiAutomaticMeasurementResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
    }
}
