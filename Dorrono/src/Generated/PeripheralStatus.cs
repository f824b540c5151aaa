using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Dorrono.Generated;

/// <summary>
/// Holds one flag per PeripheralStatus field, true when that field holds a value. The setters are
/// internal, so code outside this assembly can read the flags but cannot set them directly; it
/// changes them only by assigning PeripheralStatus properties.
/// </summary>
public sealed class PeripheralStatusValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }

    [JsonPropertyName("main_light_available")]
    public bool Main_light_available { get; internal set; }

    [JsonPropertyName("main_light_enabled")]
    public bool Main_light_enabled { get; internal set; }

    [JsonPropertyName("main_light_level")]
    public bool Main_light_level { get; internal set; }

    [JsonPropertyName("air_cooling_available")]
    public bool Air_cooling_available { get; internal set; }

    [JsonPropertyName("air_cooling_enabled")]
    public bool Air_cooling_enabled { get; internal set; }

    [JsonPropertyName("air_cooling_level")]
    public bool Air_cooling_level { get; internal set; }

    [JsonPropertyName("liquid_cooling_available")]
    public bool Liquid_cooling_available { get; internal set; }

    [JsonPropertyName("liquid_cooling_enabled")]
    public bool Liquid_cooling_enabled { get; internal set; }

    [JsonPropertyName("liquid_cooling_level")]
    public bool Liquid_cooling_level { get; internal set; }

    [JsonPropertyName("cooling_type")]
    public bool Cooling_type { get; internal set; }

    [JsonPropertyName("cooling_state")]
    public bool Cooling_state { get; internal set; }

    [JsonPropertyName("cooling_level")]
    public bool Cooling_level { get; internal set; }
}

/// <summary>
/// Every field starts absent, because a new instance has all flags false. Reading any property
/// before it is assigned or loaded by FromJson therefore throws InvalidOperationException.
/// </summary>
public sealed class PeripheralStatus : IDorronoJsonPayload<PeripheralStatus>, IDorronoTopicMessage<PeripheralStatus>
{
    /// <summary>
    /// The backing fields use nullable types so that a null assignment can be stored. Whether a
    /// value counts as present is decided by the IsValid flags, not by these fields.
    /// </summary>
    private RosHeader _Header;
    private bool? _Main_light_available;
    private bool? _Main_light_enabled;
    private Double? _Main_light_level;
    private bool? _Air_cooling_available;
    private bool? _Air_cooling_enabled;
    private Double? _Air_cooling_level;
    private bool? _Liquid_cooling_available;
    private bool? _Liquid_cooling_enabled;
    private Double? _Liquid_cooling_level;
    private UInt32? _Cooling_type;
    private UInt32? _Cooling_state;
    private Double? _Cooling_level;

    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            // An absent field throws rather than returning null, so callers handling payloads that
            // may omit the header must check IsValid.Header first.
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("PeripheralStatus.Header is not present in this payload");
            }
            return _Header;
        }
        set
        {
            _Header = value;
            // Assigning null clears the flag, so setting Header to null makes the field absent
            // again and later reads throw.
            IsValid.Header = value != null;
        }
    }

    [JsonPropertyName("main_light_available")]
    public bool? Main_light_available
    {
        get
        {
            if (!IsValid.Main_light_available)
            {
                throw new InvalidOperationException("PeripheralStatus.Main_light_available is not present in this payload");
            }
            // A present value read here is never null, because the setter raises the flag only
            // when HasValue is true.
            return _Main_light_available;
        }
        set
        {
            _Main_light_available = value;
            // HasValue decides presence. For example, Main_light_available = false is present with
            // the value false, while Main_light_available = null is absent.
            IsValid.Main_light_available = value.HasValue;
        }
    }

    [JsonPropertyName("main_light_enabled")]
    public bool? Main_light_enabled
    {
        get
        {
            if (!IsValid.Main_light_enabled)
            {
                throw new InvalidOperationException("PeripheralStatus.Main_light_enabled is not present in this payload");
            }
            return _Main_light_enabled;
        }
        set
        {
            _Main_light_enabled = value;
            IsValid.Main_light_enabled = value.HasValue;
        }
    }

    [JsonPropertyName("main_light_level")]
    public Double? Main_light_level
    {
        get
        {
            if (!IsValid.Main_light_level)
            {
                throw new InvalidOperationException("PeripheralStatus.Main_light_level is not present in this payload");
            }
            return _Main_light_level;
        }
        set
        {
            _Main_light_level = value;
            IsValid.Main_light_level = value.HasValue;
        }
    }

    [JsonPropertyName("air_cooling_available")]
    public bool? Air_cooling_available
    {
        get
        {
            if (!IsValid.Air_cooling_available)
            {
                throw new InvalidOperationException("PeripheralStatus.Air_cooling_available is not present in this payload");
            }
            return _Air_cooling_available;
        }
        set
        {
            _Air_cooling_available = value;
            IsValid.Air_cooling_available = value.HasValue;
        }
    }

    [JsonPropertyName("air_cooling_enabled")]
    public bool? Air_cooling_enabled
    {
        get
        {
            if (!IsValid.Air_cooling_enabled)
            {
                throw new InvalidOperationException("PeripheralStatus.Air_cooling_enabled is not present in this payload");
            }
            return _Air_cooling_enabled;
        }
        set
        {
            _Air_cooling_enabled = value;
            IsValid.Air_cooling_enabled = value.HasValue;
        }
    }

    [JsonPropertyName("air_cooling_level")]
    public Double? Air_cooling_level
    {
        get
        {
            if (!IsValid.Air_cooling_level)
            {
                throw new InvalidOperationException("PeripheralStatus.Air_cooling_level is not present in this payload");
            }
            return _Air_cooling_level;
        }
        set
        {
            _Air_cooling_level = value;
            IsValid.Air_cooling_level = value.HasValue;
        }
    }

    [JsonPropertyName("liquid_cooling_available")]
    public bool? Liquid_cooling_available
    {
        get
        {
            if (!IsValid.Liquid_cooling_available)
            {
                throw new InvalidOperationException("PeripheralStatus.Liquid_cooling_available is not present in this payload");
            }
            return _Liquid_cooling_available;
        }
        set
        {
            _Liquid_cooling_available = value;
            IsValid.Liquid_cooling_available = value.HasValue;
        }
    }

    [JsonPropertyName("liquid_cooling_enabled")]
    public bool? Liquid_cooling_enabled
    {
        get
        {
            if (!IsValid.Liquid_cooling_enabled)
            {
                throw new InvalidOperationException("PeripheralStatus.Liquid_cooling_enabled is not present in this payload");
            }
            return _Liquid_cooling_enabled;
        }
        set
        {
            _Liquid_cooling_enabled = value;
            IsValid.Liquid_cooling_enabled = value.HasValue;
        }
    }

    [JsonPropertyName("liquid_cooling_level")]
    public Double? Liquid_cooling_level
    {
        get
        {
            if (!IsValid.Liquid_cooling_level)
            {
                throw new InvalidOperationException("PeripheralStatus.Liquid_cooling_level is not present in this payload");
            }
            return _Liquid_cooling_level;
        }
        set
        {
            _Liquid_cooling_level = value;
            IsValid.Liquid_cooling_level = value.HasValue;
        }
    }

    [JsonPropertyName("cooling_type")]
    public UInt32? Cooling_type
    {
        get
        {
            if (!IsValid.Cooling_type)
            {
                throw new InvalidOperationException("PeripheralStatus.Cooling_type is not present in this payload");
            }
            return _Cooling_type;
        }
        set
        {
            _Cooling_type = value;
            IsValid.Cooling_type = value.HasValue;
        }
    }

    [JsonPropertyName("cooling_state")]
    public UInt32? Cooling_state
    {
        get
        {
            if (!IsValid.Cooling_state)
            {
                throw new InvalidOperationException("PeripheralStatus.Cooling_state is not present in this payload");
            }
            return _Cooling_state;
        }
        set
        {
            _Cooling_state = value;
            IsValid.Cooling_state = value.HasValue;
        }
    }

    [JsonPropertyName("cooling_level")]
    public Double? Cooling_level
    {
        get
        {
            if (!IsValid.Cooling_level)
            {
                throw new InvalidOperationException("PeripheralStatus.Cooling_level is not present in this payload");
            }
            return _Cooling_level;
        }
        set
        {
            _Cooling_level = value;
            IsValid.Cooling_level = value.HasValue;
        }
    }

    /// <summary>
    /// Builds a name-to-value map holding only the present fields, keyed by the same snake_case
    /// names as the JSON attributes. An instance with nothing set yields an empty map, which ToJson
    /// turns into {}.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        // The flag is tested first so the Header getter cannot throw. The header is stored as the
        // nested map returned by its own ToDictionary.
        if (IsValid.Header && Header != null)
        {
            result["header"] = Header.ToDictionary();
        }
        if (IsValid.Main_light_available)
        {
            // Boxing a bool? that has a value stores a plain bool in the map, and the ! operator
            // has no runtime effect. The serializer therefore writes true or false here, never
            // null.
            result["main_light_available"] = Main_light_available!;
        }
        if (IsValid.Main_light_enabled)
        {
            result["main_light_enabled"] = Main_light_enabled!;
        }
        if (IsValid.Main_light_level)
        {
            result["main_light_level"] = Main_light_level!;
        }
        if (IsValid.Air_cooling_available)
        {
            result["air_cooling_available"] = Air_cooling_available!;
        }
        if (IsValid.Air_cooling_enabled)
        {
            result["air_cooling_enabled"] = Air_cooling_enabled!;
        }
        if (IsValid.Air_cooling_level)
        {
            result["air_cooling_level"] = Air_cooling_level!;
        }
        if (IsValid.Liquid_cooling_available)
        {
            result["liquid_cooling_available"] = Liquid_cooling_available!;
        }
        if (IsValid.Liquid_cooling_enabled)
        {
            result["liquid_cooling_enabled"] = Liquid_cooling_enabled!;
        }
        if (IsValid.Liquid_cooling_level)
        {
            result["liquid_cooling_level"] = Liquid_cooling_level!;
        }
        if (IsValid.Cooling_type)
        {
            // Cooling_type and Cooling_state are written as bare unsigned numbers; no mapping to
            // names happens here.
            result["cooling_type"] = Cooling_type!;
        }
        if (IsValid.Cooling_state)
        {
            result["cooling_state"] = Cooling_state!;
        }
        if (IsValid.Cooling_level)
        {
            result["cooling_level"] = Cooling_level!;
        }
        return result;
    }

    /// <summary>
    /// Serializes the map from ToDictionary rather than the object itself. As a result, absent
    /// fields are left out and IsValid is never written, despite its JsonPropertyName.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null only when the root is valid JSON but not an object, such as an array or a
    /// number. Text that is not valid JSON makes JsonDocument.Parse throw JsonException, and this
    /// method does not catch it.
    /// </summary>
    public static PeripheralStatus? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var result = new PeripheralStatus();

        // A header is kept only when RosHeader.FromJson returns non-null. Otherwise the field
        // stays absent and the remaining fields are still read.
        if (root.TryGetProperty("header", out var headerElement))
        {
            var header = RosHeader.FromJson(headerElement.GetRawText());
            if (header != null)
            {
                result.Header = header;
                result.IsValid.Header = true;
            }
        }

        if (root.TryGetProperty("main_light_available", out var main_light_availableElement))
        {
            // Each field is read independently. A wrong-typed value, such as the string "true"
            // where a bool is expected, throws JsonException inside Deserialize; the empty catch
            // discards it, and only this field stays absent.
            try
            {
                var main_light_availableValue = JsonSerializer.Deserialize<bool>(main_light_availableElement.GetRawText());
                result.Main_light_available = main_light_availableValue;
                result.IsValid.Main_light_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("main_light_enabled", out var main_light_enabledElement))
        {
            try
            {
                var main_light_enabledValue = JsonSerializer.Deserialize<bool>(main_light_enabledElement.GetRawText());
                result.Main_light_enabled = main_light_enabledValue;
                result.IsValid.Main_light_enabled = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("main_light_level", out var main_light_levelElement))
        {
            try
            {
                // Any JSON number that fits a Double is accepted, so 0, 42 and 0.75 all load. A
                // quoted number such as "0.75" is rejected under the default options and leaves
                // the field absent.
                var main_light_levelValue = JsonSerializer.Deserialize<Double>(main_light_levelElement.GetRawText());
                result.Main_light_level = main_light_levelValue;
                result.IsValid.Main_light_level = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("air_cooling_available", out var air_cooling_availableElement))
        {
            try
            {
                var air_cooling_availableValue = JsonSerializer.Deserialize<bool>(air_cooling_availableElement.GetRawText());
                result.Air_cooling_available = air_cooling_availableValue;
                result.IsValid.Air_cooling_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("air_cooling_enabled", out var air_cooling_enabledElement))
        {
            try
            {
                var air_cooling_enabledValue = JsonSerializer.Deserialize<bool>(air_cooling_enabledElement.GetRawText());
                result.Air_cooling_enabled = air_cooling_enabledValue;
                result.IsValid.Air_cooling_enabled = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("air_cooling_level", out var air_cooling_levelElement))
        {
            try
            {
                // Air, liquid and overall cooling levels are parsed the same way, so each level
                // can be present while its matching enabled flag is absent.
                var air_cooling_levelValue = JsonSerializer.Deserialize<Double>(air_cooling_levelElement.GetRawText());
                result.Air_cooling_level = air_cooling_levelValue;
                result.IsValid.Air_cooling_level = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("liquid_cooling_available", out var liquid_cooling_availableElement))
        {
            try
            {
                var liquid_cooling_availableValue = JsonSerializer.Deserialize<bool>(liquid_cooling_availableElement.GetRawText());
                result.Liquid_cooling_available = liquid_cooling_availableValue;
                result.IsValid.Liquid_cooling_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("liquid_cooling_enabled", out var liquid_cooling_enabledElement))
        {
            try
            {
                var liquid_cooling_enabledValue = JsonSerializer.Deserialize<bool>(liquid_cooling_enabledElement.GetRawText());
                result.Liquid_cooling_enabled = liquid_cooling_enabledValue;
                result.IsValid.Liquid_cooling_enabled = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("liquid_cooling_level", out var liquid_cooling_levelElement))
        {
            try
            {
                var liquid_cooling_levelValue = JsonSerializer.Deserialize<Double>(liquid_cooling_levelElement.GetRawText());
                result.Liquid_cooling_level = liquid_cooling_levelValue;
                result.IsValid.Liquid_cooling_level = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("cooling_type", out var cooling_typeElement))
        {
            try
            {
                // Deserialize<UInt32> takes a bare whole number. A quoted value such as "3" fails
                // under the default options, and Cooling_type is left absent.
                var cooling_typeValue = JsonSerializer.Deserialize<UInt32>(cooling_typeElement.GetRawText());
                result.Cooling_type = cooling_typeValue;
                result.IsValid.Cooling_type = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("cooling_state", out var cooling_stateElement))
        {
            try
            {
                var cooling_stateValue = JsonSerializer.Deserialize<UInt32>(cooling_stateElement.GetRawText());
                result.Cooling_state = cooling_stateValue;
                result.IsValid.Cooling_state = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("cooling_level", out var cooling_levelElement))
        {
            try
            {
                var cooling_levelValue = JsonSerializer.Deserialize<Double>(cooling_levelElement.GetRawText());
                result.Cooling_level = cooling_levelValue;
                result.IsValid.Cooling_level = true;
            }
            catch (JsonException)
            {
            }
        }
        // The result may have every flag false, for example from the input {} or from an object
        // whose every field had the wrong type; callers get an instance, not null, in both cases.
        return result;
    }

    /// <summary>
    /// Produces the UTF-8 bytes of ToJson, which is the form PeripheralStatusPubSub.Publish hands
    /// to the client.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// Decodes the whole array as UTF-8 and passes the text to FromJson. Callers must therefore
    /// pass an array cut to the payload length, as the subscriber below does with Take.
    /// </summary>
    public static PeripheralStatus? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Created once per instance and never replaced; the property setters and FromJson update its
    /// flags in place.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public PeripheralStatusValidity IsValid { get; } = new PeripheralStatusValidity();

    /// <summary>
    /// PeripheralStatusPubSub passes the literal "peripheral_status" and the device scope instead
    /// of reading DorronoMessageName and DorronoRouteScope. Changing one of them needs a matching
    /// change in the other.
    /// </summary>
    public static string DorronoMessageName => "peripheral_status";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Publish reads this encoding value directly, so both publish paths tag the payload as JSON.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    /// <summary>
    /// This is the same 0 that Publish falls back to when no qos is passed, although Publish does
    /// not read this property.
    /// </summary>
    public static UInt32 DorronoQos => 0;

    public static bool DorronoRetain => false;
}

/// <summary>
/// Provides typed publish and subscribe wrappers over IRawMessageClient for PeripheralStatus at
/// device scope.
/// </summary>
public static class PeripheralStatusPubSub
{
    /// <summary>
    /// Returns 0 on both paths; there is no other return value. The qos argument is consulted only
    /// when the client is not a Session.
    /// </summary>
    public static int Publish(
        IRawMessageClient client,
        PeripheralStatus message,
        int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session goes through its reliable publish method, which takes no qos argument, so any
        // qos passed in is not used on this path.
        if (client is Session session)
        {
            session.PublishReliableRawName("peripheral_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, PeripheralStatus.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("peripheral_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, PeripheralStatus.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(
        IRawMessageClient client,
        Action<PeripheralStatus> callback)
    {
        // The handler is registered with null user data, and the Subscription is returned straight
        // from the client.
        return client.SubscribeRawName("peripheral_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            // The raw buffer is cut to payloadSize bytes before decoding. For example, a 256-byte
            // buffer with payloadSize 40 yields a 40-byte array for FromDorronoPayloadBytes.
            var message = PeripheralStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            // A payload whose root is valid JSON but not an object decodes to null and is dropped
            // without calling the callback.
            if (message != null)
            {
                callback(message);
            }
        },
        null);
    }
}
