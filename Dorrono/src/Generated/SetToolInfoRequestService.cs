/*
 * Connects the device-scoped "set_tool_info" service to typed payloads. Call encodes a
 * SetToolInfoRequest to JSON bytes, hands them to the session with a timeout, and decodes the
 * returned bytes as a SetToolInfoResponse. Register adapts a typed handler into a raw session
 * callback that decodes each request before calling the handler and encodes its result.
 */
using System;
using System.Text.Json;

namespace Dorrono.Generated;

public static class SetToolInfoRequestService
{
    public const string Name = "set_tool_info";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Waits up to timeoutMs, 1000 by default, for the session's reply.
    /// </summary>
    public static SetToolInfoResponse Call(Dorrono.Session client, SetToolInfoRequest request, uint timeoutMs = 1000u)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, SetToolInfoRequest.DorronoEncoding, timeoutMs);
        var decoded = SetToolInfoResponse.FromDorronoPayloadBytes(response.Payload);
        // A reply whose root is not a JSON object decodes to null and is reported as an exception.
        if (decoded == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }

        return decoded;
    }

    public static Dorrono.ServiceRegistration Register(Dorrono.Session client, Func<SetToolInfoRequest, SetToolInfoResponse> handler)
    {
        // A null handler is rejected before anything is registered with the session.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // Only the payload bytes are decoded; the other callback arguments go unused.
            var request = SetToolInfoRequest.FromDorronoPayloadBytes(requestPayload);
            if (request == null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }

            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}
