/*
 * Wraps the device-scoped service under Name so callers exchange MeasuringControlRequest and
 * MeasuringControlResponse objects instead of raw bytes. Call encodes the request, sends it
 * through the session with a timeout, and decodes the reply. Register wraps a typed handler in a
 * raw callback that decodes the request, runs the handler and encodes its result. Both sides
 * address the service by the same Name and RouteScope.
 */
using System;

namespace Dorrono.Generated {
public static class MeasuringControlRequestService
{
    public const string Name = "measuring_control";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static MeasuringControlResponse Call(
        Session client,
        MeasuringControlRequest request,
        uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, requestPayload, MeasuringControlRequest.DorronoEncoding, timeoutMs);
        var typed = MeasuringControlResponse.FromDorronoPayloadBytes(response.Payload);
        // FromDorronoPayloadBytes returns null when the reply's JSON root is not an object, so
        // Call throws instead of ever returning null.
        if (typed == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return typed;
    }

    public static ServiceRegistration Register(
        Session client,
        Func<MeasuringControlRequest, MeasuringControlResponse> handler)
    {
        // Checked here so a null handler fails at registration rather than when the first request
        // arrives.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var typedRequest = MeasuringControlRequest.FromDorronoPayloadBytes(requestPayload);
            if (typedRequest == null)
            {
                // A request whose JSON root is not an object decodes to null and is rejected here,
                // before the handler runs.
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            var typedResponse = handler(typedRequest);
            return typedResponse.ToDorronoPayloadBytes();
        });
    }
}
}
