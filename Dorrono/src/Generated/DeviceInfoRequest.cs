/*
 * Defines the request side of the device_info service: an optional numeric operation and an
 * optional device name, each tracked by a flag in DeviceInfoRequestValidity, with getters that
 * throw when the field is absent. Requests travel as UTF-8 JSON holding only present fields and
 * are read back by FromJson. DeviceInfoRequestService pairs this type with DeviceInfoResponse.
 * Call serializes a request, sends it through the session and decodes the reply. Register wraps a
 * typed handler so raw request bytes are decoded, handled and re-encoded.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;

namespace Dorrono.Generated;


public sealed class DeviceInfoRequestValidity
{
    [JsonPropertyName("operation")]
    public bool Operation { get; internal set; } = false;
    [JsonPropertyName("device_name")]
    public bool Device_name { get; internal set; } = false;
}

/// <summary>
/// Service request type paired with DeviceInfoResponse. Here "device_info" names a service, a
/// separate role from the topic of the same name that DeviceInfo uses.
/// </summary>
public sealed class DeviceInfoRequest : IDorronoJsonPayload<DeviceInfoRequest>, IDorronoServiceRequest<DeviceInfoRequest, DeviceInfoResponse>
{
    private uint? _Operation;
    private string? _Device_name;


    [JsonPropertyName("operation")]
    public uint? Operation
    {
        get
        {
            if (!IsValid.Operation)
                throw new InvalidOperationException("DeviceInfoRequest.Operation is not present in this payload");
            return _Operation;
        }

        set
        {
            _Operation = value;
            // Assigning null clears presence, and the getter then throws instead of returning
            // null.
            IsValid.Operation = value.HasValue;
        }
    }

    [JsonPropertyName("device_name")]
    public string Device_name
    {
        get
        {
            if (!IsValid.Device_name)
                throw new InvalidOperationException("DeviceInfoRequest.Device_name is not present in this payload");
            return _Device_name!;
        }

        set
        {
            _Device_name = value;
            IsValid.Device_name = value != null;
        }
    }


    [JsonPropertyName("is_valid")]
    public DeviceInfoRequestValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var ret = new Dictionary<string, object?>();
        if (IsValid.Operation)
            ret["operation"] = Operation;
        if (IsValid.Device_name)
            ret["device_name"] = Device_name;
        return ret;
    }

    public string ToJson() =>
        JsonSerializer.Serialize(ToDictionary());

    public static DeviceInfoRequest? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
            return null;

        var ret = new DeviceInfoRequest();
        if (root.TryGetProperty("operation", out var raw_field_operation))
        {
            try
            {
                // Deserializing into uint rejects negatives, fractions, null and values above
                // 4294967295 with JsonException. So {"operation": -1} leaves Operation absent,
                // while {"operation": 2} sets it to 2.
                var field_operation = JsonSerializer.Deserialize<uint>(raw_field_operation.GetRawText());
                ret.Operation = field_operation;
                ret.IsValid.Operation = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("device_name", out var raw_field_device_name))
        {
            try
            {
                var field_device_name = JsonSerializer.Deserialize<string>(raw_field_device_name.GetRawText());
                if (field_device_name is not null)
                {
                    ret.Device_name = field_device_name;
                    ret.IsValid.Device_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        return ret;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static DeviceInfoRequest? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Call and Register pass Name and a literal scope rather than these members, so the values
    /// have to stay equal.
    /// </summary>
    public static string DorronoServiceName => "device_info";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

public static class DeviceInfoRequestService
{
    public const string Name = "device_info";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Sends through CallRawServiceName with a default timeout of 1000 ms, then decodes
    /// reply.Payload. A reply that is not a JSON object throws InvalidOperationException, and
    /// malformed JSON throws JsonException from the parser.
    /// </summary>
    public static DeviceInfoResponse Call(Session client, DeviceInfoRequest request, uint timeoutMs = 1000)
    {
        var reply = client.CallRawServiceName(
            Name,
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            request.ToDorronoPayloadBytes(),
            DeviceInfoRequest.DorronoEncoding,
            timeoutMs);
        var typed = DeviceInfoResponse.FromDorronoPayloadBytes(reply.Payload);
        if (typed is null)
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        return typed;
    }

    public static ServiceRegistration Register(Session client, Func<DeviceInfoRequest, DeviceInfoResponse> handler)
    {
        // Checked before registering, so a null handler fails at registration rather than on the
        // first request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(
            Name,
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // The whole requestPayload array is decoded. A request that is not a JSON object
                // throws from inside this callback, and that exception is not handled here.
                var typedRequest = DeviceInfoRequest.FromDorronoPayloadBytes(requestPayload);
                if (typedRequest is null)
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                // The handler's response is serialized to UTF-8 JSON and returned as the reply
                // bytes.
                return handler(typedRequest).ToDorronoPayloadBytes();
            });
    }
}
