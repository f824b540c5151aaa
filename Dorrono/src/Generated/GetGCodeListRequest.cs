/*
 * Defines the empty request for the get_gcode_list service and the helpers that call or serve it
 * on device route scope. The request has no fields, so it always serializes to an empty JSON
 * object and decodes from any JSON object. Call encodes the request, sends it through the Session
 * and decodes the reply as GetGCodeListResponse. Register wraps a typed handler so that raw
 * request bytes are decoded before it runs and its response is encoded back to bytes.
 */
namespace Dorrono.Generated;

#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Dorrono.GatewayRos;

/// <summary>
/// Has no flags because the request has no fields; IsValid still exposes an instance of it.
/// </summary>
public sealed class GetGCodeListRequestValidity
{
}

public sealed class GetGCodeListRequest : IDorronoJsonPayload<GetGCodeListRequest>, IDorronoPayload<GetGCodeListRequest>, IDorronoServiceRequest<GetGCodeListRequest, GetGCodeListResponse>
{
    [JsonPropertyName("is_valid")]
    public GetGCodeListRequestValidity IsValid { get; } = new GetGCodeListRequestValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        return new Dictionary<string, object?>();
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Every key in the object is ignored. The method returns null when the root is an array,
    /// string or other non-object value, and JsonDocument.Parse throws JsonException on text that
    /// is not valid JSON.
    /// </summary>
    public static GetGCodeListRequest? FromJson(string json)
    {
        using JsonDocument document = JsonDocument.Parse(json);
        JsonElement root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new GetGCodeListRequest();
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static GetGCodeListRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    public static string DorronoServiceName { get; } = "get_gcode_list";
    public static dorrono_topic_route_scope_t DorronoRouteScope { get; } = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding { get; } = dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection { get; } = "request";
}

public static class GetGCodeListRequestService
{
    public const string Name = "get_gcode_list";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Sends the request with a default timeout of 1000 ms. A reply that decodes to null, such as a
    /// JSON array, raises InvalidOperationException.
    /// </summary>
    public static GetGCodeListResponse Call(Session client, GetGCodeListRequest request, uint timeoutMs = 1000)
    {
        byte[] requestPayload = request.ToDorronoPayloadBytes();
        ServiceResponse result = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, GetGCodeListRequest.DorronoEncoding, timeoutMs);
        GetGCodeListResponse? response = GetGCodeListResponse.FromDorronoPayloadBytes(result.Payload);
        return response ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static ServiceRegistration Register(Session client, Func<GetGCodeListRequest, GetGCodeListResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // The wrapper decodes the whole requestPayload array without consulting requestPayloadSize
        // or encoding, and a request that does not decode throws before the handler runs.
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, string serviceName, byte[] requestPayload, nuint requestPayloadSize, dorrono_encoding_t encoding, object? userData) =>
        {
            GetGCodeListRequest? request = GetGCodeListRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            GetGCodeListResponse response = handler(request);
            return response.ToDorronoPayloadBytes();
        });
    }
}
