/*
 * Typed message classes that store each field behind a presence flag and convert between the
 * object, a dictionary, JSON text and wire bytes, plus static helpers that move them through a
 * Session or an IRawMessageClient. Each property setter records presence in the IsValid companion
 * object based on whether the value is non-null, and each getter throws when that flag is off, so
 * callers must check IsValid before reading a field that a payload may omit. ToDictionary copies
 * only present fields, ToJson serializes that dictionary, and FromJson walks an object root key by
 * key, marking a field present only when its value converts to the target type. Vector3 carries
 * its payload as protobuf through GatewayRos.Vector3, while the wifi request and response types
 * carry UTF-8 JSON. The service helper encodes a request, waits for the raw reply and decodes it
 * as the response type, and the registration and subscription helpers run the reverse decode
 * before handing typed values to user code.
 */
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    // Generated C# binding for DORRONO message 'Vector3'.
    public sealed class Vector3 : IDorronoJsonPayload<Vector3>, IDorronoPayload<Vector3>
    {
        /// <summary>
        /// Raw coordinate storage, meaningful only while the matching IsValid flag is set; code
        /// should go through the properties so the value and the flag stay in step.
        /// </summary>
        private double? _X;
        private double? _Y;
        private double? _Z;
         
        /// <summary>
        /// Assigning null clears presence, so after X = null a read of X throws instead of
        /// returning null, while X = 1.5 stores the value and marks it present. The key x is the
        /// same one ToDictionary writes and FromJson reads.
        /// </summary>
        [JsonPropertyName("x")]
         public double? X { 
            get 
            { 
                // Absence is reported by exception, not by a null return, so check IsValid.X first
                // whenever a payload may leave x out.
                if (!IsValid.X)
                {
                    throw new InvalidOperationException("Vector3.X is not present in this payload");
                }
                return _X; 
            } 
            set 
            { 
                _X = value; 
                IsValid.X = value.HasValue; 
            } 
        }
         
        /// <summary>
        /// Same presence rule as X, under the JSON key y.
        /// </summary>
        [JsonPropertyName("y")]
         public double? Y { 
            get 
            { 
                if (!IsValid.Y)
                {
                    throw new InvalidOperationException("Vector3.Y is not present in this payload");
                }
                return _Y; 
            } 
            set 
            { 
                _Y = value; 
                IsValid.Y = value.HasValue; 
            } 
        }
         
        /// <summary>
        /// Same presence rule as X, under the JSON key z.
        /// </summary>
        [JsonPropertyName("z")]
         public double? Z { 
            get 
            { 
                if (!IsValid.Z)
                {
                    throw new InvalidOperationException("Vector3.Z is not present in this payload");
                }
                return _Z; 
            } 
            set 
            { 
                _Z = value; 
                IsValid.Z = value.HasValue; 
            } 
        }
        /// <summary>
        /// Builds the JSON shape with one entry per present coordinate, no entry for absent ones
        /// and no is_valid entry. A vector with only X = 1 and Z = 3 set gives {x: 1, z: 3}, and a
        /// fresh Vector3 gives an empty dictionary.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.X)
            {
                values["x"] = X;
            }
            if (IsValid.Y)
            {
                values["y"] = Y;
            }
            if (IsValid.Z)
            {
                values["z"] = Z;
            }
            return values;
        }
        /// <summary>
        /// Going through the dictionary instead of the object keeps absent keys and the IsValid
        /// flags out of the text, so a fresh Vector3 becomes {} rather than a throwing getter call.
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }
        /// <summary>
        /// Returns null when the root is valid JSON but not an object, such as [1, 2, 3] or 5. Text
        /// that is not JSON at all makes JsonDocument.Parse throw, and that exception reaches the
        /// caller because no try block surrounds the parse.
        /// </summary>
        public static Vector3? FromJson(string json)
        {
            // The using disposes the pooled document at method exit; only the string copies
            // produced by GetRawText leave it.
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }
            var message = new Vector3();
            // Each key is read independently, so a missing key or a value that does not convert to
            // double leaves just that coordinate absent. For {"x": 1.5, "y": "2", "z": null} only
            // X is present, because a quoted number and a JSON null both throw JsonException when
            // deserialized as double with default options.
            if (root.TryGetProperty("x", out var xElement))
            {
                try
                {
                    var xValue = JsonSerializer.Deserialize<double>(xElement.GetRawText());
                    message.X = xValue;
                    message.IsValid.X = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("y", out var yElement))
            {
                try
                {
                    var yValue = JsonSerializer.Deserialize<double>(yElement.GetRawText());
                    message.Y = yValue;
                    message.IsValid.Y = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("z", out var zElement))
            {
                try
                {
                    var zValue = JsonSerializer.Deserialize<double>(zElement.GetRawText());
                    message.Z = zValue;
                    message.IsValid.Z = true;
                }
                catch (JsonException)
                {
                }
            }
            // Returned even when no key matched, so {} yields a Vector3 with every coordinate
            // absent rather than null.
            return message;
        }
        /// <summary>Convert this SDK value to the generated protobuf wire message.</summary>
        public GatewayRos.Vector3 ToProtobufMessage()
        {
            // Absent fields are written as 0, which FromProtobufMessage then reads as present with
            // value 0. A field that is absent therefore does not survive a round trip through
            // bytes.
            var pb = new GatewayRos.Vector3();
            if (IsValid.X)
            {
                if (X.HasValue)
                {
                    pb.X = X.Value;
                }
            }
            if (IsValid.Y)
            {
                if (Y.HasValue)
                {
                    pb.Y = Y.Value;
                }
            }
            if (IsValid.Z)
            {
                if (Z.HasValue)
                {
                    pb.Z = Z.Value;
                }
            }
            return pb;
        }
        /// <summary>Encode this SDK value as protobuf wire bytes.</summary>
        public byte[] ToProtobufBytes()
        {
            // The bytes follow the protobuf wire format, so FromProtobufBytes, or any reader built
            // on the GatewayRos.Vector3 parser, can decode them.
            return ToProtobufMessage().ToByteArray();
        }
        /// <summary>Decode this SDK value from a protobuf wire message.</summary>
        public static Vector3 FromProtobufMessage(GatewayRos.Vector3 pb)
        {
            // pb must be non-null, since its fields are read directly with no check.
            var message = new Vector3();
            message.X = pb.X;
            // Protobuf scalars carry no presence bit, so every coordinate is read back as present,
            // including one of exactly 0. A vector (0, 2.5, 0) decodes with X, Y and Z present.
            message.IsValid.X = true;
            message.Y = pb.Y;
            message.IsValid.Y = true;
            message.Z = pb.Z;
            message.IsValid.Z = true;
            return message;
        }
        /// <summary>Decode this SDK value from protobuf wire bytes.</summary>
        public static Vector3? FromProtobufBytes(byte[] payload)
        {
            // Only a buffer the parser rejects maps to null. An empty array is a valid encoding of
            // the default message and decodes to (0, 0, 0) with all three coordinates present.
            try
            {
                return FromProtobufMessage(GatewayRos.Vector3.Parser.ParseFrom(payload));
            }
            catch (InvalidProtocolBufferException)
            {
                return null;
            }
        }
        /// <summary>Encode this DORRONO message with the active message carrier.</summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // Unlike the wifi types, which carry UTF-8 JSON, this message travels as protobuf
            // bytes, so a peer must decode them with FromDorronoPayloadBytes or the
            // GatewayRos.Vector3 parser and not as JSON text.
            return ToProtobufBytes();
        }
        /// <summary>Decode this DORRONO message with the active message carrier.</summary>
        public static Vector3? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromProtobufBytes(payload);
        }
        /// <summary>
        /// Get-only and created with the instance, so each Vector3 owns its own flags; they change
        /// through the property setters and the decoders in this class.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public Vector3Validity IsValid { get; } = new Vector3Validity();
    }

    // Generated C# binding for DORRONO service 'wifi_connection_config' request 'wifi_connection_config_request'.
    public sealed class WifiConnectionConfigRequestValidity
    {
        /// <summary>
        /// Each flag is true when the matching field of a WifiConnectionConfigRequest holds a
        /// value. The setters are internal, so code outside this assembly can read presence but can
        /// only change it by assigning the request's properties.
        /// </summary>
        [JsonPropertyName("cmd")]
        public bool Cmd { get; internal set; }
        [JsonPropertyName("target")]
        public bool Target { get; internal set; }
        [JsonPropertyName("user")]
        public bool User { get; internal set; }
        [JsonPropertyName("password")]
        public bool Password { get; internal set; }
        [JsonPropertyName("timeout_ms")]
        public bool Timeout_ms { get; internal set; }
        [JsonPropertyName("enable_dhcp")]
        public bool Enable_dhcp { get; internal set; }
        [JsonPropertyName("static_ip")]
        public bool Static_ip { get; internal set; }
        [JsonPropertyName("netmask")]
        public bool Netmask { get; internal set; }
        [JsonPropertyName("gateway")]
        public bool Gateway { get; internal set; }
        [JsonPropertyName("dns")]
        public bool Dns { get; internal set; }
    }
    // DORRONO service request type for 'wifi_connection_config'.
    public sealed class WifiConnectionConfigRequest : IDorronoJsonPayload<WifiConnectionConfigRequest>, IDorronoPayload<WifiConnectionConfigRequest>, IDorronoServiceRequest<WifiConnectionConfigRequest, WifiConnectionConfigResponse>
    {
        /// <summary>
        /// Backing values for the request fields. The reference types use null and the value types
        /// use an empty nullable, and either state means the field is absent.
        /// </summary>
        private uint? _Cmd;
        private WifiApInfo? _Target;
        private string? _User;
        private string? _Password;
        private uint? _Timeout_ms;
        private bool? _Enable_dhcp;
        private uint? _Static_ip;
        private uint? _Netmask;
        private uint? _Gateway;
        private List<uint>? _Dns;
        /// <summary>
        /// All setters in this class follow one rule: assigning null marks the field absent, and
        /// the getter then throws InvalidOperationException until a value is assigned again.
        /// </summary>
        [JsonPropertyName("cmd")]
        public uint? Cmd { 
            get 
            { 
                if (!IsValid.Cmd)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Cmd is not present in this payload");
                }
                return _Cmd; 
            } 
            set 
            { 
                _Cmd = value; 
                IsValid.Cmd = value.HasValue; 
            } 
        }
        /// <summary>
        /// The WifiApInfo reference is stored as given, not copied, so later changes to that object
        /// show up in this request and in its ToDictionary output.
        /// </summary>
        [JsonPropertyName("target")]
        public WifiApInfo? Target { 
            get 
            { 
                if (!IsValid.Target)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Target is not present in this payload");
                }
                return _Target; 
            } 
            set 
            { 
                _Target = value; 
                IsValid.Target = value != null; 
            } 
        }
        /// <summary>
        /// An empty string counts as present, because only null marks User absent, so User = "" is
        /// written as "user": "" in the JSON.
        /// </summary>
        [JsonPropertyName("user")]
        public string? User { 
            get 
            { 
                if (!IsValid.User)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.User is not present in this payload");
                }
                return _User; 
            } 
            set 
            { 
                _User = value; 
                IsValid.User = value != null; 
            } 
        }
        /// <summary>
        /// Stored and serialized as plain text; ToJson writes the value into the payload exactly as
        /// set whenever it is present.
        /// </summary>
        [JsonPropertyName("password")]
        public string? Password { 
            get 
            { 
                if (!IsValid.Password)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Password is not present in this payload");
                }
                return _Password; 
            } 
            set 
            { 
                _Password = value; 
                IsValid.Password = value != null; 
            } 
        }
        /// <summary>
        /// Any uint from 0 to 4294967295 is accepted; a JSON value outside that range, negative or
        /// fractional, fails to convert and leaves the field absent.
        /// </summary>
        [JsonPropertyName("timeout_ms")]
        public uint? Timeout_ms { 
            get 
            { 
                if (!IsValid.Timeout_ms)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Timeout_ms is not present in this payload");
                }
                return _Timeout_ms; 
            } 
            set 
            { 
                _Timeout_ms = value; 
                IsValid.Timeout_ms = value.HasValue; 
            } 
        }
        [JsonPropertyName("enable_dhcp")]
        public bool? Enable_dhcp { 
            get 
            { 
                if (!IsValid.Enable_dhcp)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Enable_dhcp is not present in this payload");
                }
                return _Enable_dhcp; 
            } 
            set 
            { 
                _Enable_dhcp = value; 
                IsValid.Enable_dhcp = value.HasValue; 
            } 
        }
        /// <summary>
        /// Held as a single uint. This class performs no conversion to or from dotted text, so
        /// callers pack and unpack the value themselves, and the same holds for Netmask and
        /// Gateway.
        /// </summary>
        [JsonPropertyName("static_ip")]
        public uint? Static_ip { 
            get 
            { 
                if (!IsValid.Static_ip)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Static_ip is not present in this payload");
                }
                return _Static_ip; 
            } 
            set 
            { 
                _Static_ip = value; 
                IsValid.Static_ip = value.HasValue; 
            } 
        }
        [JsonPropertyName("netmask")]
        public uint? Netmask { 
            get 
            { 
                if (!IsValid.Netmask)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Netmask is not present in this payload");
                }
                return _Netmask; 
            } 
            set 
            { 
                _Netmask = value; 
                IsValid.Netmask = value.HasValue; 
            } 
        }
        [JsonPropertyName("gateway")]
        public uint? Gateway { 
            get 
            { 
                if (!IsValid.Gateway)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Gateway is not present in this payload");
                }
                return _Gateway; 
            } 
            set 
            { 
                _Gateway = value; 
                IsValid.Gateway = value.HasValue; 
            } 
        }
        /// <summary>
        /// The list is stored by reference, so adding to it after assignment changes what
        /// ToDictionary and ToJson emit. An empty list still counts as present and is written as
        /// [].
        /// </summary>
        [JsonPropertyName("dns")]
        public List<uint>? Dns { 
            get 
            { 
                if (!IsValid.Dns)
                {
                    throw new InvalidOperationException("WifiConnectionConfigRequest.Dns is not present in this payload");
                }
                return _Dns; 
            } 
            set 
            { 
                _Dns = value; 
                IsValid.Dns = value != null; 
            } 
        }
        /// <summary>
        /// Adds each present field under its JSON key. Target is flattened through
        /// WifiApInfo.ToDictionary so it becomes a nested JSON object, and Dns is placed as the
        /// list itself.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.Cmd)
            {
                values["cmd"] = Cmd;
            }
            // The null check keeps the nested ToDictionary call from running on a missing object
            // even when the flag is set.
            if (IsValid.Target && Target != null)
            {
                values["target"] = Target.ToDictionary();
            }
            if (IsValid.User)
            {
                values["user"] = User;
            }
            if (IsValid.Password)
            {
                values["password"] = Password;
            }
            if (IsValid.Timeout_ms)
            {
                values["timeout_ms"] = Timeout_ms;
            }
            if (IsValid.Enable_dhcp)
            {
                values["enable_dhcp"] = Enable_dhcp;
            }
            if (IsValid.Static_ip)
            {
                values["static_ip"] = Static_ip;
            }
            if (IsValid.Netmask)
            {
                values["netmask"] = Netmask;
            }
            if (IsValid.Gateway)
            {
                values["gateway"] = Gateway;
            }
            if (IsValid.Dns)
            {
                values["dns"] = Dns;
            }
            return values;
        }
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }
        /// <summary>
        /// Uses the same pattern as Vector3.FromJson: each key is tried on its own, and a value
        /// that fails to convert is skipped silently rather than reported.
        /// </summary>
        public static WifiConnectionConfigRequest? FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }
            var message = new WifiConnectionConfigRequest();
            // Deserializing as uint rejects negatives, fractions and values above 4294967295 with
            // JsonException, so {"cmd": -1} leaves Cmd absent while {"cmd": 3} sets it to 3.
            if (root.TryGetProperty("cmd", out var cmdElement))
            {
                try
                {
                    var cmdValue = JsonSerializer.Deserialize<uint>(cmdElement.GetRawText());
                    message.Cmd = cmdValue;
                    message.IsValid.Cmd = true;
                }
                catch (JsonException)
                {
                }
            }
            // The nested text is handed to WifiApInfo.FromJson, and Target is set only when that
            // call returns an object. No try block surrounds the call, so anything it throws
            // leaves this method.
            if (root.TryGetProperty("target", out var targetElement))
            {
                var nested = WifiApInfo.FromJson(targetElement.GetRawText());
                if (nested != null)
                {
                    message.Target = nested;
                    message.IsValid.Target = true;
                }
            }
            if (root.TryGetProperty("user", out var userElement))
            {
                try
                {
                    // A JSON null deserializes to a null string without throwing, and the null
                    // check turns it into absence; a number or other non-string throws and is
                    // skipped.
                    var userValue = JsonSerializer.Deserialize<string>(userElement.GetRawText());
                    if (userValue != null)
                    {
                        message.User = userValue;
                        message.IsValid.User = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("password", out var passwordElement))
            {
                try
                {
                    var passwordValue = JsonSerializer.Deserialize<string>(passwordElement.GetRawText());
                    if (passwordValue != null)
                    {
                        message.Password = passwordValue;
                        message.IsValid.Password = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("timeout_ms", out var timeout_msElement))
            {
                try
                {
                    var timeout_msValue = JsonSerializer.Deserialize<uint>(timeout_msElement.GetRawText());
                    message.Timeout_ms = timeout_msValue;
                    message.IsValid.Timeout_ms = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("enable_dhcp", out var enable_dhcpElement))
            {
                try
                {
                    // Only JSON true or false convert. The values 0, 1 or "true" throw and leave
                    // Enable_dhcp absent.
                    var enable_dhcpValue = JsonSerializer.Deserialize<bool>(enable_dhcpElement.GetRawText());
                    message.Enable_dhcp = enable_dhcpValue;
                    message.IsValid.Enable_dhcp = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("static_ip", out var static_ipElement))
            {
                try
                {
                    var static_ipValue = JsonSerializer.Deserialize<uint>(static_ipElement.GetRawText());
                    message.Static_ip = static_ipValue;
                    message.IsValid.Static_ip = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("netmask", out var netmaskElement))
            {
                try
                {
                    var netmaskValue = JsonSerializer.Deserialize<uint>(netmaskElement.GetRawText());
                    message.Netmask = netmaskValue;
                    message.IsValid.Netmask = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("gateway", out var gatewayElement))
            {
                try
                {
                    var gatewayValue = JsonSerializer.Deserialize<uint>(gatewayElement.GetRawText());
                    message.Gateway = gatewayValue;
                    message.IsValid.Gateway = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("dns", out var dnsElement))
            {
                try
                {
                    // Every element must convert to uint. [1, 2] is accepted, while a single bad
                    // element rejects the whole list, and a JSON null gives a null list; in both
                    // cases Dns stays absent.
                    var dnsValue = JsonSerializer.Deserialize<List<uint>>(dnsElement.GetRawText());
                    if (dnsValue != null)
                    {
                        message.Dns = dnsValue;
                        message.IsValid.Dns = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            // An object with none of the known keys, or only unknown ones, still returns a request
            // with every field absent.
            return message;
        }
        /// <summary>Encode this DORRONO message with the active message carrier.</summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // The JSON is sent as UTF-8. FromDorronoPayloadBytes must decode with the same
            // encoding for the message to round-trip.
            return Encoding.UTF8.GetBytes(ToJson());
        }
        /// <summary>Decode this DORRONO message with the active message carrier.</summary>
        public static WifiConnectionConfigRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            // Decoding goes back through FromJson, so bytes behave like text: a non-object root
            // gives null and invalid JSON throws. Byte sequences that are not valid UTF-8 are
            // replaced with U+FFFD by GetString before parsing.
            return FromJson(Encoding.UTF8.GetString(payload));
        }
        /// <summary>
        /// The metadata the generic request interface reads: service name, device route scope, JSON
        /// encoding and request direction. WifiConnectionConfigRequestService repeats these as
        /// literals instead of reading them from here.
        /// </summary>
        public static string DorronoServiceName => "wifi_connection_config";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
        [JsonPropertyName("is_valid")]
        public WifiConnectionConfigRequestValidity IsValid { get; } = new WifiConnectionConfigRequestValidity();
    }

    // Service client and server helpers for 'wifi_connection_config'.
    public static class WifiConnectionConfigRequestService
    {
        /// <summary>
        /// Name and RouteScope duplicate the request type's DorronoServiceName and
        /// DorronoRouteScope. Call and Register pass the scope literal directly, so changing one of
        /// these places does not change the others.
        /// </summary>
        public const string Name = "wifi_connection_config";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        /// <summary>
        /// Returns once the raw call returns, waiting up to timeoutMs, which defaults to 1000. A
        /// reply that parses as JSON but is not an object throws InvalidOperationException, and a
        /// reply that is not JSON throws from the parser. Failures of the raw call itself come from
        /// Session and are not handled here.
        /// </summary>
        public static WifiConnectionConfigResponse Call(Session client, WifiConnectionConfigRequest request, uint timeoutMs = 1000)
        {
            var requestPayload = request.ToDorronoPayloadBytes();
            // The request's DorronoEncoding, JSON, is passed alongside the bytes.
            var result = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, WifiConnectionConfigRequest.DorronoEncoding, timeoutMs);
            var decoded = WifiConnectionConfigResponse.FromDorronoPayloadBytes(result.Payload);
            if (decoded == null)
            {
                throw new InvalidOperationException("typed service response must decode from payload bytes");
            }
            return decoded;
        }
        /// <summary>
        /// Wraps the typed handler in a raw callback: each incoming request is decoded, passed to
        /// handler, and the returned response is encoded as the reply bytes.
        /// </summary>
        public static ServiceRegistration Register(Session client, Func<WifiConnectionConfigRequest, WifiConnectionConfigResponse> handler)
        {
            // Checked up front, so a null handler fails at registration and not on the first
            // request.
            ArgumentNullException.ThrowIfNull(handler);
            return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, string serviceName, byte[] requestPayload, nuint requestPayloadSize, dorrono_encoding_t encoding, object? userData) =>
            {
                // The whole requestPayload array is decoded, and requestPayloadSize, encoding and
                // userData are not consulted; the subscription helper further down trims to
                // payloadSize first.
                var request = WifiConnectionConfigRequest.FromDorronoPayloadBytes(requestPayload);
                if (request == null)
                {
                    // A request whose JSON root is not an object never reaches the handler, and
                    // this exception leaves the raw callback instead.
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                }
                // handler must return a non-null response, because the encoder is called directly
                // on its result.
                return handler(request).ToDorronoPayloadBytes();
            }, null);
        }
    }

    // Generated C# binding for DORRONO service 'wifi_connection_config' response 'wifi_connection_config_response'.
    public sealed class WifiConnectionConfigResponseValidity
    {
        /// <summary>
        /// Presence flags for WifiConnectionConfigResponse, with the same internal-setter rule as
        /// the request flags.
        /// </summary>
        [JsonPropertyName("result")]
        public bool Result { get; internal set; }
        [JsonPropertyName("message")]
        public bool Message { get; internal set; }
    }
    // DORRONO topic message type for 'wifi_connection_config_response'.
    public sealed class WifiConnectionConfigResponse : IDorronoJsonPayload<WifiConnectionConfigResponse>, IDorronoPayload<WifiConnectionConfigResponse>, IDorronoTopicMessage<WifiConnectionConfigResponse>
    {
        /// <summary>
        /// Result is stored as uint and Message as string, and both follow the null-means-absent
        /// setter rule.
        /// </summary>
        private uint? _Result;
        private string? _Message;
        [JsonPropertyName("result")]
        public uint? Result { 
            get 
            { 
                if (!IsValid.Result)
                {
                    throw new InvalidOperationException("WifiConnectionConfigResponse.Result is not present in this payload");
                }
                return _Result; 
            } 
            set 
            { 
                _Result = value; 
                IsValid.Result = value.HasValue; 
            } 
        }
        [JsonPropertyName("message")]
        public string? Message { 
            get 
            { 
                if (!IsValid.Message)
                {
                    throw new InvalidOperationException("WifiConnectionConfigResponse.Message is not present in this payload");
                }
                return _Message; 
            } 
            set 
            { 
                _Message = value; 
                IsValid.Message = value != null; 
            } 
        }
        /// <summary>
        /// A response with only Result = 0 set gives {result: 0}. Zero counts as present here,
        /// unlike on the protobuf path of Vector3, because presence comes from the flags and not
        /// from the value.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.Result)
            {
                values["result"] = Result;
            }
            if (IsValid.Message)
            {
                values["message"] = Message;
            }
            return values;
        }
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }
        /// <summary>
        /// Reads result as uint and message as string independently, so a message of JSON null
        /// leaves Message absent while Result can still be set.
        /// </summary>
        public static WifiConnectionConfigResponse? FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }
            var message = new WifiConnectionConfigResponse();
            if (root.TryGetProperty("result", out var resultElement))
            {
                try
                {
                    var resultValue = JsonSerializer.Deserialize<uint>(resultElement.GetRawText());
                    message.Result = resultValue;
                    message.IsValid.Result = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("message", out var messageElement))
            {
                try
                {
                    var messageValue = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                    if (messageValue != null)
                    {
                        message.Message = messageValue;
                        message.IsValid.Message = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            return message;
        }
        /// <summary>Encode this DORRONO message with the active message carrier.</summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // Same UTF-8 encoding of ToJson as the request, which FromDorronoPayloadBytes
            // reverses.
            return Encoding.UTF8.GetBytes(ToJson());
        }
        /// <summary>Decode this DORRONO message with the active message carrier.</summary>
        public static WifiConnectionConfigResponse? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }
        /// <summary>
        /// Topic metadata: global route scope, JSON encoding, an empty direction string, QoS 0 and
        /// no retain. The publish and subscribe helpers hard-code the topic name and global scope
        /// instead of reading these.
        /// </summary>
        public static string DorronoMessageName => "wifi_connection_config_response";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "";
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;
        [JsonPropertyName("is_valid")]
        public WifiConnectionConfigResponseValidity IsValid { get; } = new WifiConnectionConfigResponseValidity();
    }

    // Publish and subscribe helpers for 'wifi_connection_config_response'.
    public static class WifiConnectionConfigResponsePubSub
    {
        /// <summary>
        /// Encodes once and sends on one of two paths; both return 0, so the return value carries
        /// no status from the client, and exceptions from either publish call propagate.
        /// </summary>
        public static int Publish(IRawMessageClient client, WifiConnectionConfigResponse message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // A Session uses the reliable publish path, and that path ignores qos. Only other
            // clients pass qos, which defaults to 0 to match DorronoQos.
            if (client is Session sdkSession)
            {
                sdkSession.PublishReliableRawName("wifi_connection_config_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, WifiConnectionConfigResponse.DorronoEncoding);
                return 0;
            }
            client.PublishRawName("wifi_connection_config_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, WifiConnectionConfigResponse.DorronoEncoding, qos ?? 0);
            return 0;
        }
        public static Subscription Subscribe(IRawMessageClient client, Action<WifiConnectionConfigResponse> callback)
        {
            // Registers a raw handler that decodes each delivered payload and passes the typed
            // response to callback.
            return client.SubscribeRawName("wifi_connection_config_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (string topicName, byte[] payload, nuint payloadSize, object? userData) =>
            {
                // Only the first payloadSize bytes are decoded, which matters when the buffer is
                // larger than the message, and Take returns the whole array when payloadSize
                // exceeds its length. A payload that decodes to null, such as a JSON array, is
                // dropped without calling callback, while invalid JSON throws from inside this
                // handler.
                var decoded = WifiConnectionConfigResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                if (decoded != null)
                {
                    callback(decoded);
                }
            }, null);
        }
    }

    // Generated C# binding for DORRONO service 'wifi_scan_control' request 'wifi_scan_control_request'.
    public sealed class WifiScanControlRequestValidity
    {
        /// <summary>
        /// Presence flags for the scan request, with internal setters driven by
        /// WifiScanControlRequest.
        /// </summary>
        [JsonPropertyName("scan_cmd")]
        public bool Scan_cmd { get; internal set; }
        [JsonPropertyName("scan_mode")]
        public bool Scan_mode { get; internal set; }
    }
    // DORRONO service request type for 'wifi_scan_control'.
    public sealed class WifiScanControlRequest : IDorronoJsonPayload<WifiScanControlRequest>, IDorronoPayload<WifiScanControlRequest>, IDorronoServiceRequest<WifiScanControlRequest, WifiScanControlResponse>
    {
        /// <summary>
        /// Both fields are plain uint values, and this class gives no meaning to particular
        /// numbers.
        /// </summary>
        private uint? _Scan_cmd;
        private uint? _Scan_mode;
        /// <summary>
        /// For {"scan_cmd": 1} the decoded request has Scan_cmd = 1 present and Scan_mode absent,
        /// so reading Scan_mode then throws.
        /// </summary>
        [JsonPropertyName("scan_cmd")]
        public uint? Scan_cmd { 
            get 
            { 
                if (!IsValid.Scan_cmd)
                {
                    throw new InvalidOperationException("WifiScanControlRequest.Scan_cmd is not present in this payload");
                }
                return _Scan_cmd; 
            } 
            set 
            { 
                _Scan_cmd = value; 
                IsValid.Scan_cmd = value.HasValue; 
            } 
        }
        [JsonPropertyName("scan_mode")]
        public uint? Scan_mode { 
            get 
            { 
                if (!IsValid.Scan_mode)
                {
                    throw new InvalidOperationException("WifiScanControlRequest.Scan_mode is not present in this payload");
                }
                return _Scan_mode; 
            } 
            set 
            { 
                _Scan_mode = value; 
                IsValid.Scan_mode = value.HasValue; 
            } 
        }
        /// <summary>
        /// Emits only present fields; with neither set the result is empty and ToJson writes {}.
        /// </summary>
        public Dictionary<string, object?> ToDictionary()
        {
            var values = new Dictionary<string, object?>();
            if (IsValid.Scan_cmd)
            {
                values["scan_cmd"] = Scan_cmd;
            }
            if (IsValid.Scan_mode)
            {
                values["scan_mode"] = Scan_mode;
            }
            return values;
        }
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }
        /// <summary>
        /// Uses the same per-key, skip-on-failure decoding as the other FromJson methods, with both
        /// keys read as uint.
        /// </summary>
        public static WifiScanControlRequest? FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }
            var message = new WifiScanControlRequest();
            if (root.TryGetProperty("scan_cmd", out var scan_cmdElement))
            {
                try
                {
                    var scan_cmdValue = JsonSerializer.Deserialize<uint>(scan_cmdElement.GetRawText());
                    message.Scan_cmd = scan_cmdValue;
                    message.IsValid.Scan_cmd = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("scan_mode", out var scan_modeElement))
            {
                try
                {
                    var scan_modeValue = JsonSerializer.Deserialize<uint>(scan_modeElement.GetRawText());
                    message.Scan_mode = scan_modeValue;
                    message.IsValid.Scan_mode = true;
                }
                catch (JsonException)
                {
                }
            }
            return message;
        }
        /// <summary>Encode this DORRONO message with the active message carrier.</summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // A request with only Scan_cmd = 1 set is sent as the UTF-8 bytes of {"scan_cmd":1},
            // since the serializer writes compact output.
            return Encoding.UTF8.GetBytes(ToJson());
        }
        /// <summary>Decode this DORRONO message with the active message carrier.</summary>
        public static WifiScanControlRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }
        /// <summary>
        /// Scan requests use device scope and JSON encoding, the same metadata as the
        /// connection-config request.
        /// </summary>
        public static string DorronoServiceName => "wifi_scan_control";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
        /// <summary>
        /// Serialized as is_valid only when the object itself is serialized, since ToJson goes
        /// through ToDictionary and leaves the flags out.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public WifiScanControlRequestValidity IsValid { get; } = new WifiScanControlRequestValidity();
    }
}
