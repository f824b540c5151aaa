/*
 * Models a device description message carried as JSON, where every field may be absent and
 * presence is tracked apart from the value. Each typed property stores into a private nullable
 * field and sets the matching flag on the DeviceInfoValidity object held in IsValid; reading a
 * property whose flag is false throws instead of returning a default. Outgoing data goes from
 * ToDictionary to ToJson to UTF-8 bytes and includes only flagged fields, while incoming bytes go
 * through FromJson, which fills and flags each field it can read. DeviceInfoPubSub wraps that byte
 * form to publish and subscribe under the device_info name and device route scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;

namespace Dorrono.Generated;


/// <summary>
/// Presence flags, one per DeviceInfo field, all false until a value is assigned. The setters are
/// internal, so code outside the assembly changes presence by assigning the DeviceInfo property.
/// </summary>
public sealed class DeviceInfoValidity
{
    [JsonPropertyName("device_name")]
    public bool Device_name { get; internal set; } = false;
    [JsonPropertyName("model")]
    public bool Model { get; internal set; } = false;
    [JsonPropertyName("serial_number")]
    public bool Serial_number { get; internal set; } = false;
    [JsonPropertyName("mac_address")]
    public bool Mac_address { get; internal set; } = false;
    [JsonPropertyName("storage_used_bytes")]
    public bool Storage_used_bytes { get; internal set; } = false;
    [JsonPropertyName("storage_total_bytes")]
    public bool Storage_total_bytes { get; internal set; } = false;
    [JsonPropertyName("x_max_travel_mm")]
    public bool X_max_travel_mm { get; internal set; } = false;
    [JsonPropertyName("y_max_travel_mm")]
    public bool Y_max_travel_mm { get; internal set; } = false;
    [JsonPropertyName("z_max_travel_mm")]
    public bool Z_max_travel_mm { get; internal set; } = false;
    [JsonPropertyName("usage_stats")]
    public bool Usage_stats { get; internal set; } = false;
}

/// <summary>
/// Every field read is gated by IsValid: check the matching flag first, because a getter on an
/// absent field throws InvalidOperationException. Absent fields are left out of the serialized JSON
/// entirely rather than written as null.
/// </summary>
public sealed class DeviceInfo : IDorronoJsonPayload<DeviceInfo>, IDorronoTopicMessage<DeviceInfo>
{
    /// <summary>
    /// Backing values. The setters derive each flag from the value assigned, so assigning null
    /// marks the field absent.
    /// </summary>
    private string? _Device_name;
    private string? _Model;
    private string? _Serial_number;
    private string? _Mac_address;
    private ulong? _Storage_used_bytes;
    private ulong? _Storage_total_bytes;
    private double? _X_max_travel_mm;
    private double? _Y_max_travel_mm;
    private double? _Z_max_travel_mm;
    private DeviceUsageStats? _Usage_stats;


    [JsonPropertyName("device_name")]
    public string Device_name
    {
        get
        {
            // Presence is checked before the value so that a field never assigned fails loudly
            // instead of returning null. The null-forgiving return relies on the setter refusing
            // to flag a null.
            if (!IsValid.Device_name)
                throw new InvalidOperationException("DeviceInfo.Device_name is not present in this payload");
            return _Device_name!;
        }

        set
        {
            _Device_name = value;
            // Assigning null clears presence, so a field can be removed again after it was set.
            IsValid.Device_name = value != null;
        }
    }

    [JsonPropertyName("model")]
    public string Model
    {
        get
        {
            if (!IsValid.Model)
                throw new InvalidOperationException("DeviceInfo.Model is not present in this payload");
            return _Model!;
        }

        set
        {
            _Model = value;
            IsValid.Model = value != null;
        }
    }

    [JsonPropertyName("serial_number")]
    public string Serial_number
    {
        get
        {
            if (!IsValid.Serial_number)
                throw new InvalidOperationException("DeviceInfo.Serial_number is not present in this payload");
            return _Serial_number!;
        }

        set
        {
            _Serial_number = value;
            IsValid.Serial_number = value != null;
        }
    }

    [JsonPropertyName("mac_address")]
    public string Mac_address
    {
        get
        {
            if (!IsValid.Mac_address)
                throw new InvalidOperationException("DeviceInfo.Mac_address is not present in this payload");
            return _Mac_address!;
        }

        set
        {
            _Mac_address = value;
            IsValid.Mac_address = value != null;
        }
    }

    /// <summary>
    /// The type is nullable, but assigning null clears the flag, and the getter then throws rather
    /// than returning null. A caller therefore gets either a number or an exception.
    /// </summary>
    [JsonPropertyName("storage_used_bytes")]
    public ulong? Storage_used_bytes
    {
        get
        {
            if (!IsValid.Storage_used_bytes)
                throw new InvalidOperationException("DeviceInfo.Storage_used_bytes is not present in this payload");
            return _Storage_used_bytes;
        }

        set
        {
            _Storage_used_bytes = value;
            // HasValue decides presence. For example, assigning 0 marks the field present with
            // value 0, and assigning null marks it absent.
            IsValid.Storage_used_bytes = value.HasValue;
        }
    }

    [JsonPropertyName("storage_total_bytes")]
    public ulong? Storage_total_bytes
    {
        get
        {
            if (!IsValid.Storage_total_bytes)
                throw new InvalidOperationException("DeviceInfo.Storage_total_bytes is not present in this payload");
            return _Storage_total_bytes;
        }

        set
        {
            _Storage_total_bytes = value;
            IsValid.Storage_total_bytes = value.HasValue;
        }
    }

    /// <summary>
    /// Travel limits are stored as double with no range check here, so zero or negative values are
    /// accepted as present.
    /// </summary>
    [JsonPropertyName("x_max_travel_mm")]
    public double? X_max_travel_mm
    {
        get
        {
            if (!IsValid.X_max_travel_mm)
                throw new InvalidOperationException("DeviceInfo.X_max_travel_mm is not present in this payload");
            return _X_max_travel_mm;
        }

        set
        {
            _X_max_travel_mm = value;
            IsValid.X_max_travel_mm = value.HasValue;
        }
    }

    [JsonPropertyName("y_max_travel_mm")]
    public double? Y_max_travel_mm
    {
        get
        {
            if (!IsValid.Y_max_travel_mm)
                throw new InvalidOperationException("DeviceInfo.Y_max_travel_mm is not present in this payload");
            return _Y_max_travel_mm;
        }

        set
        {
            _Y_max_travel_mm = value;
            IsValid.Y_max_travel_mm = value.HasValue;
        }
    }

    [JsonPropertyName("z_max_travel_mm")]
    public double? Z_max_travel_mm
    {
        get
        {
            if (!IsValid.Z_max_travel_mm)
                throw new InvalidOperationException("DeviceInfo.Z_max_travel_mm is not present in this payload");
            return _Z_max_travel_mm;
        }

        set
        {
            _Z_max_travel_mm = value;
            IsValid.Z_max_travel_mm = value.HasValue;
        }
    }

    /// <summary>
    /// Presence tracks only whether a DeviceUsageStats reference was assigned, not what that nested
    /// object contains.
    /// </summary>
    [JsonPropertyName("usage_stats")]
    public DeviceUsageStats Usage_stats
    {
        get
        {
            if (!IsValid.Usage_stats)
                throw new InvalidOperationException("DeviceInfo.Usage_stats is not present in this payload");
            return _Usage_stats!;
        }

        set
        {
            _Usage_stats = value;
            IsValid.Usage_stats = value != null;
        }
    }


    /// <summary>
    /// Get-only and created once per instance, so the flags belong to this message object.
    /// ToDictionary and ToJson never emit it.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public DeviceInfoValidity IsValid { get; } = new();

    /// <summary>
    /// Builds the serializable view from flagged fields only, under the snake_case wire names. For
    /// example, an instance with only Model = "A1" and X_max_travel_mm = 300.0 yields exactly the
    /// two keys "model" and "x_max_travel_mm".
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var ret = new Dictionary<string, object?>();
        if (IsValid.Device_name)
            ret["device_name"] = Device_name;
        if (IsValid.Model)
            ret["model"] = Model;
        if (IsValid.Serial_number)
            ret["serial_number"] = Serial_number;
        if (IsValid.Mac_address)
            ret["mac_address"] = Mac_address;
        if (IsValid.Storage_used_bytes)
            ret["storage_used_bytes"] = Storage_used_bytes;
        if (IsValid.Storage_total_bytes)
            ret["storage_total_bytes"] = Storage_total_bytes;
        if (IsValid.X_max_travel_mm)
            ret["x_max_travel_mm"] = X_max_travel_mm;
        if (IsValid.Y_max_travel_mm)
            ret["y_max_travel_mm"] = Y_max_travel_mm;
        if (IsValid.Z_max_travel_mm)
            ret["z_max_travel_mm"] = Z_max_travel_mm;
        // The flag is tested first, so the throwing getter is never reached for an absent field.
        // The nested object is turned into its own dictionary so the serializer sees plain keys
        // and values.
        if ((IsValid.Usage_stats) && (Usage_stats is not null))
            ret["usage_stats"] = Usage_stats.ToDictionary();
        return ret;
    }

    /// <summary>
    /// Serializes the dictionary, not this object, so the property attributes and the IsValid flags
    /// play no part in the output.
    /// </summary>
    public string ToJson() =>
        JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Parses into a fresh instance, one field at a time. A malformed document makes
    /// JsonDocument.Parse throw JsonException, which is not caught here, while a valid JSON value
    /// that is not an object returns null.
    /// </summary>
    public static DeviceInfo? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
            return null;

        var ret = new DeviceInfo();
        // Property lookup is ordinal and case-sensitive, so "Device_Name" is not matched. Each
        // field's JsonException is swallowed and leaves only that field absent, so one wrong-typed
        // value skips one field without failing the whole message.
        if (root.TryGetProperty("device_name", out var raw_field_device_name))
        {
            try
            {
                var field_device_name = JsonSerializer.Deserialize<string>(raw_field_device_name.GetRawText());
                // A JSON null deserializes to a null string and is treated like a missing key. An
                // empty string "" counts as present.
                if (field_device_name is not null)
                {
                    ret.Device_name = field_device_name;
                    ret.IsValid.Device_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("model", out var raw_field_model))
        {
            try
            {
                var field_model = JsonSerializer.Deserialize<string>(raw_field_model.GetRawText());
                if (field_model is not null)
                {
                    ret.Model = field_model;
                    ret.IsValid.Model = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("serial_number", out var raw_field_serial_number))
        {
            try
            {
                var field_serial_number = JsonSerializer.Deserialize<string>(raw_field_serial_number.GetRawText());
                if (field_serial_number is not null)
                {
                    ret.Serial_number = field_serial_number;
                    ret.IsValid.Serial_number = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("mac_address", out var raw_field_mac_address))
        {
            try
            {
                var field_mac_address = JsonSerializer.Deserialize<string>(raw_field_mac_address.GetRawText());
                if (field_mac_address is not null)
                {
                    ret.Mac_address = field_mac_address;
                    ret.IsValid.Mac_address = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("storage_used_bytes", out var raw_field_storage_used_bytes))
        {
            try
            {
                // Deserializing into a non-nullable ulong rejects null, negatives, fractions and
                // quoted numbers with JsonException. So {"storage_used_bytes": -1} or "1024"
                // leaves the field absent, while 1024 sets it.
                var field_storage_used_bytes = JsonSerializer.Deserialize<ulong>(raw_field_storage_used_bytes.GetRawText());
                ret.Storage_used_bytes = field_storage_used_bytes;
                ret.IsValid.Storage_used_bytes = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("storage_total_bytes", out var raw_field_storage_total_bytes))
        {
            try
            {
                var field_storage_total_bytes = JsonSerializer.Deserialize<ulong>(raw_field_storage_total_bytes.GetRawText());
                ret.Storage_total_bytes = field_storage_total_bytes;
                ret.IsValid.Storage_total_bytes = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("x_max_travel_mm", out var raw_field_x_max_travel_mm))
        {
            try
            {
                // Numbers such as 250 or 250.5 are accepted. A JSON null or a string leaves the
                // field absent.
                var field_x_max_travel_mm = JsonSerializer.Deserialize<double>(raw_field_x_max_travel_mm.GetRawText());
                ret.X_max_travel_mm = field_x_max_travel_mm;
                ret.IsValid.X_max_travel_mm = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("y_max_travel_mm", out var raw_field_y_max_travel_mm))
        {
            try
            {
                var field_y_max_travel_mm = JsonSerializer.Deserialize<double>(raw_field_y_max_travel_mm.GetRawText());
                ret.Y_max_travel_mm = field_y_max_travel_mm;
                ret.IsValid.Y_max_travel_mm = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("z_max_travel_mm", out var raw_field_z_max_travel_mm))
        {
            try
            {
                var field_z_max_travel_mm = JsonSerializer.Deserialize<double>(raw_field_z_max_travel_mm.GetRawText());
                ret.Z_max_travel_mm = field_z_max_travel_mm;
                ret.IsValid.Z_max_travel_mm = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("usage_stats", out var raw_field_usage_stats))
        {
            // Nested parsing is handed to DeviceUsageStats.FromJson with no try block here, so
            // anything it throws leaves this method. A null result leaves the field absent.
            var field_usage_stats = DeviceUsageStats.FromJson(raw_field_usage_stats.GetRawText());
            if (field_usage_stats is not null)
            {
                ret.Usage_stats = field_usage_stats;
                ret.IsValid.Usage_stats = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// UTF-8 bytes of ToJson, the form that Publish sends.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Invalid UTF-8 sequences become replacement characters while decoding, so the JSON parse
    /// decides whether the payload is accepted. A JsonException from a malformed document reaches
    /// the caller.
    /// </summary>
    public static DeviceInfo? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Publish and Subscribe below repeat this name and the route scope as literals instead of
    /// reading these members, so a rename has to change both places.
    /// </summary>
    public static string DorronoMessageName => "device_info";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

/// <summary>
/// Typed publish and subscribe helpers over the raw client, converting between DeviceInfo and its
/// UTF-8 JSON payload.
/// </summary>
public static class DeviceInfoPubSub
{
    /// <summary>
    /// Serializes once, then picks the transport by the client's runtime type. A Session goes
    /// through PublishReliableRawName, which takes no QoS, so qos only matters in the other branch,
    /// where null falls back to 0. Both branches return 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, DeviceInfo message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
            session.PublishReliableRawName(
                "device_info",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                payload,
                DeviceInfo.DorronoEncoding);
        else
            client.PublishRawName(
                "device_info",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                payload,
                DeviceInfo.DorronoEncoding,
                qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Registers a raw handler for the device_info topic and returns the client's Subscription. The
    /// callback runs only for payloads that decode to a JSON object.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<DeviceInfo> callback) =>
        client.SubscribeRawName(
            "device_info",
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            (topicName, payload, payloadSize, userData) =>
            {
                DeviceInfo? message;
                try
                {
                    // Only the first payloadSize bytes are decoded, so trailing bytes in the
                    // buffer are ignored. For example, a 64-byte buffer with payloadSize 40 parses
                    // bytes 0 to 39.
                    message = DeviceInfo.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                }
                catch (JsonException)
                {
                    // Malformed JSON drops the message silently. Only JsonException is caught, and
                    // the callback runs outside the try, so its exceptions leave this lambda.
                    return;
                }
                // A root that is not an object, such as a bare array, decodes to null and is also
                // dropped without calling back.
                if (message is not null)
                    callback(message);
            });
}
