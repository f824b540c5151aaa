/*
 * Defines JSON message types for two device-scoped services, "ota_rpc" and
 * "ota_check_cloud_version", plus static helpers that call or register them over a Session. Each
 * message class keeps a nullable backing field per property and a matching flag in its validity
 * object. Setters store the value and raise the flag only for non-null, and getters throw while
 * the flag is down. Encoding runs ToDictionary (present fields only), then ToJson, then UTF-8
 * bytes. Decoding runs in reverse and leaves a field absent when its key is missing or its value
 * fails to convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// One presence flag per OtaRpcRequest property, each false until that property is set to a
    /// non-null value or decoded. Setters are internal, so code outside the assembly can read the
    /// flags but not change them.
    /// </summary>
    public sealed class OtaRpcRequestValidity
    {
        [JsonPropertyName("action")]
        public bool Action { get; internal set; } = false;

        [JsonPropertyName("job_id")]
        public bool Job_id { get; internal set; } = false;

        [JsonPropertyName("filename")]
        public bool Filename { get; internal set; } = false;

        [JsonPropertyName("total_bytes")]
        public bool Total_bytes { get; internal set; } = false;

        [JsonPropertyName("sha256")]
        public bool Sha256 { get; internal set; } = false;

        [JsonPropertyName("offset")]
        public bool Offset { get; internal set; } = false;

        [JsonPropertyName("chunk")]
        public bool Chunk { get; internal set; } = false;

        [JsonPropertyName("path")]
        public bool Path { get; internal set; } = false;

        [JsonPropertyName("auto_prepare")]
        public bool Auto_prepare { get; internal set; } = false;

        [JsonPropertyName("payload_json")]
        public bool Payload_json { get; internal set; } = false;
    }

    /// <summary>
    /// Every property follows one pattern: reading it before it is present throws
    /// InvalidOperationException, so callers holding a decoded request should test IsValid first.
    /// The static Dorrono members at the end carry the service metadata for this request type.
    /// </summary>
    public sealed class OtaRpcRequest : IDorronoJsonPayload<OtaRpcRequest>, IDorronoPayload<OtaRpcRequest>, IDorronoServiceRequest<OtaRpcRequest, OtaRpcResponse>
    {
        /// <summary>
        /// Stays null until set; the IsValid.Action flag, not this field, decides whether Action
        /// counts as present.
        /// </summary>
        private string? _Action;
        [JsonPropertyName("action")]
        public string Action
        {
            // In this class the flag is raised only by a non-null assignment or by FromJson after
            // a non-null decode, so a present Action holds a string.
            get { if (!IsValid.Action) { throw new InvalidOperationException("OtaRpcRequest.Action is not present in this payload"); } return _Action!; }
            // Assigning null lowers the flag, so the field drops out of ToDictionary and later
            // reads throw.
            set { _Action = value; IsValid.Action = value != null; }
        }

        private string? _Job_id;
        [JsonPropertyName("job_id")]
        public string Job_id
        {
            get { if (!IsValid.Job_id) { throw new InvalidOperationException("OtaRpcRequest.Job_id is not present in this payload"); } return _Job_id!; }
            set { _Job_id = value; IsValid.Job_id = value != null; }
        }

        private string? _Filename;
        [JsonPropertyName("filename")]
        public string Filename
        {
            get { if (!IsValid.Filename) { throw new InvalidOperationException("OtaRpcRequest.Filename is not present in this payload"); } return _Filename!; }
            set { _Filename = value; IsValid.Filename = value != null; }
        }

        private ulong? _Total_bytes;
        [JsonPropertyName("total_bytes")]
        public ulong? Total_bytes
        {
            get { if (!IsValid.Total_bytes) { throw new InvalidOperationException("OtaRpcRequest.Total_bytes is not present in this payload"); } return _Total_bytes!; }
            set { _Total_bytes = value; IsValid.Total_bytes = value != null; }
        }

        private string? _Sha256;
        [JsonPropertyName("sha256")]
        public string Sha256
        {
            get { if (!IsValid.Sha256) { throw new InvalidOperationException("OtaRpcRequest.Sha256 is not present in this payload"); } return _Sha256!; }
            set { _Sha256 = value; IsValid.Sha256 = value != null; }
        }

        private ulong? _Offset;
        [JsonPropertyName("offset")]
        public ulong? Offset
        {
            get { if (!IsValid.Offset) { throw new InvalidOperationException("OtaRpcRequest.Offset is not present in this payload"); } return _Offset!; }
            set { _Offset = value; IsValid.Offset = value != null; }
        }

        /// <summary>
        /// Byte arrays travel as base64 strings, since System.Text.Json writes and reads byte[] in
        /// that form.
        /// </summary>
        private byte[]? _Chunk;
        [JsonPropertyName("chunk")]
        public byte[] Chunk
        {
            get { if (!IsValid.Chunk) { throw new InvalidOperationException("OtaRpcRequest.Chunk is not present in this payload"); } return _Chunk!; }
            set { _Chunk = value; IsValid.Chunk = value != null; }
        }

        private string? _Path;
        [JsonPropertyName("path")]
        public string Path
        {
            get { if (!IsValid.Path) { throw new InvalidOperationException("OtaRpcRequest.Path is not present in this payload"); } return _Path!; }
            set { _Path = value; IsValid.Path = value != null; }
        }

        private bool? _Auto_prepare;
        [JsonPropertyName("auto_prepare")]
        public bool? Auto_prepare
        {
            get { if (!IsValid.Auto_prepare) { throw new InvalidOperationException("OtaRpcRequest.Auto_prepare is not present in this payload"); } return _Auto_prepare!; }
            set { _Auto_prepare = value; IsValid.Auto_prepare = value != null; }
        }

        private string? _Payload_json;
        [JsonPropertyName("payload_json")]
        public string Payload_json
        {
            get { if (!IsValid.Payload_json) { throw new InvalidOperationException("OtaRpcRequest.Payload_json is not present in this payload"); } return _Payload_json!; }
            set { _Payload_json = value; IsValid.Payload_json = value != null; }
        }

        /// <summary>
        /// Has a JSON name, but ToJson builds its output from ToDictionary, which never includes
        /// it, so ToJson does not write these flags.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public OtaRpcRequestValidity IsValid { get; } = new OtaRpcRequestValidity();

        /// <summary>
        /// Checks each flag before reading its property, which keeps the throwing getters from
        /// firing. Example: a request with only Action set to "prepare" yields one entry, which
        /// ToJson turns into {"action":"prepare"}; with nothing set the result is {}.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.Action)
                values["action"] = Action;
            if (IsValid.Job_id)
                values["job_id"] = Job_id;
            if (IsValid.Filename)
                values["filename"] = Filename;
            if (IsValid.Total_bytes)
                values["total_bytes"] = Total_bytes;
            if (IsValid.Sha256)
                values["sha256"] = Sha256;
            if (IsValid.Offset)
                values["offset"] = Offset;
            if (IsValid.Chunk)
                values["chunk"] = Chunk;
            if (IsValid.Path)
                values["path"] = Path;
            if (IsValid.Auto_prepare)
                values["auto_prepare"] = Auto_prepare;
            if (IsValid.Payload_json)
                values["payload_json"] = Payload_json;
            return values;
        }

        public string ToJson()
        {
            // The dictionary values are typed object, so the serializer chooses each converter
            // from the runtime type: strings as strings, numbers as numbers, byte arrays as
            // base64.
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Returns null when the root is not a JSON object. Malformed or empty text makes
        /// JsonDocument.Parse throw, and that exception is not caught here. Unknown keys are
        /// ignored, and key matching is case-sensitive, so "Action" does not fill the action field.
        /// </summary>
        public static OtaRpcRequest? FromJson(string json)
        {
            // The document is disposed on return; each field is copied out through GetRawText and
            // a separate deserialize, so no decoded value refers to it.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
                return null;

            var value = new OtaRpcRequest();
            // Each field is decoded on its own inside a try, so one bad value leaves only that
            // field absent while the others still load.
            if (root.TryGetProperty("action", out var ActionElement))
            {
                try
                {
                    // A JSON null decodes to a null string and is skipped; a number, boolean,
                    // array or object throws JsonException, which the empty catch swallows.
                    var decodedAction = JsonSerializer.Deserialize<string>(ActionElement.GetRawText());
                    if (decodedAction != null)
                    {
                        value.Action = decodedAction;
                        value.IsValid.Action = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("job_id", out var Job_idElement))
            {
                try
                {
                    var decodedJob_id = JsonSerializer.Deserialize<string>(Job_idElement.GetRawText());
                    if (decodedJob_id != null)
                    {
                        value.Job_id = decodedJob_id;
                        value.IsValid.Job_id = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("filename", out var FilenameElement))
            {
                try
                {
                    var decodedFilename = JsonSerializer.Deserialize<string>(FilenameElement.GetRawText());
                    if (decodedFilename != null)
                    {
                        value.Filename = decodedFilename;
                        value.IsValid.Filename = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("total_bytes", out var Total_bytesElement))
            {
                try
                {
                    // Any value that cannot be read as a ulong, such as a negative number, a
                    // fraction, a string or null, throws JsonException and leaves Total_bytes
                    // absent. For example, 1048576 loads and -1 does not.
                    value.Total_bytes = JsonSerializer.Deserialize<ulong>(Total_bytesElement.GetRawText());
                    value.IsValid.Total_bytes = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("sha256", out var Sha256Element))
            {
                try
                {
                    var decodedSha256 = JsonSerializer.Deserialize<string>(Sha256Element.GetRawText());
                    if (decodedSha256 != null)
                    {
                        value.Sha256 = decodedSha256;
                        value.IsValid.Sha256 = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("offset", out var OffsetElement))
            {
                try
                {
                    // Same rule as total_bytes: an offset of 0 loads as present with value 0,
                    // while "0" written as a string leaves Offset absent.
                    value.Offset = JsonSerializer.Deserialize<ulong>(OffsetElement.GetRawText());
                    value.IsValid.Offset = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("chunk", out var ChunkElement))
            {
                try
                {
                    // Expects a base64 JSON string, the form that ToDictionary produces for byte
                    // arrays.
                    value.Chunk = JsonSerializer.Deserialize<byte[]>(ChunkElement.GetRawText());
                    value.IsValid.Chunk = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("path", out var PathElement))
            {
                try
                {
                    var decodedPath = JsonSerializer.Deserialize<string>(PathElement.GetRawText());
                    if (decodedPath != null)
                    {
                        value.Path = decodedPath;
                        value.IsValid.Path = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("auto_prepare", out var Auto_prepareElement))
            {
                try
                {
                    // Only the JSON literals true and false load; 1, 0 or "true" throw
                    // JsonException and leave Auto_prepare absent.
                    value.Auto_prepare = JsonSerializer.Deserialize<bool>(Auto_prepareElement.GetRawText());
                    value.IsValid.Auto_prepare = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("payload_json", out var Payload_jsonElement))
            {
                try
                {
                    // payload_json is itself a JSON string, so nested content must arrive as
                    // encoded text such as "{\"a\":1}". A raw object throws and is dropped.
                    var decodedPayload_json = JsonSerializer.Deserialize<string>(Payload_jsonElement.GetRawText());
                    if (decodedPayload_json != null)
                    {
                        value.Payload_json = decodedPayload_json;
                        value.IsValid.Payload_json = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            // The result may have no field present at all, for example from "{}"; callers get an
            // object rather than null in that case.
            return value;
        }

        /// <summary>
        /// The wire form is UTF-8 JSON, which matches the JSON encoding declared in DorronoEncoding.
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(ToJson());
        }

        public static OtaRpcRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            // Encoding.UTF8 replaces invalid byte sequences with U+FFFD rather than rejecting
            // them, so parsing proceeds on the replaced text.
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// These describe the same service as OtaRpcRequestService, but Call and Register read its
        /// Name and a literal scope, not these members, so the two must be kept equal by hand.
        /// </summary>
        public static string DorronoServiceName => "ota_rpc";
        public static Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static Dorrono.dorrono_encoding_t DorronoEncoding => Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
    }

    /// <summary>
    /// Typed wrappers over the Session raw service API. Call runs on the calling side and Register
    /// on the serving side, and both translate through the message classes' byte forms.
    /// </summary>
    public static class OtaRpcRequestService
    {
        public const string Name = "ota_rpc";
        /// <summary>
        /// Call and Register pass the device scope directly rather than this constant, so changing
        /// it alone changes neither.
        /// </summary>
        public const Dorrono.dorrono_topic_route_scope_t RouteScope = Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>
        /// Encodes the request, passes timeoutMs (1000 by default) to CallRawServiceName, and
        /// decodes the reply bytes into a response.
        /// </summary>
        public static OtaRpcResponse Call(Session client, OtaRpcRequest request, uint timeoutMs = 1000)
        {
            var responseBytes = client.CallRawServiceName(Name, Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, request.ToDorronoPayloadBytes(), Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON, timeoutMs);
            var response = OtaRpcResponse.FromDorronoPayloadBytes(responseBytes.Payload);
            // Null means the reply parsed as JSON but its root was not an object. An empty object
            // still passes and yields a response with no field present, so check IsValid before
            // reading.
            if (response == null)
                throw new InvalidOperationException("typed service response must decode from payload bytes");
            return response;
        }

        /// <summary>
        /// Returns the registration from RegisterRawServiceName. The lambda decodes each incoming
        /// request, runs handler, and encodes its result as the reply payload.
        /// </summary>
        public static ServiceRegistration Register(Session client, Func<OtaRpcRequest, OtaRpcResponse> handler)
        {
            // Checking here makes a null handler fail at registration instead of on the first
            // request.
            ArgumentNullException.ThrowIfNull(handler);
            return client.RegisterRawServiceName(Name, Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // The whole requestPayload array is decoded; requestPayloadSize, encoding and
                // userData are not consulted.
                var request = OtaRpcRequest.FromDorronoPayloadBytes(requestPayload);
                if (request == null)
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                // handler must return a non-null response, or the next line throws
                // NullReferenceException.
                var response = handler(request);
                return response.ToDorronoPayloadBytes();
            }, null);
        }
    }

    /// <summary>
    /// Presence flags for OtaRpcResponse, each false until the matching property holds a value.
    /// </summary>
    public sealed class OtaRpcResponseValidity
    {
        [JsonPropertyName("success")]
        public bool Success { get; internal set; } = false;

        [JsonPropertyName("code")]
        public bool Code { get; internal set; } = false;

        [JsonPropertyName("message")]
        public bool Message { get; internal set; } = false;

        [JsonPropertyName("data_json")]
        public bool Data_json { get; internal set; } = false;
    }

    /// <summary>
    /// Unlike the request, it has no service metadata members; in this code it is produced by a
    /// registered handler and decoded by Call.
    /// </summary>
    public sealed class OtaRpcResponse : IDorronoJsonPayload<OtaRpcResponse>, IDorronoPayload<OtaRpcResponse>
    {
        private bool? _Success;
        [JsonPropertyName("success")]
        public bool? Success
        {
            // A value of false still counts as present, so IsValid.Success, not the value, tells
            // whether the field arrived.
            get { if (!IsValid.Success) { throw new InvalidOperationException("OtaRpcResponse.Success is not present in this payload"); } return _Success!; }
            set { _Success = value; IsValid.Success = value != null; }
        }

        private int? _Code;
        [JsonPropertyName("code")]
        public int? Code
        {
            get { if (!IsValid.Code) { throw new InvalidOperationException("OtaRpcResponse.Code is not present in this payload"); } return _Code!; }
            set { _Code = value; IsValid.Code = value != null; }
        }

        private string? _Message;
        [JsonPropertyName("message")]
        public string Message
        {
            get { if (!IsValid.Message) { throw new InvalidOperationException("OtaRpcResponse.Message is not present in this payload"); } return _Message!; }
            set { _Message = value; IsValid.Message = value != null; }
        }

        private string? _Data_json;
        [JsonPropertyName("data_json")]
        public string Data_json
        {
            get { if (!IsValid.Data_json) { throw new InvalidOperationException("OtaRpcResponse.Data_json is not present in this payload"); } return _Data_json!; }
            set { _Data_json = value; IsValid.Data_json = value != null; }
        }

        [JsonPropertyName("is_valid")]
        public OtaRpcResponseValidity IsValid { get; } = new OtaRpcResponseValidity();

        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.Success)
                values["success"] = Success;
            if (IsValid.Code)
                values["code"] = Code;
            if (IsValid.Message)
                values["message"] = Message;
            if (IsValid.Data_json)
                values["data_json"] = Data_json;
            return values;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static OtaRpcResponse? FromJson(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
                return null;

            var value = new OtaRpcResponse();
            if (root.TryGetProperty("success", out var SuccessElement))
            {
                try
                {
                    // Same strict boolean rule as auto_prepare in the request: only true or false
                    // load.
                    value.Success = JsonSerializer.Deserialize<bool>(SuccessElement.GetRawText());
                    value.IsValid.Success = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("code", out var CodeElement))
            {
                try
                {
                    // Fractions or numbers outside the int range, such as 3000000000, throw
                    // JsonException and leave Code absent.
                    value.Code = JsonSerializer.Deserialize<int>(CodeElement.GetRawText());
                    value.IsValid.Code = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("message", out var MessageElement))
            {
                try
                {
                    var decodedMessage = JsonSerializer.Deserialize<string>(MessageElement.GetRawText());
                    if (decodedMessage != null)
                    {
                        value.Message = decodedMessage;
                        value.IsValid.Message = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("data_json", out var Data_jsonElement))
            {
                try
                {
                    // Like payload_json in the request, data_json holds nested JSON as a string,
                    // and this class does not parse its contents.
                    var decodedData_json = JsonSerializer.Deserialize<string>(Data_jsonElement.GetRawText());
                    if (decodedData_json != null)
                    {
                        value.Data_json = decodedData_json;
                        value.IsValid.Data_json = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            return value;
        }

        /// <summary>
        /// Register returns these bytes as the reply payload for OtaRpcRequestService.
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(ToJson());
        }

        public static OtaRpcResponse? FromDorronoPayloadBytes(byte[] payload)
        {
            // There is no length parameter, so the whole array is decoded, as Call does with the
            // reply payload.
            return FromJson(Encoding.UTF8.GetString(payload));
        }
    }

    /// <summary>
    /// Presence flags for the two cloud-version request fields, both false at construction.
    /// </summary>
    public sealed class OtaCheckCloudVersionRequestValidity
    {
        [JsonPropertyName("app_type")]
        public bool App_type { get; internal set; } = false;

        [JsonPropertyName("version")]
        public bool Version { get; internal set; } = false;
    }

    /// <summary>
    /// Same presence pattern as OtaRpcRequest with two string fields, app_type and version, each
    /// loaded only from a JSON string.
    /// </summary>
    public sealed class OtaCheckCloudVersionRequest : IDorronoJsonPayload<OtaCheckCloudVersionRequest>, IDorronoPayload<OtaCheckCloudVersionRequest>, IDorronoServiceRequest<OtaCheckCloudVersionRequest, OtaCheckCloudVersionResponse>
    {
        private string? _App_type;
        [JsonPropertyName("app_type")]
        public string App_type
        {
            // Reading App_type on a request decoded from JSON without "app_type" throws, so test
            // IsValid.App_type first.
            get { if (!IsValid.App_type) { throw new InvalidOperationException("OtaCheckCloudVersionRequest.App_type is not present in this payload"); } return _App_type!; }
            set { _App_type = value; IsValid.App_type = value != null; }
        }

        private string? _Version;
        [JsonPropertyName("version")]
        public string Version
        {
            get { if (!IsValid.Version) { throw new InvalidOperationException("OtaCheckCloudVersionRequest.Version is not present in this payload"); } return _Version!; }
            set { _Version = value; IsValid.Version = value != null; }
        }

        [JsonPropertyName("is_valid")]
        public OtaCheckCloudVersionRequestValidity IsValid { get; } = new OtaCheckCloudVersionRequestValidity();

        /// <summary>
        /// Example: App_type "app" with Version unset gives {"app_type":"app"}; with neither set,
        /// the result is {}.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.App_type)
                values["app_type"] = App_type;
            if (IsValid.Version)
                values["version"] = Version;
            return values;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static OtaCheckCloudVersionRequest? FromJson(string json)
        {
            // Same parse contract as OtaRpcRequest.FromJson: malformed text throws, and a
            // non-object root returns null.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
                return null;

            var value = new OtaCheckCloudVersionRequest();
            if (root.TryGetProperty("app_type", out var App_typeElement))
            {
                try
                {
                    var decodedApp_type = JsonSerializer.Deserialize<string>(App_typeElement.GetRawText());
                    if (decodedApp_type != null)
                    {
                        value.App_type = decodedApp_type;
                        value.IsValid.App_type = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("version", out var VersionElement))
            {
                try
                {
                    // A numeric version such as 2 is not a string and is dropped, while "2" loads.
                    var decodedVersion = JsonSerializer.Deserialize<string>(VersionElement.GetRawText());
                    if (decodedVersion != null)
                    {
                        value.Version = decodedVersion;
                        value.IsValid.Version = true;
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

        public static OtaCheckCloudVersionRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// These mirror OtaCheckCloudVersionRequestService.Name and the device scope that its Call
        /// and Register use; keep them in step.
        /// </summary>
        public static string DorronoServiceName => "ota_check_cloud_version";
        public static Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static Dorrono.dorrono_encoding_t DorronoEncoding => Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
    }

    /// <summary>
    /// Same shape as OtaRpcRequestService, bound to the "ota_check_cloud_version" name and the
    /// matching message types.
    /// </summary>
    public static class OtaCheckCloudVersionRequestService
    {
        public const string Name = "ota_check_cloud_version";
        public const Dorrono.dorrono_topic_route_scope_t RouteScope = Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static OtaCheckCloudVersionResponse Call(Session client, OtaCheckCloudVersionRequest request, uint timeoutMs = 1000)
        {
            // The request goes out with the JSON encoding and the device scope written here,
            // whatever RouteScope holds.
            var responseBytes = client.CallRawServiceName(Name, Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, request.ToDorronoPayloadBytes(), Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON, timeoutMs);
            var response = OtaCheckCloudVersionResponse.FromDorronoPayloadBytes(responseBytes.Payload);
            // As in OtaRpcRequestService.Call, null arises only from a non-object JSON root;
            // malformed reply text throws earlier, inside the decode.
            if (response == null)
                throw new InvalidOperationException("typed service response must decode from payload bytes");
            return response;
        }

        public static ServiceRegistration Register(Session client, Func<OtaCheckCloudVersionRequest, OtaCheckCloudVersionResponse> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
            return client.RegisterRawServiceName(Name, Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // The full request array is decoded without regard to requestPayloadSize.
                var request = OtaCheckCloudVersionRequest.FromDorronoPayloadBytes(requestPayload);
                if (request == null)
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                // handler must return a non-null response, or encoding it on the next line throws.
                var response = handler(request);
                return response.ToDorronoPayloadBytes();
            }, null);
        }
    }

    /// <summary>
    /// Ten presence flags for the cloud-version response fields, each starting false, with setters
    /// internal to the assembly.
    /// </summary>
    public sealed class OtaCheckCloudVersionResponseValidity
    {
        [JsonPropertyName("success")]
        public bool Success { get; internal set; } = false;

        [JsonPropertyName("result")]
        public bool Result { get; internal set; } = false;

        [JsonPropertyName("message")]
        public bool Message { get; internal set; } = false;

        [JsonPropertyName("app_type")]
        public bool App_type { get; internal set; } = false;

        [JsonPropertyName("version")]
        public bool Version { get; internal set; } = false;

        [JsonPropertyName("description")]
        public bool Description { get; internal set; } = false;

        [JsonPropertyName("size_bytes")]
        public bool Size_bytes { get; internal set; } = false;

        [JsonPropertyName("sha256")]
        public bool Sha256 { get; internal set; } = false;

        [JsonPropertyName("is_force")]
        public bool Is_force { get; internal set; } = false;

        [JsonPropertyName("require_confirm")]
        public bool Require_confirm { get; internal set; } = false;
    }
}
