/*
 * Defines the ManualGCodeCommand JSON message, its per-field validity flags, and helpers to
 * publish and subscribe it. Each property keeps its value in a private field and sets its IsValid
 * flag to whether that value is non-null. Reading a property whose flag is false throws
 * InvalidOperationException instead of returning null. ToDictionary and ToJson write only fields
 * that are set. FromJson fills only fields that are present and decode. The payload-byte methods
 * wrap both directions in UTF-8, and ManualGCodeCommandPubSub moves the message under its static
 * name, route scope, encoding and QoS.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// One flag per ManualGCodeCommand field; setters are internal, so code outside the assembly
    /// can read the flags but not change them.
    /// </summary>
    public sealed class ManualGCodeCommandValidity
    {
        [JsonPropertyName("header")] public bool Header { get; internal set; }
        [JsonPropertyName("gcode_content")] public bool Gcode_content { get; internal set; }
        [JsonPropertyName("command_id")] public bool Command_id { get; internal set; }
        [JsonPropertyName("source")] public bool Source { get; internal set; }
        [JsonPropertyName("priority")] public bool Priority { get; internal set; }
    }

    public sealed class ManualGCodeCommand : global::Dorrono.Generated.IDorronoJsonPayload<ManualGCodeCommand>, global::Dorrono.Generated.IDorronoPayload<ManualGCodeCommand>, global::Dorrono.Generated.IDorronoTopicMessage<ManualGCodeCommand>
    {
        /// <summary>
        /// Created with every flag false, so a new instance has no readable field until each one is
        /// assigned.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public global::Dorrono.Generated.ManualGCodeCommandValidity IsValid { get; } = new global::Dorrono.Generated.ManualGCodeCommandValidity();

        private global::Dorrono.Generated.RosHeader? _Header;
        [JsonPropertyName("header")]
        public global::Dorrono.Generated.RosHeader? Header
        {
            get => IsValid.Header ? _Header : throw new System.InvalidOperationException("ManualGCodeCommand.Header is not present in this payload");
            // Assigning null clears the flag, so a later read of Header throws rather than
            // returning null.
            set { _Header = value; IsValid.Header = value != null; }
        }

        private string? _Gcode_content;
        [JsonPropertyName("gcode_content")]
        public string? Gcode_content
        {
            get => IsValid.Gcode_content ? _Gcode_content : throw new System.InvalidOperationException("ManualGCodeCommand.Gcode_content is not present in this payload");
            set { _Gcode_content = value; IsValid.Gcode_content = value != null; }
        }

        private string? _Command_id;
        [JsonPropertyName("command_id")]
        public string? Command_id
        {
            get => IsValid.Command_id ? _Command_id : throw new System.InvalidOperationException("ManualGCodeCommand.Command_id is not present in this payload");
            set { _Command_id = value; IsValid.Command_id = value != null; }
        }

        private string? _Source;
        [JsonPropertyName("source")]
        public string? Source
        {
            get => IsValid.Source ? _Source : throw new System.InvalidOperationException("ManualGCodeCommand.Source is not present in this payload");
            set { _Source = value; IsValid.Source = value != null; }
        }

        private uint? _Priority;
        [JsonPropertyName("priority")]
        public uint? Priority
        {
            get => IsValid.Priority ? _Priority : throw new System.InvalidOperationException("ManualGCodeCommand.Priority is not present in this payload");
            set { _Priority = value; IsValid.Priority = value != null; }
        }

        public Dictionary<string, object?> ToDictionary()
        {
            var dict = new Dictionary<string, object?>();
            // The flag is tested first because the Header getter throws when it is false; the
            // header is nested as its own dictionary.
            if (IsValid.Header && Header != null) { dict["header"] = Header?.ToDictionary(); }
            if (IsValid.Gcode_content) { dict["gcode_content"] = Gcode_content; }
            if (IsValid.Command_id) { dict["command_id"] = Command_id; }
            if (IsValid.Source) { dict["source"] = Source; }
            if (IsValid.Priority) { dict["priority"] = Priority; }
            return dict;
        }

        /// <summary>
        /// Fields that are not set are left out rather than written as null; a command with only
        /// Command_id "c1" set serializes to {"command_id":"c1"}.
        /// </summary>
        public string ToJson() => JsonSerializer.Serialize(ToDictionary());

        public static ManualGCodeCommand? FromJson(string json)
        {
            // Malformed JSON makes JsonDocument.Parse throw, and that is not caught here; null is
            // returned only for well-formed JSON whose root is not an object, such as "[1]".
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new ManualGCodeCommand();
            // The header's raw text goes through RosHeader.FromJson; a null result leaves Header
            // absent.
            if (root.TryGetProperty("header", out var property_Header)) { var val = global::Dorrono.Generated.RosHeader.FromJson(property_Header.GetRawText()); if (val != null) { result.Header = val; result.IsValid.Header = true; } }
            // A value of the wrong kind, such as a number here, throws JsonException, which is
            // swallowed so the field stays absent; JSON null also leaves it absent.
            if (root.TryGetProperty("gcode_content", out var property_Gcode_content)) { try { var val = JsonSerializer.Deserialize<string?>(property_Gcode_content.GetRawText()); if (val != null) { result.Gcode_content = val; result.IsValid.Gcode_content = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("command_id", out var property_Command_id)) { try { var val = JsonSerializer.Deserialize<string?>(property_Command_id.GetRawText()); if (val != null) { result.Command_id = val; result.IsValid.Command_id = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("source", out var property_Source)) { try { var val = JsonSerializer.Deserialize<string?>(property_Source.GetRawText()); if (val != null) { result.Source = val; result.IsValid.Source = true; } } catch (JsonException) { } }
            // Priority is read as a non-nullable uint, so -1, 2.5 or null each throw and leave
            // Priority absent.
            if (root.TryGetProperty("priority", out var property_Priority)) { try { var val = JsonSerializer.Deserialize<uint>(property_Priority.GetRawText()); result.Priority = val; result.IsValid.Priority = true; } catch (JsonException) { } }
            return result;
        }

        /// <summary>
        /// UTF-8 bytes of ToJson; the receiving side reverses this in FromDorronoPayloadBytes.
        /// </summary>
        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        /// <summary>
        /// Encoding.UTF8 replaces invalid byte sequences instead of rejecting them; the resulting
        /// text then goes through FromJson, whose parse errors propagate.
        /// </summary>
        public static ManualGCodeCommand? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Name, scope, encoding and QoS below are what ManualGCodeCommandPubSub passes to the
        /// client.
        /// </summary>
        public static string DorronoMessageName => "manual_gcode_command";

        public static global::Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static global::Dorrono.dorrono_encoding_t DorronoEncoding => global::Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "subscribe";

        /// <summary>
        /// Used as the QoS when Publish gets no qos and the client is not a Session.
        /// </summary>
        public static uint DorronoQos => 0u;

        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Same publish and subscribe pattern as for MachineStatus, bound to ManualGCodeCommand's
    /// metadata.
    /// </summary>
    public static class ManualGCodeCommandPubSub
    {
        public static int Publish(global::Dorrono.IRawMessageClient client, global::Dorrono.Generated.ManualGCodeCommand message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // The Session path takes no QoS, so qos only affects other clients.
            if (client is global::Dorrono.Session session)
            {
                session.PublishReliableRawName(
                    global::Dorrono.Generated.ManualGCodeCommand.DorronoMessageName,
                    global::Dorrono.Generated.ManualGCodeCommand.DorronoRouteScope,
                    payload,
                    global::Dorrono.Generated.ManualGCodeCommand.DorronoEncoding);
            }
            else
            {
                client.PublishRawName(
                    global::Dorrono.Generated.ManualGCodeCommand.DorronoMessageName,
                    global::Dorrono.Generated.ManualGCodeCommand.DorronoRouteScope,
                    payload,
                    global::Dorrono.Generated.ManualGCodeCommand.DorronoEncoding,
                    qos ?? (int)global::Dorrono.Generated.ManualGCodeCommand.DorronoQos);
            }
            // Returns 0 on both paths.
            return 0;
        }

        public static global::Dorrono.Subscription Subscribe(
            global::Dorrono.IRawMessageClient client,
            System.Action<global::Dorrono.Generated.ManualGCodeCommand> callback)
        {
            return client.SubscribeRawName(
                global::Dorrono.Generated.ManualGCodeCommand.DorronoMessageName,
                global::Dorrono.Generated.ManualGCodeCommand.DorronoRouteScope,
                (topicName, payload, payloadSize, userData) =>
                {
                    // Only the first payloadSize bytes are decoded; a null result is dropped
                    // without calling the callback.
                    var message = global::Dorrono.Generated.ManualGCodeCommand.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                    if (message != null)
                    {
                        callback(message);
                    }
                });
        }
    }
}
