/*
 * Holds a parameter description with its presence flags and converts it to and from JSON text and
 * UTF-8 bytes, using the same present-or-absent model as the device descriptor. Setters raise a
 * field's flag when given a non-null value, getters throw InvalidOperationException when the flag
 * is down, ToDictionary emits only flagged keys, and FromJson parses each key independently. Its
 * fields are scalars, strings and one list of strings, so no nested descriptors are involved. Two
 * flag classes follow: one boolean per JSON key, with public getters and internal setters, so only
 * code in this assembly can change them. The second class has the same layout for status keys.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// Default_value_json, Min_value_json and Max_value_json are kept as plain strings; their
    /// contents are neither parsed nor compared here, so a minimum greater than the maximum is
    /// accepted.
    /// </summary>
    public sealed class PeripheralParameterDescriptor : IDorronoJsonPayload<PeripheralParameterDescriptor>, IDorronoPayload<PeripheralParameterDescriptor>
    {
        [JsonPropertyName("parameter_id")]
        public string Parameter_id
        {
            // As with every accessor here, reading before a value is set or parsed throws, so
            // check IsValid.Parameter_id first.
            get => IsValid.Parameter_id ? _Parameter_id : throw new InvalidOperationException("PeripheralParameterDescriptor.Parameter_id is not present in this payload");
            set
            {
                _Parameter_id = value;
                // Setting null turns the flag off again, which drops the key from ToDictionary and
                // ToJson.
                IsValid.Parameter_id = value != null;
            }
        }
        private string _Parameter_id;

        [JsonPropertyName("display_name")]
        public string Display_name
        {
            get => IsValid.Display_name ? _Display_name : throw new InvalidOperationException("PeripheralParameterDescriptor.Display_name is not present in this payload");
            set
            {
                _Display_name = value;
                IsValid.Display_name = value != null;
            }
        }
        private string _Display_name;

        /// <summary>
        /// Once flagged, the field always holds a number, and any value from 0 to uint.MaxValue is
        /// kept as given.
        /// </summary>
        [JsonPropertyName("value_type")]
        public uint? Value_type
        {
            get => IsValid.Value_type ? _Value_type : throw new InvalidOperationException("PeripheralParameterDescriptor.Value_type is not present in this payload");
            set
            {
                _Value_type = value;
                IsValid.Value_type = value != null;
            }
        }
        private uint? _Value_type;

        /// <summary>
        /// Required, Readable and Writable are independent flags; no combination of them is
        /// rejected, so a required parameter may be neither readable nor writable.
        /// </summary>
        [JsonPropertyName("required")]
        public bool? Required
        {
            get => IsValid.Required ? _Required : throw new InvalidOperationException("PeripheralParameterDescriptor.Required is not present in this payload");
            set
            {
                _Required = value;
                IsValid.Required = value != null;
            }
        }
        private bool? _Required;

        [JsonPropertyName("readable")]
        public bool? Readable
        {
            get => IsValid.Readable ? _Readable : throw new InvalidOperationException("PeripheralParameterDescriptor.Readable is not present in this payload");
            set
            {
                _Readable = value;
                IsValid.Readable = value != null;
            }
        }
        private bool? _Readable;

        [JsonPropertyName("writable")]
        public bool? Writable
        {
            get => IsValid.Writable ? _Writable : throw new InvalidOperationException("PeripheralParameterDescriptor.Writable is not present in this payload");
            set
            {
                _Writable = value;
                IsValid.Writable = value != null;
            }
        }
        private bool? _Writable;

        [JsonPropertyName("unit")]
        public string Unit
        {
            get => IsValid.Unit ? _Unit : throw new InvalidOperationException("PeripheralParameterDescriptor.Unit is not present in this payload");
            set
            {
                _Unit = value;
                IsValid.Unit = value != null;
            }
        }
        private string _Unit;

        /// <summary>
        /// Must arrive in JSON as a string value: a quoted "5" is kept as the text 5, while an
        /// unquoted 5 is not a string, so FromJson leaves the field absent.
        /// </summary>
        [JsonPropertyName("default_value_json")]
        public string Default_value_json
        {
            get => IsValid.Default_value_json ? _Default_value_json : throw new InvalidOperationException("PeripheralParameterDescriptor.Default_value_json is not present in this payload");
            set
            {
                _Default_value_json = value;
                IsValid.Default_value_json = value != null;
            }
        }
        private string _Default_value_json;

        [JsonPropertyName("min_value_json")]
        public string Min_value_json
        {
            get => IsValid.Min_value_json ? _Min_value_json : throw new InvalidOperationException("PeripheralParameterDescriptor.Min_value_json is not present in this payload");
            set
            {
                _Min_value_json = value;
                IsValid.Min_value_json = value != null;
            }
        }
        private string _Min_value_json;

        [JsonPropertyName("max_value_json")]
        public string Max_value_json
        {
            get => IsValid.Max_value_json ? _Max_value_json : throw new InvalidOperationException("PeripheralParameterDescriptor.Max_value_json is not present in this payload");
            set
            {
                _Max_value_json = value;
                IsValid.Max_value_json = value != null;
            }
        }
        private string _Max_value_json;

        /// <summary>
        /// A flagged list may be empty, and it may contain null entries when the input array held
        /// JSON nulls.
        /// </summary>
        [JsonPropertyName("enum_options")]
        public List<string> Enum_options
        {
            get => IsValid.Enum_options ? _Enum_options : throw new InvalidOperationException("PeripheralParameterDescriptor.Enum_options is not present in this payload");
            set
            {
                _Enum_options = value;
                IsValid.Enum_options = value != null;
            }
        }
        private List<string> _Enum_options;

        [JsonPropertyName("description")]
        public string Description
        {
            get => IsValid.Description ? _Description : throw new InvalidOperationException("PeripheralParameterDescriptor.Description is not present in this payload");
            set
            {
                _Description = value;
                IsValid.Description = value != null;
            }
        }
        private string _Description;

        /// <summary>
        /// Every flagged value goes into the dictionary as stored, with no nested conversion,
        /// because this type has no child descriptors.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            if (IsValid.Parameter_id) { dict["parameter_id"] = _Parameter_id; }
            if (IsValid.Display_name) { dict["display_name"] = _Display_name; }
            // Boxed from the nullable uint, so it serializes as a JSON number.
            if (IsValid.Value_type) { dict["value_type"] = _Value_type; }
            if (IsValid.Required) { dict["required"] = _Required; }
            if (IsValid.Readable) { dict["readable"] = _Readable; }
            if (IsValid.Writable) { dict["writable"] = _Writable; }
            if (IsValid.Unit) { dict["unit"] = _Unit; }
            if (IsValid.Default_value_json) { dict["default_value_json"] = _Default_value_json; }
            if (IsValid.Min_value_json) { dict["min_value_json"] = _Min_value_json; }
            if (IsValid.Max_value_json) { dict["max_value_json"] = _Max_value_json; }
            // The list itself is stored, not a copy, so changing Enum_options after building the
            // dictionary also changes this entry.
            if (IsValid.Enum_options) { dict["enum_options"] = _Enum_options; }
            if (IsValid.Description) { dict["description"] = _Description; }
            return dict;
        }

        /// <summary>
        /// The output contains only present keys; IsValid is not written because the dictionary,
        /// not this object, is serialized.
        /// </summary>
        public string ToJson()
        {
            var dict = ToDictionary();
            return JsonSerializer.Serialize(dict);
        }

        /// <summary>
        /// Parses each key independently: a missing key, a wrong type or a JSON null leaves that
        /// one field absent while the others still load; only a non-object root yields null.
        /// </summary>
        public static PeripheralParameterDescriptor FromJson(string json)
        {
            // Malformed JSON or a null string throws from Parse and is not caught here.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new PeripheralParameterDescriptor();
            if (root.TryGetProperty("parameter_id", out var parameter_idElem)) { try { var parameter_idVal = JsonSerializer.Deserialize<string>(parameter_idElem.GetRawText()); if (parameter_idVal != null) { result.Parameter_id = parameter_idVal; result.IsValid.Parameter_id = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("display_name", out var display_nameElem)) { try { var display_nameVal = JsonSerializer.Deserialize<string>(display_nameElem.GetRawText()); if (display_nameVal != null) { result.Display_name = display_nameVal; result.IsValid.Display_name = true; } } catch (JsonException) { } }
            // Accepts only a non-negative whole number within uint range; -3 or 2.5 throws a
            // JsonException that is swallowed, leaving Value_type absent.
            if (root.TryGetProperty("value_type", out var value_typeElem)) { try { var value_typeVal = JsonSerializer.Deserialize<uint>(value_typeElem.GetRawText()); result.Value_type = value_typeVal; result.IsValid.Value_type = true; } catch (JsonException) { } }
            // Only true or false are accepted; the string "true" or the number 1 leaves Required
            // absent, and Readable and Writable below behave the same way.
            if (root.TryGetProperty("required", out var requiredElem)) { try { var requiredVal = JsonSerializer.Deserialize<bool>(requiredElem.GetRawText()); result.Required = requiredVal; result.IsValid.Required = true; } catch (JsonException) { } }
            if (root.TryGetProperty("readable", out var readableElem)) { try { var readableVal = JsonSerializer.Deserialize<bool>(readableElem.GetRawText()); result.Readable = readableVal; result.IsValid.Readable = true; } catch (JsonException) { } }
            if (root.TryGetProperty("writable", out var writableElem)) { try { var writableVal = JsonSerializer.Deserialize<bool>(writableElem.GetRawText()); result.Writable = writableVal; result.IsValid.Writable = true; } catch (JsonException) { } }
            if (root.TryGetProperty("unit", out var unitElem)) { try { var unitVal = JsonSerializer.Deserialize<string>(unitElem.GetRawText()); if (unitVal != null) { result.Unit = unitVal; result.IsValid.Unit = true; } } catch (JsonException) { } }
            // Escape sequences in the JSON string are decoded, so the stored text is the string's
            // content without its surrounding quotes.
            if (root.TryGetProperty("default_value_json", out var default_value_jsonElem)) { try { var default_value_jsonVal = JsonSerializer.Deserialize<string>(default_value_jsonElem.GetRawText()); if (default_value_jsonVal != null) { result.Default_value_json = default_value_jsonVal; result.IsValid.Default_value_json = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("min_value_json", out var min_value_jsonElem)) { try { var min_value_jsonVal = JsonSerializer.Deserialize<string>(min_value_jsonElem.GetRawText()); if (min_value_jsonVal != null) { result.Min_value_json = min_value_jsonVal; result.IsValid.Min_value_json = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("max_value_json", out var max_value_jsonElem)) { try { var max_value_jsonVal = JsonSerializer.Deserialize<string>(max_value_jsonElem.GetRawText()); if (max_value_jsonVal != null) { result.Max_value_json = max_value_jsonVal; result.IsValid.Max_value_json = true; } } catch (JsonException) { } }
            // The whole array is rejected if any element is neither a string nor null: for example
            // ["low", 2] throws, so Enum_options stays absent rather than holding a partial list.
            // A JSON null for the key also leaves it absent.
            if (root.TryGetProperty("enum_options", out var enum_optionsElem)) { try { var enum_optionsVal = JsonSerializer.Deserialize<List<string>>(enum_optionsElem.GetRawText()); if (enum_optionsVal != null) { result.Enum_options = enum_optionsVal; result.IsValid.Enum_options = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("description", out var descriptionElem)) { try { var descriptionVal = JsonSerializer.Deserialize<string>(descriptionElem.GetRawText()); if (descriptionVal != null) { result.Description = descriptionVal; result.IsValid.Description = true; } } catch (JsonException) { } }
            return result;
        }

        /// <summary>
        /// Created once per instance and never replaced; the setters and FromJson write flags into
        /// it, and outside the assembly the flags can only be read.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public PeripheralParameterDescriptorValidity IsValid { get; } = new PeripheralParameterDescriptorValidity();
        

        /// <summary>
        /// The bytes are the UTF-8 form of ToJson, so absent fields add nothing to the payload.
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Invalid UTF-8 is replaced with U+FFFD by the decoder instead of failing, and a null
        /// array throws; everything else follows FromJson.
        /// </summary>
        public static PeripheralParameterDescriptor FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(System.Text.Encoding.UTF8.GetString(payload));
        }
    }

    /// <summary>
    /// A flag is true while its field holds a value; the property setters and FromJson keep the
    /// flags in step, and the flags carry the same JSON names as the fields.
    /// </summary>
    public sealed class PeripheralParameterDescriptorValidity
    {
        [JsonPropertyName("parameter_id")]
        public bool Parameter_id { get; internal set; }
        [JsonPropertyName("display_name")]
        public bool Display_name { get; internal set; }
        [JsonPropertyName("value_type")]
        public bool Value_type { get; internal set; }
        [JsonPropertyName("required")]
        public bool Required { get; internal set; }
        [JsonPropertyName("readable")]
        public bool Readable { get; internal set; }
        [JsonPropertyName("writable")]
        public bool Writable { get; internal set; }
        [JsonPropertyName("unit")]
        public bool Unit { get; internal set; }
        [JsonPropertyName("default_value_json")]
        public bool Default_value_json { get; internal set; }
        [JsonPropertyName("min_value_json")]
        public bool Min_value_json { get; internal set; }
        [JsonPropertyName("max_value_json")]
        public bool Max_value_json { get; internal set; }
        [JsonPropertyName("enum_options")]
        public bool Enum_options { get; internal set; }
        [JsonPropertyName("description")]
        public bool Description { get; internal set; }
    }

    /// <summary>
    /// One boolean per status key, with the same layout and internal setters as the flag class
    /// above.
    /// </summary>
    public sealed class PeripheralStatusDescriptorValidity
    {
        [JsonPropertyName("status_id")]
        public bool Status_id { get; internal set; }
        [JsonPropertyName("display_name")]
        public bool Display_name { get; internal set; }
        [JsonPropertyName("value_type")]
        public bool Value_type { get; internal set; }
        [JsonPropertyName("unit")]
        public bool Unit { get; internal set; }
        [JsonPropertyName("event_driven")]
        public bool Event_driven { get; internal set; }
        [JsonPropertyName("description")]
        public bool Description { get; internal set; }
    }
}
