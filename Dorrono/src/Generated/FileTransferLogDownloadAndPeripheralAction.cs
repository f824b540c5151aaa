using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Response payload where each field is tracked as present or absent through IsValid, not through
/// null. Reading an absent field throws instead of returning a default. Absent fields are left out
/// of ToDictionary and ToJson entirely.
/// </summary>
public sealed class RequestFileTransferResponse : IDorronoJsonPayload<RequestFileTransferResponse>, IDorronoPayload<RequestFileTransferResponse>
{
    /// <summary>
    /// Backing fields hold the last assigned value. Whether a field counts as present is decided
    /// only by the matching flag in IsValid.
    /// </summary>
    private bool?  _Success;
    private string? _Message;
    private string? _File_id;
    private string? _File_name;
    private string? _Remote_path;
    private string? _Protocol;
    private string? _Transfer_path;
    [JsonPropertyName("success")]
    public bool?  Success
    {
        // Throws InvalidOperationException when the field was never set, was set to null, or was
        // missing or undecodable in the parsed JSON. Callers should check IsValid.Success first.
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.Success is not present in this payload");
            }
            // Presence implies HasValue, because the setter only marks this field present for a
            // non-null value. So this never returns null.
            return _Success;
        }
        // Assigning null clears presence as well as the value, so the field disappears from
        // ToDictionary and ToJson.
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.Message is not present in this payload");
            }
            return _Message!;
        }
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }
    [JsonPropertyName("file_id")]
    public string File_id
    {
        get
        {
            if (!IsValid.File_id)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.File_id is not present in this payload");
            }
            return _File_id!;
        }
        set
        {
            _File_id = value;
            IsValid.File_id = value is not null;
        }
    }
    [JsonPropertyName("file_name")]
    public string File_name
    {
        get
        {
            if (!IsValid.File_name)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.File_name is not present in this payload");
            }
            return _File_name!;
        }
        set
        {
            _File_name = value;
            IsValid.File_name = value is not null;
        }
    }
    [JsonPropertyName("remote_path")]
    public string Remote_path
    {
        get
        {
            if (!IsValid.Remote_path)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.Remote_path is not present in this payload");
            }
            return _Remote_path!;
        }
        set
        {
            _Remote_path = value;
            IsValid.Remote_path = value is not null;
        }
    }
    [JsonPropertyName("protocol")]
    public string Protocol
    {
        get
        {
            if (!IsValid.Protocol)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.Protocol is not present in this payload");
            }
            return _Protocol!;
        }
        set
        {
            _Protocol = value;
            IsValid.Protocol = value is not null;
        }
    }
    [JsonPropertyName("transfer_path")]
    public string Transfer_path
    {
        get
        {
            if (!IsValid.Transfer_path)
            {
                throw new InvalidOperationException("RequestFileTransferResponse.Transfer_path is not present in this payload");
            }
            return _Transfer_path!;
        }
        set
        {
            _Transfer_path = value;
            IsValid.Transfer_path = value is not null;
        }
    }

    /// <summary>
    /// Builds a map holding only the present fields, keyed by their JSON names. Absent fields are
    /// omitted rather than written as null, so a receiver sees them as missing.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            dictionary["success"] = Success;
        }
        if (IsValid.Message)
        {
            dictionary["message"] = Message;
        }
        if (IsValid.File_id)
        {
            dictionary["file_id"] = File_id;
        }
        if (IsValid.File_name)
        {
            dictionary["file_name"] = File_name;
        }
        if (IsValid.Remote_path)
        {
            dictionary["remote_path"] = Remote_path;
        }
        if (IsValid.Protocol)
        {
            dictionary["protocol"] = Protocol;
        }
        if (IsValid.Transfer_path)
        {
            dictionary["transfer_path"] = Transfer_path;
        }
        return dictionary;
    }

    /// <summary>
    /// The IsValid object is never emitted here, even though it carries a JsonPropertyName.
    /// Presence is conveyed only by which keys appear.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// A non-object root, such as an array or a bare string, returns null. Malformed JSON throws
    /// JsonException from JsonDocument.Parse, because that call is outside the per-field try
    /// blocks.
    /// </summary>
    public static RequestFileTransferResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        // Parsing is lenient per field. A field whose JSON type does not match is skipped and left
        // absent, and the rest of the object is still read.
        var value = new RequestFileTransferResponse();
        if (root.TryGetProperty("success", out var successElement))
        {
            try
            {
                // JSON null or a non-boolean value such as "yes" or 1 makes Deserialize<bool>
                // throw JsonException. The catch below swallows it, so Success stays absent.
                var decoded = JsonSerializer.Deserialize<bool>(successElement.GetRawText());
                value.Success = decoded;
                value.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                // JSON null deserializes to a null string without throwing. The null check keeps
                // such a field absent instead of marking it present with no value. A number or
                // object here throws JsonException and is also skipped.
                var decoded = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (decoded is not null)
                {
                    value.Message = decoded;
                    value.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("file_id", out var file_idElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(file_idElement.GetRawText());
                if (decoded is not null)
                {
                    value.File_id = decoded;
                    value.IsValid.File_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("file_name", out var file_nameElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(file_nameElement.GetRawText());
                if (decoded is not null)
                {
                    value.File_name = decoded;
                    value.IsValid.File_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("remote_path", out var remote_pathElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(remote_pathElement.GetRawText());
                if (decoded is not null)
                {
                    value.Remote_path = decoded;
                    value.IsValid.Remote_path = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("protocol", out var protocolElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(protocolElement.GetRawText());
                if (decoded is not null)
                {
                    value.Protocol = decoded;
                    value.IsValid.Protocol = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("transfer_path", out var transfer_pathElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(transfer_pathElement.GetRawText());
                if (decoded is not null)
                {
                    value.Transfer_path = decoded;
                    value.IsValid.Transfer_path = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        return value;
    }

    /// <summary>
    /// Wire form is the UTF-8 bytes of ToJson, so a round trip through FromDorronoPayloadBytes
    /// keeps only the present fields.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// A null array makes Encoding.UTF8.GetString throw ArgumentNullException. Invalid UTF-8
    /// sequences are replaced with U+FFFD before parsing.
    /// </summary>
    public static RequestFileTransferResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// The flags have internal setters, so code outside this assembly can change presence only
    /// through the property setters.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public RequestFileTransferResponseValidity IsValid { get; } = new RequestFileTransferResponseValidity();
}

/// <summary>
/// Presence flags for RequestLogDownloadRequest. All flags start false, so a freshly constructed
/// request has no fields.
/// </summary>
public sealed class RequestLogDownloadRequestValidity
{
    [JsonPropertyName("directory_names")]
    public bool Directory_names { get; internal set; } = false;
    [JsonPropertyName("issue_description")]
    public bool Issue_description { get; internal set; } = false;
}

/// <summary>
/// Request half of the request_log_download service, routed with device scope and JSON encoding.
/// Its response type is RequestLogDownloadResponse.
/// </summary>
public sealed class RequestLogDownloadRequest : IDorronoJsonPayload<RequestLogDownloadRequest>, IDorronoPayload<RequestLogDownloadRequest>, IDorronoServiceRequest<RequestLogDownloadRequest, RequestLogDownloadResponse>
{
    /// <summary>
    /// The list is stored and returned by reference. Changes a caller makes to it after assignment
    /// or after reading it show up in the next ToDictionary or ToJson.
    /// </summary>
    private List<string>? _Directory_names;
    private string? _Issue_description;
    [JsonPropertyName("directory_names")]
    public List<string> Directory_names
    {
        get
        {
            if (!IsValid.Directory_names)
            {
                throw new InvalidOperationException("RequestLogDownloadRequest.Directory_names is not present in this payload");
            }
            return _Directory_names!;
        }
        set
        {
            _Directory_names = value;
            IsValid.Directory_names = value is not null;
        }
    }
    [JsonPropertyName("issue_description")]
    public string Issue_description
    {
        get
        {
            if (!IsValid.Issue_description)
            {
                throw new InvalidOperationException("RequestLogDownloadRequest.Issue_description is not present in this payload");
            }
            return _Issue_description!;
        }
        set
        {
            _Issue_description = value;
            IsValid.Issue_description = value is not null;
        }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.Directory_names)
        {
            dictionary["directory_names"] = Directory_names;
        }
        if (IsValid.Issue_description)
        {
            dictionary["issue_description"] = Issue_description;
        }
        return dictionary;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static RequestLogDownloadRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var value = new RequestLogDownloadRequest();
        // A non-array value, or an array holding a non-string element, throws JsonException here
        // and is skipped. An empty array decodes to an empty list and is marked present.
        if (root.TryGetProperty("directory_names", out var directory_namesElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<List<string>>(directory_namesElement.GetRawText());
                if (decoded is not null)
                {
                    value.Directory_names = decoded;
                    value.IsValid.Directory_names = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("issue_description", out var issue_descriptionElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(issue_descriptionElement.GetRawText());
                if (decoded is not null)
                {
                    value.Issue_description = decoded;
                    value.IsValid.Issue_description = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        return value;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static RequestLogDownloadRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Must match RequestLogDownloadRequestService.Name. Both spell the service name on the wire.
    /// </summary>
    public static string DorronoServiceName => "request_log_download";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";

    [JsonPropertyName("is_valid")]
    public RequestLogDownloadRequestValidity IsValid { get; } = new RequestLogDownloadRequestValidity();
}
/// <summary>
/// Typed helpers for the request_log_download service. Requests and responses travel as UTF-8 JSON
/// payload bytes.
/// </summary>
public static class RequestLogDownloadRequestService
{
    public const string Name = "request_log_download";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Blocks until the raw call returns. timeoutMs defaults to 1000, which is one second. A reply
    /// whose root is not a JSON object throws InvalidOperationException. A malformed reply throws
    /// JsonException.
    /// </summary>
    public static RequestLogDownloadResponse Call(Session client, RequestLogDownloadRequest request, uint timeoutMs = 1000)
    {
        var encodedRequest = request.ToDorronoPayloadBytes();
        // The scope passed here is the same value as RouteScope and DorronoRouteScope. Changing
        // one without the others would route calls and registrations differently.
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, encodedRequest, RequestLogDownloadRequest.DorronoEncoding, timeoutMs);
        // Decoding is lenient per field, so a reply that is an object but lacks expected fields
        // still succeeds. Check IsValid before reading any field.
        var decodedResponse = RequestLogDownloadResponse.FromDorronoPayloadBytes(response.Payload);
        if (decodedResponse is null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return decodedResponse;
    }


    /// <summary>
    /// Registers handler to answer request_log_download calls with device scope. The returned
    /// ServiceRegistration is what the raw registration call returns.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<RequestLogDownloadRequest, RequestLogDownloadResponse> handler)
    {
        // Checked before registering, so a missing handler fails at registration time and not on
        // the first incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // The whole requestPayload array is decoded. A request whose root is not a JSON object
            // throws InvalidOperationException from inside the callback.
            var request = RequestLogDownloadRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            // Only the fields the handler marks present are sent back.
            return handler(request).ToDorronoPayloadBytes();
        }, null);
    }
}

/// <summary>
/// Presence flags for RequestLogDownloadResponse. All flags start false.
/// </summary>
public sealed class RequestLogDownloadResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; } = false;
    [JsonPropertyName("message")]
    public bool Message { get; internal set; } = false;
    [JsonPropertyName("file_id")]
    public bool File_id { get; internal set; } = false;
    [JsonPropertyName("file_name")]
    public bool File_name { get; internal set; } = false;
    [JsonPropertyName("download_url")]
    public bool Download_url { get; internal set; } = false;
}

/// <summary>
/// Response of request_log_download. Field reading, presence and lenient parsing follow the same
/// rules as RequestFileTransferResponse.
/// </summary>
public sealed class RequestLogDownloadResponse : IDorronoJsonPayload<RequestLogDownloadResponse>, IDorronoPayload<RequestLogDownloadResponse>
{
    private bool?  _Success;
    private string? _Message;
    private string? _File_id;
    private string? _File_name;
    private string? _Download_url;
    [JsonPropertyName("success")]
    public bool?  Success
    {
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("RequestLogDownloadResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("RequestLogDownloadResponse.Message is not present in this payload");
            }
            return _Message!;
        }
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }
    [JsonPropertyName("file_id")]
    public string File_id
    {
        get
        {
            if (!IsValid.File_id)
            {
                throw new InvalidOperationException("RequestLogDownloadResponse.File_id is not present in this payload");
            }
            return _File_id!;
        }
        set
        {
            _File_id = value;
            IsValid.File_id = value is not null;
        }
    }
    [JsonPropertyName("file_name")]
    public string File_name
    {
        get
        {
            if (!IsValid.File_name)
            {
                throw new InvalidOperationException("RequestLogDownloadResponse.File_name is not present in this payload");
            }
            return _File_name!;
        }
        set
        {
            _File_name = value;
            IsValid.File_name = value is not null;
        }
    }
    [JsonPropertyName("download_url")]
    public string Download_url
    {
        get
        {
            if (!IsValid.Download_url)
            {
                throw new InvalidOperationException("RequestLogDownloadResponse.Download_url is not present in this payload");
            }
            return _Download_url!;
        }
        set
        {
            _Download_url = value;
            IsValid.Download_url = value is not null;
        }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            dictionary["success"] = Success;
        }
        if (IsValid.Message)
        {
            dictionary["message"] = Message;
        }
        if (IsValid.File_id)
        {
            dictionary["file_id"] = File_id;
        }
        if (IsValid.File_name)
        {
            dictionary["file_name"] = File_name;
        }
        if (IsValid.Download_url)
        {
            dictionary["download_url"] = Download_url;
        }
        return dictionary;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static RequestLogDownloadResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var value = new RequestLogDownloadResponse();
        if (root.TryGetProperty("success", out var successElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(successElement.GetRawText());
                value.Success = decoded;
                value.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (decoded is not null)
                {
                    value.Message = decoded;
                    value.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("file_id", out var file_idElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(file_idElement.GetRawText());
                if (decoded is not null)
                {
                    value.File_id = decoded;
                    value.IsValid.File_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("file_name", out var file_nameElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(file_nameElement.GetRawText());
                if (decoded is not null)
                {
                    value.File_name = decoded;
                    value.IsValid.File_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("download_url", out var download_urlElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(download_urlElement.GetRawText());
                if (decoded is not null)
                {
                    value.Download_url = decoded;
                    value.IsValid.Download_url = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        return value;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static RequestLogDownloadResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    [JsonPropertyName("is_valid")]
    public RequestLogDownloadResponseValidity IsValid { get; } = new RequestLogDownloadResponseValidity();
}

/// <summary>
/// Presence flags for PeripheralActionDescriptor. All flags start false.
/// </summary>
public sealed class PeripheralActionDescriptorValidity
{
    [JsonPropertyName("action_id")]
    public bool Action_id { get; internal set; } = false;
    [JsonPropertyName("display_name")]
    public bool Display_name { get; internal set; } = false;
    [JsonPropertyName("standard")]
    public bool Standard { get; internal set; } = false;
    [JsonPropertyName("interruptible")]
    public bool Interruptible { get; internal set; } = false;
    [JsonPropertyName("description")]
    public bool Description { get; internal set; } = false;
    [JsonPropertyName("arguments")]
    public bool Arguments { get; internal set; } = false;
}

/// <summary>
/// Describes one peripheral action. Arguments is a nested list that is serialized and parsed
/// element by element through PeripheralParameterDescriptor.
/// </summary>
public sealed class PeripheralActionDescriptor : IDorronoJsonPayload<PeripheralActionDescriptor>, IDorronoPayload<PeripheralActionDescriptor>
{
    private string? _Action_id;
    private string? _Display_name;
    private bool?  _Standard;
    private bool?  _Interruptible;
    private string? _Description;
    private List<PeripheralParameterDescriptor>? _Arguments;
    [JsonPropertyName("action_id")]
    public string Action_id
    {
        get
        {
            if (!IsValid.Action_id)
            {
                throw new InvalidOperationException("PeripheralActionDescriptor.Action_id is not present in this payload");
            }
            return _Action_id!;
        }
        set
        {
            _Action_id = value;
            IsValid.Action_id = value is not null;
        }
    }
    [JsonPropertyName("display_name")]
    public string Display_name
    {
        get
        {
            if (!IsValid.Display_name)
            {
                throw new InvalidOperationException("PeripheralActionDescriptor.Display_name is not present in this payload");
            }
            return _Display_name!;
        }
        set
        {
            _Display_name = value;
            IsValid.Display_name = value is not null;
        }
    }
    [JsonPropertyName("standard")]
    public bool?  Standard
    {
        get
        {
            if (!IsValid.Standard)
            {
                throw new InvalidOperationException("PeripheralActionDescriptor.Standard is not present in this payload");
            }
            return _Standard;
        }
        set
        {
            _Standard = value;
            IsValid.Standard = value.HasValue;
        }
    }
    [JsonPropertyName("interruptible")]
    public bool?  Interruptible
    {
        get
        {
            if (!IsValid.Interruptible)
            {
                throw new InvalidOperationException("PeripheralActionDescriptor.Interruptible is not present in this payload");
            }
            return _Interruptible;
        }
        set
        {
            _Interruptible = value;
            IsValid.Interruptible = value.HasValue;
        }
    }
    [JsonPropertyName("description")]
    public string Description
    {
        get
        {
            if (!IsValid.Description)
            {
                throw new InvalidOperationException("PeripheralActionDescriptor.Description is not present in this payload");
            }
            return _Description!;
        }
        set
        {
            _Description = value;
            IsValid.Description = value is not null;
        }
    }
    [JsonPropertyName("arguments")]
    public List<PeripheralParameterDescriptor> Arguments
    {
        get
        {
            if (!IsValid.Arguments)
            {
                throw new InvalidOperationException("PeripheralActionDescriptor.Arguments is not present in this payload");
            }
            return _Arguments!;
        }
        set
        {
            _Arguments = value;
            IsValid.Arguments = value is not null;
        }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.Action_id)
        {
            dictionary["action_id"] = Action_id;
        }
        if (IsValid.Display_name)
        {
            dictionary["display_name"] = Display_name;
        }
        if (IsValid.Standard)
        {
            dictionary["standard"] = Standard;
        }
        if (IsValid.Interruptible)
        {
            dictionary["interruptible"] = Interruptible;
        }
        if (IsValid.Description)
        {
            dictionary["description"] = Description;
        }
        // Each argument is turned into its own presence-only dictionary. This gives nested items
        // the same shape as top-level fields instead of serializing the objects directly.
        if (IsValid.Arguments && Arguments is not null)
        {
            // An empty Arguments list is still emitted as an empty JSON array, because presence
            // and not length decides inclusion.
            var argumentList = new List<object?>();
            foreach (var item in Arguments)
            {
                argumentList.Add(item.ToDictionary());
            }
            dictionary["arguments"] = argumentList;
        }
        return dictionary;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static PeripheralActionDescriptor? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var value = new PeripheralActionDescriptor();
        if (root.TryGetProperty("action_id", out var action_idElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(action_idElement.GetRawText());
                if (decoded is not null)
                {
                    value.Action_id = decoded;
                    value.IsValid.Action_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("display_name", out var display_nameElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(display_nameElement.GetRawText());
                if (decoded is not null)
                {
                    value.Display_name = decoded;
                    value.IsValid.Display_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("standard", out var standardElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(standardElement.GetRawText());
                value.Standard = decoded;
                value.IsValid.Standard = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("interruptible", out var interruptibleElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(interruptibleElement.GetRawText());
                value.Interruptible = decoded;
                value.IsValid.Interruptible = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("description", out var descriptionElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(descriptionElement.GetRawText());
                if (decoded is not null)
                {
                    value.Description = decoded;
                    value.IsValid.Description = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        // Anything other than a JSON array under "arguments" is ignored without an exception, and
        // Arguments stays absent.
        if (root.TryGetProperty("arguments", out var argumentsElement) && argumentsElement.ValueKind == JsonValueKind.Array)
        {
            var arguments = new List<PeripheralParameterDescriptor>();
            // The list is all or nothing. If any element fails to decode, none of the parsed
            // elements are kept.
            var valid = true;
            foreach (var item in argumentsElement.EnumerateArray())
            {
                var decoded = PeripheralParameterDescriptor.FromJson(item.GetRawText());
                if (decoded is null)
                {
                    // A null from PeripheralParameterDescriptor.FromJson for one element stops the
                    // loop. Arguments then stays absent even if earlier elements decoded.
                    valid = false;
                    break;
                }
                arguments.Add(decoded);
            }
            if (valid)
            {
                value.Arguments = arguments;
                value.IsValid.Arguments = true;
            }
        }
        return value;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static PeripheralActionDescriptor? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    [JsonPropertyName("is_valid")]
    public PeripheralActionDescriptorValidity IsValid { get; } = new PeripheralActionDescriptorValidity();
}

/// <summary>
/// Presence flags for PeripheralDeviceDescriptor. All flags start false, so a new descriptor
/// reports every field as absent until it is set or parsed.
/// </summary>
public sealed class PeripheralDeviceDescriptorValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; } = false;
    [JsonPropertyName("display_name")]
    public bool Display_name { get; internal set; } = false;
    [JsonPropertyName("driver_name")]
    public bool Driver_name { get; internal set; } = false;
    [JsonPropertyName("power_domain")]
    public bool Power_domain { get; internal set; } = false;
    [JsonPropertyName("interaction_model")]
    public bool Interaction_model { get; internal set; } = false;
    [JsonPropertyName("online")]
    public bool Online { get; internal set; } = false;
    [JsonPropertyName("actions")]
    public bool Actions { get; internal set; } = false;
    [JsonPropertyName("statuses")]
    public bool Statuses { get; internal set; } = false;
}
