/*
 * Typed wrappers for the get_version_info service. Call encodes a GetVersionInfoRequest, sends it
 * through the session with the request's JSON encoding and a timeout defaulting to 1000 ms, and
 * decodes a GetVersionInfoResponse. Register adapts a typed handler into the session's raw
 * callback.
 */
using System;

namespace Dorrono.Generated;

public static class GetVersionInfoRequestService
{
    public const string Name = "get_version_info";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static GetVersionInfoResponse Call(global::Dorrono.Session client, GetVersionInfoRequest request, uint timeoutMs = 1000)
    {
        var payload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, payload, GetVersionInfoRequest.DorronoEncoding, timeoutMs);
        var decoded = GetVersionInfoResponse.FromDorronoPayloadBytes(response.Payload);
        return decoded ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static global::Dorrono.ServiceRegistration Register(global::Dorrono.Session client, Func<GetVersionInfoRequest, GetVersionInfoResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // Each incoming payload is decoded here; a root that is not a JSON object throws
            // instead of reaching the handler as null.
            var request = GetVersionInfoRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null) {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}
