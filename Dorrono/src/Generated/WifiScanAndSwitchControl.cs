/*
 * Typed JSON wrappers for two device-scoped services, a Wi-Fi scan control and a Wi-Fi switch
 * control, plus the presence flags for a zero-set command. Each message class pairs nullable
 * backing fields with a companion validity object whose flags record which fields are present.
 * Getters throw when a flag is false, ToJson emits only flagged fields, and FromJson sets a flag
 * only when the field parses as the expected type. The service classes turn a typed request into
 * UTF-8 JSON bytes, call or register under the service name and device route scope, and decode the
 * reply through the same FromJson path. The PubSub classes publish and subscribe response messages
 * by message name under the global route scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Client and server sides of the wifi_scan_control service. Call and Register both exchange UTF-8
/// JSON payloads, so the request and response types must agree on field names with whatever runs on
/// the other end.
/// </summary>
public static class WifiScanControlRequestService
{
    public const string Name = "wifi_scan_control";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes the request and passes it to the session with the request type's encoding and the
    /// timeout, which is 1000 ms unless given, then decodes result.Payload as a response. A payload
    /// whose JSON root is not an object decodes to null and is turned into
    /// InvalidOperationException here. Text that is not JSON at all makes JsonDocument.Parse throw
    /// JsonException first. Exceptions from the session call itself pass through, since nothing
    /// here catches them.
    /// </summary>
    public static WifiScanControlResponse Call(Session client, WifiScanControlRequest request, uint timeoutMs = 1000u)
    {
        var payload = request.ToDorronoPayloadBytes();
        var result = client.CallRawServiceName(Name, RouteScope, payload, WifiScanControlRequest.DorronoEncoding, timeoutMs);
        var response = WifiScanControlResponse.FromDorronoPayloadBytes(result.Payload);
        if (response is null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return response;
    }

    /// <summary>
    /// Wraps a typed handler as a raw service callback. Each incoming payload is decoded to a
    /// request and handed to the handler, and the handler's response is re-encoded as UTF-8 JSON
    /// bytes for the session to return. The topic, service name, size, encoding and user data
    /// arguments are ignored, and null is passed as user data.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<WifiScanControlRequest, WifiScanControlResponse> handler)
    {
        // Checked up front so that a null handler fails at registration rather than on the first
        // incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = WifiScanControlRequest.FromDorronoPayloadBytes(requestPayload);
            // A request whose JSON root is not an object, such as a bare array, never reaches the
            // handler; the exception is raised inside the callback instead.
            if (request is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}

/// <summary>
/// Presence flags for WifiScanControlResponse, one per field; a flag is true only after a non-null
/// value was set or parsed. The setters are internal, so outside this assembly the flags change
/// only through the response's property setters.
/// </summary>
public sealed class WifiScanControlResponseValidity
{
    [JsonPropertyName("result")]
    public bool Result { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("request_id")]
    public bool Request_id { get; internal set; }
}

/// <summary>
/// Reply for the scan control service, also usable as a topic message. On a fresh instance, reading
/// Result, Message or Request_id throws until that field has been set, so callers test IsValid
/// first. Assigning null clears the flag again, so "absent" and "null" are the same state.
/// </summary>
public sealed class WifiScanControlResponse : IDorronoJsonPayload<WifiScanControlResponse>, IDorronoPayload<WifiScanControlResponse>, IDorronoTopicMessage<WifiScanControlResponse>
{
    private uint? _Result;
    private string? _Message;
    private uint? _Request_id;

    /// <summary>
    /// The getter checks IsValid.Result rather than whether the field is non-null. The two stay in
    /// step because the setter derives the flag from the value.
    /// </summary>
    [JsonPropertyName("result")]
    public uint? Result
    {
        get
        {
            if (!IsValid.Result)
            {
                throw new InvalidOperationException("WifiScanControlResponse.Result is not present in this payload");
            }
            return _Result;
        }
        set
        {
            _Result = value;
            IsValid.Result = value is not null;
        }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("WifiScanControlResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }

    [JsonPropertyName("request_id")]
    public uint? Request_id
    {
        get
        {
            if (!IsValid.Request_id)
            {
                throw new InvalidOperationException("WifiScanControlResponse.Request_id is not present in this payload");
            }
            return _Request_id;
        }
        set
        {
            _Request_id = value;
            IsValid.Request_id = value is not null;
        }
    }

    /// <summary>
    /// Builds the JSON shape by copying only flagged fields, so the getters it calls cannot throw.
    /// Example: with only Result = 3 set, the dictionary holds one key and ToJson yields
    /// {"result":3}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var output = new Dictionary<string, object?>();
        if (IsValid.Result) { output["result"] = Result; }
        if (IsValid.Message) { output["message"] = Message; }
        if (IsValid.Request_id) { output["request_id"] = Request_id; }
        return output;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Returns null only when the JSON root is not an object; any object, even {}, yields an
    /// instance whose flags mark which fields decoded. Each field is tried on its own, so one bad
    /// field does not discard the others. Example: {"result":5,"message":null,"request_id":"x"}
    /// gives Result = 5 with its flag set, while message (null) and request_id (a string, not a
    /// number) stay absent.
    /// </summary>
    public static WifiScanControlResponse? FromJson(string json)
    {
        // Malformed JSON text throws JsonException from Parse, and this method does not catch it.
        // The using disposes the document after the fields have been copied out.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var obj = new WifiScanControlResponse();
        if (root.TryGetProperty("result", out var Result_value))
        {
            try
            {
                // Deserializing as a non-nullable uint makes a JSON null, a negative number, a
                // fraction or a string throw JsonException. That exception is swallowed, so the
                // flag stays false.
                var typed = JsonSerializer.Deserialize<uint>(Result_value.GetRawText());
                obj.Result = typed;
                obj.IsValid.Result = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var Message_value))
        {
            try
            {
                // A JSON null deserializes to a null string without throwing, so the null check,
                // not the catch, is what keeps message absent in that case. A number or an object
                // here throws and is swallowed.
                var typed = JsonSerializer.Deserialize<string>(Message_value.GetRawText());
                if (typed is not null)
                {
                    obj.Message = typed;
                    obj.IsValid.Message = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("request_id", out var Request_id_value))
        {
            try
            {
                var typed = JsonSerializer.Deserialize<uint>(Request_id_value.GetRawText());
                obj.Request_id = typed;
                obj.IsValid.Request_id = true;
            }
            catch (JsonException) { }
        }
        return obj;
    }

    /// <summary>
    /// The wire form is UTF-8 JSON text, which matches DorronoEncoding being JSON.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Decodes the whole array as UTF-8. Callers that receive a larger buffer must trim it to the
    /// payload length first, as Subscribe does.
    /// </summary>
    public static WifiScanControlResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Topic name and routing metadata for publishing this reply as a message. Publish uses the
    /// name and encoding, and it also writes out the global scope literally.
    /// </summary>
    public static string DorronoMessageName => "wifi_scan_control_response";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    /// <summary>
    /// Responses carry an empty direction, while the request type declares "request".
    /// </summary>
    public static string DorronoDirection => "";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;

    /// <summary>
    /// Getter-only and created with the instance, so the flags object is never replaced and each
    /// response owns its own flags.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public WifiScanControlResponseValidity IsValid { get; } = new();
}

/// <summary>
/// Publish and subscribe helpers for WifiScanControlResponse on its global-scope topic.
/// </summary>
public static class WifiScanControlResponsePubSub
{
    /// <summary>
    /// A Session gets a reliable publish, and the qos argument is not passed on. Any other client
    /// gets a plain publish with qos defaulting to 0. Both paths return 0 whenever the client call
    /// returns.
    /// </summary>
    public static int Publish(IRawMessageClient client, WifiScanControlResponse message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName(WifiScanControlResponse.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, WifiScanControlResponse.DorronoEncoding);
            return 0;
        }
        client.PublishRawName(WifiScanControlResponse.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, WifiScanControlResponse.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Each incoming payload is trimmed to payloadSize bytes, decoded, and passed to the callback.
    /// Payloads whose JSON root is not an object are dropped silently, while text that is not JSON
    /// makes Parse throw inside the raw callback.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<WifiScanControlResponse> callback) => client.SubscribeRawName(WifiScanControlResponse.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
    {
        // Take copies the first payloadSize bytes into a new array, so any bytes past the reported
        // size are not decoded. Example: a 64-byte buffer with payloadSize 12 decodes only its
        // first 12 bytes.
        var message = WifiScanControlResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
        if (message is not null)
        {
            callback(message);
        }
    }, null);
}

/// <summary>
/// Presence flag for the single cmd field of WifiSwitchControlRequest.
/// </summary>
public sealed class WifiSwitchControlRequestValidity
{
    [JsonPropertyName("cmd")]
    public bool Cmd { get; internal set; }
}

/// <summary>
/// Request for the wifi_switch_control service, carrying one unsigned cmd value. Its static service
/// name and device route scope equal the constants used by WifiSwitchControlRequestService.
/// </summary>
public sealed class WifiSwitchControlRequest : IDorronoJsonPayload<WifiSwitchControlRequest>, IDorronoPayload<WifiSwitchControlRequest>, IDorronoServiceRequest<WifiSwitchControlRequest, WifiSwitchControlResponse>
{
    private uint? _Cmd;

    [JsonPropertyName("cmd")]
    public uint? Cmd
    {
        get
        {
            if (!IsValid.Cmd)
            {
                throw new InvalidOperationException("WifiSwitchControlRequest.Cmd is not present in this payload");
            }
            return _Cmd;
        }
        set
        {
            _Cmd = value;
            IsValid.Cmd = value is not null;
        }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var output = new Dictionary<string, object?>();
        if (IsValid.Cmd) { output["cmd"] = Cmd; }
        return output;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Follows the same rules as the response parsers: a non-object root gives null, and a cmd that
    /// is missing, null, negative or not a number leaves Cmd absent. Example: {"cmd":1} sets Cmd =
    /// 1, while {"cmd":"1"} yields an instance whose Cmd getter throws.
    /// </summary>
    public static WifiSwitchControlRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var obj = new WifiSwitchControlRequest();
        if (root.TryGetProperty("cmd", out var Cmd_value))
        {
            try
            {
                var typed = JsonSerializer.Deserialize<uint>(Cmd_value.GetRawText());
                obj.Cmd = typed;
                obj.IsValid.Cmd = true;
            }
            catch (JsonException) { }
        }
        return obj;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static WifiSwitchControlRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Equals WifiSwitchControlRequestService.Name, but the two are declared separately, so a
    /// rename has to change both.
    /// </summary>
    public static string DorronoServiceName => "wifi_switch_control";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";

    [JsonPropertyName("is_valid")]
    public WifiSwitchControlRequestValidity IsValid { get; } = new();
}

/// <summary>
/// Client and server sides of wifi_switch_control, built the same way as the scan service: UTF-8
/// JSON bytes under the device route scope.
/// </summary>
public static class WifiSwitchControlRequestService
{
    public const string Name = "wifi_switch_control";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Sends the encoded switch request and decodes the reply. A reply whose JSON root is not an
    /// object raises InvalidOperationException, and invalid JSON raises JsonException from the
    /// parser.
    /// </summary>
    public static WifiSwitchControlResponse Call(Session client, WifiSwitchControlRequest request, uint timeoutMs = 1000u)
    {
        var payload = request.ToDorronoPayloadBytes();
        var result = client.CallRawServiceName(Name, RouteScope, payload, WifiSwitchControlRequest.DorronoEncoding, timeoutMs);
        var response = WifiSwitchControlResponse.FromDorronoPayloadBytes(result.Payload);
        if (response is null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return response;
    }

    /// <summary>
    /// Registers the handler under wifi_switch_control. Each request is decoded from the raw
    /// payload, and the handler's typed response becomes the bytes returned to the session.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<WifiSwitchControlRequest, WifiSwitchControlResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = WifiSwitchControlRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}

/// <summary>
/// Presence flags for WifiSwitchControlResponse, changed only through its property setters and its
/// parser.
/// </summary>
public sealed class WifiSwitchControlResponseValidity
{
    [JsonPropertyName("result")]
    public bool Result { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("wifi_enabled")]
    public bool Wifi_enabled { get; internal set; }
}

/// <summary>
/// Reply for the switch service. Besides result and message it reports wifi_enabled as a nullable
/// bool, guarded like the other fields, so an unset value throws on read instead of reading as
/// false.
/// </summary>
public sealed class WifiSwitchControlResponse : IDorronoJsonPayload<WifiSwitchControlResponse>, IDorronoPayload<WifiSwitchControlResponse>, IDorronoTopicMessage<WifiSwitchControlResponse>
{
    private uint? _Result;
    private string? _Message;
    private bool? _Wifi_enabled;

    [JsonPropertyName("result")]
    public uint? Result
    {
        get
        {
            if (!IsValid.Result)
            {
                throw new InvalidOperationException("WifiSwitchControlResponse.Result is not present in this payload");
            }
            return _Result;
        }
        set
        {
            _Result = value;
            IsValid.Result = value is not null;
        }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("WifiSwitchControlResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }

    [JsonPropertyName("wifi_enabled")]
    public bool? Wifi_enabled
    {
        get
        {
            if (!IsValid.Wifi_enabled)
            {
                throw new InvalidOperationException("WifiSwitchControlResponse.Wifi_enabled is not present in this payload");
            }
            return _Wifi_enabled;
        }
        set
        {
            _Wifi_enabled = value;
            IsValid.Wifi_enabled = value is not null;
        }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var output = new Dictionary<string, object?>();
        if (IsValid.Result) { output["result"] = Result; }
        if (IsValid.Message) { output["message"] = Message; }
        if (IsValid.Wifi_enabled) { output["wifi_enabled"] = Wifi_enabled; }
        return output;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Parses each of the three fields independently. Example: {"result":0,"wifi_enabled":true}
    /// sets Result = 0 and Wifi_enabled = true while Message stays absent. {"wifi_enabled":"true"}
    /// leaves Wifi_enabled absent, because the string is not a JSON boolean.
    /// </summary>
    public static WifiSwitchControlResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var obj = new WifiSwitchControlResponse();
        if (root.TryGetProperty("result", out var Result_value))
        {
            try
            {
                var typed = JsonSerializer.Deserialize<uint>(Result_value.GetRawText());
                obj.Result = typed;
                obj.IsValid.Result = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("message", out var Message_value))
        {
            try
            {
                var typed = JsonSerializer.Deserialize<string>(Message_value.GetRawText());
                if (typed is not null)
                {
                    obj.Message = typed;
                    obj.IsValid.Message = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("wifi_enabled", out var Wifi_enabled_value))
        {
            try
            {
                // Only JSON true or false deserialize to bool. A null, a number such as 1, or a
                // string throws JsonException, which is swallowed.
                var typed = JsonSerializer.Deserialize<bool>(Wifi_enabled_value.GetRawText());
                obj.Wifi_enabled = typed;
                obj.IsValid.Wifi_enabled = true;
            }
            catch (JsonException) { }
        }
        return obj;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static WifiSwitchControlResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    public static string DorronoMessageName => "wifi_switch_control_response";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;

    [JsonPropertyName("is_valid")]
    public WifiSwitchControlResponseValidity IsValid { get; } = new();
}

/// <summary>
/// Publish and subscribe helpers for WifiSwitchControlResponse. They use the same
/// Session-versus-other-client split and the same payload trimming as the scan response helpers.
/// </summary>
public static class WifiSwitchControlResponsePubSub
{
    public static int Publish(IRawMessageClient client, WifiSwitchControlResponse message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName(WifiSwitchControlResponse.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, WifiSwitchControlResponse.DorronoEncoding);
            return 0;
        }
        client.PublishRawName(WifiSwitchControlResponse.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, WifiSwitchControlResponse.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<WifiSwitchControlResponse> callback) => client.SubscribeRawName(WifiSwitchControlResponse.DorronoMessageName, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
    {
        var message = WifiSwitchControlResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
        if (message is not null)
        {
            callback(message);
        }
    }, null);
}

/// <summary>
/// Presence flags for a zero-set command: 23 in all, one bool per field, each serialized under the
/// field's JSON name. As in the other validity classes, the setters are internal, so code outside
/// this assembly can only read them.
/// </summary>
public sealed class ZeroSetCommandValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("command")]
    public bool Command { get; internal set; }
    [JsonPropertyName("axis")]
    public bool Axis { get; internal set; }
    [JsonPropertyName("coordinate_system")]
    public bool Coordinate_system { get; internal set; }
    [JsonPropertyName("work_offset_index")]
    public bool Work_offset_index { get; internal set; }
    /// <summary>
    /// The six position flags are independent, so any subset of the axes can be marked present.
    /// </summary>
    [JsonPropertyName("x_position")]
    public bool X_position { get; internal set; }
    [JsonPropertyName("y_position")]
    public bool Y_position { get; internal set; }
    [JsonPropertyName("z_position")]
    public bool Z_position { get; internal set; }
    [JsonPropertyName("a_position")]
    public bool A_position { get; internal set; }
    [JsonPropertyName("b_position")]
    public bool B_position { get; internal set; }
    [JsonPropertyName("c_position")]
    public bool C_position { get; internal set; }
    [JsonPropertyName("approach_speed")]
    public bool Approach_speed { get; internal set; }
    [JsonPropertyName("final_speed")]
    public bool Final_speed { get; internal set; }
    [JsonPropertyName("use_probe")]
    public bool Use_probe { get; internal set; }
    [JsonPropertyName("probe_tolerance")]
    public bool Probe_tolerance { get; internal set; }
    [JsonPropertyName("check_limits")]
    public bool Check_limits { get; internal set; }
    [JsonPropertyName("require_clearance")]
    public bool Require_clearance { get; internal set; }
    [JsonPropertyName("clearance_height")]
    public bool Clearance_height { get; internal set; }
    [JsonPropertyName("command_id")]
    public bool Command_id { get; internal set; }
    [JsonPropertyName("source")]
    public bool Source { get; internal set; }
    [JsonPropertyName("param_keys")]
    public bool Param_keys { get; internal set; }
    [JsonPropertyName("param_values")]
    public bool Param_values { get; internal set; }
    [JsonPropertyName("centering_mode")]
    public bool Centering_mode { get; internal set; }
}
