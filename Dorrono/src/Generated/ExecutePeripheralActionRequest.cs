/*
 * Defines the request for the execute_peripheral_action service: a device id, an action id and an
 * argument text. All three are strings with flags in ExecutePeripheralActionRequestValidity and
 * getters that throw when a field was never set. ToDictionary and ToJson write only present fields
 * as UTF-8 JSON. FromJson reads each field on its own and skips any that is null or not a string.
 * ExecutePeripheralActionRequestService either sends such a request and decodes an
 * ExecutePeripheralActionResponse, or registers a typed handler that turns raw request bytes into
 * a request and its response back into bytes.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;

namespace Dorrono.Generated;


public sealed class ExecutePeripheralActionRequestValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; } = false;
    [JsonPropertyName("action_id")]
    public bool Action_id { get; internal set; } = false;
    [JsonPropertyName("args_json")]
    public bool Args_json { get; internal set; } = false;
}

/// <summary>
/// Presence tracks only null, so an empty string for Device_id or Action_id counts as present. No
/// other content check happens in this type.
/// </summary>
public sealed class ExecutePeripheralActionRequest : IDorronoJsonPayload<ExecutePeripheralActionRequest>, IDorronoServiceRequest<ExecutePeripheralActionRequest, ExecutePeripheralActionResponse>
{
    private string? _Device_id;
    private string? _Action_id;
    private string? _Args_json;


    [JsonPropertyName("device_id")]
    public string Device_id
    {
        get
        {
            if (!IsValid.Device_id)
                throw new InvalidOperationException("ExecutePeripheralActionRequest.Device_id is not present in this payload");
            return _Device_id!;
        }

        set
        {
            _Device_id = value;
            IsValid.Device_id = value != null;
        }
    }

    [JsonPropertyName("action_id")]
    public string Action_id
    {
        get
        {
            if (!IsValid.Action_id)
                throw new InvalidOperationException("ExecutePeripheralActionRequest.Action_id is not present in this payload");
            return _Action_id!;
        }

        set
        {
            _Action_id = value;
            IsValid.Action_id = value != null;
        }
    }

    /// <summary>
    /// Held and sent as a JSON string value, so argument text placed here ends up escaped inside
    /// quotes on the wire, not as a nested object.
    /// </summary>
    [JsonPropertyName("args_json")]
    public string Args_json
    {
        get
        {
            if (!IsValid.Args_json)
                throw new InvalidOperationException("ExecutePeripheralActionRequest.Args_json is not present in this payload");
            return _Args_json!;
        }

        set
        {
            _Args_json = value;
            IsValid.Args_json = value != null;
        }
    }


    [JsonPropertyName("is_valid")]
    public ExecutePeripheralActionRequestValidity IsValid { get; } = new();

    /// <summary>
    /// Keys appear only for flagged fields. For example, with only Device_id "pump1" and Action_id
    /// "start" set, the JSON holds just "device_id" and "action_id".
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var ret = new Dictionary<string, object?>();
        if (IsValid.Device_id)
            ret["device_id"] = Device_id;
        if (IsValid.Action_id)
            ret["action_id"] = Action_id;
        if (IsValid.Args_json)
            ret["args_json"] = Args_json;
        return ret;
    }

    public string ToJson() =>
        JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// A malformed document throws JsonException from the parser. A valid root that is not an
    /// object returns null, which the service helpers turn into an InvalidOperationException.
    /// </summary>
    public static ExecutePeripheralActionRequest? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
            return null;

        var ret = new ExecutePeripheralActionRequest();
        if (root.TryGetProperty("device_id", out var raw_field_device_id))
        {
            try
            {
                var field_device_id = JsonSerializer.Deserialize<string>(raw_field_device_id.GetRawText());
                if (field_device_id is not null)
                {
                    ret.Device_id = field_device_id;
                    ret.IsValid.Device_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("action_id", out var raw_field_action_id))
        {
            try
            {
                var field_action_id = JsonSerializer.Deserialize<string>(raw_field_action_id.GetRawText());
                if (field_action_id is not null)
                {
                    ret.Action_id = field_action_id;
                    ret.IsValid.Action_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("args_json", out var raw_field_args_json))
        {
            try
            {
                // A value that is not a string, such as "args_json": {"speed": 5}, throws
                // JsonException here and leaves Args_json absent. A string value such as
                // "{\"speed\":5}" is kept as text.
                var field_args_json = JsonSerializer.Deserialize<string>(raw_field_args_json.GetRawText());
                if (field_args_json is not null)
                {
                    ret.Args_json = field_args_json;
                    ret.IsValid.Args_json = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        return ret;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static ExecutePeripheralActionRequest? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "execute_peripheral_action";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

public static class ExecutePeripheralActionRequestService
{
    public const string Name = "execute_peripheral_action";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Sends the request through CallRawServiceName with a default timeout of 1000 ms and decodes
    /// the reply payload into the response type. A null decode throws InvalidOperationException.
    /// </summary>
    public static ExecutePeripheralActionResponse Call(Session client, ExecutePeripheralActionRequest request, uint timeoutMs = 1000)
    {
        var reply = client.CallRawServiceName(
            Name,
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            request.ToDorronoPayloadBytes(),
            ExecutePeripheralActionRequest.DorronoEncoding,
            timeoutMs);
        var typed = ExecutePeripheralActionResponse.FromDorronoPayloadBytes(reply.Payload);
        if (typed is null)
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        return typed;
    }

    public static ServiceRegistration Register(Session client, Func<ExecutePeripheralActionRequest, ExecutePeripheralActionResponse> handler)
    {
        // A null handler is rejected before anything is registered with the session.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(
            Name,
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // The whole requestPayload array is decoded. A request whose root is not a JSON
                // object throws inside this callback instead of reaching the handler.
                var typedRequest = ExecutePeripheralActionRequest.FromDorronoPayloadBytes(requestPayload);
                if (typedRequest is null)
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                // Whatever the handler returns is serialized through its own payload-bytes method
                // and returned as the reply.
                return handler(typedRequest).ToDorronoPayloadBytes();
            });
    }
}
