/*
 * Binds the device-scoped "set_system_time" service to its typed payloads. Call encodes a
 * SetSystemTimeRequest as JSON bytes, waits on the session for the reply and parses it as a
 * SetSystemTimeResponse. Register turns a typed handler into the byte-level callback the session
 * stores, decoding each incoming request before invoking the handler.
 */
using System;
using System.Text.Json;

namespace Dorrono.Generated;

public static class SetSystemTimeRequestService
{
    public const string Name = "set_system_time";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// The timeout is passed straight through to the session and defaults to 1000. The encoding
    /// sent with the bytes is taken from the request type so that it matches the JSON it produces.
    /// </summary>
    public static SetSystemTimeResponse Call(Dorrono.Session client, SetSystemTimeRequest request, uint timeoutMs = 1000u)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, SetSystemTimeRequest.DorronoEncoding, timeoutMs);
        var decoded = SetSystemTimeResponse.FromDorronoPayloadBytes(response.Payload);
        // Only a reply whose JSON root is not an object reaches this null check; malformed text
        // has already thrown while parsing.
        if (decoded == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }

        return decoded;
    }

    public static Dorrono.ServiceRegistration Register(Dorrono.Session client, Func<SetSystemTimeRequest, SetSystemTimeResponse> handler)
    {
        // Validating up front means registration never succeeds with a handler that would fail on
        // every request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The callback relies on the payload array alone; the remaining callback arguments are
            // not consulted.
            var request = SetSystemTimeRequest.FromDorronoPayloadBytes(requestPayload);
            if (request == null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }

            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}
