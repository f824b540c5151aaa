// AUTO-GENERATED FILE.
// Generated bindings: C#

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Holds one presence flag per request field. Only assembly-internal code and the request's own
/// setters can change them.
/// </summary>
public sealed class AlgorithmParamRpcRequestValidity
{
    [JsonPropertyName("command")]
    public bool Command { get; internal set; }
    [JsonPropertyName("file_name")]
    public bool File_name { get; internal set; }
    [JsonPropertyName("job_id")]
    public bool Job_id { get; internal set; }
    [JsonPropertyName("axis_mask")]
    public bool Axis_mask { get; internal set; }
}

/// <summary>
/// The request half of the algorithm_param_rpc service. It holds four optional fields under the
/// same presence rules as the topic messages: absent fields throw on read and are left out of the
/// JSON.
/// </summary>
public sealed class AlgorithmParamRpcRequest : IDorronoJsonPayload<AlgorithmParamRpcRequest>, IDorronoPayload<AlgorithmParamRpcRequest>, IDorronoServiceRequest<AlgorithmParamRpcRequest, AlgorithmParamRpcResponse>
{
    private uint? _Command;
    private string _File_name;
    private string _Job_id;
    private uint? _Axis_mask;
    [JsonPropertyName("command")]
    public uint? Command
    {
        get {
            // Throws when Command was never set or failed to parse, so a handler receiving a
            // partial request checks IsValid.Command first.
            if (!IsValid.Command) {
                throw new InvalidOperationException("AlgorithmParamRpcRequest.Command is not present in this payload");
            }
            return _Command;
        }
        set {
            _Command = value;
            // Command = 0 marks the field present and sends 0. Only null marks it absent.
            IsValid.Command = value.HasValue;
        }
    }
    [JsonPropertyName("file_name")]
    public string File_name
    {
        get {
            if (!IsValid.File_name) {
                throw new InvalidOperationException("AlgorithmParamRpcRequest.File_name is not present in this payload");
            }
            return _File_name;
        }
        set {
            _File_name = value;
            // Setting null makes File_name absent, while an empty string is still sent as a
            // present value.
            IsValid.File_name = value != null;
        }
    }
    [JsonPropertyName("job_id")]
    public string Job_id
    {
        get {
            if (!IsValid.Job_id) {
                throw new InvalidOperationException("AlgorithmParamRpcRequest.Job_id is not present in this payload");
            }
            return _Job_id;
        }
        set {
            _Job_id = value;
            IsValid.Job_id = value != null;
        }
    }
    [JsonPropertyName("axis_mask")]
    public uint? Axis_mask
    {
        get {
            if (!IsValid.Axis_mask) {
                throw new InvalidOperationException("AlgorithmParamRpcRequest.Axis_mask is not present in this payload");
            }
            return _Axis_mask;
        }
        set {
            _Axis_mask = value;
            IsValid.Axis_mask = value.HasValue;
        }
    }

    /// <summary>
    /// Emits only the present fields. Unsigned values box as uint and are written as JSON numbers.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var data = new Dictionary<string, object>();
        if (IsValid.Command) {
            data["command"] = Command!;
        }
        if (IsValid.File_name) {
            data["file_name"] = File_name!;
        }
        if (IsValid.Job_id) {
            data["job_id"] = Job_id!;
        }
        if (IsValid.Axis_mask) {
            data["axis_mask"] = Axis_mask!;
        }
        return data;
    }

    /// <summary>
    /// Call and Register use the Name constant on AlgorithmParamRpcRequestService instead of
    /// reading this property.
    /// </summary>
    public static string DorronoServiceName
    {
        get { return "algorithm_param_rpc"; }
    }

    /// <summary>
    /// Excluded from the wire JSON, because ToJson serialises the ToDictionary result and not this
    /// object.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public AlgorithmParamRpcRequestValidity IsValid { get; } = new AlgorithmParamRpcRequestValidity();

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses each field independently, so a request with one bad field still reaches the handler
    /// with that field absent. Only a non-object root returns null. Text that is not JSON throws
    /// JsonException from Parse, which is not caught here.
    /// </summary>
    public static AlgorithmParamRpcRequest? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }
        var message = new AlgorithmParamRpcRequest();
        if (root.TryGetProperty("command", out var fieldCommand)) {
            try {
                // Values outside the uint range throw and leave Command absent. For example,
                // {"command": -1} and {"command": 4294967296} both fail.
                var v = JsonSerializer.Deserialize<uint>(fieldCommand.GetRawText());
                message.Command = v;
                message.IsValid.Command = true;
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("file_name", out var fieldFile_name)) {
            try {
                var v = JsonSerializer.Deserialize<string>(fieldFile_name.GetRawText());
                // A JSON null gives a null string, which is treated as absent.
                if (v != null) {
                    message.File_name = v;
                    message.IsValid.File_name = true;
                }
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("job_id", out var fieldJob_id)) {
            try {
                var v = JsonSerializer.Deserialize<string>(fieldJob_id.GetRawText());
                if (v != null) {
                    message.Job_id = v;
                    message.IsValid.Job_id = true;
                }
            }
            catch (JsonException) {
            }
        }
        if (root.TryGetProperty("axis_mask", out var fieldAxis_mask)) {
            try {
                // Axis_mask follows the same uint rules as Command, so a negative value, a
                // fraction or a quoted number leaves it absent.
                var v = JsonSerializer.Deserialize<uint>(fieldAxis_mask.GetRawText());
                message.Axis_mask = v;
                message.IsValid.Axis_mask = true;
            }
            catch (JsonException) {
            }
        }
        return message;
    }

    /// <summary>
    /// Call sends these bytes as the request payload, and Register's callback decodes them with
    /// FromDorronoPayloadBytes.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static AlgorithmParamRpcRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    public static dorrono_topic_route_scope_t DorronoRouteScope
    {
        get { return dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE; }
    }

    public static dorrono_encoding_t DorronoEncoding
    {
        get { return dorrono_encoding_t.DORRONO_ENCODING_JSON; }
    }

    /// <summary>
    /// Marks this type as the request side, while the service scope is device, matching the
    /// RouteScope constant below.
    /// </summary>
    public static string DorronoDirection
    {
        get { return "request"; }
    }

}

/// <summary>
/// The service name and scope here must stay equal to DorronoServiceName and DorronoRouteScope on the
/// request type.
/// </summary>
public static class AlgorithmParamRpcRequestService
{
    public const string Name = "algorithm_param_rpc";

    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes the request, waits up to timeoutMs (1000 by default) for the raw reply, and decodes
    /// it. A reply that decodes to null raises InvalidOperationException, so a successful return
    /// always carries a non-null response.
    /// </summary>
    public static AlgorithmParamRpcResponse Call(Session client, AlgorithmParamRpcRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        // Passes the device scope as a literal, which matches RouteScope and DorronoRouteScope.
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, AlgorithmParamRpcRequest.DorronoEncoding, timeoutMs);
        var decoded = AlgorithmParamRpcResponse.FromDorronoPayloadBytes(response.Payload);
        return decoded ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    /// <summary>
    /// Validates the handler when registering, so a null handler fails immediately instead of on
    /// the first request. Each incoming payload is decoded, given to the handler, and the handler's
    /// response bytes are returned as the reply.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<AlgorithmParamRpcRequest, AlgorithmParamRpcResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The size argument is discarded and the whole requestPayload array is decoded. The
            // subscribe helpers, by contrast, trim the buffer to its reported length.
            _ = requestPayloadSize;
            var request = AlgorithmParamRpcRequest.FromDorronoPayloadBytes(requestPayload);
            // A request whose root is not a JSON object throws here rather than calling the
            // handler with null.
            if (request == null) {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            var response = handler(request);
            return response.ToDorronoPayloadBytes();
        });
    }
}
