/*
 * Gives typed access to one named, device-scoped service from both ends of a session. Callers
 * encode a request to bytes, send it through the raw named-service call and decode the reply
 * payload. Providers register a raw callback that decodes each request, runs their handler and
 * encodes its result. Both ends share the Name and RouteScope constants.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

public static class GetCurrentTaskPlanInfoRequestService {
    public const string Name = "get_current_task_plan_info";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static GetCurrentTaskPlanInfoResponse Call(Session client, GetCurrentTaskPlanInfoRequest request, uint timeoutMs = 1000) {
        var requestPayload = request.ToDorronoPayloadBytes();
        var responsePayload = client.CallRawServiceName(Name, RouteScope, requestPayload, GetCurrentTaskPlanInfoRequest.DorronoEncoding, timeoutMs).Payload;
        // A payload that decodes to null raises InvalidOperationException, so Call never returns
        // null.
        return GetCurrentTaskPlanInfoResponse.FromDorronoPayloadBytes(responsePayload) ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static ServiceRegistration Register(Session client, Func<GetCurrentTaskPlanInfoRequest,GetCurrentTaskPlanInfoResponse> handler) {
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(
            Name,
            RouteScope,
            (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // An undecodable request throws inside the callback, before the handler runs.
                var typedRequest = GetCurrentTaskPlanInfoRequest.FromDorronoPayloadBytes(requestPayload)
                    ?? throw new InvalidOperationException("typed service request must decode from payload bytes");
                var response = handler(typedRequest);
                return response.ToDorronoPayloadBytes();
            },
            null);
    }
}
