/*
 * Describes the set_tool_info request: a uint id and an info string, each optional and flagged in
 * SetToolInfoRequestValidity. Values are written through setters that raise or lower flags and
 * read through getters that throw for absent fields. ToDictionary and ToJson emit only present
 * fields, and FromJson restores whichever fields parse. Static properties supply the service name,
 * device scope, JSON encoding and request direction for this payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Presence flags for id and info; only this assembly can set them.
/// </summary>
public sealed class SetToolInfoRequestValidity
{
    [JsonPropertyName("id")]
    public bool Id { get; internal set; }
    [JsonPropertyName("info")]
    public bool Info { get; internal set; }
}

public sealed class SetToolInfoRequest : IDorronoJsonPayload<SetToolInfoRequest>, IDorronoPayload<SetToolInfoRequest>, IDorronoServiceRequest<SetToolInfoRequest, SetToolInfoResponse>
{
    private uint? _Id;
    private string _Info;
    [JsonPropertyName("is_valid")]
    public SetToolInfoRequestValidity IsValid { get; } = new();
    [JsonPropertyName("id")]
    public uint? Id
    {
        get
        {
            if (!IsValid.Id)
            {
                throw new InvalidOperationException("SetToolInfoRequest.Id is not present in this payload");
            }

            return _Id;
        }

        // A null id lowers the flag, after which reading Id throws.
        set
        {
            _Id = value;
            IsValid.Id = value.HasValue;
        }
    }
    [JsonPropertyName("info")]
    public string Info
    {
        get
        {
            if (!IsValid.Info)
            {
                throw new InvalidOperationException("SetToolInfoRequest.Info is not present in this payload");
            }

            return _Info;
        }

        // Setting Info to null marks it absent; an empty string still counts as present.
        set
        {
            _Info = value;
            IsValid.Info = value != null;
        }
    }

    /// <summary>
    /// Example: Id 7 with no info gives {"id":7}. The info key is left out rather than written as
    /// null.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Id)
        {
            dict["id"] = Id;
        }
        if (IsValid.Info)
        {
            dict["info"] = Info;
        }
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize<Dictionary<string, object?>>(ToDictionary());
    }

    public static SetToolInfoRequest? FromJson(string json)
    {
        // Malformed JSON throws from Parse; any non-object root returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new SetToolInfoRequest();

        if (root.TryGetProperty("id", out var idVal))
        {
            try
            {
                // A quoted "7", a negative number or 4294967296 throws JsonException, leaving id
                // absent without stopping the parse of info.
                var v = JsonSerializer.Deserialize<uint>(idVal.GetRawText());
                result.Id = v;
                result.IsValid.Id = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("info", out var infoVal))
        {
            try
            {
                // JSON null yields no info; a non-string value such as 5 throws and is skipped.
                var v = JsonSerializer.Deserialize<string>(infoVal.GetRawText());
                if (v != null)
                {
                    result.Info = v;
                    result.IsValid.Info = true;
                }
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

    public static SetToolInfoRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return SetToolInfoRequest.FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Holds the same text as SetToolInfoRequestService.Name.
    /// </summary>
    public static string DorronoServiceName => "set_tool_info";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}
