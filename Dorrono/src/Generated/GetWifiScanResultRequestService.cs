/*
 * Typed get_wifi_scan_result service wrappers. Call sends an encoded GetWifiScanResultRequest
 * through the session, waiting up to timeoutMs (default 1000), and decodes the
 * GetWifiScanResultResponse. Register decodes each incoming request, runs the typed handler and
 * returns its response encoded as payload bytes.
 */
using System;

namespace Dorrono.Generated;

public static class GetWifiScanResultRequestService
{
    public const string Name = "get_wifi_scan_result";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static GetWifiScanResultResponse Call(global::Dorrono.Session client, GetWifiScanResultRequest request, uint timeoutMs = 1000)
    {
        var payload = request.ToDorronoPayloadBytes();
        // Uses the request type's encoding, JSON, for the outgoing payload.
        var response = client.CallRawServiceName(Name, RouteScope, payload, GetWifiScanResultRequest.DorronoEncoding, timeoutMs);
        var decoded = GetWifiScanResultResponse.FromDorronoPayloadBytes(response.Payload);
        return decoded ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static global::Dorrono.ServiceRegistration Register(global::Dorrono.Session client, Func<GetWifiScanResultRequest, GetWifiScanResultResponse> handler)
    {
        // Checked up front so a null handler fails at registration rather than on the first
        // incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = GetWifiScanResultRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null) {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}
