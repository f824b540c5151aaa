/*
 * Defines a request message with no fields, together with typed client and server helpers for the
 * service it belongs to. The request always encodes as {} and is sent as UTF-8 JSON bytes over a
 * raw service call with the device route scope. The reply is decoded into a
 * ListTaskPackagesResponse. Register wraps a typed handler so that the raw layer deals only in
 * bytes in and bytes out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class ListTaskPackagesRequestValidity
{
}

public sealed class ListTaskPackagesRequest : IDorronoJsonPayload<ListTaskPackagesRequest>, IDorronoPayload<ListTaskPackagesRequest>, IDorronoServiceRequest<ListTaskPackagesRequest, ListTaskPackagesResponse>
{

    [JsonPropertyName("is_valid")]
    public ListTaskPackagesRequestValidity IsValid { get; } = new ListTaskPackagesRequestValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        return new Dictionary<string, object?>();
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Any JSON object, with or without keys, yields a fresh empty request, and a non-object root
    /// yields null. Malformed text makes JsonDocument.Parse throw JsonException, which is not
    /// caught here.
    /// </summary>
    public static ListTaskPackagesRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        return new ListTaskPackagesRequest();
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static ListTaskPackagesRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    public static string DorronoServiceName => "list_task_packages";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}

public static class ListTaskPackagesRequestService
{
    public const string Name = "list_task_packages";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Passes timeoutMs, 1000 by default, to the raw call. Throws InvalidOperationException when
    /// the reply's JSON root is not an object.
    /// </summary>
    public static ListTaskPackagesResponse Call(
        Session client,
        ListTaskPackagesRequest request,
        uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, ListTaskPackagesRequest.DorronoEncoding, timeoutMs);
        var decoded = ListTaskPackagesResponse.FromDorronoPayloadBytes(response.Payload);
        if (decoded == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return decoded;
    }

    public static ServiceRegistration Register(Session client, Func<ListTaskPackagesRequest, ListTaskPackagesResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);

        // The lambda runs once per incoming call. A request that does not decode throws instead of
        // reaching the handler, and the handler's response is encoded as the reply bytes.
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = ListTaskPackagesRequest.FromDorronoPayloadBytes(requestPayload);
            if (request == null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            var response = handler(request);
            return response.ToDorronoPayloadBytes();
        }, null);
    }
}
