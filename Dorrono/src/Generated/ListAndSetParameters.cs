/*
 * Defines the JSON payloads for listing and setting parameters, plus helpers that move them over a
 * Session as device-scoped services or a global-scope topic. Each payload class tracks per-field
 * presence in its IsValid object. A setter marks a field present when given a non-null value, and
 * a getter throws when the field is absent. ToDictionary and ToJson emit only present fields, and
 * FromJson marks present only fields that carry the expected JSON kind. Wire bytes are always the
 * UTF-8 of that JSON text, and nested lists are decoded all-or-nothing.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.InteropServices;
using Google.Protobuf;
namespace Dorrono.Generated
{
#pragma warning disable CA1707
/// <summary>
/// Request with two optional strings. A freshly constructed instance has no fields present and
/// serializes to {}.
/// </summary>
public sealed class ListParametersRequest : IDorronoJsonPayload<ListParametersRequest>, IDorronoPayload<ListParametersRequest>, IDorronoServiceRequest<ListParametersRequest, ListParametersResponse>
{
    /// <summary>
    /// Read only through Node_name, which hands it out only while IsValid.Node_name is set.
    /// </summary>
    string? _Node_name;
    [JsonPropertyName("node_name")]
    public string? Node_name
    {
        get
        {
            // Presence, not null-ness, gates reads. Reading an absent field throws instead of
            // returning null, so callers that may see partial payloads test IsValid.Node_name
            // first.
            if (!IsValid.Node_name)
            {
                throw new InvalidOperationException("ListParametersRequest.Node_name is not present in this payload");
            }
            return _Node_name;
        }
        set
        {
            _Node_name = value;
            // Assigning null clears presence, so a later read throws and "node_name" is dropped
            // from ToJson output.
            IsValid.Node_name = value != null;
        }
    }
    string? _Prefix;
    [JsonPropertyName("prefix")]
    public string? Prefix
    {
        get
        {
            if (!IsValid.Prefix)
            {
                throw new InvalidOperationException("ListParametersRequest.Prefix is not present in this payload");
            }
            return _Prefix;
        }
        set
        {
            _Prefix = value;
            IsValid.Prefix = value != null;
        }
    }
    /// <summary>
    /// ToJson serializes ToDictionary rather than this object, so its output never contains
    /// "is_valid". This name matters only if the object is passed to JsonSerializer directly.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public ListParametersRequestValidity IsValid { get; } = new();
    /// <summary>
    /// Absent fields are left out rather than written as null. For example, with only Prefix set to
    /// "a", the result holds the single key "prefix".
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var d = new Dictionary<string, object?>();
        if (IsValid.Node_name)
        {
            d["node_name"] = Node_name;
        }
        if (IsValid.Prefix)
        {
            d["prefix"] = Prefix;
        }
        return d;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    /// <summary>
    /// JsonDocument.Parse throws JsonException on malformed text. A well-formed root that is not an
    /// object, such as [] or 5, returns null instead. Properties other than the two known names are
    /// ignored.
    /// </summary>
    public static ListParametersRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var target = new ListParametersRequest();
        // A property of the wrong kind, such as "node_name": 3 or "node_name": null, is skipped
        // silently and stays absent rather than causing an error.
        if (root.TryGetProperty("node_name", out var node_name) && node_name.ValueKind == JsonValueKind.String)
        {
            var decodedNode_name = JsonSerializer.Deserialize<string>(node_name.GetRawText());
            if (decodedNode_name != null)
            {
                target.Node_name = decodedNode_name;
                target.IsValid.Node_name = true;
            }
        }
        if (root.TryGetProperty("prefix", out var prefix) && prefix.ValueKind == JsonValueKind.String)
        {
            var decodedPrefix = JsonSerializer.Deserialize<string>(prefix.GetRawText());
            if (decodedPrefix != null)
            {
                target.Prefix = decodedPrefix;
                target.IsValid.Prefix = true;
            }
        }
        return target;
    }
    /// <summary>
    /// The wire form is the UTF-8 bytes of ToJson, matching DorronoEncoding of JSON.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static ListParametersRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        // The whole array is decoded as UTF-8 text. Bytes whose JSON root is not an object give
        // null, as in FromJson.
        return FromJson(Encoding.UTF8.GetString(payload));
    }
    /// <summary>
    /// Together with the route scope and encoding below, this identifies the service this request
    /// targets. The helper class keeps its own copy of the name and scope.
    /// </summary>
    public static string DorronoServiceName => "list_parameters";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}
public static class ListParametersRequestService
{
    /// <summary>
    /// Holds the same text as ListParametersRequest.DorronoServiceName. Call and Register read this
    /// constant, not that property, so the two must be changed together.
    /// </summary>
    public const string Name = "list_parameters";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Blocks on a single round trip, passing timeoutMs (1000 by default) straight to
    /// CallRawServiceName. The reply's Payload is decoded as a ListParametersResponse.
    /// </summary>
    public static ListParametersResponse Call(Session client, ListParametersRequest request, uint timeoutMs = 1000)
    {
        var requestBytes = request.ToDorronoPayloadBytes();
        var reply = client.CallRawServiceName(Name, RouteScope, requestBytes, ListParametersRequest.DorronoEncoding, timeoutMs);
        // A reply whose JSON root is not an object ends here as InvalidOperationException.
        // Malformed reply text instead raises JsonException from FromJson.
        return ListParametersResponse.FromDorronoPayloadBytes(reply.Payload) ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }
    public static ServiceRegistration Register(Session client, Func<ListParametersRequest, ListParametersResponse> handler)
    {
        // Checked up front so a null handler fails when registering, not when the first request
        // arrives.
        ArgumentNullException.ThrowIfNull(handler);
        // For each incoming request the lambda decodes requestPayload, calls the handler and
        // returns the handler's response serialized to bytes as the reply. userData is passed as
        // null, and exceptions from decoding or from the handler propagate out of the lambda.
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = ListParametersRequest.FromDorronoPayloadBytes(requestPayload) ?? throw new InvalidOperationException("typed service request must decode from payload bytes");
            var response = handler(request);
            return response.ToDorronoPayloadBytes();
        }, null);
    }
}
/// <summary>
/// One flag per response field, true while that field is present. The setters are internal, so
/// outside this assembly the flags change only through the payload's property setters and FromJson.
/// </summary>
public sealed class ListParametersResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("node_name")]
    public bool Node_name { get; internal set; }
    [JsonPropertyName("parameters")]
    public bool Parameters { get; internal set; }
}
/// <summary>
/// Reply to ListParametersRequest: a success flag, a message, the node name and a list of
/// ParameterEntry items. Each of these is independently optional.
/// </summary>
public sealed class ListParametersResponse : IDorronoJsonPayload<ListParametersResponse>, IDorronoPayload<ListParametersResponse>
{
    /// <summary>
    /// Nullable so that assigning null can mark Success absent, the same way the reference-typed
    /// fields work.
    /// </summary>
    bool? _Success;
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("ListParametersResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            IsValid.Success = value != null;
        }
    }
    string? _Message;
    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("ListParametersResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }
    string? _Node_name;
    [JsonPropertyName("node_name")]
    public string? Node_name
    {
        get
        {
            if (!IsValid.Node_name)
            {
                throw new InvalidOperationException("ListParametersResponse.Node_name is not present in this payload");
            }
            return _Node_name;
        }
        set
        {
            _Node_name = value;
            IsValid.Node_name = value != null;
        }
    }
    List<ParameterEntry>? _Parameters;
    [JsonPropertyName("parameters")]
    public List<ParameterEntry>? Parameters
    {
        get
        {
            if (!IsValid.Parameters)
            {
                throw new InvalidOperationException("ListParametersResponse.Parameters is not present in this payload");
            }
            return _Parameters;
        }
        set
        {
            _Parameters = value;
            IsValid.Parameters = value != null;
        }
    }
    [JsonPropertyName("is_valid")]
    public ListParametersResponseValidity IsValid { get; } = new();
    public Dictionary<string, object?> ToDictionary()
    {
        var d = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            d["success"] = Success;
        }
        if (IsValid.Message)
        {
            d["message"] = Message;
        }
        if (IsValid.Node_name)
        {
            d["node_name"] = Node_name;
        }
        // Each entry is turned into its own dictionary, so the "parameters" value serializes as an
        // array of nested objects.
        if (IsValid.Parameters && Parameters != null)
        {
            var parametersItems = new List<object?>();
            foreach (var item in Parameters)
            {
                parametersItems.Add(item.ToDictionary());
            }
            d["parameters"] = parametersItems;
        }
        return d;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    public static ListParametersResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var target = new ListParametersResponse();
        // Only JSON true or false is accepted. A string "true" or a number 1 leaves Success
        // absent.
        if (root.TryGetProperty("success", out var success) && (success.ValueKind == JsonValueKind.True || success.ValueKind == JsonValueKind.False))
        {
            var decodedSuccess = JsonSerializer.Deserialize<bool>(success.GetRawText());
            // Decoded from a True or False token, so the value is never null and the setter always
            // marks Success present.
            target.Success = decodedSuccess;
            target.IsValid.Success = true;
        }
        if (root.TryGetProperty("message", out var message) && message.ValueKind == JsonValueKind.String)
        {
            var decodedMessage = JsonSerializer.Deserialize<string>(message.GetRawText());
            if (decodedMessage != null)
            {
                target.Message = decodedMessage;
                target.IsValid.Message = true;
            }
        }
        if (root.TryGetProperty("node_name", out var node_name) && node_name.ValueKind == JsonValueKind.String)
        {
            var decodedNode_name = JsonSerializer.Deserialize<string>(node_name.GetRawText());
            if (decodedNode_name != null)
            {
                target.Node_name = decodedNode_name;
                target.IsValid.Node_name = true;
            }
        }
        // The list is all-or-nothing. If ParameterEntry.FromJson returns null for any element, the
        // loop stops and Parameters stays absent rather than half filled. An empty array gives a
        // present, empty list.
        if (root.TryGetProperty("parameters", out var parameters) && parameters.ValueKind == JsonValueKind.Array)
        {
            var decodedParameters = new List<ParameterEntry>();
            var parametersValid = true;
            foreach (var item in parameters.EnumerateArray())
            {
                // Each element is cut back to its raw JSON text and parsed again by the element
                // type's own FromJson, so nested presence rules apply per item.
                var element = ParameterEntry.FromJson(item.GetRawText());
                if (element == null)
                {
                    parametersValid = false;
                    break;
                }
                decodedParameters.Add(element);
            }
            if (parametersValid)
            {
                target.Parameters = decodedParameters;
                target.IsValid.Parameters = true;
            }
        }
        return target;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static ListParametersResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}
/// <summary>
/// Presence flags for ParameterSetValue, set and cleared through that class's property setters and
/// FromJson.
/// </summary>
public sealed class ParameterSetValueValidity
{
    [JsonPropertyName("name")]
    public bool Name { get; internal set; }
    [JsonPropertyName("type")]
    public bool Type { get; internal set; }
    [JsonPropertyName("value_json")]
    public bool Value_json { get; internal set; }
}
/// <summary>
/// A single name, type and value triple. It is used both as a standalone topic message and as a
/// list element inside SetParametersRequest.
/// </summary>
public sealed class ParameterSetValue : IDorronoJsonPayload<ParameterSetValue>, IDorronoPayload<ParameterSetValue>, IDorronoTopicMessage<ParameterSetValue>
{
    string? _Name;
    [JsonPropertyName("name")]
    public string? Name
    {
        get
        {
            if (!IsValid.Name)
            {
                throw new InvalidOperationException("ParameterSetValue.Name is not present in this payload");
            }
            return _Name;
        }
        set
        {
            _Name = value;
            IsValid.Name = value != null;
        }
    }
    string? _Type;
    [JsonPropertyName("type")]
    public string? Type
    {
        get
        {
            if (!IsValid.Type)
            {
                throw new InvalidOperationException("ParameterSetValue.Type is not present in this payload");
            }
            return _Type;
        }
        set
        {
            _Type = value;
            IsValid.Type = value != null;
        }
    }
    /// <summary>
    /// Held as a plain string, and ToJson writes it as a JSON string. For example, the
    /// two-character text 42 appears as "value_json":"42", while FromJson accepts only a string
    /// here, so a bare number 42 stays absent.
    /// </summary>
    string? _Value_json;
    [JsonPropertyName("value_json")]
    public string? Value_json
    {
        get
        {
            if (!IsValid.Value_json)
            {
                throw new InvalidOperationException("ParameterSetValue.Value_json is not present in this payload");
            }
            return _Value_json;
        }
        set
        {
            _Value_json = value;
            IsValid.Value_json = value != null;
        }
    }
    [JsonPropertyName("is_valid")]
    public ParameterSetValueValidity IsValid { get; } = new();
    /// <summary>
    /// An object with none of the three fields present gives an empty dictionary, which serializes
    /// to {}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var d = new Dictionary<string, object?>();
        if (IsValid.Name)
        {
            d["name"] = Name;
        }
        if (IsValid.Type)
        {
            d["type"] = Type;
        }
        if (IsValid.Value_json)
        {
            d["value_json"] = Value_json;
        }
        return d;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    /// <summary>
    /// Also used per element by SetParametersRequest.FromJson. A non-object element such as "x" or
    /// 7 gives null here, which voids that whole list.
    /// </summary>
    public static ParameterSetValue? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var target = new ParameterSetValue();
        if (root.TryGetProperty("name", out var name) && name.ValueKind == JsonValueKind.String)
        {
            var decodedName = JsonSerializer.Deserialize<string>(name.GetRawText());
            if (decodedName != null)
            {
                target.Name = decodedName;
                target.IsValid.Name = true;
            }
        }
        if (root.TryGetProperty("type", out var type) && type.ValueKind == JsonValueKind.String)
        {
            var decodedType = JsonSerializer.Deserialize<string>(type.GetRawText());
            if (decodedType != null)
            {
                target.Type = decodedType;
                target.IsValid.Type = true;
            }
        }
        if (root.TryGetProperty("value_json", out var value_json) && value_json.ValueKind == JsonValueKind.String)
        {
            var decodedValue_json = JsonSerializer.Deserialize<string>(value_json.GetRawText());
            if (decodedValue_json != null)
            {
                target.Value_json = decodedValue_json;
                target.IsValid.Value_json = true;
            }
        }
        return target;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static ParameterSetValue? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
    /// <summary>
    /// Topic metadata: global route scope, JSON encoding, QoS 0 and no retain.
    /// ParameterSetValuePubSub writes the name and scope as literals instead of reading these
    /// members.
    /// </summary>
    public static string DorronoMessageName => "parameter_set_value";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}
public static class ParameterSetValuePubSub
{
    /// <summary>
    /// Returns 0 on both paths, so the result does not report whether delivery succeeded.
    /// </summary>
    public static int Publish(IRawMessageClient client, ParameterSetValue message, int? qos = null)
    {
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session is published through the reliable path, which takes no QoS value. Any qos
        // argument is therefore ignored when the client is a Session.
        if (client is Session session)
        {
            session.PublishReliableRawName("parameter_set_value", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payloadBytes, ParameterSetValue.DorronoEncoding);
            return 0;
        }
        // With no qos given this falls back to 0, the same value ParameterSetValue.DorronoQos
        // declares.
        client.PublishRawName("parameter_set_value", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payloadBytes, ParameterSetValue.DorronoEncoding, qos ?? 0);
        return 0;
    }
    /// <summary>
    /// Returns the Subscription from SubscribeRawName. Each delivery runs the decode and callback
    /// below.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<ParameterSetValue> callback)
    {
        return client.SubscribeRawName("parameter_set_value", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded, so anything past that count in the
            // buffer is not parsed. Malformed JSON throws from JsonDocument.Parse inside this
            // handler.
            var message = ParameterSetValue.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            // Payloads whose root is not a JSON object decode to null and are dropped without
            // calling the callback.
            if (message != null)
            {
                callback(message);
            }
        }, null);
    }
}
/// <summary>
/// Presence flags for SetParametersRequest's two fields.
/// </summary>
public sealed class SetParametersRequestValidity
{
    [JsonPropertyName("node_name")]
    public bool Node_name { get; internal set; }
    [JsonPropertyName("parameters")]
    public bool Parameters { get; internal set; }
}
/// <summary>
/// Asks a node to set a list of parameters, each carried as a ParameterSetValue. Service metadata
/// mirrors ListParametersRequest, with the service name set_parameters.
/// </summary>
public sealed class SetParametersRequest : IDorronoJsonPayload<SetParametersRequest>, IDorronoPayload<SetParametersRequest>, IDorronoServiceRequest<SetParametersRequest, SetParametersResponse>
{
    string? _Node_name;
    [JsonPropertyName("node_name")]
    public string? Node_name
    {
        get
        {
            if (!IsValid.Node_name)
            {
                throw new InvalidOperationException("SetParametersRequest.Node_name is not present in this payload");
            }
            return _Node_name;
        }
        set
        {
            _Node_name = value;
            IsValid.Node_name = value != null;
        }
    }
    List<ParameterSetValue>? _Parameters;
    [JsonPropertyName("parameters")]
    public List<ParameterSetValue>? Parameters
    {
        get
        {
            if (!IsValid.Parameters)
            {
                throw new InvalidOperationException("SetParametersRequest.Parameters is not present in this payload");
            }
            return _Parameters;
        }
        set
        {
            _Parameters = value;
            IsValid.Parameters = value != null;
        }
    }
    [JsonPropertyName("is_valid")]
    public SetParametersRequestValidity IsValid { get; } = new();
    public Dictionary<string, object?> ToDictionary()
    {
        var d = new Dictionary<string, object?>();
        if (IsValid.Node_name)
        {
            d["node_name"] = Node_name;
        }
        // Each ParameterSetValue contributes only its present fields. For example, an entry with
        // just Name set to "a" nests as an object holding only "name".
        if (IsValid.Parameters && Parameters != null)
        {
            var parametersItems = new List<object?>();
            foreach (var item in Parameters)
            {
                parametersItems.Add(item.ToDictionary());
            }
            d["parameters"] = parametersItems;
        }
        return d;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    public static SetParametersRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var target = new SetParametersRequest();
        if (root.TryGetProperty("node_name", out var node_name) && node_name.ValueKind == JsonValueKind.String)
        {
            var decodedNode_name = JsonSerializer.Deserialize<string>(node_name.GetRawText());
            if (decodedNode_name != null)
            {
                target.Node_name = decodedNode_name;
                target.IsValid.Node_name = true;
            }
        }
        // Decoding stops at the first element that fails. For [{"name":"a"},"x"],
        // ParameterSetValue.FromJson on "x" sees a String root and returns null, so Parameters is
        // left absent even though the first entry was valid.
        if (root.TryGetProperty("parameters", out var parameters) && parameters.ValueKind == JsonValueKind.Array)
        {
            var decodedParameters = new List<ParameterSetValue>();
            var parametersValid = true;
            foreach (var item in parameters.EnumerateArray())
            {
                var element = ParameterSetValue.FromJson(item.GetRawText());
                if (element == null)
                {
                    parametersValid = false;
                    break;
                }
                decodedParameters.Add(element);
            }
            if (parametersValid)
            {
                target.Parameters = decodedParameters;
                target.IsValid.Parameters = true;
            }
        }
        return target;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static SetParametersRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
    /// <summary>
    /// Call and Register in SetParametersRequestService use their own constant, which holds the
    /// same name.
    /// </summary>
    public static string DorronoServiceName => "set_parameters";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}
public static class SetParametersRequestService
{
    public const string Name = "set_parameters";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Works like ListParametersRequestService.Call: it encodes the request, waits up to timeoutMs
    /// and decodes the reply as SetParametersResponse.
    /// </summary>
    public static SetParametersResponse Call(Session client, SetParametersRequest request, uint timeoutMs = 1000)
    {
        var requestBytes = request.ToDorronoPayloadBytes();
        var reply = client.CallRawServiceName(Name, RouteScope, requestBytes, SetParametersRequest.DorronoEncoding, timeoutMs);
        // A reply that decodes to null, meaning a non-object JSON root, raises
        // InvalidOperationException. Malformed reply text raises JsonException.
        return SetParametersResponse.FromDorronoPayloadBytes(reply.Payload) ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }
    public static ServiceRegistration Register(Session client, Func<SetParametersRequest, SetParametersResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // Decodes each request, hands it to the handler and returns the handler's response as
        // UTF-8 JSON bytes. A request whose root is not an object throws inside the lambda.
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = SetParametersRequest.FromDorronoPayloadBytes(requestPayload) ?? throw new InvalidOperationException("typed service request must decode from payload bytes");
            var response = handler(request);
            return response.ToDorronoPayloadBytes();
        }, null);
    }
}
/// <summary>
/// Presence flags for the two fields of SetParametersResponse.
/// </summary>
public sealed class SetParametersResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
}
/// <summary>
/// Reply to SetParametersRequest carrying an optional success flag and message. The JSON rules
/// match ListParametersResponse for these two fields.
/// </summary>
public sealed class SetParametersResponse : IDorronoJsonPayload<SetParametersResponse>, IDorronoPayload<SetParametersResponse>
{
    bool? _Success;
    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("SetParametersResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            IsValid.Success = value != null;
        }
    }
    string? _Message;
    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("SetParametersResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }
    [JsonPropertyName("is_valid")]
    public SetParametersResponseValidity IsValid { get; } = new();
    /// <summary>
    /// With neither field present this yields an empty dictionary, so the reply text is {}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var d = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            d["success"] = Success;
        }
        if (IsValid.Message)
        {
            d["message"] = Message;
        }
        return d;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    public static SetParametersResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var target = new SetParametersResponse();
        // Only a JSON true or false token is accepted. Other kinds, such as null or "false", leave
        // Success absent.
        if (root.TryGetProperty("success", out var success) && (success.ValueKind == JsonValueKind.True || success.ValueKind == JsonValueKind.False))
        {
            var decodedSuccess = JsonSerializer.Deserialize<bool>(success.GetRawText());
            target.Success = decodedSuccess;
            target.IsValid.Success = true;
        }
        if (root.TryGetProperty("message", out var message) && message.ValueKind == JsonValueKind.String)
        {
            var decodedMessage = JsonSerializer.Deserialize<string>(message.GetRawText());
            if (decodedMessage != null)
            {
                target.Message = decodedMessage;
                target.IsValid.Message = true;
            }
        }
        // Fields that were missing or had the wrong kind remain absent, so a caller reading
        // Success or Message directly may get InvalidOperationException.
        return target;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static SetParametersResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}
#pragma warning restore CA1707
}
