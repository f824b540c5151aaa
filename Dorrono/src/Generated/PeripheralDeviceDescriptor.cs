/*
 * Holds a device description whose fields are each either present or absent, and converts it to
 * and from a key-to-value dictionary, JSON text and UTF-8 bytes. Each property setter records
 * presence in the IsValid flags, and each getter throws InvalidOperationException when its flag is
 * off, so callers check IsValid before reading. ToDictionary writes only flagged fields, turning
 * the nested action and status lists into lists of their own dictionaries, and ToJson serializes
 * that dictionary. FromJson goes the other way and reads each key on its own, so one bad value
 * leaves only that field absent. The byte methods wrap ToJson and FromJson in UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// Presence is tracked per field, so an absent field and one holding a default such as 0 or
    /// false are told apart: Online set to false reads back false, while Online never set throws.
    /// </summary>
    public sealed class PeripheralDeviceDescriptor : IDorronoJsonPayload<PeripheralDeviceDescriptor>, IDorronoPayload<PeripheralDeviceDescriptor>
    {
        [JsonPropertyName("device_id")]
        public string Device_id
        {
            // Reads throw rather than return null when the flag is off, so a key missing from
            // parsed JSON shows up at the first access instead of as a silent null.
            get => IsValid.Device_id ? _Device_id : throw new InvalidOperationException("PeripheralDeviceDescriptor.Device_id is not present in this payload");
            set
            {
                _Device_id = value;
                // Assigning null clears presence, so a later read throws and ToDictionary omits
                // the key; every other property here follows this same getter and setter pattern.
                IsValid.Device_id = value != null;
            }
        }
        private string _Device_id;

        [JsonPropertyName("display_name")]
        public string Display_name
        {
            get => IsValid.Display_name ? _Display_name : throw new InvalidOperationException("PeripheralDeviceDescriptor.Display_name is not present in this payload");
            set
            {
                _Display_name = value;
                IsValid.Display_name = value != null;
            }
        }
        private string _Display_name;

        [JsonPropertyName("driver_name")]
        public string Driver_name
        {
            get => IsValid.Driver_name ? _Driver_name : throw new InvalidOperationException("PeripheralDeviceDescriptor.Driver_name is not present in this payload");
            set
            {
                _Driver_name = value;
                IsValid.Driver_name = value != null;
            }
        }
        private string _Driver_name;

        [JsonPropertyName("power_domain")]
        public string Power_domain
        {
            get => IsValid.Power_domain ? _Power_domain : throw new InvalidOperationException("PeripheralDeviceDescriptor.Power_domain is not present in this payload");
            set
            {
                _Power_domain = value;
                IsValid.Power_domain = value != null;
            }
        }
        private string _Power_domain;

        [JsonPropertyName("interaction_model")]
        public uint? Interaction_model
        {
            // When the flag is on, the stored value is non-null, because this setter turns the
            // flag on only for a non-null assignment.
            get => IsValid.Interaction_model ? _Interaction_model : throw new InvalidOperationException("PeripheralDeviceDescriptor.Interaction_model is not present in this payload");
            set
            {
                _Interaction_model = value;
                IsValid.Interaction_model = value != null;
            }
        }
        private uint? _Interaction_model;

        [JsonPropertyName("online")]
        public bool? Online
        {
            get => IsValid.Online ? _Online : throw new InvalidOperationException("PeripheralDeviceDescriptor.Online is not present in this payload");
            set
            {
                _Online = value;
                IsValid.Online = value != null;
            }
        }
        private bool? _Online;

        [JsonPropertyName("actions")]
        public List<PeripheralActionDescriptor> Actions
        {
            get => IsValid.Actions ? _Actions : throw new InvalidOperationException("PeripheralDeviceDescriptor.Actions is not present in this payload");
            set
            {
                _Actions = value;
                IsValid.Actions = value != null;
            }
        }
        private List<PeripheralActionDescriptor> _Actions;

        [JsonPropertyName("statuses")]
        public List<PeripheralStatusDescriptor> Statuses
        {
            get => IsValid.Statuses ? _Statuses : throw new InvalidOperationException("PeripheralDeviceDescriptor.Statuses is not present in this payload");
            set
            {
                _Statuses = value;
                IsValid.Statuses = value != null;
            }
        }
        private List<PeripheralStatusDescriptor> _Statuses;

        /// <summary>
        /// Absent fields get no key at all, so a descriptor with only Device_id set gives a
        /// one-entry dictionary rather than entries holding null.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            if (IsValid.Device_id) { dict["device_id"] = _Device_id; }
            if (IsValid.Display_name) { dict["display_name"] = _Display_name; }
            if (IsValid.Driver_name) { dict["driver_name"] = _Driver_name; }
            if (IsValid.Power_domain) { dict["power_domain"] = _Power_domain; }
            // The nullable uint is boxed as its underlying number, so it serializes as a plain
            // JSON number.
            if (IsValid.Interaction_model) { dict["interaction_model"] = _Interaction_model; }
            if (IsValid.Online) { dict["online"] = _Online; }
            // Each action becomes its own dictionary, so the nested lists come out as arrays of
            // objects; the null check skips a list that is flagged but holds no list.
            if (IsValid.Actions && _Actions != null) { var items = new List<object>(); foreach(var child in _Actions) { items.Add(child.ToDictionary()); } dict["actions"] = items; }
            if (IsValid.Statuses && _Statuses != null) { var items = new List<object>(); foreach(var child in _Statuses) { items.Add(child.ToDictionary()); } dict["statuses"] = items; }
            return dict;
        }

        /// <summary>
        /// Serializes the dictionary rather than this object, so the JsonPropertyName attributes
        /// and the is_valid flags never reach the output; only present fields are written.
        /// </summary>
        public string ToJson()
        {
            var dict = ToDictionary();
            return JsonSerializer.Serialize(dict);
        }

        /// <summary>
        /// Returns null when the root is not a JSON object, but malformed text or a null string
        /// makes JsonDocument.Parse throw instead.
        /// </summary>
        public static PeripheralDeviceDescriptor FromJson(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new PeripheralDeviceDescriptor();
            // A JSON null or a non-string value leaves the field absent: null deserializes to a
            // null string that is skipped, and a number or object raises a JsonException that is
            // caught.
            if (root.TryGetProperty("device_id", out var device_idElem)) { try { var device_idVal = JsonSerializer.Deserialize<string>(device_idElem.GetRawText()); if (device_idVal != null) { result.Device_id = device_idVal; result.IsValid.Device_id = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("display_name", out var display_nameElem)) { try { var display_nameVal = JsonSerializer.Deserialize<string>(display_nameElem.GetRawText()); if (display_nameVal != null) { result.Display_name = display_nameVal; result.IsValid.Display_name = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("driver_name", out var driver_nameElem)) { try { var driver_nameVal = JsonSerializer.Deserialize<string>(driver_nameElem.GetRawText()); if (driver_nameVal != null) { result.Driver_name = driver_nameVal; result.IsValid.Driver_name = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("power_domain", out var power_domainElem)) { try { var power_domainVal = JsonSerializer.Deserialize<string>(power_domainElem.GetRawText()); if (power_domainVal != null) { result.Power_domain = power_domainVal; result.IsValid.Power_domain = true; } } catch (JsonException) { } }
            // Only a whole number from 0 to uint.MaxValue is accepted; for example -1, 1.5, null
            // or the string "3" throws a JsonException here, which is swallowed, so
            // Interaction_model stays absent and reading it throws.
            if (root.TryGetProperty("interaction_model", out var interaction_modelElem)) { try { var interaction_modelVal = JsonSerializer.Deserialize<uint>(interaction_modelElem.GetRawText()); result.Interaction_model = interaction_modelVal; result.IsValid.Interaction_model = true; } catch (JsonException) { } }
            // Only JSON true or false sets Online; any other token is rejected the same way.
            if (root.TryGetProperty("online", out var onlineElem)) { try { var onlineVal = JsonSerializer.Deserialize<bool>(onlineElem.GetRawText()); result.Online = onlineVal; result.IsValid.Online = true; } catch (JsonException) { } }
            // The list is all or nothing: if the child FromJson returns null for any element, the
            // loop stops and Actions stays absent, while an empty array gives an empty, present
            // list. A value that is not an array is ignored.
            if (root.TryGetProperty("actions", out var actionsElem) && actionsElem.ValueKind == JsonValueKind.Array) { var items = new List<PeripheralActionDescriptor>(); bool itemsAllValid = true; foreach (var el in actionsElem.EnumerateArray()) { var itemObj = PeripheralActionDescriptor.FromJson(el.GetRawText()); if (itemObj != null) items.Add(itemObj); else { itemsAllValid = false; break; } } if (itemsAllValid) { result.Actions = items; result.IsValid.Actions = true; } }
            if (root.TryGetProperty("statuses", out var statusesElem) && statusesElem.ValueKind == JsonValueKind.Array) { var items = new List<PeripheralStatusDescriptor>(); bool itemsAllValid = true; foreach (var el in statusesElem.EnumerateArray()) { var itemObj = PeripheralStatusDescriptor.FromJson(el.GetRawText()); if (itemObj != null) items.Add(itemObj); else { itemsAllValid = false; break; } } if (itemsAllValid) { result.Statuses = items; result.IsValid.Statuses = true; } }
            return result;
        }

        /// <summary>
        /// The flags object is created once per instance and never replaced; the property setters
        /// and FromJson both write into it.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public PeripheralDeviceDescriptorValidity IsValid { get; } = new PeripheralDeviceDescriptorValidity();
        

        /// <summary>
        /// The payload bytes are exactly the UTF-8 encoding of ToJson, with no framing or type tag
        /// added.
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Encoding.UTF8 replaces invalid byte sequences with U+FFFD rather than failing, and a
        /// null array throws before parsing; the result otherwise follows FromJson, including null
        /// for a non-object root.
        /// </summary>
        public static PeripheralDeviceDescriptor FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(System.Text.Encoding.UTF8.GetString(payload));
        }
    }
}
