/*
 * Defines typed JSON messages for one device-scoped request/response service
 * (sync_reconstruction_result) and one device-scoped published topic (system_log), plus static
 * helpers that move them over a Session or IRawMessageClient. Each message class keeps every field
 * in a backing field paired with a flag in its IsValid object: setters raise or clear the flag,
 * getters throw when it is unset, and ToDictionary emits only flagged fields. Encoding always goes
 * ToDictionary, then ToJson, then UTF-8 bytes, and decoding reverses that path through FromJson.
 * The helper classes only convert between these objects and raw payload bytes; sending, routing
 * and timeouts are left to the client calls they make.
 */
namespace Dorrono.Generated;

/// <summary>
/// Request body for the sync_reconstruction_result service, carrying two scalars and two lists of
/// nested messages whose own ToDictionary and FromJson are used for each element.
/// </summary>
public sealed class SyncReconstructionResultRequest : IDorronoJsonPayload<SyncReconstructionResultRequest>, IDorronoPayload<SyncReconstructionResultRequest>, IDorronoServiceRequest<SyncReconstructionResultRequest, SyncReconstructionResultResponse>
{
    private uint? _Setup_idx;
    [System.Text.Json.Serialization.JsonPropertyName("setup_idx")]
    public uint? Setup_idx
    {
        get
        {
            // An absent field throws here instead of returning null, so a caller must check
            // IsValid.Setup_idx before reading a value that may not have been sent.
            if (!IsValid.Setup_idx)
            {
                throw new InvalidOperationException("SyncReconstructionResultRequest.Setup_idx is not present in this payload");
            }
            return _Setup_idx;
        }
        set
        {
            _Setup_idx = value;
            // Assigning null clears the presence flag, so after `Setup_idx = null` the field is
            // dropped from ToDictionary and reading it throws.
            IsValid.Setup_idx = value.HasValue;
        }
    }
    private int? _Ret;
    [System.Text.Json.Serialization.JsonPropertyName("ret")]
    public int? Ret
    {
        get
        {
            if (!IsValid.Ret)
            {
                throw new InvalidOperationException("SyncReconstructionResultRequest.Ret is not present in this payload");
            }
            return _Ret;
        }
        set
        {
            _Ret = value;
            IsValid.Ret = value.HasValue;
        }
    }
    private List<Stock> _Stocks;
    [System.Text.Json.Serialization.JsonPropertyName("stocks")]
    public List<Stock> Stocks
    {
        get
        {
            if (!IsValid.Stocks)
            {
                throw new InvalidOperationException("SyncReconstructionResultRequest.Stocks is not present in this payload");
            }
            return _Stocks;
        }
        set
        {
            _Stocks = value;
            // For reference fields presence means non-null; an empty list still counts as present
            // and is written as an empty JSON array.
            IsValid.Stocks = value != null;
        }
    }
    private List<Fixture> _Fixtures;
    [System.Text.Json.Serialization.JsonPropertyName("fixtures")]
    public List<Fixture> Fixtures
    {
        get
        {
            if (!IsValid.Fixtures)
            {
                throw new InvalidOperationException("SyncReconstructionResultRequest.Fixtures is not present in this payload");
            }
            return _Fixtures;
        }
        set
        {
            _Fixtures = value;
            IsValid.Fixtures = value != null;
        }
    }
    [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
    public SyncReconstructionResultRequestValidity IsValid { get; } = new SyncReconstructionResultRequestValidity();
    /// <summary>
    /// Builds a key/value map of just the present fields under their JSON names, turning nested
    /// list elements into their own dictionaries so the map can be serialized without this type's
    /// attributes.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object?> ToDictionary()
    {
        var result = new System.Collections.Generic.Dictionary<string, object?>();
        if (IsValid.Setup_idx)
        {
            result["setup_idx"] = Setup_idx;
        }
        if (IsValid.Ret)
        {
            result["ret"] = Ret;
        }
        // The non-null check reads the property only after the flag test, so the getter cannot
        // throw here.
        if (IsValid.Stocks && Stocks != null)
        {
            var items = new List<object?>();
            foreach (var item in Stocks)
            {
                // Each element contributes its own dictionary, so absent fields inside an element
                // are also left out of the output.
                items.Add(item.ToDictionary());
            }
            result["stocks"] = items;
        }
        if (IsValid.Fixtures && Fixtures != null)
        {
            var items = new List<object?>();
            foreach (var item in Fixtures)
            {
                items.Add(item.ToDictionary());
            }
            result["fixtures"] = items;
        }
        return result;
    }

    /// <summary>
    /// Serializes the dictionary rather than the object, which keeps absent fields out of the JSON
    /// entirely instead of writing them as null.
    /// </summary>
    public string ToJson()
    {
        return System.Text.Json.JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null only when the root is not a JSON object; an object with unknown, missing or
    /// unconvertible fields still yields a message with those fields left absent.
    /// </summary>
    public static SyncReconstructionResultRequest? FromJson(string json)
    {
        // Text that is not valid JSON makes JsonDocument.Parse throw JsonException, which is not
        // caught here and reaches the caller.
        using var document = System.Text.Json.JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
        {
            return null;
        }
        var message = new SyncReconstructionResultRequest();
        if (document.RootElement.TryGetProperty("setup_idx", out var setup_idxElement))
        {
            // A value that cannot be converted to uint raises JsonException, which is swallowed so
            // the field stays absent while the other fields still decode.
            try
            {
                var setup_idxValue = System.Text.Json.JsonSerializer.Deserialize<uint>(setup_idxElement.GetRawText());
                message.Setup_idx = setup_idxValue;
                message.IsValid.Setup_idx = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("ret", out var retElement))
        {
            try
            {
                var retValue = System.Text.Json.JsonSerializer.Deserialize<int>(retElement.GetRawText());
                message.Ret = retValue;
                message.IsValid.Ret = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        // A stocks value that is not an array is ignored, the same as if the key were missing.
        if (document.RootElement.TryGetProperty("stocks", out var stocksElement) && stocksElement.ValueKind == System.Text.Json.JsonValueKind.Array)
        {
            var stocksItems = new List<Stock>();
            var stocksValid = true;
            foreach (var stocksArrayElement in stocksElement.EnumerateArray())
            {
                // Each element is re-read from its raw text through Stock.FromJson; a null result
                // marks the whole list as unusable.
                var stocksValue = Stock.FromJson(stocksArrayElement.GetRawText());
                if (stocksValue == null)
                {
                    stocksValid = false;
                    // Stops at the first bad element, since the list will be discarded anyway.
                    break;
                }
                stocksItems.Add(stocksValue);
            }
            // Lists decode all-or-nothing: with three elements where the second gives null,
            // stocksValid is false and Stocks stays absent rather than holding one item.
            if (stocksValid)
            {
                message.Stocks = stocksItems;
                message.IsValid.Stocks = true;
            }
        }
        if (document.RootElement.TryGetProperty("fixtures", out var fixturesElement) && fixturesElement.ValueKind == System.Text.Json.JsonValueKind.Array)
        {
            var fixturesItems = new List<Fixture>();
            var fixturesValid = true;
            foreach (var fixturesArrayElement in fixturesElement.EnumerateArray())
            {
                var fixturesValue = Fixture.FromJson(fixturesArrayElement.GetRawText());
                if (fixturesValue == null)
                {
                    fixturesValid = false;
                    break;
                }
                fixturesItems.Add(fixturesValue);
            }
            if (fixturesValid)
            {
                message.Fixtures = fixturesItems;
                message.IsValid.Fixtures = true;
            }
        }
        return message;
    }

    /// <summary>
    /// Wire form is the UTF-8 bytes of ToJson, matching the JSON encoding declared below.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// Decodes the whole array as UTF-8 and hands it to FromJson, so the same null and exception
    /// rules apply.
    /// </summary>
    public static SyncReconstructionResultRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static metadata: the service name, device route scope, JSON encoding and "request"
    /// direction.
    /// </summary>
    public static string DorronoServiceName => "sync_reconstruction_result";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

/// <summary>
/// Typed wrappers over the raw service calls on Session, pinned to the sync_reconstruction_result
/// name and device scope.
/// </summary>
public static class SyncReconstructionResultRequestService
{
    public const string Name = "sync_reconstruction_result";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Sends the request and blocks on the client call, waiting up to timeoutMs milliseconds (1000
    /// by default), then decodes the reply into a response object.
    /// </summary>
    public static SyncReconstructionResultResponse Call(Session client, SyncReconstructionResultRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        // The encoding comes from the request type, so both sides agree on JSON without extra
        // configuration.
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, SyncReconstructionResultRequest.DorronoEncoding, timeoutMs);
        var decoded = SyncReconstructionResultResponse.FromDorronoPayloadBytes(response.Payload);
        // A reply whose JSON root is not an object decodes to null and becomes an exception, so
        // callers either get a response or an error.
        if (decoded == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return decoded;
    }

    /// <summary>
    /// Registers handler as the service implementation and returns the registration produced by the
    /// client.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<SyncReconstructionResultRequest, SyncReconstructionResultResponse> handler)
    {
        // A null handler fails here at registration time instead of on the first incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        // The raw callback decodes the request bytes, runs the handler and returns the response
        // bytes; no user data is passed.
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var request = SyncReconstructionResultRequest.FromDorronoPayloadBytes(requestPayload);
            if (request == null)
            {
                // Throwing here stops the handler from running on a payload whose JSON root is not
                // an object.
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            var response = handler(request);
            return response.ToDorronoPayloadBytes();
        }, null);
    }
}

/// <summary>
/// Presence flags for the response fields; the setters are internal, so code outside this assembly
/// changes them only through the response's property setters.
/// </summary>
public sealed class SyncReconstructionResultResponseValidity
{
    [System.Text.Json.Serialization.JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public bool Message { get; internal set; }
}

/// <summary>
/// Reply to sync_reconstruction_result with an optional success flag and message text, using the
/// same presence and encoding rules as the request.
/// </summary>
public sealed class SyncReconstructionResultResponse : IDorronoJsonPayload<SyncReconstructionResultResponse>, IDorronoPayload<SyncReconstructionResultResponse>
{
    private bool? _Success;
    [System.Text.Json.Serialization.JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("SyncReconstructionResultResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    private string _Message;
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("SyncReconstructionResultResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            // A null string counts as absent, so an explicit JSON null for message is never kept.
            IsValid.Message = value != null;
        }
    }
    [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
    public SyncReconstructionResultResponseValidity IsValid { get; } = new SyncReconstructionResultResponseValidity();
    public System.Collections.Generic.Dictionary<string, object?> ToDictionary()
    {
        var result = new System.Collections.Generic.Dictionary<string, object?>();
        if (IsValid.Success)
        {
            result["success"] = Success;
        }
        if (IsValid.Message)
        {
            result["message"] = Message;
        }
        return result;
    }

    public string ToJson()
    {
        return System.Text.Json.JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Same decoding rules as the request: a non-object root gives null and a field that fails to
    /// convert is skipped.
    /// </summary>
    public static SyncReconstructionResultResponse? FromJson(string json)
    {
        using var document = System.Text.Json.JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
        {
            return null;
        }
        var message = new SyncReconstructionResultResponse();
        if (document.RootElement.TryGetProperty("success", out var successElement))
        {
            try
            {
                var successValue = System.Text.Json.JsonSerializer.Deserialize<bool>(successElement.GetRawText());
                message.Success = successValue;
                message.IsValid.Success = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var messageValue = System.Text.Json.JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                // JSON null for message deserializes to a null string and is skipped, while a
                // number or other non-string raises JsonException and is swallowed.
                if (messageValue != null)
                {
                    message.Message = messageValue;
                    message.IsValid.Message = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static SyncReconstructionResultResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

}

/// <summary>
/// Presence flags for the log entry's eight fields, settable directly only within this assembly.
/// </summary>
public sealed class SystemLogValidity
{
    [System.Text.Json.Serialization.JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("module")]
    public bool Module { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("level")]
    public bool Level { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("context")]
    public bool Context { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("error_code")]
    public bool Error_code { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("source_function")]
    public bool Source_function { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("thread_id")]
    public bool Thread_id { get; internal set; }
}

/// <summary>
/// Log entry published on the system_log topic: a nested header plus module, level, message,
/// context, error code, source function and thread id, each of which may be absent.
/// </summary>
public sealed class SystemLog : IDorronoJsonPayload<SystemLog>, IDorronoPayload<SystemLog>, IDorronoTopicMessage<SystemLog>
{
    private RosHeader _Header;
    [System.Text.Json.Serialization.JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("SystemLog.Header is not present in this payload");
            }
            return _Header;
        }
        set
        {
            _Header = value;
            // Like the other reference fields, the header is present exactly when it is non-null.
            IsValid.Header = value != null;
        }
    }
    private string _Module;
    [System.Text.Json.Serialization.JsonPropertyName("module")]
    public string Module
    {
        get
        {
            if (!IsValid.Module)
            {
                throw new InvalidOperationException("SystemLog.Module is not present in this payload");
            }
            return _Module;
        }
        set
        {
            _Module = value;
            IsValid.Module = value != null;
        }
    }
    private uint? _Level;
    [System.Text.Json.Serialization.JsonPropertyName("level")]
    public uint? Level
    {
        get
        {
            if (!IsValid.Level)
            {
                throw new InvalidOperationException("SystemLog.Level is not present in this payload");
            }
            return _Level;
        }
        set
        {
            _Level = value;
            IsValid.Level = value.HasValue;
        }
    }
    private string _Message;
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("SystemLog.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }
    private string _Context;
    [System.Text.Json.Serialization.JsonPropertyName("context")]
    public string Context
    {
        get
        {
            if (!IsValid.Context)
            {
                throw new InvalidOperationException("SystemLog.Context is not present in this payload");
            }
            return _Context;
        }
        set
        {
            _Context = value;
            IsValid.Context = value != null;
        }
    }
    private int? _Error_code;
    [System.Text.Json.Serialization.JsonPropertyName("error_code")]
    public int? Error_code
    {
        get
        {
            if (!IsValid.Error_code)
            {
                throw new InvalidOperationException("SystemLog.Error_code is not present in this payload");
            }
            return _Error_code;
        }
        set
        {
            _Error_code = value;
            IsValid.Error_code = value.HasValue;
        }
    }
    private string _Source_function;
    [System.Text.Json.Serialization.JsonPropertyName("source_function")]
    public string Source_function
    {
        get
        {
            if (!IsValid.Source_function)
            {
                throw new InvalidOperationException("SystemLog.Source_function is not present in this payload");
            }
            return _Source_function;
        }
        set
        {
            _Source_function = value;
            IsValid.Source_function = value != null;
        }
    }
    private uint? _Thread_id;
    [System.Text.Json.Serialization.JsonPropertyName("thread_id")]
    public uint? Thread_id
    {
        get
        {
            if (!IsValid.Thread_id)
            {
                throw new InvalidOperationException("SystemLog.Thread_id is not present in this payload");
            }
            return _Thread_id;
        }
        set
        {
            _Thread_id = value;
            IsValid.Thread_id = value.HasValue;
        }
    }
    [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
    public SystemLogValidity IsValid { get; } = new SystemLogValidity();
    public System.Collections.Generic.Dictionary<string, object?> ToDictionary()
    {
        var result = new System.Collections.Generic.Dictionary<string, object?>();
        // The header is nested as its own dictionary, so its JSON appears as an object under
        // header.
        if (IsValid.Header && Header != null)
        {
            result["header"] = Header.ToDictionary();
        }
        if (IsValid.Module)
        {
            result["module"] = Module;
        }
        if (IsValid.Level)
        {
            result["level"] = Level;
        }
        if (IsValid.Message)
        {
            result["message"] = Message;
        }
        if (IsValid.Context)
        {
            result["context"] = Context;
        }
        if (IsValid.Error_code)
        {
            result["error_code"] = Error_code;
        }
        if (IsValid.Source_function)
        {
            result["source_function"] = Source_function;
        }
        if (IsValid.Thread_id)
        {
            result["thread_id"] = Thread_id;
        }
        return result;
    }

    public string ToJson()
    {
        return System.Text.Json.JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Decodes a log entry field by field, leaving absent any key that is missing or fails to
    /// convert.
    /// </summary>
    public static SystemLog? FromJson(string json)
    {
        using var document = System.Text.Json.JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
        {
            return null;
        }
        var message = new SystemLog();
        if (document.RootElement.TryGetProperty("header", out var headerElement))
        {
            // The header is decoded by RosHeader.FromJson without a try block, so a null result
            // leaves it absent but anything that method throws reaches the caller.
            var headerValue = RosHeader.FromJson(headerElement.GetRawText());
            if (headerValue != null)
            {
                message.Header = headerValue;
                message.IsValid.Header = true;
            }
        }
        if (document.RootElement.TryGetProperty("module", out var moduleElement))
        {
            try
            {
                var moduleValue = System.Text.Json.JsonSerializer.Deserialize<string>(moduleElement.GetRawText());
                if (moduleValue != null)
                {
                    message.Module = moduleValue;
                    message.IsValid.Module = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("level", out var levelElement))
        {
            try
            {
                // Level must convert to uint, so a negative or fractional value leaves Level
                // absent rather than failing the whole message.
                var levelValue = System.Text.Json.JsonSerializer.Deserialize<uint>(levelElement.GetRawText());
                message.Level = levelValue;
                message.IsValid.Level = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var messageValue = System.Text.Json.JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (messageValue != null)
                {
                    message.Message = messageValue;
                    message.IsValid.Message = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("context", out var contextElement))
        {
            try
            {
                var contextValue = System.Text.Json.JsonSerializer.Deserialize<string>(contextElement.GetRawText());
                if (contextValue != null)
                {
                    message.Context = contextValue;
                    message.IsValid.Context = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("error_code", out var error_codeElement))
        {
            try
            {
                var error_codeValue = System.Text.Json.JsonSerializer.Deserialize<int>(error_codeElement.GetRawText());
                message.Error_code = error_codeValue;
                message.IsValid.Error_code = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("source_function", out var source_functionElement))
        {
            try
            {
                var source_functionValue = System.Text.Json.JsonSerializer.Deserialize<string>(source_functionElement.GetRawText());
                if (source_functionValue != null)
                {
                    message.Source_function = source_functionValue;
                    message.IsValid.Source_function = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("thread_id", out var thread_idElement))
        {
            try
            {
                var thread_idValue = System.Text.Json.JsonSerializer.Deserialize<uint>(thread_idElement.GetRawText());
                message.Thread_id = thread_idValue;
                message.IsValid.Thread_id = true;
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }
        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static SystemLog? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static topic metadata: name, device scope, JSON encoding, "publish" direction, QoS 0 and
    /// retain off.
    /// </summary>
    public static string DorronoMessageName => "system_log";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;

}

/// <summary>
/// Typed publish and subscribe helpers for the system_log topic over any IRawMessageClient.
/// </summary>
public static class SystemLogPubSub
{
    /// <summary>
    /// Encodes the message once and publishes it; the method returns 0 on both of its paths.
    /// </summary>
    public static int Publish(IRawMessageClient client, SystemLog message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session takes the reliable publish call, which receives no QoS, so the qos argument
        // matters only for other clients.
        if (client is Session session)
        {
            session.PublishReliableRawName("system_log", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, SystemLog.DorronoEncoding);
            return 0;
        }
        // Other clients get the caller's qos or 0 when it is null.
        client.PublishRawName("system_log", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, SystemLog.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Subscribes to system_log and turns each raw payload into a SystemLog before invoking
    /// callback; the returned Subscription comes straight from the client.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<SystemLog> callback)
    {
        return client.SubscribeRawName("system_log", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded; invalid JSON makes FromJson throw
            // inside this callback instead of being dropped.
            var message = SystemLog.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            // A payload whose root is not a JSON object decodes to null and is skipped silently,
            // so callback only ever sees non-null messages.
            if (message != null)
            {
                callback(message);
            }
        }, null);
    }
}
