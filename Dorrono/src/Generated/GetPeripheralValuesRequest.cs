/*
 * Carries a request for peripheral values: a device id and a list of status ids, each with a flag
 * in GetPeripheralValuesRequestValidity. The getters throw on absent fields, and the setters mark
 * presence from non-null. GetPeripheralValuesRequestService sends the request as UTF-8 JSON under
 * "get_peripheral_values" with device route scope and decodes a GetPeripheralValuesResponse. It
 * can also register a handler: incoming bytes are decoded into this type, and the handler's reply
 * is encoded back into bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// Both flags start false, so a new request has no fields present until they are assigned.
/// </summary>
public sealed class GetPeripheralValuesRequestValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; }
    [JsonPropertyName("status_ids")]
    public bool Status_ids { get; internal set; }
}

public sealed class GetPeripheralValuesRequest : IDorronoJsonPayload<GetPeripheralValuesRequest>, IDorronoPayload<GetPeripheralValuesRequest>, IDorronoServiceRequest<GetPeripheralValuesRequest, GetPeripheralValuesResponse>
{
    private string? _Device_id;
    private List<string>? _Status_ids;

    [JsonPropertyName("device_id")]
    public string? Device_id
    {
        get
        {
            if (!IsValid.Device_id) { throw new InvalidOperationException("GetPeripheralValuesRequest.Device_id is not present in this payload"); }
            return _Device_id;
        }
        set { _Device_id = value; IsValid.Device_id = value is not null; }
    }

    [JsonPropertyName("status_ids")]
    public List<string>? Status_ids
    {
        get
        {
            if (!IsValid.Status_ids) { throw new InvalidOperationException("GetPeripheralValuesRequest.Status_ids is not present in this payload"); }
            return _Status_ids;
        }
        // The caller's list instance is stored, so adding to it afterwards changes what
        // ToDictionary and ToJson write. An empty list still counts as present.
        set { _Status_ids = value; IsValid.Status_ids = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public GetPeripheralValuesRequestValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Device_id)
        {
            result["device_id"] = Device_id;
        }
        if (IsValid.Status_ids)
        {
            // The list itself goes into the dictionary and is written as a JSON array, for example
            // ["temp","fan"]; an empty list writes [].
            result["status_ids"] = Status_ids;
        }

        return result;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetPeripheralValuesRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var payload = new GetPeripheralValuesRequest();
        if (root.TryGetProperty("device_id", out var device_idElement))
        {
            try
            {
                var device_id = JsonSerializer.Deserialize<string>(device_idElement.GetRawText());
                if (device_id is not null)
                {
                    payload.Device_id = device_id;
                    payload.IsValid.Device_id = true;
                }
            }
            catch (JsonException) { }
        }
        // An array with a non-string element such as [1] throws and leaves status_ids absent, and
        // "status_ids": null also leaves it absent. [] becomes a present, empty list.
        if (root.TryGetProperty("status_ids", out var status_idsElement))
        {
            try
            {
                var status_ids = JsonSerializer.Deserialize<List<string>>(status_idsElement.GetRawText());
                if (status_ids is not null)
                {
                    payload.Status_ids = status_ids;
                    payload.IsValid.Status_ids = true;
                }
            }
            catch (JsonException) { }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static GetPeripheralValuesRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "get_peripheral_values";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}

public static class GetPeripheralValuesRequestService
{
    /// <summary>
    /// These duplicate the request's DorronoServiceName and DorronoRouteScope; Call and Register
    /// read these constants, so both copies must agree.
    /// </summary>
    public const string Name = "get_peripheral_values";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes, sends with JSON encoding and the given timeoutMs, then decodes. An object reply
    /// missing fields still decodes, with those fields absent. Only a valid JSON reply whose root
    /// is not an object reaches the InvalidOperationException.
    /// </summary>
    public static GetPeripheralValuesResponse Call(Session client, GetPeripheralValuesRequest request, uint timeoutMs = 1000)
    {
        var requestBytes = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, requestBytes, GetPeripheralValuesRequest.DorronoEncoding, timeoutMs);
        var typed = GetPeripheralValuesResponse.FromDorronoPayloadBytes(response.Payload);
        return typed ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static ServiceRegistration Register(Session client, Func<GetPeripheralValuesRequest, GetPeripheralValuesResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // As with the capabilities service, the callback uses only requestPayload and ignores its
        // other parameters.
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = GetPeripheralValuesRequest.FromDorronoPayloadBytes(requestPayload);
            // This is reached when the request JSON is well-formed but not an object, for example
            // []. Malformed JSON throws from the parser before this check.
            if (request is null) { throw new InvalidOperationException("typed service request must decode from payload bytes"); }
            var response = handler(request);
            // A null response from the handler would fail here, so handlers must always return an
            // instance.
            return response.ToDorronoPayloadBytes();
        }, null);
    }
}
