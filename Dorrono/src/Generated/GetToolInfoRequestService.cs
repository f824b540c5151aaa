/*
 * Typed client and server wrappers for the get_tool_info service on device route scope. Call turns
 * a request into payload bytes, sends it through the session with the request type's encoding and
 * decodes the reply. Register wraps a typed handler in a raw callback that decodes each incoming
 * request, runs the handler and encodes its response.
 */
using System;

namespace Dorrono.Generated;

public static class GetToolInfoRequestService
{
    public const string Name = "get_tool_info";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static GetToolInfoResponse Call(global::Dorrono.Session client, GetToolInfoRequest request, uint timeoutMs = 1000)
    {
        var payload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, payload, GetToolInfoRequest.DorronoEncoding, timeoutMs);
        var decoded = GetToolInfoResponse.FromDorronoPayloadBytes(response.Payload);
        // FromJson returns null when the reply's JSON root is not an object, and that case becomes
        // an exception here instead of a null result.
        return decoded ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static global::Dorrono.ServiceRegistration Register(global::Dorrono.Session client, Func<GetToolInfoRequest, GetToolInfoResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = GetToolInfoRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null) {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}
