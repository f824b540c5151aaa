/*
 * Defines the request and response messages of the mcu_upgrade_rpc service, plus typed helpers
 * that call and serve it over a Session. Both message classes follow one pattern: nullable
 * properties backed by private fields, and a validity object whose flag tracks whether each field
 * holds a non-null value. Getters throw when the flag is false. JSON conversion writes only set
 * fields and reads only fields that are present and decode. Call encodes a request to UTF-8 JSON,
 * sends it with CallRawServiceName and decodes the reply. Register does the reverse: it decodes
 * each incoming request, passes it to the handler and returns the handler's response as reply
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// One presence flag per request field, settable only inside the assembly.
    /// </summary>
    public sealed class McuUpgradeRpcRequestValidity
    {
        [JsonPropertyName("command")] public bool Command { get; internal set; }
        [JsonPropertyName("path")] public bool Path { get; internal set; }
        [JsonPropertyName("receiver")] public bool Receiver { get; internal set; }
    }

    public sealed class McuUpgradeRpcRequest : global::Dorrono.Generated.IDorronoJsonPayload<McuUpgradeRpcRequest>, global::Dorrono.Generated.IDorronoPayload<McuUpgradeRpcRequest>, global::Dorrono.Generated.IDorronoServiceRequest<global::Dorrono.Generated.McuUpgradeRpcRequest, global::Dorrono.Generated.McuUpgradeRpcResponse>
    {
        /// <summary>
        /// Starts with every flag false, so each field must be assigned before it can be read.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public global::Dorrono.Generated.McuUpgradeRpcRequestValidity IsValid { get; } = new global::Dorrono.Generated.McuUpgradeRpcRequestValidity();

        private uint? _Command;
        [JsonPropertyName("command")]
        public uint? Command
        {
            get => IsValid.Command ? _Command : throw new System.InvalidOperationException("McuUpgradeRpcRequest.Command is not present in this payload");
            // Assigning null clears the flag, so a later read throws.
            set { _Command = value; IsValid.Command = value != null; }
        }

        private string? _Path;
        [JsonPropertyName("path")]
        public string? Path
        {
            get => IsValid.Path ? _Path : throw new System.InvalidOperationException("McuUpgradeRpcRequest.Path is not present in this payload");
            set { _Path = value; IsValid.Path = value != null; }
        }

        private string? _Receiver;
        [JsonPropertyName("receiver")]
        public string? Receiver
        {
            get => IsValid.Receiver ? _Receiver : throw new System.InvalidOperationException("McuUpgradeRpcRequest.Receiver is not present in this payload");
            set { _Receiver = value; IsValid.Receiver = value != null; }
        }

        public Dictionary<string, object?> ToDictionary()
        {
            var dict = new Dictionary<string, object?>();
            // Each entry is guarded by its flag because the getters throw otherwise; Command 2
            // with Path "/a" serializes as {"command":2,"path":"/a"}.
            if (IsValid.Command) { dict["command"] = Command; }
            if (IsValid.Path) { dict["path"] = Path; }
            if (IsValid.Receiver) { dict["receiver"] = Receiver; }
            return dict;
        }

        public string ToJson() => JsonSerializer.Serialize(ToDictionary());

        public static McuUpgradeRpcRequest? FromJson(string json)
        {
            // Parse errors propagate as exceptions; null is returned only when the root is not a
            // JSON object.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new McuUpgradeRpcRequest();
            // Command is read as a non-nullable uint, so a negative, fractional, string or null
            // value throws JsonException, which is swallowed, and Command stays absent.
            if (root.TryGetProperty("command", out var property_Command)) { try { var val = JsonSerializer.Deserialize<uint>(property_Command.GetRawText()); result.Command = val; result.IsValid.Command = true; } catch (JsonException) { } }
            // A JSON null or a non-string value leaves Path absent.
            if (root.TryGetProperty("path", out var property_Path)) { try { var val = JsonSerializer.Deserialize<string?>(property_Path.GetRawText()); if (val != null) { result.Path = val; result.IsValid.Path = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("receiver", out var property_Receiver)) { try { var val = JsonSerializer.Deserialize<string?>(property_Receiver.GetRawText()); if (val != null) { result.Receiver = val; result.IsValid.Receiver = true; } } catch (JsonException) { } }
            return result;
        }

        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        public static McuUpgradeRpcRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Same string as McuUpgradeRpcRequestService.Name, which Call and Register pass to the
        /// session.
        /// </summary>
        public static string DorronoServiceName => "mcu_upgrade_rpc";

        public static global::Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>
        /// Call sends the request with this encoding.
        /// </summary>
        public static global::Dorrono.dorrono_encoding_t DorronoEncoding => global::Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "request";
    }

    /// <summary>
    /// One presence flag per response field, settable only inside the assembly.
    /// </summary>
    public sealed class McuUpgradeRpcResponseValidity
    {
        [JsonPropertyName("success")] public bool Success { get; internal set; }
        [JsonPropertyName("code")] public bool Code { get; internal set; }
        [JsonPropertyName("message")] public bool Message { get; internal set; }
        [JsonPropertyName("files")] public bool Files { get; internal set; }
        [JsonPropertyName("selected_path")] public bool Selected_path { get; internal set; }
        [JsonPropertyName("status_json")] public bool Status_json { get; internal set; }
    }

    /// <summary>
    /// Implements only the payload interfaces, so the response has no name, scope or encoding of
    /// its own; those come from the request side.
    /// </summary>
    public sealed class McuUpgradeRpcResponse : global::Dorrono.Generated.IDorronoJsonPayload<McuUpgradeRpcResponse>, global::Dorrono.Generated.IDorronoPayload<McuUpgradeRpcResponse>
    {
        [JsonPropertyName("is_valid")]
        public global::Dorrono.Generated.McuUpgradeRpcResponseValidity IsValid { get; } = new global::Dorrono.Generated.McuUpgradeRpcResponseValidity();

        private bool? _Success;
        [JsonPropertyName("success")]
        public bool? Success
        {
            get => IsValid.Success ? _Success : throw new System.InvalidOperationException("McuUpgradeRpcResponse.Success is not present in this payload");
            // Assigning null clears the flag, so a later read throws.
            set { _Success = value; IsValid.Success = value != null; }
        }

        private int? _Code;
        [JsonPropertyName("code")]
        public int? Code
        {
            get => IsValid.Code ? _Code : throw new System.InvalidOperationException("McuUpgradeRpcResponse.Code is not present in this payload");
            set { _Code = value; IsValid.Code = value != null; }
        }

        private string? _Message;
        [JsonPropertyName("message")]
        public string? Message
        {
            get => IsValid.Message ? _Message : throw new System.InvalidOperationException("McuUpgradeRpcResponse.Message is not present in this payload");
            set { _Message = value; IsValid.Message = value != null; }
        }

        /// <summary>
        /// The setter stores the list reference it is given, so later changes to that list show up
        /// in ToJson.
        /// </summary>
        private List<string>? _Files;
        [JsonPropertyName("files")]
        public List<string>? Files
        {
            get => IsValid.Files ? _Files : throw new System.InvalidOperationException("McuUpgradeRpcResponse.Files is not present in this payload");
            set { _Files = value; IsValid.Files = value != null; }
        }

        private string? _Selected_path;
        [JsonPropertyName("selected_path")]
        public string? Selected_path
        {
            get => IsValid.Selected_path ? _Selected_path : throw new System.InvalidOperationException("McuUpgradeRpcResponse.Selected_path is not present in this payload");
            set { _Selected_path = value; IsValid.Selected_path = value != null; }
        }

        private string? _Status_json;
        [JsonPropertyName("status_json")]
        public string? Status_json
        {
            get => IsValid.Status_json ? _Status_json : throw new System.InvalidOperationException("McuUpgradeRpcResponse.Status_json is not present in this payload");
            set { _Status_json = value; IsValid.Status_json = value != null; }
        }

        public Dictionary<string, object?> ToDictionary()
        {
            var dict = new Dictionary<string, object?>();
            if (IsValid.Success) { dict["success"] = Success; }
            if (IsValid.Code) { dict["code"] = Code; }
            if (IsValid.Message) { dict["message"] = Message; }
            if (IsValid.Files) { dict["files"] = Files; }
            if (IsValid.Selected_path) { dict["selected_path"] = Selected_path; }
            // Status_json is a string and is written as an escaped JSON string, not a nested
            // object; {"a":1} becomes "{\"a\":1}".
            if (IsValid.Status_json) { dict["status_json"] = Status_json; }
            return dict;
        }

        public string ToJson() => JsonSerializer.Serialize(ToDictionary());

        public static McuUpgradeRpcResponse? FromJson(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return null;
            var result = new McuUpgradeRpcResponse();
            // Only JSON true or false is accepted; "true" as a string or 1 throws and leaves
            // Success absent.
            if (root.TryGetProperty("success", out var property_Success)) { try { var val = JsonSerializer.Deserialize<bool>(property_Success.GetRawText()); result.Success = val; result.IsValid.Success = true; } catch (JsonException) { } }
            // A fractional value or one outside the Int32 range throws and leaves Code absent.
            if (root.TryGetProperty("code", out var property_Code)) { try { var val = JsonSerializer.Deserialize<int>(property_Code.GetRawText()); result.Code = val; result.IsValid.Code = true; } catch (JsonException) { } }
            if (root.TryGetProperty("message", out var property_Message)) { try { var val = JsonSerializer.Deserialize<string?>(property_Message.GetRawText()); if (val != null) { result.Message = val; result.IsValid.Message = true; } } catch (JsonException) { } }
            // A value that is not an array, or an array containing a number, throws and leaves
            // Files absent.
            if (root.TryGetProperty("files", out var property_Files)) { try { var val = JsonSerializer.Deserialize<List<string>?>(property_Files.GetRawText()); if (val != null) { result.Files = val; result.IsValid.Files = true; } } catch (JsonException) { } }
            if (root.TryGetProperty("selected_path", out var property_Selected_path)) { try { var val = JsonSerializer.Deserialize<string?>(property_Selected_path.GetRawText()); if (val != null) { result.Selected_path = val; result.IsValid.Selected_path = true; } } catch (JsonException) { } }
            // Must be a JSON string; a nested object here throws and is dropped, so senders must
            // send the string form.
            if (root.TryGetProperty("status_json", out var property_Status_json)) { try { var val = JsonSerializer.Deserialize<string?>(property_Status_json.GetRawText()); if (val != null) { result.Status_json = val; result.IsValid.Status_json = true; } } catch (JsonException) { } }
            return result;
        }

        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        public static McuUpgradeRpcResponse? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }
    }

    public static class McuUpgradeRpcRequestService
    {
        /// <summary>
        /// The wire name used by both Call and Register.
        /// </summary>
        public const string Name = "mcu_upgrade_rpc";

        public const global::Dorrono.dorrono_topic_route_scope_t RouteScope = global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>
        /// Blocks on the session call with a default timeout of 1000 ms.
        /// </summary>
        public static global::Dorrono.Generated.McuUpgradeRpcResponse Call(
            global::Dorrono.Session client,
            global::Dorrono.Generated.McuUpgradeRpcRequest request,
            uint timeoutMs = 1000u)
        {
            var payload = request.ToDorronoPayloadBytes();
            // The request's encoding is passed along with the payload bytes.
            var response = client.CallRawServiceName(
                Name,
                RouteScope,
                payload,
                global::Dorrono.Generated.McuUpgradeRpcRequest.DorronoEncoding,
                timeoutMs);

            // FromJson returns null only for a reply that is well-formed JSON but not an object;
            // such a reply, for example "[]", turns into InvalidOperationException here, while
            // malformed JSON throws from parsing instead.
            return global::Dorrono.Generated.McuUpgradeRpcResponse.FromDorronoPayloadBytes(response.Payload)
                   ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
        }

        public static global::Dorrono.ServiceRegistration Register(
            global::Dorrono.Session client,
            Func<global::Dorrono.Generated.McuUpgradeRpcRequest, global::Dorrono.Generated.McuUpgradeRpcResponse> handler)
        {
            // Checked at registration, so a null handler fails here and not on the first request.
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            return client.RegisterRawServiceName(
                Name,
                RouteScope,
                (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
                {
                    // The whole requestPayload array is decoded; requestPayloadSize and encoding
                    // are not consulted here.
                    var request = global::Dorrono.Generated.McuUpgradeRpcRequest.FromDorronoPayloadBytes(requestPayload)
                                 ?? throw new InvalidOperationException("typed service request must decode from payload bytes");

                    // The handler's response is encoded with only its set fields, so a response
                    // with none set is sent as {}.
                    var response = handler(request);
                    return response.ToDorronoPayloadBytes();
                });
        }
    }
}
