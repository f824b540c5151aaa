/*
 * Carries a tool-info request that holds one optional unsigned id. It has JSON, dictionary and
 * UTF-8 payload conversions, plus static members naming the "get_tool_info" service, device route
 * scope and JSON encoding. The Id getter throws while IsValid.Id is false, and assigning null
 * clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// The flag starts false, so a new request has no id until one is assigned.
/// </summary>
public sealed class GetToolInfoRequestValidity
{
    [JsonPropertyName("id")]
    public bool Id { get; internal set; }
}

public sealed class GetToolInfoRequest : IDorronoJsonPayload<GetToolInfoRequest>, IDorronoPayload<GetToolInfoRequest>, IDorronoServiceRequest<GetToolInfoRequest, GetToolInfoResponse>
{
    private uint? _Id;

    [JsonPropertyName("id")]
    public uint? Id
    {
        get
        {
            if (!IsValid.Id) { throw new InvalidOperationException("GetToolInfoRequest.Id is not present in this payload"); }
            return _Id;
        }
        set { _Id = value; IsValid.Id = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public GetToolInfoRequestValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Id)
        {
            // The boxed uint is written as a JSON number, for example {"id":7}; zero counts as
            // present and is written as 0.
            result["id"] = Id;
        }

        return result;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetToolInfoRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var payload = new GetToolInfoRequest();
        if (root.TryGetProperty("id", out var idElement))
        {
            try
            {
                // Values below 0 or above 4294967295, fractions such as 1.5 and quoted numbers
                // such as "7" throw JsonException and leave id absent; "id": -1 gives an empty
                // request.
                var id = JsonSerializer.Deserialize<uint>(idElement.GetRawText());
                payload.Id = id;
                payload.IsValid.Id = true;
            }
            catch (JsonException) { }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// An empty or whitespace-only byte array is not valid JSON, so parsing throws instead of
    /// returning null.
    /// </summary>
    public static GetToolInfoRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "get_tool_info";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}
