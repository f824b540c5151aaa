using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated
{
    /// <summary>
    /// Message metadata for machine_tool_slot_item
    /// </summary>
    public sealed class MachineToolSlotItemValidity
    {
        /// <summary>
        /// Each flag is true while the matching MachineToolSlotItem field holds a value. All of
        /// them start false, so a new item counts as empty and serializes to {}.
        /// </summary>
        [JsonPropertyName("tool_number")]
        public bool Tool_number { get; internal set; }
        [JsonPropertyName("installed")]
        public bool Installed { get; internal set; }
        [JsonPropertyName("info_valid")]
        public bool Info_valid { get; internal set; }
        [JsonPropertyName("tool_name")]
        public bool Tool_name { get; internal set; }
        [JsonPropertyName("tool_kind")]
        public bool Tool_kind { get; internal set; }
        [JsonPropertyName("diameter_mm")]
        public bool Diameter_mm { get; internal set; }
    }

    /// <summary>
    /// A message.  Provides objects to ensure all required fields are present
    /// when building
    /// </summary>
    public sealed class MachineToolSlotItem : IDorronoJsonPayload<MachineToolSlotItem>, IDorronoPayload<MachineToolSlotItem>, IDorronoTopicMessage<MachineToolSlotItem>
    {
        /// <summary>
        /// Object that contains validity information for the message (which fields are set)
        /// </summary>
        [JsonPropertyName("is_valid")]
        public MachineToolSlotItemValidity IsValid { get; } = new MachineToolSlotItemValidity();

        /// <summary>
        /// The backing fields start null and are read only through their properties, which gate
        /// access on IsValid.
        /// </summary>
        private System.UInt32? _Tool_number = null;
        /// <summary>
        /// field tool_number found in this payload
        /// </summary>
        [JsonPropertyName("tool_number")]
        public System.UInt32? Tool_number
        {
            get
            {
                // Throws instead of returning null, so an absent tool_number is never mistaken for
                // a stored value.
                if (!IsValid.Tool_number)
                {
                    throw new InvalidOperationException("MachineToolSlotItem.Tool_number is not present in this payload");
                }
                return _Tool_number;
            }
            set
            {
                _Tool_number = value;
                // HasValue drives the flag: setting 0 keeps the field present and emits 0, while
                // setting null marks it absent and drops it from the output.
                IsValid.Tool_number = value.HasValue;
            }
        }

        private System.Boolean? _Installed = null;
        /// <summary>
        /// field installed found in this payload
        /// </summary>
        [JsonPropertyName("installed")]
        public System.Boolean? Installed
        {
            get
            {
                if (!IsValid.Installed)
                {
                    throw new InvalidOperationException("MachineToolSlotItem.Installed is not present in this payload");
                }
                return _Installed;
            }
            set
            {
                _Installed = value;
                // False counts as a value, so installed=false is written as false rather than left
                // out; only null clears the flag.
                IsValid.Installed = value.HasValue;
            }
        }

        private System.Boolean? _Info_valid = null;
        /// <summary>
        /// field info_valid found in this payload
        /// </summary>
        [JsonPropertyName("info_valid")]
        public System.Boolean? Info_valid
        {
            get
            {
                if (!IsValid.Info_valid)
                {
                    throw new InvalidOperationException("MachineToolSlotItem.Info_valid is not present in this payload");
                }
                return _Info_valid;
            }
            set
            {
                _Info_valid = value;
                // Same rule as installed: a caller that must tell false apart from absent has to
                // test IsValid.Info_valid.
                IsValid.Info_valid = value.HasValue;
            }
        }

        private string? _Tool_name = null;
        /// <summary>
        /// field tool_name found in this payload
        /// </summary>
        [JsonPropertyName("tool_name")]
        public string? Tool_name
        {
            get
            {
                if (!IsValid.Tool_name)
                {
                    throw new InvalidOperationException("MachineToolSlotItem.Tool_name is not present in this payload");
                }
                return _Tool_name;
            }
            set
            {
                _Tool_name = value;
                // Strings use a null test instead of HasValue, so an empty tool_name still counts
                // as present and is written as "".
                IsValid.Tool_name = value is not null;
            }
        }

        private System.Int32? _Tool_kind = null;
        /// <summary>
        /// field tool_kind found in this payload
        /// </summary>
        [JsonPropertyName("tool_kind")]
        public System.Int32? Tool_kind
        {
            get
            {
                if (!IsValid.Tool_kind)
                {
                    throw new InvalidOperationException("MachineToolSlotItem.Tool_kind is not present in this payload");
                }
                return _Tool_kind;
            }
            set
            {
                _Tool_kind = value;
                // Tool_kind is a signed Int32, so negative kinds are stored and emitted unchanged.
                IsValid.Tool_kind = value.HasValue;
            }
        }

        private System.Double? _Diameter_mm = null;
        /// <summary>
        /// field diameter_mm found in this payload
        /// </summary>
        [JsonPropertyName("diameter_mm")]
        public System.Double? Diameter_mm
        {
            get
            {
                if (!IsValid.Diameter_mm)
                {
                    throw new InvalidOperationException("MachineToolSlotItem.Diameter_mm is not present in this payload");
                }
                return _Diameter_mm;
            }
            set
            {
                _Diameter_mm = value;
                // A diameter of 0.0 is a value and keeps the field present.
                IsValid.Diameter_mm = value.HasValue;
            }
        }

        /// <summary>
        /// Builds the output from flagged fields only, so an item with nothing set gives an empty
        /// dictionary. Each read sits behind its own flag check, so the getters do not throw here.
        /// The ! on these nullable structs boxes the underlying number or bool.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var outputDict = new Dictionary<string, object>();
            if (IsValid.Tool_number)
            {
                outputDict["tool_number"] = Tool_number!;
            }
            if (IsValid.Installed)
            {
                outputDict["installed"] = Installed!;
            }
            if (IsValid.Info_valid)
            {
                outputDict["info_valid"] = Info_valid!;
            }
            if (IsValid.Tool_name)
            {
                outputDict["tool_name"] = Tool_name!;
            }
            if (IsValid.Tool_kind)
            {
                outputDict["tool_kind"] = Tool_kind!;
            }
            if (IsValid.Diameter_mm)
            {
                outputDict["diameter_mm"] = Diameter_mm!;
            }
            return outputDict;
        }

        /// <summary>
        /// Serializes the dictionary rather than the object, so IsValid does not appear in the
        /// output. The keys equal the names FromJson looks up, so ToJson followed by FromJson
        /// restores the same set of present fields.
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Malformed text makes JsonDocument.Parse throw a JsonException out of this method. A root
        /// that is valid JSON but not an object returns null.
        /// </summary>
        public static MachineToolSlotItem? FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            JsonElement root = document.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // Each member is read on its own, and a failure skips only that field. For example,
            // with {"tool_number":5,"installed":"yes"}, tool_number is set to 5, while installed
            // does not parse as a bool and stays absent. Unknown members are ignored.
            MachineToolSlotItem message = new MachineToolSlotItem();

            if (root.TryGetProperty("tool_number", out var tool_numberElement))
            {
                try
                {
                    // Deserializing into UInt32 throws a JsonException for values such as -1, 2.5,
                    // "5" or null. The empty catch turns that into an absent field.
                    System.UInt32 tool_number = JsonSerializer.Deserialize<System.UInt32>(tool_numberElement.GetRawText())!;
                    message.Tool_number = tool_number;
                    message.IsValid.Tool_number = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("installed", out var installedElement))
            {
                try
                {
                    // Only the literals true and false parse; 1, 0 or "true" throw and leave
                    // installed absent.
                    System.Boolean installed = JsonSerializer.Deserialize<System.Boolean>(installedElement.GetRawText())!;
                    message.Installed = installed;
                    message.IsValid.Installed = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("info_valid", out var info_validElement))
            {
                try
                {
                    System.Boolean info_valid = JsonSerializer.Deserialize<System.Boolean>(info_validElement.GetRawText())!;
                    message.Info_valid = info_valid;
                    message.IsValid.Info_valid = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("tool_name", out var tool_nameElement))
            {
                try
                {
                    // A JSON null yields a null string here, so "tool_name":null leaves the field
                    // absent without throwing. A non-string such as 12 throws and is also skipped.
                    System.String? tool_name = JsonSerializer.Deserialize<System.String?>(tool_nameElement.GetRawText());
                    if (tool_name is not null)
                    {
                        message.Tool_name = tool_name;
                        message.IsValid.Tool_name = true;
                    }
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("tool_kind", out var tool_kindElement))
            {
                try
                {
                    // Tool_kind must be a whole number within Int32 range; 3000000000 throws and
                    // is skipped.
                    System.Int32 tool_kind = JsonSerializer.Deserialize<System.Int32>(tool_kindElement.GetRawText())!;
                    message.Tool_kind = tool_kind;
                    message.IsValid.Tool_kind = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("diameter_mm", out var diameter_mmElement))
            {
                try
                {
                    // Both 6 and 6.35 parse as Double. A quoted "6.35" throws under the default
                    // options and leaves diameter_mm absent.
                    System.Double diameter_mm = JsonSerializer.Deserialize<System.Double>(diameter_mmElement.GetRawText())!;
                    message.Diameter_mm = diameter_mm;
                    message.IsValid.Diameter_mm = true;
                }
                catch (JsonException) { }
            }

            // The item is returned even when no member parsed, in which case all its flags are
            // false.
            return message;
        }

        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        /// <summary>
        /// Decodes the bytes as UTF-8 before parsing, so it returns null or throws in the same
        /// cases as FromJson.
        /// </summary>
        public static MachineToolSlotItem? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

        /// <summary>
        /// Publish and Subscribe address the topic by this name together with DorronoRouteScope, so
        /// a subscriber receives items only when both values match the publisher's.
        /// </summary>
        public static string DorronoMessageName => "machine_tool_slot_item";

        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "";

        public static uint DorronoQos => 0;

        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Helper class to publish messages of type MachineToolSlotItem
    /// </summary>
    public static class MachineToolSlotItemPubSub
    {
        /// <summary>
        /// Encodes the item once. It then sends through PublishReliableRawName when the client is a
        /// Session and through PublishRawName otherwise. Only the second path passes qos, with null
        /// becoming 0, and the method returns 0 on both paths.
        /// </summary>
        public static int Publish(IRawMessageClient client, MachineToolSlotItem message, int? qos = null)
        {
            var encodedObject = message.ToDorronoPayloadBytes();
            var sdkSession = client as Session;

            if (sdkSession != null)
            {
                sdkSession.PublishReliableRawName(
                    MachineToolSlotItem.DorronoMessageName,
                    MachineToolSlotItem.DorronoRouteScope,
                    encodedObject,
                    MachineToolSlotItem.DorronoEncoding
                );
            }
            else
            {
                client.PublishRawName(
                    MachineToolSlotItem.DorronoMessageName,
                    MachineToolSlotItem.DorronoRouteScope,
                    encodedObject,
                    MachineToolSlotItem.DorronoEncoding,
                    qos ?? 0
                );
            }

            return 0;
        }
        /// <summary>
        /// Subscribes to messages of type MachineToolSlotItem
        /// </summary>
        /// <param name="client">The client to use</param>
        /// <param name="callback">The callback executed when a matching message is received</param>
        /// <returns>An object representing the subscription</returns>
        public static Subscription Subscribe(IRawMessageClient client, Action<MachineToolSlotItem> callback)
        {
            // Registers a raw handler under the message name and scope. The handler decodes each
            // payload and invokes callback only when decoding returns an item, so a payload whose
            // JSON root is not an object never reaches the callback.
            return client.SubscribeRawName(
                MachineToolSlotItem.DorronoMessageName,
                MachineToolSlotItem.DorronoRouteScope,
                (topicName, payload, payloadSize, userData) =>
                {
                    // Only the first payloadSize bytes are decoded, so any extra bytes in the
                    // buffer are ignored. Malformed JSON throws from inside this handler.
                    var decodedMessage = MachineToolSlotItem.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                    if (decodedMessage is not null)
                    {
                        callback(decodedMessage);
                    }
                },
                null
            );
        }
    }
}
