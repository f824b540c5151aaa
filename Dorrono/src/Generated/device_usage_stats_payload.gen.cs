/*
 * Carries device usage statistics: three optional unsigned counters for machining time, machining
 * count and standby time, plus a flag class that records which of them are present.
 * DeviceUsageStats follows the same pattern as the other message classes: setters update the
 * flags, getters throw for absent fields, ToDictionary and ToJson emit only flagged fields, and
 * FromJson flags only fields that convert to ulong. Its static metadata marks it as a global-scope
 * JSON topic with direction publish, QoS 0 and retain off.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Validity flags for DeviceUsageStats optional fields.
/// </summary>
public sealed class DeviceUsageStatsValidity
{
    /// <summary>
    /// Flags start false and have internal setters, so code outside this assembly can change them
    /// only through the DeviceUsageStats setters or FromJson.
    /// </summary>
    [JsonPropertyName("total_machining_time_seconds")]
    public bool Total_machining_time_seconds { get; internal set; }

    [JsonPropertyName("machining_count")]
    public bool Machining_count { get; internal set; }

    [JsonPropertyName("standby_time_seconds")]
    public bool Standby_time_seconds { get; internal set; }
}

/// <summary>
/// Auto-generated type-safe relay message for device_usage_stats.
/// </summary>
public sealed class DeviceUsageStats : IDorronoJsonPayload<DeviceUsageStats>, IDorronoPayload<DeviceUsageStats>, IDorronoTopicMessage<DeviceUsageStats>
{
    /// <summary>
    /// Values are stored as ulong?, but each getter returns its value only when the matching flag
    /// is set.
    /// </summary>
    private ulong? _Total_machining_time_seconds;
    private ulong? _Machining_count;
    private ulong? _Standby_time_seconds;

    [JsonPropertyName("total_machining_time_seconds")]
    public ulong? Total_machining_time_seconds
    {
        // Reading a counter before it is set or parsed throws InvalidOperationException; 0 counts
        // as a present value, not as absence.
        get => IsValid.Total_machining_time_seconds ? _Total_machining_time_seconds : throw new InvalidOperationException("DeviceUsageStats.Total_machining_time_seconds is not present in this payload");
        set
        {
            _Total_machining_time_seconds = value;
            // Assigning null clears the flag, so the same property then throws when read.
            IsValid.Total_machining_time_seconds = value.HasValue;
        }
    }

    [JsonPropertyName("machining_count")]
    public ulong? Machining_count
    {
        get => IsValid.Machining_count ? _Machining_count : throw new InvalidOperationException("DeviceUsageStats.Machining_count is not present in this payload");
        set
        {
            _Machining_count = value;
            IsValid.Machining_count = value.HasValue;
        }
    }

    [JsonPropertyName("standby_time_seconds")]
    public ulong? Standby_time_seconds
    {
        get => IsValid.Standby_time_seconds ? _Standby_time_seconds : throw new InvalidOperationException("DeviceUsageStats.Standby_time_seconds is not present in this payload");
        set
        {
            _Standby_time_seconds = value;
            IsValid.Standby_time_seconds = value.HasValue;
        }
    }

    /// <summary>
    /// Although declared after the properties, it is initialized when the object is created, before
    /// any setter or FromJson writes to it.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public DeviceUsageStatsValidity IsValid { get; } = new();

    /// <summary>
    /// An empty message yields an empty dictionary. A message with only Machining_count set to 12
    /// yields a single key, machining_count, holding the boxed ulong 12.
    /// </summary>
    public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
    {
        var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
        if (IsValid.Total_machining_time_seconds)
        {
            dict["total_machining_time_seconds"] = Total_machining_time_seconds;
        }
        if (IsValid.Machining_count)
        {
            dict["machining_count"] = Machining_count;
        }
        if (IsValid.Standby_time_seconds)
        {
            dict["standby_time_seconds"] = Standby_time_seconds;
        }
        return dict;
    }

    public string ToJson()
    {
        // Absent counters are left out of the JSON rather than written as null.
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static DeviceUsageStats? FromJson(string json)
    {
        // Malformed JSON throws from JsonDocument.Parse; valid JSON whose root is not an object
        // returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var payload = new DeviceUsageStats();
        if (root.TryGetProperty("total_machining_time_seconds", out var total_machining_time_seconds))
        {
            try
            {
                // Only a JSON integer from 0 to 18446744073709551615 converts. Null, -5, 1.5 or a
                // quoted number throw JsonException, which is swallowed, so this field stays
                // absent while the other fields still parse.
                var value = JsonSerializer.Deserialize<ulong>(total_machining_time_seconds.GetRawText());
                payload.Total_machining_time_seconds = value;
                payload.IsValid.Total_machining_time_seconds = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("machining_count", out var machining_count))
        {
            try
            {
                var value = JsonSerializer.Deserialize<ulong>(machining_count.GetRawText());
                payload.Machining_count = value;
                payload.IsValid.Machining_count = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (root.TryGetProperty("standby_time_seconds", out var standby_time_seconds))
        {
            try
            {
                var value = JsonSerializer.Deserialize<ulong>(standby_time_seconds.GetRawText());
                payload.Standby_time_seconds = value;
                payload.IsValid.Standby_time_seconds = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        // For example, {"machining_count":4,"standby_time_seconds":null} yields Machining_count 4,
        // with the other two flags false.
        return payload;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static DeviceUsageStats? FromDorronoPayloadBytes(byte[] payload)
    {
        // As with FromJson, a non-object root yields null and malformed text throws.
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    public static string DorronoMessageName => "device_usage_stats";
    /// <summary>
    /// The scope is global, unlike the device scope of CustomButtonEvent. DeviceUsageStatsPubSub
    /// repeats this scope as a literal, so the two must change together.
    /// </summary>
    public static global::Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static global::Dorrono.dorrono_encoding_t DorronoEncoding => global::Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0u;
    public static bool DorronoRetain => false;
}
