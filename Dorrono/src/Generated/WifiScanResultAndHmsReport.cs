/*
 * Defines three JSON-encoded topic messages (a Wi-Fi scan result response, a single HMS item and
 * an HMS report that holds a list of items), each paired with a static helper that publishes or
 * subscribes to it. Every message owns a validity object whose flags are set by its property
 * setters and by FromJson, and every getter throws while its flag is false. Outbound, ToDictionary
 * copies only flagged fields, ToJson serializes that dictionary, and the helper sends its UTF-8
 * bytes. Inbound, the subscribe handler trims the raw buffer, decodes it through FromJson and
 * calls the user callback only when a message object comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Dorrono.Generated
{
    /// <summary>
    /// Response message for the "get_wifi_scan_result_response" topic; its four fields start unset,
    /// and only setter calls or FromJson make them readable.
    /// </summary>
    public sealed class GetWifiScanResultResponse : IDorronoJsonPayload<GetWifiScanResultResponse>, IDorronoPayload<GetWifiScanResultResponse>, IDorronoTopicMessage<GetWifiScanResultResponse>
    {
        /// <summary>Field-level validity tracking. Set by <c>FromJson</c> for each
        /// field that is present with the right type; gates the corresponding getter.</summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public GetWifiScanResultResponseValidity IsValid { get; } = new GetWifiScanResultResponseValidity();

        /// <summary>
        /// Backing fields are read only through the getters, so their contents matter only while
        /// the matching IsValid flag is true.
        /// </summary>
        private uint? _Result;
        private RosTime _Timestamp;
        private List<WifiApInfo> _Wifi_list;
        private string _Message;
        [System.Text.Json.Serialization.JsonPropertyName("result")]
        public uint? Result
        {
            get
            {
                // Reading a field that was never set, or that was cleared by assigning null,
                // throws instead of returning a default, so callers must test IsValid first.
                if (!IsValid.Result)
                    throw new System.InvalidOperationException("GetWifiScanResultResponse.Result is not present in this payload");
                return _Result;
            }
            set
            {
                _Result = value;
                // Assigning null clears the flag and assigning any value sets it; for example,
                // Result = 0 marks the field present with value 0, while Result = null marks it
                // absent again.
                IsValid.Result = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("timestamp")]
        public RosTime Timestamp
        {
            get
            {
                if (!IsValid.Timestamp)
                    throw new System.InvalidOperationException("GetWifiScanResultResponse.Timestamp is not present in this payload");
                return _Timestamp;
            }
            set
            {
                _Timestamp = value;
                IsValid.Timestamp = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("wifi_list")]
        public List<WifiApInfo> Wifi_list
        {
            get
            {
                if (!IsValid.Wifi_list)
                    throw new System.InvalidOperationException("GetWifiScanResultResponse.Wifi_list is not present in this payload");
                return _Wifi_list;
            }
            set
            {
                _Wifi_list = value;
                IsValid.Wifi_list = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string Message
        {
            get
            {
                if (!IsValid.Message)
                    throw new System.InvalidOperationException("GetWifiScanResultResponse.Message is not present in this payload");
                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value != null;
            }
        }

        /// <summary>
        /// Builds the wire shape by copying only flagged fields, so an absent field is left out of
        /// the JSON rather than written as null; a message with only Result = 7 becomes
        /// {"result":7}.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var d = new Dictionary<string, object>();
            if (IsValid.Result)
            {
                d["result"] = Result!;
            }
            // The timestamp is nested as its own dictionary, so it serializes as a JSON object
            // inside this one.
            if (IsValid.Timestamp && Timestamp != null)
            {
                d["timestamp"] = Timestamp.ToDictionary();
            }
            // Each access point becomes its own dictionary, which yields a JSON array of objects
            // that FromJson can read back element by element.
            if (IsValid.Wifi_list && Wifi_list != null)
            {
                var arr = new List<object>();
                foreach (var item in Wifi_list)
                {
                    arr.Add(item.ToDictionary());
                }
                d["wifi_list"] = arr;
            }
            if (IsValid.Message)
            {
                d["message"] = Message!;
            }
            return d;
        }

        public string ToJson()
        {
            // IsValid is not part of the dictionary, so the validity flags never appear in the
            // JSON text.
            return System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Parses one JSON object and fills each field independently, so a bad or missing field
        /// leaves only that field unset while the others still load.
        /// </summary>
        public static GetWifiScanResultResponse? FromJson(string json)
        {
            // Malformed text makes JsonDocument.Parse throw, and FromJson does not catch that, so
            // callers receive the exception rather than null.
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            var root = doc.RootElement;
            // Valid JSON that is not an object, such as [] or 5, returns null instead of an empty
            // message.
            if (root.ValueKind != System.Text.Json.JsonValueKind.Object)
                return null;
            var o = new GetWifiScanResultResponse();
            if (root.TryGetProperty("result", out var pResult))
            {
                try
                {
                    // Only a plain non-negative integer that fits in 32 bits is accepted; -1, 3.5,
                    // "7", null or 4294967296 throw JsonException and leave Result unset.
                    var value = System.Text.Json.JsonSerializer.Deserialize<uint>(pResult.GetRawText());
                    o.Result = value;
                    o.IsValid.Result = true;
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("timestamp", out var pTimestamp))
            {
                // When RosTime.FromJson returns null the timestamp stays unset, and any exception
                // it throws is not caught here.
                var value = RosTime.FromJson(pTimestamp.GetRawText());
                if (value != null)
                {
                    o.Timestamp = value;
                    o.IsValid.Timestamp = true;
                }
            }
            // A wifi_list that is present but not an array, for example an object or null, is
            // ignored and leaves the field unset.
            if (root.TryGetProperty("wifi_list", out var pWifi_list) && pWifi_list.ValueKind == System.Text.Json.JsonValueKind.Array)
            {
                var list = new List<WifiApInfo>();
                var ok = true;
                // The list loads all or nothing: the first element that fails to decode stops the
                // loop, and none of the elements parsed so far are kept.
                foreach (var item in pWifi_list.EnumerateArray())
                {
                    var child = WifiApInfo.FromJson(item.GetRawText());
                    if (child == null)
                    {
                        ok = false;
                        break;
                    }
                    list.Add(child);
                }
                // An empty array leaves ok true, so [] gives a valid, empty list rather than an
                // unset field.
                if (ok)
                {
                    o.Wifi_list = list;
                    o.IsValid.Wifi_list = true;
                }
            }
            if (root.TryGetProperty("message", out var pMessage))
            {
                try
                {
                    // A JSON null deserializes to a null string and is skipped, leaving Message
                    // unset; a number or an object throws JsonException and is skipped the same
                    // way.
                    var value = System.Text.Json.JsonSerializer.Deserialize<string>(pMessage.GetRawText());
                    if (value != null)
                    {
                        o.Message = value;
                        o.IsValid.Message = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            return o;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            // The payload is the UTF-8 encoding of ToJson, which is the form
            // FromDorronoPayloadBytes expects to read back.
            return System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static GetWifiScanResultResponse? FromDorronoPayloadBytes(byte[] payload)
        {
            // Bytes are decoded as UTF-8 before parsing; invalid byte sequences become replacement
            // characters instead of failing the decode.
            return FromJson(System.Text.Encoding.UTF8.GetString(payload));
        }

        // Topic-message interface for `IRawMessageClient.Publish<T>` /
        // `IRawMessageClient.Subscribe<T>`.
        public static string DorronoMessageName => "get_wifi_scan_result_response";
        /// <summary>
        /// Route scope, encoding, direction, QoS and retain are fixed per type; this message uses
        /// global scope, JSON encoding, QoS 0 and no retain.
        /// </summary>
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "";
        public static uint DorronoQos => 0u;
        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Send and receive helpers for the "get_wifi_scan_result_response" topic; the topic name and
    /// scope here are literals that must match DorronoMessageName and DorronoRouteScope by hand.
    /// </summary>
    public static class GetWifiScanResultResponsePubSub
    {
        /// <summary>
        /// Serializes the message once and sends it by one of two paths depending on the client's
        /// runtime type.
        /// </summary>
        public static int Publish(
            IRawMessageClient client,
            GetWifiScanResultResponse message,
            int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // A Session client takes the reliable publish call, which receives no QoS value, so
            // the qos argument has no effect on this path.
            if (client is Session session)
            {
                session.PublishReliableRawName(
                    "get_wifi_scan_result_response",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                    payload,
                    GetWifiScanResultResponse.DorronoEncoding);
                return 0;
            }
            // Any other client gets the caller's qos, or 0 when none is given, which matches
            // DorronoQos.
            client.PublishRawName(
                "get_wifi_scan_result_response",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                payload,
                GetWifiScanResultResponse.DorronoEncoding,
                qos ?? 0);
            // Both paths return 0, so the result carries no information about delivery.
            return 0;
        }

        /// <summary>
        /// Registers a raw handler for the topic and wraps it so the callback receives decoded
        /// messages; the returned Subscription comes straight from the client.
        /// </summary>
        public static Subscription Subscribe(
            IRawMessageClient client,
            Action<GetWifiScanResultResponse> callback)
        {
            return client.SubscribeRawName(
                "get_wifi_scan_result_response",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                (topicName, payload, payloadSize, userData) =>
                {
                    // Only the first payloadSize bytes are copied, so any bytes past the reported
                    // size are not decoded.
                    var bytes = payload.Take((int)payloadSize).ToArray();
                    var message = GetWifiScanResultResponse.FromDorronoPayloadBytes(bytes);
                    // Payloads that parse to non-object JSON are dropped silently, while malformed
                    // JSON throws from FromJson out of this handler.
                    if (message != null)
                    {
                        callback(message);
                    }
                },
                null);
        }
    }
    /// <summary>Validity markers for fields on <see cref="HmsItem"/>.</summary>
    public sealed class HmsItemValidity
    {
        /// <summary>
        /// Each flag is true only while the matching HmsItem field holds a readable value; the
        /// internal setters stop code outside this assembly from changing them.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("hms_code")]
        public bool Hms_code { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("hms_level")]
        public bool Hms_level { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("param_f32")]
        public bool Param_f32 { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("param_int")]
        public bool Param_int { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("param_str")]
        public bool Param_str { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("module_name")]
        public bool Module_name { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public bool Name { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("rendered_text")]
        public bool Rendered_text { get; internal set; }
    }


    /// <summary>
    /// One HMS entry carrying two numeric codes, three typed parameter lists and three text fields,
    /// each tracked separately by IsValid.
    /// </summary>
    public sealed class HmsItem : IDorronoJsonPayload<HmsItem>, IDorronoPayload<HmsItem>, IDorronoTopicMessage<HmsItem>
    {
        /// <summary>Field-level validity tracking. Set by <c>FromJson</c> for each
        /// field that is present with the right type; gates the corresponding getter.</summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public HmsItemValidity IsValid { get; } = new HmsItemValidity();

        /// <summary>
        /// Backing storage for the eight fields; values here count only while the matching flag in
        /// IsValid is set.
        /// </summary>
        private uint? _Hms_code;
        private uint? _Hms_level;
        private List<float> _Param_f32;
        private List<int> _Param_int;
        private List<string> _Param_str;
        private string _Module_name;
        private string _Name;
        private string _Rendered_text;
        [System.Text.Json.Serialization.JsonPropertyName("hms_code")]
        public uint? Hms_code
        {
            get
            {
                // Throws unless the code was set or parsed, so reading an item decoded from {}
                // fails on every field.
                if (!IsValid.Hms_code)
                    throw new System.InvalidOperationException("HmsItem.Hms_code is not present in this payload");
                return _Hms_code;
            }
            set
            {
                _Hms_code = value;
                // As with every setter here, assigning null clears the flag and assigning a value
                // sets it.
                IsValid.Hms_code = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("hms_level")]
        public uint? Hms_level
        {
            get
            {
                if (!IsValid.Hms_level)
                    throw new System.InvalidOperationException("HmsItem.Hms_level is not present in this payload");
                return _Hms_level;
            }
            set
            {
                _Hms_level = value;
                IsValid.Hms_level = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("param_f32")]
        public List<float> Param_f32
        {
            get
            {
                if (!IsValid.Param_f32)
                    throw new System.InvalidOperationException("HmsItem.Param_f32 is not present in this payload");
                return _Param_f32;
            }
            set
            {
                _Param_f32 = value;
                IsValid.Param_f32 = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("param_int")]
        public List<int> Param_int
        {
            get
            {
                if (!IsValid.Param_int)
                    throw new System.InvalidOperationException("HmsItem.Param_int is not present in this payload");
                return _Param_int;
            }
            set
            {
                _Param_int = value;
                IsValid.Param_int = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("param_str")]
        public List<string> Param_str
        {
            get
            {
                if (!IsValid.Param_str)
                    throw new System.InvalidOperationException("HmsItem.Param_str is not present in this payload");
                return _Param_str;
            }
            set
            {
                _Param_str = value;
                IsValid.Param_str = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("module_name")]
        public string Module_name
        {
            get
            {
                if (!IsValid.Module_name)
                    throw new System.InvalidOperationException("HmsItem.Module_name is not present in this payload");
                return _Module_name;
            }
            set
            {
                _Module_name = value;
                IsValid.Module_name = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name
        {
            get
            {
                if (!IsValid.Name)
                    throw new System.InvalidOperationException("HmsItem.Name is not present in this payload");
                return _Name;
            }
            set
            {
                _Name = value;
                IsValid.Name = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("rendered_text")]
        public string Rendered_text
        {
            get
            {
                if (!IsValid.Rendered_text)
                    throw new System.InvalidOperationException("HmsItem.Rendered_text is not present in this payload");
                return _Rendered_text;
            }
            set
            {
                _Rendered_text = value;
                IsValid.Rendered_text = value != null;
            }
        }

        /// <summary>
        /// Copies flagged fields only; the parameter lists go into the dictionary as the same list
        /// objects, not copies, and serialize as plain JSON arrays.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var d = new Dictionary<string, object>();
            if (IsValid.Hms_code)
            {
                d["hms_code"] = Hms_code!;
            }
            if (IsValid.Hms_level)
            {
                d["hms_level"] = Hms_level!;
            }
            if (IsValid.Param_f32)
            {
                d["param_f32"] = Param_f32!;
            }
            if (IsValid.Param_int)
            {
                d["param_int"] = Param_int!;
            }
            if (IsValid.Param_str)
            {
                d["param_str"] = Param_str!;
            }
            if (IsValid.Module_name)
            {
                d["module_name"] = Module_name!;
            }
            if (IsValid.Name)
            {
                d["name"] = Name!;
            }
            if (IsValid.Rendered_text)
            {
                d["rendered_text"] = Rendered_text!;
            }
            return d;
        }

        public string ToJson()
        {
            return System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Decodes one HMS item object field by field, skipping any field whose JSON has the wrong
        /// type while keeping the rest.
        /// </summary>
        public static HmsItem? FromJson(string json)
        {
            // Malformed JSON throws from Parse here; when HmsReport.FromJson calls this for each
            // list element, that exception is not caught there either.
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            var root = doc.RootElement;
            // A non-object root returns null, which is the signal HmsReport.FromJson uses to
            // reject a whole list.
            if (root.ValueKind != System.Text.Json.JsonValueKind.Object)
                return null;
            var o = new HmsItem();
            if (root.TryGetProperty("hms_code", out var pHms_code))
            {
                try
                {
                    // The same integer rules apply to both codes: values such as -1, 3.5 or "12"
                    // leave the field unset.
                    var value = System.Text.Json.JsonSerializer.Deserialize<uint>(pHms_code.GetRawText());
                    o.Hms_code = value;
                    o.IsValid.Hms_code = true;
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("hms_level", out var pHms_level))
            {
                try
                {
                    var value = System.Text.Json.JsonSerializer.Deserialize<uint>(pHms_level.GetRawText());
                    o.Hms_level = value;
                    o.IsValid.Hms_level = true;
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("param_f32", out var pParam_f32))
            {
                try
                {
                    // Every element must be a number; [1.5, 2] loads as two floats, while [1, "x"]
                    // throws and leaves the entire Param_f32 list unset.
                    var value = System.Text.Json.JsonSerializer.Deserialize<List<float>>(pParam_f32.GetRawText());
                    if (value != null)
                    {
                        o.Param_f32 = value;
                        o.IsValid.Param_f32 = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("param_int", out var pParam_int))
            {
                try
                {
                    // Elements must be integers that fit in 32 bits, so a single 3.5 or 2147483648
                    // discards the whole list.
                    var value = System.Text.Json.JsonSerializer.Deserialize<List<int>>(pParam_int.GetRawText());
                    if (value != null)
                    {
                        o.Param_int = value;
                        o.IsValid.Param_int = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("param_str", out var pParam_str))
            {
                try
                {
                    var value = System.Text.Json.JsonSerializer.Deserialize<List<string>>(pParam_str.GetRawText());
                    if (value != null)
                    {
                        o.Param_str = value;
                        o.IsValid.Param_str = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("module_name", out var pModule_name))
            {
                try
                {
                    var value = System.Text.Json.JsonSerializer.Deserialize<string>(pModule_name.GetRawText());
                    if (value != null)
                    {
                        o.Module_name = value;
                        o.IsValid.Module_name = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("name", out var pName))
            {
                try
                {
                    var value = System.Text.Json.JsonSerializer.Deserialize<string>(pName.GetRawText());
                    if (value != null)
                    {
                        o.Name = value;
                        o.IsValid.Name = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("rendered_text", out var pRendered_text))
            {
                try
                {
                    // The last three string fields follow the same rule as the first: a JSON null
                    // or a non-string value leaves the field unset.
                    var value = System.Text.Json.JsonSerializer.Deserialize<string>(pRendered_text.GetRawText());
                    if (value != null)
                    {
                        o.Rendered_text = value;
                        o.IsValid.Rendered_text = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            // An object with no recognized fields still returns a non-null item, with every flag
            // false.
            return o;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            // Same UTF-8 JSON payload scheme as the response message, so every type here shares
            // one wire format.
            return System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static HmsItem? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(System.Text.Encoding.UTF8.GetString(payload));
        }

        // Topic-message interface for `IRawMessageClient.Publish<T>` /
        // `IRawMessageClient.Subscribe<T>`.
        public static string DorronoMessageName => "hms_item";
        /// <summary>
        /// HMS items use global scope, JSON encoding, QoS 0 and no retain, the same settings as the
        /// scan result response.
        /// </summary>
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "";
        public static uint DorronoQos => 0u;
        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Publish and subscribe helpers for the "hms_item" topic, built the same way as the
    /// scan-result helpers and also depending on literals kept in step with HmsItem's metadata.
    /// </summary>
    public static class HmsItemPubSub
    {
        public static int Publish(
            IRawMessageClient client,
            HmsItem message,
            int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // Session clients take the reliable path without a QoS value; other clients receive
            // qos or 0.
            if (client is Session session)
            {
                session.PublishReliableRawName(
                    "hms_item",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                    payload,
                    HmsItem.DorronoEncoding);
                return 0;
            }
            client.PublishRawName(
                "hms_item",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                payload,
                HmsItem.DorronoEncoding,
                qos ?? 0);
            return 0;
        }

        public static Subscription Subscribe(
            IRawMessageClient client,
            Action<HmsItem> callback)
        {
            return client.SubscribeRawName(
                "hms_item",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                (topicName, payload, payloadSize, userData) =>
                {
                    // The buffer is trimmed to payloadSize before decoding, and items that decode
                    // to null never reach the callback.
                    var bytes = payload.Take((int)payloadSize).ToArray();
                    var message = HmsItem.FromDorronoPayloadBytes(bytes);
                    if (message != null)
                    {
                        callback(message);
                    }
                },
                null);
        }
    }
    /// <summary>Validity markers for fields on <see cref="HmsReport"/>.</summary>
    public sealed class HmsReportValidity
    {
        /// <summary>
        /// Flags for the report's three fields, each set only through HmsReport's setters or its
        /// FromJson.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("module_name")]
        public bool Module_name { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("seq")]
        public bool Seq { get; internal set; }
        [System.Text.Json.Serialization.JsonPropertyName("hms_list")]
        public bool Hms_list { get; internal set; }
    }


    /// <summary>
    /// Report message that groups a module name, a sequence number and a list of HMS items, using
    /// device route scope instead of global scope.
    /// </summary>
    public sealed class HmsReport : IDorronoJsonPayload<HmsReport>, IDorronoPayload<HmsReport>, IDorronoTopicMessage<HmsReport>
    {
        /// <summary>Field-level validity tracking. Set by <c>FromJson</c> for each
        /// field that is present with the right type; gates the corresponding getter.</summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public HmsReportValidity IsValid { get; } = new HmsReportValidity();

        private string _Module_name;
        /// <summary>
        /// Seq is stored as a nullable uint so that null can mean absent; a present value is always
        /// a non-null uint.
        /// </summary>
        private uint? _Seq;
        private List<HmsItem> _Hms_list;
        [System.Text.Json.Serialization.JsonPropertyName("module_name")]
        public string Module_name
        {
            get
            {
                if (!IsValid.Module_name)
                    throw new System.InvalidOperationException("HmsReport.Module_name is not present in this payload");
                return _Module_name;
            }
            set
            {
                _Module_name = value;
                IsValid.Module_name = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("seq")]
        public uint? Seq
        {
            get
            {
                if (!IsValid.Seq)
                    throw new System.InvalidOperationException("HmsReport.Seq is not present in this payload");
                return _Seq;
            }
            set
            {
                _Seq = value;
                IsValid.Seq = value != null;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyName("hms_list")]
        public List<HmsItem> Hms_list
        {
            get
            {
                if (!IsValid.Hms_list)
                    throw new System.InvalidOperationException("HmsReport.Hms_list is not present in this payload");
                return _Hms_list;
            }
            set
            {
                _Hms_list = value;
                IsValid.Hms_list = value != null;
            }
        }

        /// <summary>
        /// Nested items are written through their own ToDictionary, so each item's unset fields are
        /// also omitted; Seq = 3 with one item that only has Hms_code = 9 gives
        /// {"seq":3,"hms_list":[{"hms_code":9}]}.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var d = new Dictionary<string, object>();
            if (IsValid.Module_name)
            {
                d["module_name"] = Module_name!;
            }
            if (IsValid.Seq)
            {
                d["seq"] = Seq!;
            }
            // The extra null check cannot skip anything once the flag is set, because a flagged
            // getter returns the list the setter accepted as non-null.
            if (IsValid.Hms_list && Hms_list != null)
            {
                var arr = new List<object>();
                foreach (var item in Hms_list)
                {
                    arr.Add(item.ToDictionary());
                }
                d["hms_list"] = arr;
            }
            return d;
        }

        public string ToJson()
        {
            return System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        public static HmsReport? FromJson(string json)
        {
            // Malformed JSON at the top level or inside any list element surfaces as an exception
            // from this method.
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.ValueKind != System.Text.Json.JsonValueKind.Object)
                return null;
            var o = new HmsReport();
            if (root.TryGetProperty("module_name", out var pModule_name))
            {
                try
                {
                    var value = System.Text.Json.JsonSerializer.Deserialize<string>(pModule_name.GetRawText());
                    if (value != null)
                    {
                        o.Module_name = value;
                        o.IsValid.Module_name = true;
                    }
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            if (root.TryGetProperty("seq", out var pSeq))
            {
                try
                {
                    // Seq accepts the same range as the other uint fields, 0 through 4294967295;
                    // anything else leaves it unset.
                    var value = System.Text.Json.JsonSerializer.Deserialize<uint>(pSeq.GetRawText());
                    o.Seq = value;
                    o.IsValid.Seq = true;
                }
                catch (System.Text.Json.JsonException) { /* leave false */ }
            }
            // For example, [{"hms_code":1}, 7] fails on the 7 because HmsItem.FromJson returns
            // null for a non-object, so Hms_list stays unset and the first item is discarded too.
            if (root.TryGetProperty("hms_list", out var pHms_list) && pHms_list.ValueKind == System.Text.Json.JsonValueKind.Array)
            {
                var list = new List<HmsItem>();
                var ok = true;
                foreach (var item in pHms_list.EnumerateArray())
                {
                    // An element that is an object but has wrong-typed fields still decodes to a
                    // non-null item, so it is kept with those fields unset rather than failing the
                    // list.
                    var child = HmsItem.FromJson(item.GetRawText());
                    if (child == null)
                    {
                        ok = false;
                        break;
                    }
                    list.Add(child);
                }
                // An empty array passes, giving a valid empty list.
                if (ok)
                {
                    o.Hms_list = list;
                    o.IsValid.Hms_list = true;
                }
            }
            return o;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static HmsReport? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(System.Text.Encoding.UTF8.GetString(payload));
        }

        // Topic-message interface for `IRawMessageClient.Publish<T>` /
        // `IRawMessageClient.Subscribe<T>`.
        public static string DorronoMessageName => "hms_report";
        /// <summary>
        /// Device scope, together with direction "subscribe", sets this type apart from the other
        /// two messages in its routing metadata.
        /// </summary>
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "subscribe";
        public static uint DorronoQos => 0u;
        public static bool DorronoRetain => false;
    }

    public static class HmsReportPubSub
    {
        public static int Publish(
            IRawMessageClient client,
            HmsReport message,
            int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // Reports sent through a Session go out reliably with device scope and no QoS; other
            // clients use the qos argument or 0.
            if (client is Session session)
            {
                session.PublishReliableRawName(
                    "hms_report",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                    payload,
                    HmsReport.DorronoEncoding);
                return 0;
            }
            // The scope literal here must stay DEVICE to match HmsReport.DorronoRouteScope,
            // otherwise publishers and subscribers would use different routes.
            client.PublishRawName(
                "hms_report",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                payload,
                HmsReport.DorronoEncoding,
                qos ?? 0);
            return 0;
        }

        public static Subscription Subscribe(
            IRawMessageClient client,
            Action<HmsReport> callback)
        {
            return client.SubscribeRawName(
                "hms_report",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                (topicName, payload, payloadSize, userData) =>
                {
                    // Trims the raw buffer to payloadSize, decodes it as a report, and passes only
                    // non-null results to the callback.
                    var bytes = payload.Take((int)payloadSize).ToArray();
                    var message = HmsReport.FromDorronoPayloadBytes(bytes);
                    if (message != null)
                    {
                        callback(message);
                    }
                },
                null);
        }
    }

}
