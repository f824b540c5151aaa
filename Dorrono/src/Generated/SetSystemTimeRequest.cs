/*
 * Carries the set_system_time request: a utc_seconds count held as long and a utc_nanoseconds part
 * held as uint. Each field is optional and is tracked by a flag in SetSystemTimeRequestValidity.
 * As with the other payloads, setters flag values, getters throw when a field is unflagged,
 * ToDictionary keeps only flagged fields, and the byte methods move UTF-8 JSON. Static properties
 * give the service name, device route scope, JSON encoding and direction.
 * SetSystemTimeRequestService.Call passes this type's DorronoEncoding to the session.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// One presence flag per request field; only this assembly can set them.
/// </summary>
public sealed class SetSystemTimeRequestValidity
{
    [JsonPropertyName("utc_seconds")]
    public bool Utc_seconds { get; internal set; }
    [JsonPropertyName("utc_nanoseconds")]
    public bool Utc_nanoseconds { get; internal set; }
}

public sealed class SetSystemTimeRequest : IDorronoJsonPayload<SetSystemTimeRequest>, IDorronoPayload<SetSystemTimeRequest>, IDorronoServiceRequest<SetSystemTimeRequest, SetSystemTimeResponse>
{
    private long? _Utc_seconds;
    private uint? _Utc_nanoseconds;
    [JsonPropertyName("is_valid")]
    public SetSystemTimeRequestValidity IsValid { get; } = new();
    [JsonPropertyName("utc_seconds")]
    public long? Utc_seconds
    {
        get
        {
            if (!IsValid.Utc_seconds)
            {
                throw new InvalidOperationException("SetSystemTimeRequest.Utc_seconds is not present in this payload");
            }

            return _Utc_seconds;
        }

        // A null value lowers the flag, so the getter throws until a real value is assigned.
        set
        {
            _Utc_seconds = value;
            IsValid.Utc_seconds = value.HasValue;
        }
    }
    [JsonPropertyName("utc_nanoseconds")]
    public uint? Utc_nanoseconds
    {
        get
        {
            if (!IsValid.Utc_nanoseconds)
            {
                throw new InvalidOperationException("SetSystemTimeRequest.Utc_nanoseconds is not present in this payload");
            }

            return _Utc_nanoseconds;
        }

        set
        {
            _Utc_nanoseconds = value;
            IsValid.Utc_nanoseconds = value.HasValue;
        }
    }

    /// <summary>
    /// Example: seconds 42 and nanoseconds 500 give {"utc_seconds":42,"utc_nanoseconds":500}. With
    /// only seconds set, the nanosecond key is missing rather than written as 0.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Utc_seconds)
        {
            dict["utc_seconds"] = Utc_seconds;
        }
        if (IsValid.Utc_nanoseconds)
        {
            dict["utc_nanoseconds"] = Utc_nanoseconds;
        }
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize<Dictionary<string, object?>>(ToDictionary());
    }

    public static SetSystemTimeRequest? FromJson(string json)
    {
        // Malformed JSON throws from Parse. A non-object root returns null, and Call or the
        // registered callback then turns that null into an exception.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new SetSystemTimeRequest();

        if (root.TryGetProperty("utc_seconds", out var utc_secondsVal))
        {
            try
            {
                // A fractional number such as 1.5, or a quoted "42", throws JsonException and
                // leaves utc_seconds absent.
                var v = JsonSerializer.Deserialize<long>(utc_secondsVal.GetRawText());
                result.Utc_seconds = v;
                result.IsValid.Utc_seconds = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("utc_nanoseconds", out var utc_nanosecondsVal))
        {
            try
            {
                // Negative numbers and numbers above 4294967295 throw JsonException, so -1 leaves
                // nanoseconds absent. Any value from 0 to 4294967295 is accepted, including values
                // of one second or more.
                var v = JsonSerializer.Deserialize<uint>(utc_nanosecondsVal.GetRawText());
                result.Utc_nanoseconds = v;
                result.IsValid.Utc_nanoseconds = true;
            }
            catch (JsonException)
            {
            }
        }

        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static SetSystemTimeRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return SetSystemTimeRequest.FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Holds the same text as SetSystemTimeRequestService.Name.
    /// </summary>
    public static string DorronoServiceName => "set_system_time";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Callers pass this encoding with the payload bytes, so it must match the JSON produced by
    /// ToDorronoPayloadBytes.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    /// <summary>
    /// Marks this type as the request side of its service pair.
    /// </summary>
    public static string DorronoDirection => "request";
}
