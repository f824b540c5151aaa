/*
 * Models the write_probe_ring_calibration_result request, which carries no fields, plus a helper
 * that calls or serves it by type over a Session on the device route scope. Its validity class is
 * empty, its JSON form is always {}, and FromJson only checks that the text is a JSON object.
 * Replies are decoded as WriteProbeRingCalibrationResultResponse.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

/// <summary>
/// Has no flags, because the request has no fields to mark present.
/// </summary>
public sealed class WriteProbeRingCalibrationResultRequestValidity
{
}

public sealed class WriteProbeRingCalibrationResultRequest : IDorronoJsonPayload<WriteProbeRingCalibrationResultRequest>, IDorronoServiceRequest<WriteProbeRingCalibrationResultRequest, WriteProbeRingCalibrationResultResponse>
{
    [JsonPropertyName("is_valid")]
    public WriteProbeRingCalibrationResultRequestValidity IsValid { get; } = new();

    public Dictionary<string, object> ToDictionary()
    {
        // Always empty, so ToJson returns {} for every instance.
        return new Dictionary<string, object>();
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static WriteProbeRingCalibrationResultRequest? FromJson(string json)
    {
        // Malformed JSON still throws JsonException from Parse, even though no field is read
        // afterwards.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        // Properties in the object are ignored: {"x":1} and {} give equal requests, while [] or
        // null gives null above.
        return new WriteProbeRingCalibrationResultRequest();
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static WriteProbeRingCalibrationResultRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "write_probe_ring_calibration_result";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

public static class WriteProbeRingCalibrationResultRequestService
{
    public const string Name = "write_probe_ring_calibration_result";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static WriteProbeRingCalibrationResultResponse Call(Session client, WriteProbeRingCalibrationResultRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, WriteProbeRingCalibrationResultRequest.DorronoEncoding, timeoutMs);
        // A reply that is JSON but not an object becomes null and is rejected with
        // InvalidOperationException; text that is not JSON at all, such as an empty payload,
        // throws from Parse instead.
        var typedResponse = WriteProbeRingCalibrationResultResponse.FromDorronoPayloadBytes(response.Payload);
        if (typedResponse is null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }

        return typedResponse;
    }

    public static ServiceRegistration Register(Session client, Func<WriteProbeRingCalibrationResultRequest, WriteProbeRingCalibrationResultResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The incoming bytes only need to form a JSON object, and the handler always receives
            // a request with no data.
            var typedRequest = WriteProbeRingCalibrationResultRequest.FromDorronoPayloadBytes(requestPayload);
            if (typedRequest is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }

            return handler(typedRequest).ToDorronoPayloadBytes();
        }, null);
    }
}
