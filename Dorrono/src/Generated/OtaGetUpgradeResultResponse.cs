/*
 * Models the OTA upgrade result: a finished flag, a numeric result code, a job id, a phase, a
 * progress value, a message and a JSON detail string. Each of these is optional and tracked by a
 * presence flag in OtaGetUpgradeResultResponseValidity. The type serves both as the reply decoded
 * by OtaGetUpgradeResultRequestService and as a topic message named
 * ota_get_upgrade_result_response under the global route scope. Setters mark a field present only
 * for a non-null value, getters throw for absent fields, and serialization writes only present
 * fields, so a round trip through ToJson and FromJson keeps the same set of present fields.
 * OtaGetUpgradeResultResponsePubSub publishes instances as UTF-8 JSON and hands decoded ones to
 * subscribers.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono;

namespace Dorrono.Generated
{
    /// <summary>Generated validity flags for OtaGetUpgradeResultResponse.</summary>
    public sealed class OtaGetUpgradeResultResponseValidity
    {
        /// <summary>Whether finished is present in this payload.</summary>
        [JsonPropertyName("finished")]
        public bool Finished { get; internal set; }

        /// <summary>Whether result is present in this payload.</summary>
        [JsonPropertyName("result")]
        public bool Result { get; internal set; }

        /// <summary>Whether job_id is present in this payload.</summary>
        [JsonPropertyName("job_id")]
        public bool Job_id { get; internal set; }

        /// <summary>Whether phase is present in this payload.</summary>
        [JsonPropertyName("phase")]
        public bool Phase { get; internal set; }

        /// <summary>Whether progress is present in this payload.</summary>
        [JsonPropertyName("progress")]
        public bool Progress { get; internal set; }

        /// <summary>Whether message is present in this payload.</summary>
        [JsonPropertyName("message")]
        public bool Message { get; internal set; }

        /// <summary>Whether detail_json is present in this payload.</summary>
        [JsonPropertyName("detail_json")]
        public bool Detail_json { get; internal set; }
    }

    /// <summary>Generated OtaGetUpgradeResultResponse payload helpers.</summary>
    public sealed class OtaGetUpgradeResultResponse : IDorronoJsonPayload<OtaGetUpgradeResultResponse>, IDorronoPayload<OtaGetUpgradeResultResponse>, IDorronoTopicMessage<OtaGetUpgradeResultResponse>
    {
        /// <summary>True when the OTA job has finished.</summary>
        private bool? _Finished;

        /// <summary>OTA result code.</summary>
        private uint? _Result;

        /// <summary>OTA job id.</summary>
        private string _Job_id;

        /// <summary>Current OTA phase.</summary>
        private string _Phase;

        /// <summary>OTA progress.</summary>
        private uint? _Progress;

        /// <summary>OTA message.</summary>
        private string _Message;

        /// <summary>JSON detail of the OTA job.</summary>
        private string _Detail_json;

        /// <summary>True when the OTA job has finished.</summary>
        [JsonPropertyName("finished")]
        public bool? Finished
        {
            // Like every getter here, this throws InvalidOperationException when its flag is
            // false, so read IsValid.Finished first. A result sent without the key has no Finished
            // value at all, rather than false.
            get
            {
                if (!IsValid.Finished)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Finished is not present in this payload");
                }

                return _Finished;
            }
            set
            {
                _Finished = value;
                // HasValue decides presence. Finished = false is present and serializes as false,
                // while Finished = null removes the key.
                IsValid.Finished = value.HasValue;
            }
        }

        /// <summary>OTA result code.</summary>
        [JsonPropertyName("result")]
        public uint? Result
        {
            get
            {
                if (!IsValid.Result)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Result is not present in this payload");
                }

                return _Result;
            }
            set
            {
                _Result = value;
                // A Result of 0 is a present value, distinct from an absent result.
                IsValid.Result = value.HasValue;
            }
        }

        /// <summary>OTA job id.</summary>
        [JsonPropertyName("job_id")]
        public string Job_id
        {
            get
            {
                if (!IsValid.Job_id)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Job_id is not present in this payload");
                }

                return _Job_id;
            }
            set
            {
                _Job_id = value;
                IsValid.Job_id = value != null;
            }
        }

        /// <summary>Current OTA phase.</summary>
        [JsonPropertyName("phase")]
        public string Phase
        {
            get
            {
                if (!IsValid.Phase)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Phase is not present in this payload");
                }

                return _Phase;
            }
            set
            {
                _Phase = value;
                IsValid.Phase = value != null;
            }
        }

        /// <summary>OTA progress.</summary>
        [JsonPropertyName("progress")]
        public uint? Progress
        {
            get
            {
                if (!IsValid.Progress)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Progress is not present in this payload");
                }

                return _Progress;
            }
            // Progress is stored as given, and no upper bound such as 100 is enforced here.
            set
            {
                _Progress = value;
                IsValid.Progress = value.HasValue;
            }
        }

        /// <summary>OTA message.</summary>
        [JsonPropertyName("message")]
        public string Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Message is not present in this payload");
                }

                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value != null;
            }
        }

        /// <summary>JSON detail of the OTA job.</summary>
        [JsonPropertyName("detail_json")]
        public string Detail_json
        {
            get
            {
                if (!IsValid.Detail_json)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultResponse.Detail_json is not present in this payload");
                }

                return _Detail_json;
            }
            set
            {
                _Detail_json = value;
                // Detail_json is held as a plain string and its content is not parsed. ToJson
                // writes it as an escaped JSON string, not as a nested object.
                IsValid.Detail_json = value != null;
            }
        }

        /// <summary>
        /// Keys appear only for present fields. For example, with only Finished true and Progress
        /// 100 set, ToJson gives an object holding just "finished":true and "progress":100.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var values = new Dictionary<string, object>();
            if (IsValid.Finished)
            {
                values["finished"] = Finished;
            }
            if (IsValid.Result)
            {
                values["result"] = Result;
            }
            if (IsValid.Job_id)
            {
                values["job_id"] = Job_id;
            }
            if (IsValid.Phase)
            {
                values["phase"] = Phase;
            }
            if (IsValid.Progress)
            {
                values["progress"] = Progress;
            }
            if (IsValid.Message)
            {
                values["message"] = Message;
            }
            if (IsValid.Detail_json)
            {
                values["detail_json"] = Detail_json;
            }
            return values;
        }

        /// <summary>
        /// Serializing the dictionary instead of this object keeps is_valid out of the output and
        /// never calls a throwing getter.
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static OtaGetUpgradeResultResponse FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            // Only the kind of the root is checked. An array or number root returns null, while
            // malformed text throws JsonException from JsonDocument.Parse.
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var value = new OtaGetUpgradeResultResponse();
            // Each field decodes on its own, and a JsonException is swallowed so that only that
            // field is left absent. One bad value therefore does not reject the whole message.
            if (document.RootElement.TryGetProperty("finished", out var finishedElement))
            {
                try
                {
                    // Deserialize<bool> rejects null, strings and numbers, so only true or false
                    // makes Finished present.
                    var decoded = JsonSerializer.Deserialize<bool>(finishedElement.GetRawText());
                    value.Finished = decoded;
                    value.IsValid.Finished = true;
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("result", out var resultElement))
            {
                try
                {
                    // Only whole numbers from 0 to 4294967295 fit in a uint. "result": 3 gives 3,
                    // while -1, 3.5 or 4294967296 throw JsonException and leave Result absent.
                    var decoded = JsonSerializer.Deserialize<uint>(resultElement.GetRawText());
                    value.Result = decoded;
                    value.IsValid.Result = true;
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("job_id", out var job_idElement))
            {
                try
                {
                    var decoded = JsonSerializer.Deserialize<string>(job_idElement.GetRawText());
                    // A JSON null yields a null string without throwing, so this check keeps
                    // "job_id": null absent. A number such as 5 throws JsonException instead.
                    if (decoded != null)
                    {
                        value.Job_id = decoded;
                        value.IsValid.Job_id = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("phase", out var phaseElement))
            {
                try
                {
                    var decoded = JsonSerializer.Deserialize<string>(phaseElement.GetRawText());
                    if (decoded != null)
                    {
                        value.Phase = decoded;
                        value.IsValid.Phase = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("progress", out var progressElement))
            {
                try
                {
                    // The same bounds apply as for result. "progress": 42 gives 42 and marks it
                    // present, while "progress": "42" is a string and is skipped.
                    var decoded = JsonSerializer.Deserialize<uint>(progressElement.GetRawText());
                    value.Progress = decoded;
                    value.IsValid.Progress = true;
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("message", out var messageElement))
            {
                try
                {
                    var decoded = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                    if (decoded != null)
                    {
                        value.Message = decoded;
                        value.IsValid.Message = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("detail_json", out var detail_jsonElement))
            {
                try
                {
                    // A JSON string is required here. An embedded object such as "detail_json":
                    // {"a":1} throws JsonException and leaves Detail_json absent.
                    var decoded = JsonSerializer.Deserialize<string>(detail_jsonElement.GetRawText());
                    if (decoded != null)
                    {
                        value.Detail_json = decoded;
                        value.IsValid.Detail_json = true;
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

        /// <summary>
        /// Decodes the whole array as UTF-8 before FromJson. The subscription handler trims the
        /// buffer to the reported size before calling this.
        /// </summary>
        public static OtaGetUpgradeResultResponse FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// This is topic metadata for generic code through the topic-message interface: QoS 0, no
        /// retain and the global route scope. The PubSub helpers use the same name and scope as
        /// literals.
        /// </summary>
        public static string DorronoMessageName => "ota_get_upgrade_result_response";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "";
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;

        /// <summary>
        /// One validity object is created per instance. Its setters are internal, so code outside
        /// the assembly changes presence only through the field setters.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public OtaGetUpgradeResultResponseValidity IsValid { get; } = new();
    }

    /// <summary>Generated ota_get_upgrade_result_response publish/subscribe helpers.</summary>
    public static class OtaGetUpgradeResultResponsePubSub
    {
        /// <summary>
        /// The message is serialized once, and the publish path is then chosen by client type. Both
        /// paths return 0.
        /// </summary>
        public static int Publish(IRawMessageClient client, OtaGetUpgradeResultResponse message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            if (client is Session session)
            {
                // A Session publishes through PublishReliableRawName, which is called without the
                // qos argument.
                session.PublishReliableRawName("ota_get_upgrade_result_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, OtaGetUpgradeResultResponse.DorronoEncoding);
                return 0;
            }
            // For any other client, a qos of null becomes 0, matching DorronoQos.
            client.PublishRawName("ota_get_upgrade_result_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, OtaGetUpgradeResultResponse.DorronoEncoding, qos ?? 0);
            return 0;
        }

        /// <summary>
        /// The subscription uses the same name and global scope as Publish, so publishers and
        /// subscribers meet only while both keep these literals in step with DorronoMessageName and
        /// DorronoRouteScope.
        /// </summary>
        public static Subscription Subscribe(IRawMessageClient client, Action<OtaGetUpgradeResultResponse> callback)
        {
            return client.SubscribeRawName("ota_get_upgrade_result_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) => {
                // Only the first payloadSize bytes are decoded; for example, a 64-byte buffer with
                // payloadSize 20 yields a 20-byte copy. A non-object root gives null and the
                // callback is skipped. Malformed JSON raises JsonException from FromJson inside
                // this handler.
                var typedMessage = OtaGetUpgradeResultResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                if (typedMessage != null)
                {
                    // Each message gives the callback a fresh instance, with any absent fields
                    // left unset.
                    callback(typedMessage);
                }
            }, null);
        }
    }
}
