/*
 * Defines JSON-encoded messages for the request/response service named invoke_scheduler_command
 * and for the jog_command topic, along with static helpers that call, serve, publish and subscribe
 * them through a Session or an IRawMessageClient. Each message owns a validity object whose flags
 * record which fields are present: setters raise or clear a flag, getters throw while it is clear,
 * and ToDictionary, and through it ToJson, emit only flagged fields. Outgoing messages go through
 * ToJson, then UTF-8 bytes, then a raw transport call. Incoming bytes are decoded as UTF-8 and
 * passed to FromJson, which fills a new message field by field and skips any value that does not
 * deserialize to that field's type. A null from FromJson becomes an InvalidOperationException in
 * the service helpers, but the subscribe helpers drop it silently.
 */
namespace Dorrono.Generated;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Buffers;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;

/// <summary>
/// Helper class to track which fields are present in a message
/// </summary>
public sealed class InvokeSchedulerCommandRequestValidity
{ 
    /// <summary>
    /// Each flag is true only while the matching InvokeSchedulerCommandRequest property holds a
    /// value. The JSON names match the message's own keys, so a serialized validity object lines up
    /// key for key with the payload it describes.
    /// </summary>
    [JsonPropertyName("runtime_name")]
    public bool Runtime_name
    {
        // The getter is public so callers can test for presence before reading a property, which
        // would otherwise throw.
        get;
        // Only code in this assembly can change a flag, so outside callers can mark a field
        // present or absent only by assigning the property on the message.
        internal set;
    }
    [JsonPropertyName("command_name")]
    public bool Command_name
    {
        get;
        internal set;
    }
    [JsonPropertyName("command_id")]
    public bool Command_id
    {
        get;
        internal set;
    }
    [JsonPropertyName("source")]
    public bool Source
    {
        get;
        internal set;
    }
    [JsonPropertyName("target_mode")]
    public bool Target_mode
    {
        get;
        internal set;
    }
    [JsonPropertyName("target_block_path")]
    public bool Target_block_path
    {
        get;
        internal set;
    }
    [JsonPropertyName("completion_mode")]
    public bool Completion_mode
    {
        get;
        internal set;
    }
    [JsonPropertyName("payload_json")]
    public bool Payload_json
    {
        get;
        internal set;
    }
    [JsonPropertyName("timeout_ms")]
    public bool Timeout_ms
    {
        get;
        internal set;
    }
}
/// <summary>
/// Holds the request side of invoke_scheduler_command. Nine optional fields are backed by private
/// fields and gated by the flags in IsValid. The static Dorrono members at the bottom give the
/// service name, route scope, encoding and direction that the interfaces expose.
/// </summary>
public sealed class InvokeSchedulerCommandRequest : IDorronoJsonPayload<InvokeSchedulerCommandRequest>, IDorronoServiceRequest<InvokeSchedulerCommandRequest, InvokeSchedulerCommandResponse>
{ 
    /// <summary>
    /// Created once per message and never replaced. Every property setter writes into this
    /// instance, and ToDictionary, and therefore ToJson, reads it to decide which keys to emit.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public InvokeSchedulerCommandRequestValidity IsValid { get; } = new InvokeSchedulerCommandRequestValidity();

    /// <summary>
    /// This is read only through Runtime_name, so a value left here after a null assignment can
    /// never be seen.
    /// </summary>
    private string _Runtime_name;
    [JsonPropertyName("runtime_name")]
    public string Runtime_name 
    { 
        // Reading a field that was never set, or was last set to null, throws rather than
        // returning null. Check IsValid.Runtime_name first when the field may be absent.
        get
        {
            if (!IsValid.Runtime_name)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Runtime_name is not present in this payload");
            }
            return _Runtime_name;
        }
        // Assigning null clears the presence flag. For example, setting "a" and then null makes
        // the getter throw again, and ToJson leaves runtime_name out.
        set
        {
            _Runtime_name = value;
            IsValid.Runtime_name = value != null;
        }
    }
    private string _Command_name;
    [JsonPropertyName("command_name")]
    public string Command_name 
    { 
        get
        {
            if (!IsValid.Command_name)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Command_name is not present in this payload");
            }
            return _Command_name;
        }
        set
        {
            _Command_name = value;
            IsValid.Command_name = value != null;
        }
    }
    private string _Command_id;
    [JsonPropertyName("command_id")]
    public string Command_id 
    { 
        get
        {
            if (!IsValid.Command_id)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Command_id is not present in this payload");
            }
            return _Command_id;
        }
        set
        {
            _Command_id = value;
            IsValid.Command_id = value != null;
        }
    }
    private string _Source;
    [JsonPropertyName("source")]
    public string Source 
    { 
        get
        {
            if (!IsValid.Source)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Source is not present in this payload");
            }
            return _Source;
        }
        set
        {
            _Source = value;
            IsValid.Source = value != null;
        }
    }
    /// <summary>
    /// This is nullable so that null can stand for absence. Once the field is present, the getter
    /// returns a value that is never null.
    /// </summary>
    private uint? _Target_mode;
    [JsonPropertyName("target_mode")]
    public uint? Target_mode 
    { 
        get
        {
            if (!IsValid.Target_mode)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Target_mode is not present in this payload");
            }
            return _Target_mode;
        }
        set
        {
            _Target_mode = value;
            // For value types, presence follows HasValue. Setting 0 marks the field present and
            // serializes it as 0, while setting null removes it.
            IsValid.Target_mode = value.HasValue;
        }
    }
    private string _Target_block_path;
    [JsonPropertyName("target_block_path")]
    public string Target_block_path 
    { 
        get
        {
            if (!IsValid.Target_block_path)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Target_block_path is not present in this payload");
            }
            return _Target_block_path;
        }
        set
        {
            _Target_block_path = value;
            IsValid.Target_block_path = value != null;
        }
    }
    private uint? _Completion_mode;
    [JsonPropertyName("completion_mode")]
    public uint? Completion_mode 
    { 
        get
        {
            if (!IsValid.Completion_mode)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Completion_mode is not present in this payload");
            }
            return _Completion_mode;
        }
        set
        {
            _Completion_mode = value;
            IsValid.Completion_mode = value.HasValue;
        }
    }
    private string _Payload_json;
    [JsonPropertyName("payload_json")]
    public string Payload_json 
    { 
        get
        {
            if (!IsValid.Payload_json)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Payload_json is not present in this payload");
            }
            return _Payload_json;
        }
        set
        {
            _Payload_json = value;
            IsValid.Payload_json = value != null;
        }
    }
    /// <summary>
    /// Timeout_ms is only carried inside the payload. InvokeSchedulerCommandRequestService.Call
    /// does not read it and uses its own timeoutMs argument for the transport wait.
    /// </summary>
    private int? _Timeout_ms;
    [JsonPropertyName("timeout_ms")]
    public int? Timeout_ms 
    { 
        get
        {
            if (!IsValid.Timeout_ms)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandRequest.Timeout_ms is not present in this payload");
            }
            return _Timeout_ms;
        }
        set
        {
            _Timeout_ms = value;
            IsValid.Timeout_ms = value.HasValue;
        }
    }

    /// <summary>
    /// Builds the key/value view that ToJson serializes. A key is added only when its flag is set,
    /// so an empty message gives an empty dictionary and ToJson yields "{}".
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Runtime_name)
        {
            // This read cannot throw, because the flag checked just above is the same one the
            // getter tests.
            dict["runtime_name"] = Runtime_name;
        }
        if (IsValid.Command_name)
        {
            dict["command_name"] = Command_name;
        }
        if (IsValid.Command_id)
        {
            dict["command_id"] = Command_id;
        }
        if (IsValid.Source)
        {
            dict["source"] = Source;
        }
        if (IsValid.Target_mode)
        {
            // A nullable uint that holds a value is stored as a boxed uint. The serializer sees
            // the runtime type and writes a plain JSON number, for example 3, not an object.
            dict["target_mode"] = Target_mode;
        }
        if (IsValid.Target_block_path)
        {
            dict["target_block_path"] = Target_block_path;
        }
        if (IsValid.Completion_mode)
        {
            dict["completion_mode"] = Completion_mode;
        }
        if (IsValid.Payload_json)
        {
            dict["payload_json"] = Payload_json;
        }
        if (IsValid.Timeout_ms)
        {
            dict["timeout_ms"] = Timeout_ms;
        }
        return dict;
    }

    /// <summary>
    /// Serializes with default System.Text.Json options, so keys keep the snake_case names written
    /// in ToDictionary. The IsValid object itself is not written.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses a JSON object into a new request. It returns null when the root is not an object.
    /// Missing keys, keys with other casing, and unknown keys leave fields absent, and so does the
    /// is_valid key, since IsValid is rebuilt from the values actually read.
    /// </summary>
    public static InvokeSchedulerCommandRequest? FromJson(string json)
    {
        // Text that is not well-formed JSON makes Parse throw, and nothing here catches it, so the
        // exception reaches the caller. Only per-field conversion failures are caught below.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // A JSON array, string, number or null at the root yields null, not an empty message. For
        // example, "[]" returns null.
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var msg = new InvokeSchedulerCommandRequest();
        // TryGetProperty matches property names exactly by ordinal comparison, so "Runtime_Name"
        // is not found here.
        if (root.TryGetProperty("runtime_name", out var runtime_nameElement))
        {
            try
            {
                // Deserializing the raw text as a string accepts only a JSON string or null. A
                // number such as 5 throws JsonException and the field stays absent.
                var val = JsonSerializer.Deserialize<string>(runtime_nameElement.GetRawText());
                // A JSON null deserializes to a null string and is treated the same as a missing
                // key.
                if (val != null)
                {
                    msg.Runtime_name = val;
                    msg.IsValid.Runtime_name = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("command_name", out var command_nameElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(command_nameElement.GetRawText());
                if (val != null)
                {
                    msg.Command_name = val;
                    msg.IsValid.Command_name = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("command_id", out var command_idElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(command_idElement.GetRawText());
                if (val != null)
                {
                    msg.Command_id = val;
                    msg.IsValid.Command_id = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("source", out var sourceElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(sourceElement.GetRawText());
                if (val != null)
                {
                    msg.Source = val;
                    msg.IsValid.Source = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("target_mode", out var target_modeElement))
        {
            try
            {
                // Only a whole non-negative number that fits in a uint is accepted. Values such as
                // -1, 1.5, "2" or null throw JsonException, the catch below swallows it, and
                // target_mode stays absent.
                var val = JsonSerializer.Deserialize<uint>(target_modeElement.GetRawText());
                msg.Target_mode = val;
                msg.IsValid.Target_mode = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("target_block_path", out var target_block_pathElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(target_block_pathElement.GetRawText());
                if (val != null)
                {
                    msg.Target_block_path = val;
                    msg.IsValid.Target_block_path = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("completion_mode", out var completion_modeElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(completion_modeElement.GetRawText());
                msg.Completion_mode = val;
                msg.IsValid.Completion_mode = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("payload_json", out var payload_jsonElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(payload_jsonElement.GetRawText());
                if (val != null)
                {
                    msg.Payload_json = val;
                    msg.IsValid.Payload_json = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("timeout_ms", out var timeout_msElement))
        {
            try
            {
                // This is read as int, so a value such as 5000000000 or -1.5 throws JsonException
                // and leaves timeout_ms absent, while -1 is accepted.
                var val = JsonSerializer.Deserialize<int>(timeout_msElement.GetRawText());
                msg.Timeout_ms = val;
                msg.IsValid.Timeout_ms = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        // The message returned here can still be missing every field. Callers must check IsValid
        // before reading properties.
        return msg;
    }

    /// <summary>
    /// The payload on the wire is the UTF-8 bytes of ToJson. The other side must use the same
    /// encoding, which matches DorronoEncoding being JSON.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static InvokeSchedulerCommandRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        // Decoding UTF-8 replaces invalid byte sequences with U+FFFD instead of throwing. Bad
        // bytes therefore surface later as a JSON parse error or as altered string values.
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// The service name and route scope are forwarded from InvokeSchedulerCommandRequestService, so
    /// the request type and the Call and Register helpers always agree on them.
    /// </summary>
    public static string DorronoServiceName => InvokeSchedulerCommandRequestService.Name;
    public static dorrono_topic_route_scope_t DorronoRouteScope => InvokeSchedulerCommandRequestService.RouteScope;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    /// <summary>
    /// Marks this type as the request half of the service pair, while
    /// InvokeSchedulerCommandResponse reports an empty direction.
    /// </summary>
    public static string DorronoDirection => "request";
}

/// <summary>
/// Wraps the raw Session service calls with typed encoding and decoding. The same Name and
/// RouteScope are used both when calling and when registering, so the two sides meet on the same
/// service address.
/// </summary>
public static class InvokeSchedulerCommandRequestService
{
    public const string Name = "invoke_scheduler_command";
    /// <summary>
    /// The service uses device scope, while InvokeSchedulerCommandResponse.DorronoRouteScope
    /// reports global scope. That value affects only response publishing through
    /// InvokeSchedulerCommandResponsePubSub, not replies to Call.
    /// </summary>
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes the request, makes a blocking raw call, and decodes the reply payload. The timeout
    /// defaults to 1000 ms and is passed as is. Transport errors come from CallRawServiceName, and
    /// a reply that is not a JSON object becomes an InvalidOperationException.
    /// </summary>
    public static InvokeSchedulerCommandResponse Call(Session client, InvokeSchedulerCommandRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        // The encoding argument comes from the request type, which is JSON, matching the UTF-8
        // JSON bytes built just above.
        var result = client.CallRawServiceName(Name, RouteScope, requestPayload, InvokeSchedulerCommandRequest.DorronoEncoding, timeoutMs);
        var response = InvokeSchedulerCommandResponse.FromDorronoPayloadBytes(result.Payload);
        // A null from FromDorronoPayloadBytes means the reply root was not a JSON object. It is
        // turned into an exception so callers never receive a null response.
        return response ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    /// <summary>
    /// Registers a handler that receives decoded requests and returns responses, which are
    /// re-encoded as the reply bytes. The returned ServiceRegistration comes from
    /// RegisterRawServiceName.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<InvokeSchedulerCommandRequest, InvokeSchedulerCommandResponse> handler)
    {
        // This check runs at registration time, so a null handler fails right away instead of on
        // the first incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        // Of the six callback arguments, only the third, the raw request bytes, is used. The
        // others are discarded.
        return client.RegisterRawServiceName(Name, RouteScope, (_, _, requestPayload, _, _, _) =>
        {
            // Decoding uses the same FromJson rules as any other request, so fields that fail
            // conversion reach the handler as absent, not as errors.
            var request = InvokeSchedulerCommandRequest.FromDorronoPayloadBytes(requestPayload);
            if (request == null)
            {
                // A payload whose JSON root is not an object throws here, and the handler is not
                // invoked.
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            // The handler must return a response that is not null, because ToDorronoPayloadBytes
            // is called on the result without a check.
            var response = handler(request);
            return response.ToDorronoPayloadBytes();
        });
    }
}
/// <summary>
/// Helper class to track which fields are present in a message
/// </summary>
public sealed class InvokeSchedulerCommandResponseValidity
{ 
    /// <summary>
    /// Each flag is true only while the matching InvokeSchedulerCommandResponse property holds a
    /// value. Only this assembly can set it; outside code does so by assigning the property.
    /// </summary>
    [JsonPropertyName("accepted")]
    public bool Accepted
    {
        get;
        internal set;
    }
    [JsonPropertyName("status")]
    public bool Status
    {
        get;
        internal set;
    }
    [JsonPropertyName("message")]
    public bool Message
    {
        get;
        internal set;
    }
    [JsonPropertyName("result")]
    public bool Result
    {
        get;
        internal set;
    }
    [JsonPropertyName("handler_path")]
    public bool Handler_path
    {
        get;
        internal set;
    }
    [JsonPropertyName("command_id")]
    public bool Command_id
    {
        get;
        internal set;
    }
}
/// <summary>
/// Holds the reply for invoke_scheduler_command, with six optional fields gated by IsValid. It also
/// implements the topic-message interface, so InvokeSchedulerCommandResponsePubSub can publish it
/// under its own name and global scope.
/// </summary>
public sealed class InvokeSchedulerCommandResponse : IDorronoJsonPayload<InvokeSchedulerCommandResponse>, IDorronoTopicMessage<InvokeSchedulerCommandResponse>
{ 
    [JsonPropertyName("is_valid")]
    public InvokeSchedulerCommandResponseValidity IsValid { get; } = new InvokeSchedulerCommandResponseValidity();

    /// <summary>
    /// Null here means "not present", not false. Setting false marks accepted as present and
    /// serializes it as false.
    /// </summary>
    private bool? _Accepted;
    [JsonPropertyName("accepted")]
    public bool? Accepted 
    { 
        get
        {
            if (!IsValid.Accepted)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandResponse.Accepted is not present in this payload");
            }
            return _Accepted;
        }
        set
        {
            _Accepted = value;
            IsValid.Accepted = value.HasValue;
        }
    }
    /// <summary>
    /// Present only when a value has been set. Like Target_mode, a value of 0 counts as present and
    /// is serialized.
    /// </summary>
    private uint? _Status;
    [JsonPropertyName("status")]
    public uint? Status 
    { 
        get
        {
            if (!IsValid.Status)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandResponse.Status is not present in this payload");
            }
            return _Status;
        }
        set
        {
            _Status = value;
            IsValid.Status = value.HasValue;
        }
    }
    private string _Message;
    [JsonPropertyName("message")]
    public string Message 
    { 
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }
    private string _Result;
    [JsonPropertyName("result")]
    public string Result 
    { 
        get
        {
            if (!IsValid.Result)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandResponse.Result is not present in this payload");
            }
            return _Result;
        }
        set
        {
            _Result = value;
            IsValid.Result = value != null;
        }
    }
    private string _Handler_path;
    [JsonPropertyName("handler_path")]
    public string Handler_path 
    { 
        get
        {
            if (!IsValid.Handler_path)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandResponse.Handler_path is not present in this payload");
            }
            return _Handler_path;
        }
        set
        {
            _Handler_path = value;
            IsValid.Handler_path = value != null;
        }
    }
    private string _Command_id;
    [JsonPropertyName("command_id")]
    public string Command_id 
    { 
        get
        {
            if (!IsValid.Command_id)
            {
                throw new InvalidOperationException($"InvokeSchedulerCommandResponse.Command_id is not present in this payload");
            }
            return _Command_id;
        }
        set
        {
            _Command_id = value;
            IsValid.Command_id = value != null;
        }
    }

    /// <summary>
    /// Emits only flagged fields. For example, a response with only Accepted = true and Status = 0
    /// serializes as an object holding just those two keys.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Accepted)
        {
            dict["accepted"] = Accepted;
        }
        if (IsValid.Status)
        {
            dict["status"] = Status;
        }
        if (IsValid.Message)
        {
            dict["message"] = Message;
        }
        if (IsValid.Result)
        {
            dict["result"] = Result;
        }
        if (IsValid.Handler_path)
        {
            dict["handler_path"] = Handler_path;
        }
        if (IsValid.Command_id)
        {
            dict["command_id"] = Command_id;
        }
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses a JSON object into a response using the same per-field rules as the request parser.
    /// The result is null for a non-object root. Malformed JSON text throws from Parse.
    /// </summary>
    public static InvokeSchedulerCommandResponse? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var msg = new InvokeSchedulerCommandResponse();
        if (root.TryGetProperty("accepted", out var acceptedElement))
        {
            try
            {
                // Only the JSON literals true and false convert. Values such as 1 or "true" throw
                // JsonException, and accepted stays absent.
                var val = JsonSerializer.Deserialize<bool>(acceptedElement.GetRawText());
                msg.Accepted = val;
                msg.IsValid.Accepted = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("status", out var statusElement))
        {
            try
            {
                // Status follows the uint rules, so -1, 2.5, null or a string leave it absent.
                var val = JsonSerializer.Deserialize<uint>(statusElement.GetRawText());
                msg.Status = val;
                msg.IsValid.Status = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (val != null)
                {
                    msg.Message = val;
                    msg.IsValid.Message = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("result", out var resultElement))
        {
            try
            {
                // Result must be a JSON string. An embedded object or array throws JsonException
                // here and is skipped.
                var val = JsonSerializer.Deserialize<string>(resultElement.GetRawText());
                if (val != null)
                {
                    msg.Result = val;
                    msg.IsValid.Result = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("handler_path", out var handler_pathElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(handler_pathElement.GetRawText());
                if (val != null)
                {
                    msg.Handler_path = val;
                    msg.IsValid.Handler_path = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("command_id", out var command_idElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<string>(command_idElement.GetRawText());
                if (val != null)
                {
                    msg.Command_id = val;
                    msg.IsValid.Command_id = true;
                }
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        // Returned even when no field converted, so an object such as {"status":-1} yields a
        // response with no present fields.
        return msg;
    }

    /// <summary>
    /// The bytes are the UTF-8 form of ToJson, the same framing the request uses, which Call
    /// decodes through FromDorronoPayloadBytes.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static InvokeSchedulerCommandResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    public static string DorronoMessageName => "invoke_scheduler_command_response";
    /// <summary>
    /// The global scope and the "invoke_scheduler_command_response" name are repeated as literals
    /// in InvokeSchedulerCommandResponsePubSub, so a change here must be matched there.
    /// </summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    /// <summary>
    /// The direction is empty, unlike "request" on the request type and "subscribe" on JogCommand.
    /// </summary>
    public static string DorronoDirection => "";
    /// <summary>
    /// QoS 0 and no retain are the values the type reports.
    /// InvokeSchedulerCommandResponsePubSub.Publish does not read them and takes its own qos
    /// argument instead.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

/// <summary>
/// Sends and receives InvokeSchedulerCommandResponse as a topic message, separate from the reply
/// path of Call and Register.
/// </summary>
public static class InvokeSchedulerCommandResponsePubSub
{
    /// <summary>
    /// Encodes the message and publishes it under a fixed name and global scope. Both branches
    /// return 0, so the return value carries no status, and transport failures can show only as
    /// exceptions from the client.
    /// </summary>
    public static int Publish(IRawMessageClient client, InvokeSchedulerCommandResponse message, int? qos = null)
    {
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session is sent through PublishReliableRawName, which takes no QoS argument, so the
        // qos parameter is not used on this path.
        if (client is Session session)
        {
            session.PublishReliableRawName("invoke_scheduler_command_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payloadBytes, InvokeSchedulerCommandResponse.DorronoEncoding);
            return 0;
        }
        // Other clients get the caller's qos, or 0 when none is given.
        client.PublishRawName("invoke_scheduler_command_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payloadBytes, InvokeSchedulerCommandResponse.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Wraps the callback so it receives decoded messages. The returned Subscription comes from
    /// SubscribeRawName.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<InvokeSchedulerCommandResponse> callback)
    {
        return client.SubscribeRawName("invoke_scheduler_command_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (_, payload, payloadSize, _) =>
        {
            // Copies only the first payloadSize elements into a new array before decoding, so
            // trailing data beyond that count is not parsed. For example, with payloadSize 2, only
            // the first two bytes are decoded.
            var rawPayload = payload.Take((int)payloadSize).ToArray();
            var message = InvokeSchedulerCommandResponse.FromDorronoPayloadBytes(rawPayload);
            // Payloads whose root is not a JSON object are dropped without calling the callback.
            // Malformed JSON still throws from FromJson inside this handler.
            if (message != null)
            {
                callback(message);
            }
        });
    }
}
/// <summary>
/// Helper class to track which fields are present in a message
/// </summary>
public sealed class JogCommandValidity
{ 
    /// <summary>
    /// Each flag is true only while the matching JogCommand property holds a value. Only this
    /// assembly can set it; outside code does so by assigning the property.
    /// </summary>
    [JsonPropertyName("axis")]
    public bool Axis
    {
        get;
        internal set;
    }
    [JsonPropertyName("step_size")]
    public bool Step_size
    {
        get;
        internal set;
    }
    [JsonPropertyName("feed_rate")]
    public bool Feed_rate
    {
        get;
        internal set;
    }
}
/// <summary>
/// Holds a jog request with an axis index and two floating-point values, all optional and gated by
/// IsValid. It is sent as a device-scoped topic message through JogCommandPubSub.
/// </summary>
public sealed class JogCommand : IDorronoJsonPayload<JogCommand>, IDorronoTopicMessage<JogCommand>
{ 
    [JsonPropertyName("is_valid")]
    public JogCommandValidity IsValid { get; } = new JogCommandValidity();

    /// <summary>
    /// Axis is present only when a value has been set. Axis 0 counts as present and is serialized
    /// as 0.
    /// </summary>
    private uint? _Axis;
    [JsonPropertyName("axis")]
    public uint? Axis 
    { 
        get
        {
            if (!IsValid.Axis)
            {
                throw new InvalidOperationException($"JogCommand.Axis is not present in this payload");
            }
            return _Axis;
        }
        set
        {
            _Axis = value;
            IsValid.Axis = value.HasValue;
        }
    }
    /// <summary>
    /// Any double can be stored, but with default serializer options a NaN or infinite value makes
    /// ToJson throw when it writes the value.
    /// </summary>
    private double? _Step_size;
    [JsonPropertyName("step_size")]
    public double? Step_size 
    { 
        get
        {
            if (!IsValid.Step_size)
            {
                throw new InvalidOperationException($"JogCommand.Step_size is not present in this payload");
            }
            return _Step_size;
        }
        set
        {
            _Step_size = value;
            IsValid.Step_size = value.HasValue;
        }
    }
    private double? _Feed_rate;
    [JsonPropertyName("feed_rate")]
    public double? Feed_rate 
    { 
        get
        {
            if (!IsValid.Feed_rate)
            {
                throw new InvalidOperationException($"JogCommand.Feed_rate is not present in this payload");
            }
            return _Feed_rate;
        }
        set
        {
            _Feed_rate = value;
            IsValid.Feed_rate = value.HasValue;
        }
    }

    /// <summary>
    /// Emits only the present fields. For example, Axis = 1 with Step_size = 0.5 serializes as
    /// {"axis":1,"step_size":0.5}, with no feed_rate key.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Axis)
        {
            dict["axis"] = Axis;
        }
        if (IsValid.Step_size)
        {
            dict["step_size"] = Step_size;
        }
        if (IsValid.Feed_rate)
        {
            dict["feed_rate"] = Feed_rate;
        }
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Applies the same per-field rules as the other parsers. Axis must fit in a uint, while
    /// step_size and feed_rate accept any JSON number, including integers such as 5.
    /// </summary>
    public static JogCommand? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var msg = new JogCommand();
        if (root.TryGetProperty("axis", out var axisElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(axisElement.GetRawText());
                msg.Axis = val;
                msg.IsValid.Axis = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("step_size", out var step_sizeElement))
        {
            try
            {
                // Quoted numbers and the strings "NaN" or "Infinity" throw JsonException under
                // default options, so step_size stays absent.
                var val = JsonSerializer.Deserialize<double>(step_sizeElement.GetRawText());
                msg.Step_size = val;
                msg.IsValid.Step_size = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        if (root.TryGetProperty("feed_rate", out var feed_rateElement))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_rateElement.GetRawText());
                msg.Feed_rate = val;
                msg.IsValid.Feed_rate = true;
            }
            catch (JsonException) { /* Ignore invalid JSON for this field */ }
        }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static JogCommand? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// The name and device scope are repeated as literals in JogCommandPubSub, so a change here
    /// must be matched there.
    /// </summary>
    public static string DorronoMessageName => "jog_command";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    /// <summary>
    /// The direction is "subscribe", matching the topic-message role, not the "request" role of the
    /// service request.
    /// </summary>
    public static string DorronoDirection => "subscribe";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

/// <summary>
/// Publishes and subscribes JogCommand on the device-scoped jog_command topic, using the same
/// encode and decode path as the response helpers.
/// </summary>
public static class JogCommandPubSub
{
    /// <summary>
    /// Encodes the message, sends it reliably for a Session and at the given qos, default 0, for
    /// any other client, and returns 0 in both cases.
    /// </summary>
    public static int Publish(IRawMessageClient client, JogCommand message, int? qos = null)
    {
        var payloadBytes = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            // The reliable publish takes no QoS value, so a qos passed by the caller has no effect
            // when the client is a Session.
            session.PublishReliableRawName("jog_command", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, JogCommand.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("jog_command", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, JogCommand.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Decodes each received payload and calls the callback only when the JSON root is an object.
    /// Fields that fail conversion arrive absent.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<JogCommand> callback)
    {
        return client.SubscribeRawName("jog_command", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (_, payload, payloadSize, _) =>
        {
            // Copying exactly payloadSize elements means the decoder sees only the reported
            // length, even when payload holds more data.
            var rawPayload = payload.Take((int)payloadSize).ToArray();
            var message = JogCommand.FromDorronoPayloadBytes(rawPayload);
            if (message != null)
            {
                callback(message);
            }
        });
    }
}
