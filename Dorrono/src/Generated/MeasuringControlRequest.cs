/*
 * Models a measuring control service request with five optional fields, each tracked by a presence
 * flag in MeasuringControlRequestValidity, and converts it to and from JSON and UTF-8 payload
 * bytes. Property setters write the value and set the flag from a null or HasValue test, and
 * getters throw InvalidOperationException for an absent field. ToDictionary and ToJson emit only
 * present fields, while FromJson fills a new instance member by member and leaves out any member
 * whose value is null or of the wrong type. Static members name the service and give its device
 * scope, JSON encoding and request direction.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
/// <summary>
/// One flag per request field, false until the matching property is set to a non-null value; the
/// flag setters are internal to the assembly.
/// </summary>
public sealed class MeasuringControlRequestValidity
{
    [JsonPropertyName("action")]
    public bool Action { get; internal set; }
    [JsonPropertyName("source")]
    public bool Source { get; internal set; }
    [JsonPropertyName("partheight")]
    public bool Partheight { get; internal set; }
    [JsonPropertyName("setup_idx")]
    public bool Setup_idx { get; internal set; }
    [JsonPropertyName("vise_clamping_depth")]
    public bool Vise_clamping_depth { get; internal set; }
}

/// <summary>
/// Request message for measuring control service
/// </summary>
public sealed class MeasuringControlRequest : IDorronoJsonPayload<MeasuringControlRequest>, IDorronoPayload<MeasuringControlRequest>, IDorronoServiceRequest<MeasuringControlRequest, MeasuringControlResponse>
{
    private string _Action = default!;
    private string _Source = default!;
    private double? _Partheight;
    private uint? _Setup_idx;
    private float? _Vise_clamping_depth;

    /// <summary>
    /// Created once per instance and never replaced, so a new request reports every field absent
    /// and throws on any read until a field is assigned.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public MeasuringControlRequestValidity IsValid { get; } = new MeasuringControlRequestValidity();

    [JsonPropertyName("action")]
    public string Action
    {
        get
        {
            if (!IsValid.Action)
            {
                throw new InvalidOperationException("MeasuringControlRequest.Action is not present in this payload");
            }
            return _Action;
        }
        set
        {
            _Action = value;
            // Only null clears presence; an empty Action string is still present and is emitted by
            // ToDictionary.
            IsValid.Action = value != null;
        }
    }

    [JsonPropertyName("source")]
    public string Source
    {
        get
        {
            if (!IsValid.Source)
            {
                throw new InvalidOperationException("MeasuringControlRequest.Source is not present in this payload");
            }
            return _Source;
        }
        set
        {
            _Source = value;
            IsValid.Source = value != null;
        }
    }

    [JsonPropertyName("partheight")]
    public double? Partheight
    {
        get
        {
            if (!IsValid.Partheight)
            {
                throw new InvalidOperationException("MeasuringControlRequest.Partheight is not present in this payload");
            }
            return _Partheight;
        }
        set
        {
            _Partheight = value;
            // A double? counts as present whenever it has a value, including 0.
            IsValid.Partheight = value.HasValue;
        }
    }

    [JsonPropertyName("setup_idx")]
    public uint? Setup_idx
    {
        get
        {
            if (!IsValid.Setup_idx)
            {
                throw new InvalidOperationException("MeasuringControlRequest.Setup_idx is not present in this payload");
            }
            return _Setup_idx;
        }
        set
        {
            _Setup_idx = value;
            IsValid.Setup_idx = value.HasValue;
        }
    }

    [JsonPropertyName("vise_clamping_depth")]
    public float? Vise_clamping_depth
    {
        get
        {
            if (!IsValid.Vise_clamping_depth)
            {
                throw new InvalidOperationException("MeasuringControlRequest.Vise_clamping_depth is not present in this payload");
            }
            return _Vise_clamping_depth;
        }
        set
        {
            _Vise_clamping_depth = value;
            IsValid.Vise_clamping_depth = value.HasValue;
        }
    }

    /// <summary>
    /// Adds only flagged fields under their snake_case keys; Partheight and Vise_clamping_depth box
    /// as double and float, so both serialize as JSON numbers. For example, setting only Action =
    /// "start" and Setup_idx = 1 gives a dictionary with exactly the keys action and setup_idx.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        if (IsValid.Action) result["action"] = Action;
        if (IsValid.Source) result["source"] = Source;
        if (IsValid.Partheight) result["partheight"] = Partheight!;
        if (IsValid.Setup_idx) result["setup_idx"] = Setup_idx!;
        if (IsValid.Vise_clamping_depth) result["vise_clamping_depth"] = Vise_clamping_depth!;
        return result;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null for a root that is not an object and lets JsonDocument.Parse throw
    /// JsonException on malformed text; otherwise each known member is decoded on its own, and a
    /// failure is swallowed for that member only.
    /// </summary>
    public static MeasuringControlRequest? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var result = new MeasuringControlRequest();
        if (root.TryGetProperty("action", out var actionElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(actionElement.GetRawText());
                if (decoded != null) { result.Action = decoded; result.IsValid.Action = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("source", out var sourceElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(sourceElement.GetRawText());
                if (decoded != null) { result.Source = decoded; result.IsValid.Source = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("partheight", out var partheightElement))
        {
            try
            {
                // Any JSON number, integral or not, decodes as a double; a null or a string throws
                // JsonException and leaves Partheight absent.
                var decoded = JsonSerializer.Deserialize<double>(partheightElement.GetRawText());
                result.Partheight = decoded; result.IsValid.Partheight = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("setup_idx", out var setup_idxElement))
        {
            try
            {
                // Setup_idx takes only integral numbers in the uint range, so {"setup_idx": -1}
                // leaves it absent while the other members still load.
                var decoded = JsonSerializer.Deserialize<uint>(setup_idxElement.GetRawText());
                result.Setup_idx = decoded; result.IsValid.Setup_idx = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("vise_clamping_depth", out var vise_clamping_depthElement))
        {
            try
            {
                // Decoded as float, so the received value is rounded to single precision; 0.1, for
                // example, is stored as the nearest float, not exactly 0.1.
                var decoded = JsonSerializer.Deserialize<float>(vise_clamping_depthElement.GetRawText());
                result.Vise_clamping_depth = decoded; result.IsValid.Vise_clamping_depth = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        // An object with none of the known members still yields an instance, with every flag
        // false.
        return result;
    }

    /// <summary>
    /// Request payload is UTF-8 JSON, matching the encoding advertised by DorronoEncoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());
    public static MeasuringControlRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));
    /// <summary>
    /// Service name and device route scope under which this request is addressed; the direction
    /// below marks this type as the request side.
    /// </summary>
    public static string DorronoServiceName => "measuring_control";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

}
