/*
 * Models the start_probe_ring_calibration request, which carries one optional ring diameter, and
 * wraps a Session so the request can be called or served by type. The presence of the diameter
 * lives in IsValid, and the property setter and FromJson keep it in step with the backing field.
 * Call turns the request into UTF-8 JSON, sends it on the device route scope and decodes the reply
 * as a StartProbeRingCalibrationResponse. Register does the reverse for a handler: it decodes
 * incoming bytes before the handler runs and encodes its result afterwards.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

public sealed class StartProbeRingCalibrationRequest : IDorronoJsonPayload<StartProbeRingCalibrationRequest>, IDorronoServiceRequest<StartProbeRingCalibrationRequest, StartProbeRingCalibrationResponse>
{
    [JsonPropertyName("is_valid")]
    public StartProbeRingCalibrationRequestValidity IsValid { get; } = new();

    /// <summary>
    /// Holds the diameter, but whether it counts as present is decided by IsValid.Ring_diameter_mm,
    /// not by this field alone.
    /// </summary>
    private double? _Ring_diameter_mm;
    [JsonPropertyName("ring_diameter_mm")]
    public double? Ring_diameter_mm
    {
        get
        {
            // Reading an absent diameter throws rather than returning null, so check
            // IsValid.Ring_diameter_mm first; a freshly constructed request throws here.
            if (!IsValid.Ring_diameter_mm) throw new InvalidOperationException("StartProbeRingCalibrationRequest.Ring_diameter_mm is not present in this payload");
            return _Ring_diameter_mm;
        }
        set
        {
            _Ring_diameter_mm = value;
            // Assigning null clears the flag, so ToDictionary then leaves the key out entirely.
            IsValid.Ring_diameter_mm = value.HasValue;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        // An absent diameter yields {} rather than a null-valued key, while a diameter of 50
        // yields {"ring_diameter_mm":50}.
        if (IsValid.Ring_diameter_mm) dict["ring_diameter_mm"] = Ring_diameter_mm;
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static StartProbeRingCalibrationRequest? FromJson(string json)
    {
        // Malformed JSON makes Parse throw JsonException, which escapes FromJson; only the
        // per-field errors below are swallowed.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // Well-formed JSON that is not an object, such as [] or null, gives null instead of a
        // request.
        if (root.ValueKind != JsonValueKind.Object) return null;
        var payload = new StartProbeRingCalibrationRequest();
        if (root.TryGetProperty("ring_diameter_mm", out var _scalar_raw_ring_diameter_mm))
        {
            try
            {
                // A JSON null or a quoted number such as "50" cannot become a double and throws
                // JsonException, which the empty catch turns into an absent diameter.
                double _scalar_value_ring_diameter_mm = JsonSerializer.Deserialize<double>(_scalar_raw_ring_diameter_mm.GetRawText());
                payload.Ring_diameter_mm = _scalar_value_ring_diameter_mm;
                payload.IsValid.Ring_diameter_mm = true;
            }
            catch (JsonException) { }
        }
        return payload;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Payload bytes are taken as UTF-8 JSON, matching ToDorronoPayloadBytes.
    /// </summary>
    public static StartProbeRingCalibrationRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "start_probe_ring_calibration";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

public static class StartProbeRingCalibrationRequestService
{
    public const string Name = "start_probe_ring_calibration";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static StartProbeRingCalibrationResponse Call(Session client, StartProbeRingCalibrationRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, StartProbeRingCalibrationRequest.DorronoEncoding, timeoutMs);
        // A reply that parses but is not a JSON object becomes null here and is reported as
        // InvalidOperationException below.
        var typedResponse = StartProbeRingCalibrationResponse.FromDorronoPayloadBytes(response.Payload);
        if (typedResponse is null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }

        return typedResponse;
    }

    public static ServiceRegistration Register(Session client, Func<StartProbeRingCalibrationRequest, StartProbeRingCalibrationResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // Of the raw callback's arguments, only requestPayload is used, and no user data is
        // passed.
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var typedRequest = StartProbeRingCalibrationRequest.FromDorronoPayloadBytes(requestPayload);
            if (typedRequest is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }

            return handler(typedRequest).ToDorronoPayloadBytes();
        }, null);
    }
}
