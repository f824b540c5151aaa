using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Dorrono.Generated
{
    /// <summary>
    /// Ring calibration progress or failure status
    /// </summary>
    public sealed class ProbeRingCalibrationStatus : IDorronoJsonPayload<ProbeRingCalibrationStatus>, IDorronoPayload<ProbeRingCalibrationStatus>, IDorronoTopicMessage<ProbeRingCalibrationStatus>
    {
        /// <summary>
        /// Each backing field is read only through its property, which throws unless the matching
        /// IsValid flag is set, so a field left at its default is never exposed as if it had been
        /// received.
        /// </summary>
        private RosHeader _Header;
        private uint? _State;
        private string _Stage;
        private float? _Progress;
        private string _Message;
        private string _Error_code;
        private double? _Ring_diameter_mm;
        private double? _Coarse_center_x_mm;
        private double? _Coarse_center_y_mm;
        private List<int> _Calibration_values;
        private uint? _Completed_directions;

        /// <summary>
        /// The getter throws InvalidOperationException when the field is absent, so callers must
        /// check IsValid.Header before reading. Assigning null clears the flag rather than storing
        /// an empty header.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("header")]
        public RosHeader Header { get => IsValid.Header ? _Header : throw new InvalidOperationException("ProbeRingCalibrationStatus.Header is not present in this payload"); set { _Header = value; IsValid.Header = value != null; } }

        /// <summary>
        /// Assigning null clears IsValid.State, so setting a property to null is how a field is
        /// removed from the output of ToDictionary and ToJson.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("state")]
        public uint? State { get => IsValid.State ? _State : throw new InvalidOperationException("ProbeRingCalibrationStatus.State is not present in this payload"); set { _State = value; IsValid.State = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("stage")]
        public string Stage { get => IsValid.Stage ? _Stage : throw new InvalidOperationException("ProbeRingCalibrationStatus.Stage is not present in this payload"); set { _Stage = value; IsValid.Stage = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("progress")]
        public float? Progress { get => IsValid.Progress ? _Progress : throw new InvalidOperationException("ProbeRingCalibrationStatus.Progress is not present in this payload"); set { _Progress = value; IsValid.Progress = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string Message { get => IsValid.Message ? _Message : throw new InvalidOperationException("ProbeRingCalibrationStatus.Message is not present in this payload"); set { _Message = value; IsValid.Message = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("error_code")]
        public string Error_code { get => IsValid.Error_code ? _Error_code : throw new InvalidOperationException("ProbeRingCalibrationStatus.Error_code is not present in this payload"); set { _Error_code = value; IsValid.Error_code = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("ring_diameter_mm")]
        public double? Ring_diameter_mm { get => IsValid.Ring_diameter_mm ? _Ring_diameter_mm : throw new InvalidOperationException("ProbeRingCalibrationStatus.Ring_diameter_mm is not present in this payload"); set { _Ring_diameter_mm = value; IsValid.Ring_diameter_mm = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("coarse_center_x_mm")]
        public double? Coarse_center_x_mm { get => IsValid.Coarse_center_x_mm ? _Coarse_center_x_mm : throw new InvalidOperationException("ProbeRingCalibrationStatus.Coarse_center_x_mm is not present in this payload"); set { _Coarse_center_x_mm = value; IsValid.Coarse_center_x_mm = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("coarse_center_y_mm")]
        public double? Coarse_center_y_mm { get => IsValid.Coarse_center_y_mm ? _Coarse_center_y_mm : throw new InvalidOperationException("ProbeRingCalibrationStatus.Coarse_center_y_mm is not present in this payload"); set { _Coarse_center_y_mm = value; IsValid.Coarse_center_y_mm = value != null; } }

        /// <summary>
        /// The list is stored and returned by reference, so changing it after assignment also
        /// changes what a later ToJson call serializes.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("calibration_values")]
        public List<int> Calibration_values { get => IsValid.Calibration_values ? _Calibration_values : throw new InvalidOperationException("ProbeRingCalibrationStatus.Calibration_values is not present in this payload"); set { _Calibration_values = value; IsValid.Calibration_values = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("completed_directions")]
        public uint? Completed_directions { get => IsValid.Completed_directions ? _Completed_directions : throw new InvalidOperationException("ProbeRingCalibrationStatus.Completed_directions is not present in this payload"); set { _Completed_directions = value; IsValid.Completed_directions = value != null; } }

        /// <summary>
        /// Convert the payload to a dictionary
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>();
            // The null test after the flag check is redundant with the setter, which never leaves
            // the flag set alongside a null header. It does mean the getter cannot throw here,
            // because the flag is tested first.
            if (IsValid.Header && Header != null)
            {
                result["header"] = Header.ToDictionary();
            }

            // Only fields whose flag is set are written, so an absent field is left out of the
            // JSON rather than emitted as null. That keeps "missing" distinct from a real value
            // such as a zero state.
            if (IsValid.State)
            {
                result["state"] = State;
            }

            if (IsValid.Stage)
            {
                result["stage"] = Stage;
            }

            if (IsValid.Progress)
            {
                result["progress"] = Progress;
            }

            if (IsValid.Message)
            {
                result["message"] = Message;
            }

            if (IsValid.Error_code)
            {
                result["error_code"] = Error_code;
            }

            if (IsValid.Ring_diameter_mm)
            {
                result["ring_diameter_mm"] = Ring_diameter_mm;
            }

            if (IsValid.Coarse_center_x_mm)
            {
                result["coarse_center_x_mm"] = Coarse_center_x_mm;
            }

            if (IsValid.Coarse_center_y_mm)
            {
                result["coarse_center_y_mm"] = Coarse_center_y_mm;
            }

            if (IsValid.Calibration_values)
            {
                // The list object itself goes into the dictionary, and the serializer writes it as
                // a JSON array of integers. An empty list is still present and is written as [].
                result["calibration_values"] = Calibration_values;
            }

            if (IsValid.Completed_directions)
            {
                result["completed_directions"] = Completed_directions;
            }

            return result;
        }

        /// <summary>
        /// Convert the payload to JSON
        /// </summary>
        public string ToJson()
        {
            // Serializing the dictionary instead of this object keeps the getters that throw and
            // the is_valid block out of the JSON. The output holds only the snake_case keys of
            // present fields.
            return System.Text.Json.JsonSerializer.Serialize(this.ToDictionary());
        }

        /// <summary>
        /// Create a ProbeRingCalibrationStatus from JSON
        /// </summary>
        public static ProbeRingCalibrationStatus FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            // JsonDocument.Parse throws JsonException on text that is not JSON at all, and nothing
            // here catches it. Only well-formed JSON whose root is not an object produces a null
            // result.
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var result = new ProbeRingCalibrationStatus();
            // Parse Header
            if (root.TryGetProperty("header", out var headerElement))
            {
                // The header is parsed by RosHeader.FromJson, and a null result leaves the header
                // absent instead of failing the whole message.
                var headerObj = RosHeader.FromJson(headerElement.GetRawText());
                if (headerObj != null)
                {
                    result.Header = headerObj;
                    // The setter already sets this flag for a non-null value, so this assignment
                    // only restates it.
                    result.IsValid.Header = true;
                }
                else
                {
                    // The payload did not contain a valid RosHeader; leave result.Header and result.IsValid.Header unset
                }
            }
            else
            {
                // The payload did not contain a 'header' field; leave result.Header and result.IsValid.Header unset
            }
            // Parse State
            if (root.TryGetProperty("state", out var stateElement))
            {
                // A wrong-typed or out-of-range value, such as -1 or 4294967296 for this uint,
                // throws JsonException, and that one field is dropped while parsing continues. A
                // JSON null also throws here, because uint is not nullable, so it is dropped the
                // same way.
                try
                {
                    uint stateValue = JsonSerializer.Deserialize<uint>(stateElement.GetRawText());
                    {
                        result.State = stateValue;
                        result.IsValid.State = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'state' field; leave result.State and result.IsValid.State unset
                }
            }
            else
            {
                // The payload did not contain a 'state' field; leave result.State and result.IsValid.State unset
            }
            // Parse Stage
            if (root.TryGetProperty("stage", out var stageElement))
            {
                try
                {
                    string stageValue = JsonSerializer.Deserialize<string>(stageElement.GetRawText());
                    // For strings, a JSON null deserializes without error to null. This check is
                    // needed so the field stays absent instead of being flagged present with a
                    // null value.
                    if (stageValue != null)
                    {
                        result.Stage = stageValue;
                        result.IsValid.Stage = true;
                    }
                    else
                    {
                        // The payload's 'stage' value was null; leave result.Stage and result.IsValid.Stage unset
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'stage' field; leave result.Stage and result.IsValid.Stage unset
                }
            }
            else
            {
                // The payload did not contain a 'stage' field; leave result.Stage and result.IsValid.Stage unset
            }
            // Parse Progress
            if (root.TryGetProperty("progress", out var progressElement))
            {
                try
                {
                    // The JSON number is read directly into float, so a value outside float range,
                    // such as 1e39, throws JsonException and leaves Progress absent.
                    float progressValue = JsonSerializer.Deserialize<float>(progressElement.GetRawText());
                    {
                        result.Progress = progressValue;
                        result.IsValid.Progress = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'progress' field; leave result.Progress and result.IsValid.Progress unset
                }
            }
            else
            {
                // The payload did not contain a 'progress' field; leave result.Progress and result.IsValid.Progress unset
            }
            // Parse Message
            if (root.TryGetProperty("message", out var messageElement))
            {
                try
                {
                    string messageValue = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                    if (messageValue != null)
                    {
                        result.Message = messageValue;
                        result.IsValid.Message = true;
                    }
                    else
                    {
                        // The payload's 'message' value was null; leave result.Message and result.IsValid.Message unset
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'message' field; leave result.Message and result.IsValid.Message unset
                }
            }
            else
            {
                // The payload did not contain a 'message' field; leave result.Message and result.IsValid.Message unset
            }
            // Parse Error_code
            if (root.TryGetProperty("error_code", out var error_codeElement))
            {
                try
                {
                    string error_codeValue = JsonSerializer.Deserialize<string>(error_codeElement.GetRawText());
                    if (error_codeValue != null)
                    {
                        result.Error_code = error_codeValue;
                        result.IsValid.Error_code = true;
                    }
                    else
                    {
                        // The payload's 'error_code' value was null; leave result.Error_code and result.IsValid.Error_code unset
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'error_code' field; leave result.Error_code and result.IsValid.Error_code unset
                }
            }
            else
            {
                // The payload did not contain a 'error_code' field; leave result.Error_code and result.IsValid.Error_code unset
            }
            // Parse Ring_diameter_mm
            if (root.TryGetProperty("ring_diameter_mm", out var ring_diameter_mmElement))
            {
                try
                {
                    double ring_diameter_mmValue = JsonSerializer.Deserialize<double>(ring_diameter_mmElement.GetRawText());
                    {
                        result.Ring_diameter_mm = ring_diameter_mmValue;
                        result.IsValid.Ring_diameter_mm = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'ring_diameter_mm' field; leave result.Ring_diameter_mm and result.IsValid.Ring_diameter_mm unset
                }
            }
            else
            {
                // The payload did not contain a 'ring_diameter_mm' field; leave result.Ring_diameter_mm and result.IsValid.Ring_diameter_mm unset
            }
            // Parse Coarse_center_x_mm
            if (root.TryGetProperty("coarse_center_x_mm", out var coarse_center_x_mmElement))
            {
                try
                {
                    double coarse_center_x_mmValue = JsonSerializer.Deserialize<double>(coarse_center_x_mmElement.GetRawText());
                    {
                        result.Coarse_center_x_mm = coarse_center_x_mmValue;
                        result.IsValid.Coarse_center_x_mm = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'coarse_center_x_mm' field; leave result.Coarse_center_x_mm and result.IsValid.Coarse_center_x_mm unset
                }
            }
            else
            {
                // The payload did not contain a 'coarse_center_x_mm' field; leave result.Coarse_center_x_mm and result.IsValid.Coarse_center_x_mm unset
            }
            // Parse Coarse_center_y_mm
            if (root.TryGetProperty("coarse_center_y_mm", out var coarse_center_y_mmElement))
            {
                try
                {
                    double coarse_center_y_mmValue = JsonSerializer.Deserialize<double>(coarse_center_y_mmElement.GetRawText());
                    {
                        result.Coarse_center_y_mm = coarse_center_y_mmValue;
                        result.IsValid.Coarse_center_y_mm = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'coarse_center_y_mm' field; leave result.Coarse_center_y_mm and result.IsValid.Coarse_center_y_mm unset
                }
            }
            else
            {
                // The payload did not contain a 'coarse_center_y_mm' field; leave result.Coarse_center_y_mm and result.IsValid.Coarse_center_y_mm unset
            }
            // Parse Calibration_values
            if (root.TryGetProperty("calibration_values", out var calibration_valuesElement))
            {
                try
                {
                    // A single element that is not an integer, such as 1.5 or "2", fails the whole
                    // list, and Calibration_values is left absent rather than partly filled.
                    List<int> calibration_valuesValue = JsonSerializer.Deserialize<List<int>>(calibration_valuesElement.GetRawText());
                    if (calibration_valuesValue != null)
                    {
                        result.Calibration_values = calibration_valuesValue;
                        result.IsValid.Calibration_values = true;
                    }
                    else
                    {
                        // The payload's 'calibration_values' value was null; leave result.Calibration_values and result.IsValid.Calibration_values unset
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'calibration_values' field; leave result.Calibration_values and result.IsValid.Calibration_values unset
                }
            }
            else
            {
                // The payload did not contain a 'calibration_values' field; leave result.Calibration_values and result.IsValid.Calibration_values unset
            }
            // Parse Completed_directions
            if (root.TryGetProperty("completed_directions", out var completed_directionsElement))
            {
                try
                {
                    uint completed_directionsValue = JsonSerializer.Deserialize<uint>(completed_directionsElement.GetRawText());
                    {
                        result.Completed_directions = completed_directionsValue;
                        result.IsValid.Completed_directions = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'completed_directions' field; leave result.Completed_directions and result.IsValid.Completed_directions unset
                }
            }
            else
            {
                // The payload did not contain a 'completed_directions' field; leave result.Completed_directions and result.IsValid.Completed_directions unset
            }
            // Unknown properties in the JSON are ignored, and the result can have every field
            // absent if none of the known keys parse.
            return result;
        }

        /// <summary>
        /// Convert the payload to bytes
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // The bytes on the wire are the UTF-8 text of ToJson, which matches the JSON encoding
            // declared by DorronoEncoding.
            return Encoding.UTF8.GetBytes(this.ToJson());
        }

        /// <summary>
        /// Create a ProbeRingCalibrationStatus from bytes
        /// </summary>
        public static ProbeRingCalibrationStatus FromDorronoPayloadBytes(byte[] payload)
        {
            // Invalid UTF-8 is replaced rather than rejected by Encoding.UTF8.GetString, so
            // malformed bytes reach FromJson as text. A null payload array throws
            // ArgumentNullException.
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Validity tracking for ProbeRingCalibrationStatus
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public ProbeRingCalibrationStatusValidity IsValid { get; } = new ProbeRingCalibrationStatusValidity();

        /// <summary>
        /// This name must match the literal topic string used in ProbeRingCalibrationStatusPubSub,
        /// which repeats it instead of reading this property.
        /// </summary>
        public static string DorronoMessageName => "probe_ring_calibration_status";

        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "publish";

        /// <summary>
        /// This is the default QoS used by the non-Session publish path when the caller passes no
        /// qos.
        /// </summary>
        public static uint DorronoQos => 0;

        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Helper methods for publishing and subscribing to ProbeRingCalibrationStatus
    /// </summary>
    public static class ProbeRingCalibrationStatusPubSub
    {
        /// <summary>
        /// The qos argument only has an effect when the client is not a Session. The Session path
        /// calls PublishReliableRawName, which takes no QoS argument.
        /// </summary>
        public static int Publish(IRawMessageClient client, ProbeRingCalibrationStatus message, int? qos = null)
        {
            byte[] payloadBytes = message.ToDorronoPayloadBytes();
            var session = client as Session;
            if (session != null)
            {
                session.PublishReliableRawName(
                    "probe_ring_calibration_status",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                    payloadBytes,
                    ProbeRingCalibrationStatus.DorronoEncoding);
            }
            else
            {
                // A null qos falls back to DorronoQos; any other value, negative included, is
                // passed on as it is.
                client.PublishRawName(
                    "probe_ring_calibration_status",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                    payloadBytes,
                    ProbeRingCalibrationStatus.DorronoEncoding,
                    qos ?? (int)ProbeRingCalibrationStatus.DorronoQos);
            }
            // The method always returns 0 whatever the publish call did, so the return value
            // reports nothing about success.
            return 0;
        }

        public static Subscription Subscribe(IRawMessageClient client, Action<ProbeRingCalibrationStatus> callback)
        {
            return client.SubscribeRawName(
                "probe_ring_calibration_status",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                (topicName, payload, payloadSize, _) =>
                {
                   // Only the first payloadSize bytes are decoded, because the payload array may
                   // be longer than the message it holds. A root that is not a JSON object yields
                   // null, and the callback is skipped for that message.
                   var incoming = ProbeRingCalibrationStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                   if (incoming != null)
                   {
                       callback(incoming);
                   }
                },
                null);
        }
    }
}
