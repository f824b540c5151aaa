/*
 * Carries a thirteen-field record that pairs values named for a file tool with values named for a
 * machine tool, plus match results. It converts the record between presence-tracked properties and
 * a JSON object sent as UTF-8 bytes, and publishes or subscribes to it by message name under
 * global route scope. Each setter stores a value and sets the matching
 * MachiningToolCheckItemValidity flag from whether it is non-null, and each getter throws
 * InvalidOperationException while that flag is clear. ToDictionary and ToJson write only flagged
 * fields, and FromJson flags only members that parse as the declared type, so a round trip keeps
 * exactly the present fields. MachiningToolCheckItemPubSub encodes and decodes through the payload
 * byte methods.
 */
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
    /// Message metadata for machining_tool_check_item
    /// </summary>
    public sealed class MachiningToolCheckItemValidity
    {
        /// <summary>
        /// There is one flag per field of MachiningToolCheckItem, true while that field holds a
        /// value. All thirteen start false, so a new item serializes to {}. The setters are
        /// internal, so code outside this assembly changes them only through the item's properties
        /// or FromJson.
        /// </summary>
        [JsonPropertyName("tool_number")]
        public bool Tool_number { get; internal set; }
        [JsonPropertyName("file_tool_name")]
        public bool File_tool_name { get; internal set; }
        [JsonPropertyName("file_tool_kind")]
        public bool File_tool_kind { get; internal set; }
        [JsonPropertyName("file_diameter_mm")]
        public bool File_diameter_mm { get; internal set; }
        [JsonPropertyName("machine_installed")]
        public bool Machine_installed { get; internal set; }
        [JsonPropertyName("machine_info_valid")]
        public bool Machine_info_valid { get; internal set; }
        [JsonPropertyName("machine_tool_name")]
        public bool Machine_tool_name { get; internal set; }
        [JsonPropertyName("machine_tool_kind")]
        public bool Machine_tool_kind { get; internal set; }
        [JsonPropertyName("machine_diameter_mm")]
        public bool Machine_diameter_mm { get; internal set; }
        [JsonPropertyName("matched")]
        public bool Matched { get; internal set; }
        [JsonPropertyName("mismatch_flags")]
        public bool Mismatch_flags { get; internal set; }
        [JsonPropertyName("resolved_machine_tool_number")]
        public bool Resolved_machine_tool_number { get; internal set; }
        [JsonPropertyName("match_type")]
        public bool Match_type { get; internal set; }
    }

    /// <summary>
    /// A message.  Provides objects to ensure all required fields are present
    /// when building
    /// </summary>
    public sealed class MachiningToolCheckItem : IDorronoJsonPayload<MachiningToolCheckItem>, IDorronoPayload<MachiningToolCheckItem>, IDorronoTopicMessage<MachiningToolCheckItem>
    {
        /// <summary>
        /// Object that contains validity information for the message (which fields are set)
        /// </summary>
        [JsonPropertyName("is_valid")]
        public MachiningToolCheckItemValidity IsValid { get; } = new MachiningToolCheckItemValidity();

        /// <summary>
        /// The backing fields start null and are reached only through their properties, which check
        /// IsValid before returning them.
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
                // Throws rather than returning null, so callers test IsValid.Tool_number before
                // reading; the same holds for every getter below.
                if (!IsValid.Tool_number)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Tool_number is not present in this payload");
                }
                return _Tool_number;
            }
            set
            {
                _Tool_number = value;
                // HasValue drives the flag: setting 0 keeps tool_number present and emits 0, while
                // setting null marks it absent and removes it from ToDictionary.
                IsValid.Tool_number = value.HasValue;
            }
        }

        private string? _File_tool_name = null;
        /// <summary>
        /// field file_tool_name found in this payload
        /// </summary>
        [JsonPropertyName("file_tool_name")]
        public string? File_tool_name
        {
            get
            {
                if (!IsValid.File_tool_name)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.File_tool_name is not present in this payload");
                }
                return _File_tool_name;
            }
            set
            {
                _File_tool_name = value;
                // Reference-type fields use a null test, so an empty file_tool_name counts as
                // present and is written as "".
                IsValid.File_tool_name = value is not null;
            }
        }

        private System.Int32? _File_tool_kind = null;
        /// <summary>
        /// field file_tool_kind found in this payload
        /// </summary>
        [JsonPropertyName("file_tool_kind")]
        public System.Int32? File_tool_kind
        {
            get
            {
                if (!IsValid.File_tool_kind)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.File_tool_kind is not present in this payload");
                }
                return _File_tool_kind;
            }
            set
            {
                _File_tool_kind = value;
                // File_tool_kind is a signed Int32, so negative values such as -1 are stored and
                // emitted unchanged.
                IsValid.File_tool_kind = value.HasValue;
            }
        }

        private System.Double? _File_diameter_mm = null;
        /// <summary>
        /// field file_diameter_mm found in this payload
        /// </summary>
        [JsonPropertyName("file_diameter_mm")]
        public System.Double? File_diameter_mm
        {
            get
            {
                if (!IsValid.File_diameter_mm)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.File_diameter_mm is not present in this payload");
                }
                return _File_diameter_mm;
            }
            set
            {
                _File_diameter_mm = value;
                // A diameter of 0.0 is a value and keeps the field present; only null clears it.
                IsValid.File_diameter_mm = value.HasValue;
            }
        }

        private System.Boolean? _Machine_installed = null;
        /// <summary>
        /// field machine_installed found in this payload
        /// </summary>
        [JsonPropertyName("machine_installed")]
        public System.Boolean? Machine_installed
        {
            get
            {
                if (!IsValid.Machine_installed)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Machine_installed is not present in this payload");
                }
                return _Machine_installed;
            }
            set
            {
                _Machine_installed = value;
                // False counts as a value, so machine_installed=false is written as false rather
                // than left out.
                IsValid.Machine_installed = value.HasValue;
            }
        }

        private System.Boolean? _Machine_info_valid = null;
        /// <summary>
        /// field machine_info_valid found in this payload
        /// </summary>
        [JsonPropertyName("machine_info_valid")]
        public System.Boolean? Machine_info_valid
        {
            get
            {
                if (!IsValid.Machine_info_valid)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Machine_info_valid is not present in this payload");
                }
                return _Machine_info_valid;
            }
            set
            {
                _Machine_info_valid = value;
                // Same rule as machine_installed: telling false apart from absent requires
                // IsValid.Machine_info_valid.
                IsValid.Machine_info_valid = value.HasValue;
            }
        }

        private string? _Machine_tool_name = null;
        /// <summary>
        /// field machine_tool_name found in this payload
        /// </summary>
        [JsonPropertyName("machine_tool_name")]
        public string? Machine_tool_name
        {
            get
            {
                if (!IsValid.Machine_tool_name)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Machine_tool_name is not present in this payload");
                }
                return _Machine_tool_name;
            }
            set
            {
                _Machine_tool_name = value;
                // As with file_tool_name, only null clears the flag; an empty string stays
                // present.
                IsValid.Machine_tool_name = value is not null;
            }
        }

        private System.Int32? _Machine_tool_kind = null;
        /// <summary>
        /// field machine_tool_kind found in this payload
        /// </summary>
        [JsonPropertyName("machine_tool_kind")]
        public System.Int32? Machine_tool_kind
        {
            get
            {
                if (!IsValid.Machine_tool_kind)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Machine_tool_kind is not present in this payload");
                }
                return _Machine_tool_kind;
            }
            set
            {
                _Machine_tool_kind = value;
                // Same signed Int32 rule as file_tool_kind.
                IsValid.Machine_tool_kind = value.HasValue;
            }
        }

        private System.Double? _Machine_diameter_mm = null;
        /// <summary>
        /// field machine_diameter_mm found in this payload
        /// </summary>
        [JsonPropertyName("machine_diameter_mm")]
        public System.Double? Machine_diameter_mm
        {
            get
            {
                if (!IsValid.Machine_diameter_mm)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Machine_diameter_mm is not present in this payload");
                }
                return _Machine_diameter_mm;
            }
            set
            {
                _Machine_diameter_mm = value;
                // Same rule as file_diameter_mm: 0.0 is present, null is absent.
                IsValid.Machine_diameter_mm = value.HasValue;
            }
        }

        private System.Boolean? _Matched = null;
        /// <summary>
        /// field matched found in this payload
        /// </summary>
        [JsonPropertyName("matched")]
        public System.Boolean? Matched
        {
            get
            {
                if (!IsValid.Matched)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Matched is not present in this payload");
                }
                return _Matched;
            }
            set
            {
                _Matched = value;
                // A caller that must distinguish a false match from a missing one has to test
                // IsValid.Matched, because reading Matched while absent throws.
                IsValid.Matched = value.HasValue;
            }
        }

        private System.UInt32? _Mismatch_flags = null;
        /// <summary>
        /// field mismatch_flags found in this payload
        /// </summary>
        [JsonPropertyName("mismatch_flags")]
        public System.UInt32? Mismatch_flags
        {
            get
            {
                if (!IsValid.Mismatch_flags)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Mismatch_flags is not present in this payload");
                }
                return _Mismatch_flags;
            }
            set
            {
                _Mismatch_flags = value;
                // Mismatch_flags is stored and emitted as one UInt32, so 0 is a present value
                // distinct from absent; this class reads no individual bits of it.
                IsValid.Mismatch_flags = value.HasValue;
            }
        }

        private System.UInt32? _Resolved_machine_tool_number = null;
        /// <summary>
        /// field resolved_machine_tool_number found in this payload
        /// </summary>
        [JsonPropertyName("resolved_machine_tool_number")]
        public System.UInt32? Resolved_machine_tool_number
        {
            get
            {
                if (!IsValid.Resolved_machine_tool_number)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Resolved_machine_tool_number is not present in this payload");
                }
                return _Resolved_machine_tool_number;
            }
            set
            {
                _Resolved_machine_tool_number = value;
                // Unsigned, so no negative number can be stored here; FromJson leaves a negative
                // resolved_machine_tool_number absent.
                IsValid.Resolved_machine_tool_number = value.HasValue;
            }
        }

        private System.UInt32? _Match_type = null;
        /// <summary>
        /// field match_type found in this payload
        /// </summary>
        [JsonPropertyName("match_type")]
        public System.UInt32? Match_type
        {
            get
            {
                if (!IsValid.Match_type)
                {
                    throw new InvalidOperationException("MachiningToolCheckItem.Match_type is not present in this payload");
                }
                return _Match_type;
            }
            set
            {
                _Match_type = value;
                // Same unsigned rule as the other UInt32 fields.
                IsValid.Match_type = value.HasValue;
            }
        }

        /// <summary>
        /// Builds the output from flagged fields only, so an item with no fields set gives an empty
        /// dictionary. Each property read sits behind its own flag check, so no getter throws here.
        /// The ! applied to a nullable struct boxes the underlying number or bool.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var outputDict = new Dictionary<string, object>();
            if (IsValid.Tool_number)
            {
                outputDict["tool_number"] = Tool_number!;
            }
            if (IsValid.File_tool_name)
            {
                outputDict["file_tool_name"] = File_tool_name!;
            }
            if (IsValid.File_tool_kind)
            {
                outputDict["file_tool_kind"] = File_tool_kind!;
            }
            if (IsValid.File_diameter_mm)
            {
                outputDict["file_diameter_mm"] = File_diameter_mm!;
            }
            if (IsValid.Machine_installed)
            {
                outputDict["machine_installed"] = Machine_installed!;
            }
            if (IsValid.Machine_info_valid)
            {
                outputDict["machine_info_valid"] = Machine_info_valid!;
            }
            // Names are added only when present, so an empty machine_tool_name is written as ""
            // while a cleared one has no key.
            if (IsValid.Machine_tool_name)
            {
                outputDict["machine_tool_name"] = Machine_tool_name!;
            }
            if (IsValid.Machine_tool_kind)
            {
                outputDict["machine_tool_kind"] = Machine_tool_kind!;
            }
            if (IsValid.Machine_diameter_mm)
            {
                outputDict["machine_diameter_mm"] = Machine_diameter_mm!;
            }
            // Example: with only tool_number=7 and matched=false set, the dictionary holds exactly
            // tool_number→7 and matched→false, and ToJson writes those two keys.
            if (IsValid.Matched)
            {
                outputDict["matched"] = Matched!;
            }
            if (IsValid.Mismatch_flags)
            {
                outputDict["mismatch_flags"] = Mismatch_flags!;
            }
            if (IsValid.Resolved_machine_tool_number)
            {
                outputDict["resolved_machine_tool_number"] = Resolved_machine_tool_number!;
            }
            if (IsValid.Match_type)
            {
                outputDict["match_type"] = Match_type!;
            }
            return outputDict;
        }

        /// <summary>
        /// Serializes the dictionary rather than the object, so IsValid is not part of the output.
        /// The keys equal the names FromJson reads, so a round trip keeps the same present fields.
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Malformed text makes JsonDocument.Parse throw a JsonException out of this method. A root
        /// that is an array, number, string or null returns null instead of an item.
        /// </summary>
        public static MachiningToolCheckItem? FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            JsonElement root = document.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // Each member is read on its own, and a failure skips only that field, so one bad
            // value leaves the others intact. Members not named below are ignored.
            MachiningToolCheckItem message = new MachiningToolCheckItem();

            if (root.TryGetProperty("tool_number", out var tool_numberElement))
            {
                try
                {
                    // UInt32 rejects -1, 2.5, "7" and null with a JsonException, which the empty
                    // catch below absorbs, leaving tool_number absent.
                    System.UInt32 tool_number = JsonSerializer.Deserialize<System.UInt32>(tool_numberElement.GetRawText())!;
                    message.Tool_number = tool_number;
                    message.IsValid.Tool_number = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("file_tool_name", out var file_tool_nameElement))
            {
                try
                {
                    // Deserializing to string returns null for a JSON null, which leaves the field
                    // absent without an exception. A non-string such as 12 throws and is skipped.
                    System.String? file_tool_name = JsonSerializer.Deserialize<System.String?>(file_tool_nameElement.GetRawText());
                    if (file_tool_name is not null)
                    {
                        message.File_tool_name = file_tool_name;
                        message.IsValid.File_tool_name = true;
                    }
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("file_tool_kind", out var file_tool_kindElement))
            {
                try
                {
                    // Values beyond Int32 range, such as 2147483648, throw and leave
                    // file_tool_kind absent.
                    System.Int32 file_tool_kind = JsonSerializer.Deserialize<System.Int32>(file_tool_kindElement.GetRawText())!;
                    message.File_tool_kind = file_tool_kind;
                    message.IsValid.File_tool_kind = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("file_diameter_mm", out var file_diameter_mmElement))
            {
                try
                {
                    // Both 6 and 6.35 parse as Double. A quoted "6.35" throws under the default
                    // options and leaves file_diameter_mm absent.
                    System.Double file_diameter_mm = JsonSerializer.Deserialize<System.Double>(file_diameter_mmElement.GetRawText())!;
                    message.File_diameter_mm = file_diameter_mm;
                    message.IsValid.File_diameter_mm = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("machine_installed", out var machine_installedElement))
            {
                try
                {
                    // Only the literals true and false parse; 1, 0 or "true" throw and leave
                    // machine_installed absent.
                    System.Boolean machine_installed = JsonSerializer.Deserialize<System.Boolean>(machine_installedElement.GetRawText())!;
                    message.Machine_installed = machine_installed;
                    message.IsValid.Machine_installed = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("machine_info_valid", out var machine_info_validElement))
            {
                try
                {
                    // Same bool rules as machine_installed.
                    System.Boolean machine_info_valid = JsonSerializer.Deserialize<System.Boolean>(machine_info_validElement.GetRawText())!;
                    message.Machine_info_valid = machine_info_valid;
                    message.IsValid.Machine_info_valid = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("machine_tool_name", out var machine_tool_nameElement))
            {
                try
                {
                    // As with file_tool_name, a JSON null or a non-string leaves machine_tool_name
                    // absent.
                    System.String? machine_tool_name = JsonSerializer.Deserialize<System.String?>(machine_tool_nameElement.GetRawText());
                    if (machine_tool_name is not null)
                    {
                        message.Machine_tool_name = machine_tool_name;
                        message.IsValid.Machine_tool_name = true;
                    }
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("machine_tool_kind", out var machine_tool_kindElement))
            {
                try
                {
                    // Same Int32 range rule as file_tool_kind.
                    System.Int32 machine_tool_kind = JsonSerializer.Deserialize<System.Int32>(machine_tool_kindElement.GetRawText())!;
                    message.Machine_tool_kind = machine_tool_kind;
                    message.IsValid.Machine_tool_kind = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("machine_diameter_mm", out var machine_diameter_mmElement))
            {
                try
                {
                    // Same Double rule as file_diameter_mm.
                    System.Double machine_diameter_mm = JsonSerializer.Deserialize<System.Double>(machine_diameter_mmElement.GetRawText())!;
                    message.Machine_diameter_mm = machine_diameter_mm;
                    message.IsValid.Machine_diameter_mm = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("matched", out var matchedElement))
            {
                try
                {
                    // A missing or unparseable matched leaves IsValid.Matched false, so reading
                    // Matched afterwards throws rather than defaulting to false.
                    System.Boolean matched = JsonSerializer.Deserialize<System.Boolean>(matchedElement.GetRawText())!;
                    message.Matched = matched;
                    message.IsValid.Matched = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("mismatch_flags", out var mismatch_flagsElement))
            {
                try
                {
                    // Accepts whole numbers from 0 through 4294967295; anything negative, larger
                    // or fractional is skipped.
                    System.UInt32 mismatch_flags = JsonSerializer.Deserialize<System.UInt32>(mismatch_flagsElement.GetRawText())!;
                    message.Mismatch_flags = mismatch_flags;
                    message.IsValid.Mismatch_flags = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("resolved_machine_tool_number", out var resolved_machine_tool_numberElement))
            {
                try
                {
                    // Same UInt32 rule as mismatch_flags.
                    System.UInt32 resolved_machine_tool_number = JsonSerializer.Deserialize<System.UInt32>(resolved_machine_tool_numberElement.GetRawText())!;
                    message.Resolved_machine_tool_number = resolved_machine_tool_number;
                    message.IsValid.Resolved_machine_tool_number = true;
                }
                catch (JsonException) { }
            }

            if (root.TryGetProperty("match_type", out var match_typeElement))
            {
                try
                {
                    // Same UInt32 rule; match_type is kept as a raw number without further checks.
                    System.UInt32 match_type = JsonSerializer.Deserialize<System.UInt32>(match_typeElement.GetRawText())!;
                    message.Match_type = match_type;
                    message.IsValid.Match_type = true;
                }
                catch (JsonException) { }
            }

            // The item is returned even when no member parsed, in which case all thirteen flags
            // are false.
            return message;
        }

        /// <summary>
        /// The wire form is the UTF-8 bytes of ToJson, so it matches the JSON encoding declared in
        /// DorronoEncoding.
        /// </summary>
        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        /// <summary>
        /// Decodes the bytes as UTF-8 before parsing, so it returns null or throws in the same
        /// cases as FromJson.
        /// </summary>
        public static MachiningToolCheckItem? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

        /// <summary>
        /// Publish and Subscribe address the topic by this name together with DorronoRouteScope, so
        /// a subscriber receives items only when both values match the publisher's.
        /// </summary>
        public static string DorronoMessageName => "machining_tool_check_item";

        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

        /// <summary>
        /// Direction is empty, QoS is 0 and retain is false for this message. Publish below takes
        /// QoS from its own argument and does not read DorronoQos.
        /// </summary>
        public static string DorronoDirection => "";

        public static uint DorronoQos => 0;

        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Helper class to publish messages of type MachiningToolCheckItem
    /// </summary>
    public static class MachiningToolCheckItemPubSub
    {
        /// <summary>
        /// Encodes the item once and picks a send path by client type. The qos argument reaches
        /// only the PublishRawName path, where null becomes 0.
        /// </summary>
        public static int Publish(IRawMessageClient client, MachiningToolCheckItem message, int? qos = null)
        {
            var encodedObject = message.ToDorronoPayloadBytes();
            // The as-cast yields null for any client that is not a Session, which selects the
            // PublishRawName branch.
            var sdkSession = client as Session;

            if (sdkSession != null)
            {
                // This call takes no QoS argument, so qos has no effect when the client is a
                // Session.
                sdkSession.PublishReliableRawName(
                    MachiningToolCheckItem.DorronoMessageName,
                    MachiningToolCheckItem.DorronoRouteScope,
                    encodedObject,
                    MachiningToolCheckItem.DorronoEncoding
                );
            }
            else
            {
                client.PublishRawName(
                    MachiningToolCheckItem.DorronoMessageName,
                    MachiningToolCheckItem.DorronoRouteScope,
                    encodedObject,
                    MachiningToolCheckItem.DorronoEncoding,
                    qos ?? 0
                );
            }

            // Returns 0 on both paths; the results of the publish calls are not examined.
            return 0;
        }
        /// <summary>
        /// Subscribes to messages of type MachiningToolCheckItem
        /// </summary>
        /// <param name="client">The client to use</param>
        /// <param name="callback">The callback executed when a matching message is received</param>
        /// <returns>An object representing the subscription</returns>
        public static Subscription Subscribe(IRawMessageClient client, Action<MachiningToolCheckItem> callback)
        {
            // Registers a raw handler under the message name and scope. The handler decodes each
            // payload and invokes callback only when decoding returns an item, so a payload whose
            // JSON root is not an object never reaches the callback.
            return client.SubscribeRawName(
                MachiningToolCheckItem.DorronoMessageName,
                MachiningToolCheckItem.DorronoRouteScope,
                (topicName, payload, payloadSize, userData) =>
                {
                    // Only the first payloadSize bytes are decoded, so any extra bytes in the
                    // buffer are ignored. Malformed JSON throws from inside this handler.
                    var decodedMessage = MachiningToolCheckItem.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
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
