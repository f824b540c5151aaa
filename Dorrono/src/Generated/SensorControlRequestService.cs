/*
 * Gives typed access to the device-scoped "sensor_control" service over a Dorrono.Session. Call
 * encodes a SensorControlRequest as UTF-8 JSON, sends it, and decodes the reply bytes into a
 * SensorControlResponse. Register wraps a typed handler so that the session's raw byte callback
 * decodes the request, runs the handler and encodes its answer.
 */
using System;
using System.Text.Json;

namespace Dorrono.Generated;

public static class SensorControlRequestService
{
    public const string Name = "sensor_control";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Sends the request and waits up to timeoutMs, which defaults to 1000. A reply whose JSON root
    /// is not an object decodes to null.
    /// </summary>
    public static SensorControlResponse Call(Dorrono.Session client, SensorControlRequest request, uint timeoutMs = 1000u)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, SensorControlRequest.DorronoEncoding, timeoutMs);
        var decoded = SensorControlResponse.FromDorronoPayloadBytes(response.Payload);
        // A null decode becomes an exception here, so callers never receive a null response.
        if (decoded == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }

        return decoded;
    }

    public static Dorrono.ServiceRegistration Register(Dorrono.Session client, Func<SensorControlRequest, SensorControlResponse> handler)
    {
        // Checking before registering makes a null handler fail at once rather than on the first
        // incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The callback uses only the payload array; topic, service name, size, encoding and
            // user data are ignored.
            var request = SensorControlRequest.FromDorronoPayloadBytes(requestPayload);
            if (request == null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }

            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}
