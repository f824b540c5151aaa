using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Auto-generated type-safe relay message for custom_button_event.
/// </summary>
public sealed class CustomButtonEvent : IDorronoJsonPayload<CustomButtonEvent>, IDorronoPayload<CustomButtonEvent>, IDorronoTopicMessage<CustomButtonEvent>
{
    /// <summary>
    /// Presence flags for every field below. The instance is created with the message and has no
    /// setter, so it is never replaced; its flags change only as properties are set or parsed.
    /// ToJson never writes it, because the dictionary it serializes has no is_valid key.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public CustomButtonEventValidity IsValid { get; } = new();

    /// <summary>
    /// Backing fields start as null. In the code shown, a getter checks its flag first, so these
    /// initial values are never returned to a reader.
    /// </summary>
    private RosHeader _Header = default!;
    private string _Button_id = default!;
    private string _Button_name = default!;
    private uint? _Event_type;
    private ulong? _Duration_ms;
    private string _Button_value = default!;
    private string _Button_group = default!;
    private float? _X_coordinate;
    private float? _Y_coordinate;
    private string _Session_id = default!;
    /// <summary>
    /// The two parameter lists are stored, flagged, parsed and emitted separately, and nothing here
    /// compares their lengths or pairs their entries.
    /// </summary>
    private List<string> _Param_keys = default!;
    private List<string> _Param_values = default!;
    private bool? _Button_enabled;
    private uint? _Sequence_number;
    private string _Command_id = default!;
    private string _Source = default!;

    [JsonPropertyName("header")]
    public RosHeader Header
    {
        // Reading an absent field throws rather than returning null, so callers test
        // IsValid.Header first when a payload may lack it.
        get => IsValid.Header ? _Header : throw new InvalidOperationException("CustomButtonEvent.Header is not present in this payload");
        // Assigning null clears the flag, so the property then reads as absent and throws;
        // assigning any object marks it present.
        set
        {
            _Header = value;
            IsValid.Header = value is not null;
        }
    }

    [JsonPropertyName("button_id")]
    public string Button_id
    {
        get => IsValid.Button_id ? _Button_id : throw new InvalidOperationException("CustomButtonEvent.Button_id is not present in this payload");
        set
        {
            _Button_id = value;
            IsValid.Button_id = value is not null;
        }
    }

    [JsonPropertyName("button_name")]
    public string Button_name
    {
        get => IsValid.Button_name ? _Button_name : throw new InvalidOperationException("CustomButtonEvent.Button_name is not present in this payload");
        set
        {
            _Button_name = value;
            IsValid.Button_name = value is not null;
        }
    }

    [JsonPropertyName("event_type")]
    public uint? Event_type
    {
        // Although the getter returns uint?, it is not null once the flag has been set through the
        // setter, because the setter flags only values with HasValue.
        get => IsValid.Event_type ? _Event_type : throw new InvalidOperationException("CustomButtonEvent.Event_type is not present in this payload");
        set
        {
            _Event_type = value;
            // Assigning null marks the field absent, after which the getter throws; 0 is a real
            // value and counts as present.
            IsValid.Event_type = value.HasValue;
        }
    }

    [JsonPropertyName("duration_ms")]
    public ulong? Duration_ms
    {
        get => IsValid.Duration_ms ? _Duration_ms : throw new InvalidOperationException("CustomButtonEvent.Duration_ms is not present in this payload");
        set
        {
            _Duration_ms = value;
            IsValid.Duration_ms = value.HasValue;
        }
    }

    [JsonPropertyName("button_value")]
    public string Button_value
    {
        get => IsValid.Button_value ? _Button_value : throw new InvalidOperationException("CustomButtonEvent.Button_value is not present in this payload");
        set
        {
            _Button_value = value;
            IsValid.Button_value = value is not null;
        }
    }

    [JsonPropertyName("button_group")]
    public string Button_group
    {
        get => IsValid.Button_group ? _Button_group : throw new InvalidOperationException("CustomButtonEvent.Button_group is not present in this payload");
        set
        {
            _Button_group = value;
            IsValid.Button_group = value is not null;
        }
    }

    [JsonPropertyName("x_coordinate")]
    public float? X_coordinate
    {
        get => IsValid.X_coordinate ? _X_coordinate : throw new InvalidOperationException("CustomButtonEvent.X_coordinate is not present in this payload");
        set
        {
            _X_coordinate = value;
            IsValid.X_coordinate = value.HasValue;
        }
    }

    [JsonPropertyName("y_coordinate")]
    public float? Y_coordinate
    {
        get => IsValid.Y_coordinate ? _Y_coordinate : throw new InvalidOperationException("CustomButtonEvent.Y_coordinate is not present in this payload");
        set
        {
            _Y_coordinate = value;
            IsValid.Y_coordinate = value.HasValue;
        }
    }

    [JsonPropertyName("session_id")]
    public string Session_id
    {
        get => IsValid.Session_id ? _Session_id : throw new InvalidOperationException("CustomButtonEvent.Session_id is not present in this payload");
        set
        {
            _Session_id = value;
            IsValid.Session_id = value is not null;
        }
    }

    [JsonPropertyName("param_keys")]
    public List<string> Param_keys
    {
        // The stored list is returned by reference, so edits made through it show up in later
        // ToDictionary and ToJson calls without touching the flag.
        get => IsValid.Param_keys ? _Param_keys : throw new InvalidOperationException("CustomButtonEvent.Param_keys is not present in this payload");
        set
        {
            _Param_keys = value;
            IsValid.Param_keys = value is not null;
        }
    }

    [JsonPropertyName("param_values")]
    public List<string> Param_values
    {
        get => IsValid.Param_values ? _Param_values : throw new InvalidOperationException("CustomButtonEvent.Param_values is not present in this payload");
        set
        {
            _Param_values = value;
            IsValid.Param_values = value is not null;
        }
    }

    [JsonPropertyName("button_enabled")]
    public bool? Button_enabled
    {
        get => IsValid.Button_enabled ? _Button_enabled : throw new InvalidOperationException("CustomButtonEvent.Button_enabled is not present in this payload");
        set
        {
            _Button_enabled = value;
            IsValid.Button_enabled = value.HasValue;
        }
    }

    [JsonPropertyName("sequence_number")]
    public uint? Sequence_number
    {
        get => IsValid.Sequence_number ? _Sequence_number : throw new InvalidOperationException("CustomButtonEvent.Sequence_number is not present in this payload");
        set
        {
            _Sequence_number = value;
            IsValid.Sequence_number = value.HasValue;
        }
    }

    [JsonPropertyName("command_id")]
    public string Command_id
    {
        get => IsValid.Command_id ? _Command_id : throw new InvalidOperationException("CustomButtonEvent.Command_id is not present in this payload");
        set
        {
            _Command_id = value;
            IsValid.Command_id = value is not null;
        }
    }

    [JsonPropertyName("source")]
    public string Source
    {
        get => IsValid.Source ? _Source : throw new InvalidOperationException("CustomButtonEvent.Source is not present in this payload");
        set
        {
            _Source = value;
            IsValid.Source = value is not null;
        }
    }

    /// <summary>
    /// Builds a map keyed by the JSON field names and adds a key only when its flag is set, so an
    /// empty message yields an empty dictionary and ToJson writes {}.
    /// </summary>
    public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
    {
        var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
        // The header is nested as the dictionary returned by RosHeader.ToDictionary, not as the
        // object itself.
        if (IsValid.Header && Header is not null)
        {
            dict["header"] = Header.ToDictionary();
        }
        if (IsValid.Button_id)
        {
            dict["button_id"] = Button_id;
        }
        if (IsValid.Button_name)
        {
            dict["button_name"] = Button_name;
        }
        if (IsValid.Event_type)
        {
            // A nullable number is boxed as its underlying value, so an event_type of 7 becomes
            // the JSON number 7.
            dict["event_type"] = Event_type;
        }
        if (IsValid.Duration_ms)
        {
            dict["duration_ms"] = Duration_ms;
        }
        if (IsValid.Button_value)
        {
            dict["button_value"] = Button_value;
        }
        if (IsValid.Button_group)
        {
            dict["button_group"] = Button_group;
        }
        if (IsValid.X_coordinate)
        {
            dict["x_coordinate"] = X_coordinate;
        }
        if (IsValid.Y_coordinate)
        {
            dict["y_coordinate"] = Y_coordinate;
        }
        if (IsValid.Session_id)
        {
            dict["session_id"] = Session_id;
        }
        if (IsValid.Param_keys)
        {
            // The list object itself goes in, and JsonSerializer writes it as a JSON array of
            // strings.
            dict["param_keys"] = Param_keys;
        }
        if (IsValid.Param_values)
        {
            dict["param_values"] = Param_values;
        }
        if (IsValid.Button_enabled)
        {
            dict["button_enabled"] = Button_enabled;
        }
        if (IsValid.Sequence_number)
        {
            dict["sequence_number"] = Sequence_number;
        }
        if (IsValid.Command_id)
        {
            dict["command_id"] = Command_id;
        }
        if (IsValid.Source)
        {
            dict["source"] = Source;
        }
        return dict;
    }

    public string ToJson()
    {
        // Serializing the dictionary rather than this object leaves absent fields out entirely
        // instead of writing null. For example, a message with only Button_id "b1" and Event_type
        // 2 produces an object with just the button_id and event_type members.
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null when the JSON is valid but its root is not an object, such as an array or a
    /// number. Malformed JSON makes JsonDocument.Parse throw JsonException, and this method does
    /// not catch it.
    /// </summary>
    public static CustomButtonEvent? FromJson(string json)
    {
        // Each field is deserialized from its own GetRawText string, so none of the values depend
        // on the document after it is disposed at the end of the method.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        // Every flag starts false. A field is flagged only if its key is present and its value
        // converts, so unknown keys are ignored and one bad field does not stop the rest from
        // parsing.
        var payload = new CustomButtonEvent();
        // Property names are matched exactly as written, including case.
        if (root.TryGetProperty("header", out var header))
        {
            // The header has no try block, unlike the other fields, so an exception from
            // RosHeader.FromJson propagates out of this method; a null result just leaves the
            // header absent.
            var value = RosHeader.FromJson(header.GetRawText());
            if (value is not null)
            {
                payload.Header = value;
                payload.IsValid.Header = true;
            }
        }
        if (root.TryGetProperty("button_id", out var button_id))
        {
            try
            {
                // A JSON null deserializes to a null string and leaves the field absent. A number
                // or an object throws JsonException, and the empty catch turns that into the same
                // outcome.
                var value = JsonSerializer.Deserialize<string?>(button_id.GetRawText());
                if (value is not null)
                {
                    payload.Button_id = value;
                    payload.IsValid.Button_id = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("button_name", out var button_name))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string?>(button_name.GetRawText());
                if (value is not null)
                {
                    payload.Button_name = value;
                    payload.IsValid.Button_name = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("event_type", out var event_type))
        {
            try
            {
                // Because the target is a non-nullable uint, JSON null, negatives, fractions,
                // quoted numbers and values above 4294967295 all throw and leave event_type
                // absent; a value such as 3 is stored and flagged.
                var value = JsonSerializer.Deserialize<uint>(event_type.GetRawText());
                payload.Event_type = value;
                payload.IsValid.Event_type = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("duration_ms", out var duration_ms))
        {
            try
            {
                // The same rules apply to ulong: any integer from 0 to 18446744073709551615 is
                // kept, while null, -1 or 2.5 leave duration_ms absent.
                var value = JsonSerializer.Deserialize<ulong>(duration_ms.GetRawText());
                payload.Duration_ms = value;
                payload.IsValid.Duration_ms = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("button_value", out var button_value))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string?>(button_value.GetRawText());
                if (value is not null)
                {
                    payload.Button_value = value;
                    payload.IsValid.Button_value = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("button_group", out var button_group))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string?>(button_group.GetRawText());
                if (value is not null)
                {
                    payload.Button_group = value;
                    payload.IsValid.Button_group = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("x_coordinate", out var x_coordinate))
        {
            try
            {
                // Any JSON number converts, including an integer such as 3, which becomes 3.0f;
                // precise values are rounded to the nearest float.
                var value = JsonSerializer.Deserialize<float>(x_coordinate.GetRawText());
                payload.X_coordinate = value;
                payload.IsValid.X_coordinate = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("y_coordinate", out var y_coordinate))
        {
            try
            {
                var value = JsonSerializer.Deserialize<float>(y_coordinate.GetRawText());
                payload.Y_coordinate = value;
                payload.IsValid.Y_coordinate = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("session_id", out var session_id))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string?>(session_id.GetRawText());
                if (value is not null)
                {
                    payload.Session_id = value;
                    payload.IsValid.Session_id = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("param_keys", out var param_keys))
        {
            try
            {
                // A JSON array of strings is kept, and a null element becomes a null entry. An
                // array that holds a number, or any value that is not an array, throws and leaves
                // the list absent.
                var value = JsonSerializer.Deserialize<List<string>?>(param_keys.GetRawText());
                if (value is not null)
                {
                    payload.Param_keys = value;
                    payload.IsValid.Param_keys = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("param_values", out var param_values))
        {
            try
            {
                var value = JsonSerializer.Deserialize<List<string>?>(param_values.GetRawText());
                if (value is not null)
                {
                    payload.Param_values = value;
                    payload.IsValid.Param_values = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("button_enabled", out var button_enabled))
        {
            try
            {
                // Only JSON true or false convert; 1, "true" or null throw and leave
                // button_enabled absent.
                var value = JsonSerializer.Deserialize<bool>(button_enabled.GetRawText());
                payload.Button_enabled = value;
                payload.IsValid.Button_enabled = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("sequence_number", out var sequence_number))
        {
            try
            {
                var value = JsonSerializer.Deserialize<uint>(sequence_number.GetRawText());
                payload.Sequence_number = value;
                payload.IsValid.Sequence_number = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("command_id", out var command_id))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string?>(command_id.GetRawText());
                if (value is not null)
                {
                    payload.Command_id = value;
                    payload.IsValid.Command_id = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("source", out var source))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string?>(source.GetRawText());
                if (value is not null)
                {
                    payload.Source = value;
                    payload.IsValid.Source = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        // The result can have any mix of present and absent fields, including none, so readers
        // test IsValid before each getter.
        return payload;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // Produces the UTF-8 bytes of the text from ToJson; no length prefix or other framing is
        // added here.
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static CustomButtonEvent? FromDorronoPayloadBytes(byte[] payload)
    {
        // Decodes the whole array as UTF-8 and parses it with FromJson, so FromJson's null for a
        // non-object root and its JsonException for malformed text both pass straight through.
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    public static string DorronoMessageName => "custom_button_event";
    public static global::Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static global::Dorrono.dorrono_encoding_t DorronoEncoding => global::Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;
    /// <summary>
    /// The pub/sub helpers read DorronoEncoding from these members but use their own name and scope
    /// literals. They do not consult the direction, QoS or retain values.
    /// </summary>
    public static string DorronoDirection => "subscribe";
    public static uint DorronoQos => 0u;
    public static bool DorronoRetain => false;
}
