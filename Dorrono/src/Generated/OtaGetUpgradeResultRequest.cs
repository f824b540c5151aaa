/*
 * Defines the request for the ota_get_upgrade_result service, which carries one optional job id
 * whose presence is tracked in OtaGetUpgradeResultRequestValidity. Setting Job_id to a non-null
 * string marks it present, and reading it while absent throws InvalidOperationException. ToJson
 * writes the job id only when it is present, and FromJson reads it only when it is a JSON string.
 * OtaGetUpgradeResultRequestService sends such requests over a Session under the device route
 * scope and decodes replies as OtaGetUpgradeResultResponse. It can also register a handler that
 * receives decoded requests and returns responses as bytes.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono;

namespace Dorrono.Generated
{
    /// <summary>Generated validity flags for OtaGetUpgradeResultRequest.</summary>
    public sealed class OtaGetUpgradeResultRequestValidity
    {
        /// <summary>Whether job_id is present in this payload.</summary>
        [JsonPropertyName("job_id")]
        public bool Job_id { get; internal set; }
    }

    /// <summary>Generated OtaGetUpgradeResultRequest payload helpers.</summary>
    public sealed class OtaGetUpgradeResultRequest : IDorronoJsonPayload<OtaGetUpgradeResultRequest>, IDorronoPayload<OtaGetUpgradeResultRequest>, IDorronoServiceRequest<OtaGetUpgradeResultRequest, OtaGetUpgradeResultResponse>
    {
        /// <summary>OTA job id.</summary>
        private string _Job_id;

        /// <summary>OTA job id.</summary>
        [JsonPropertyName("job_id")]
        public string Job_id
        {
            // The getter throws rather than returning null when the job id is absent, so a request
            // decoded from "{}" must be checked through IsValid.Job_id before reading.
            get
            {
                if (!IsValid.Job_id)
                {
                    throw new InvalidOperationException("OtaGetUpgradeResultRequest.Job_id is not present in this payload");
                }

                return _Job_id;
            }
            set
            {
                _Job_id = value;
                // Assigning null clears presence and drops job_id from the serialized form.
                IsValid.Job_id = value != null;
            }
        }

        /// <summary>
        /// Only present fields become keys. A request with Job_id "j1" gives {"job_id":"j1"} after
        /// ToJson, and one without a job id gives {}.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var values = new Dictionary<string, object>();
            if (IsValid.Job_id)
            {
                values["job_id"] = Job_id;
            }
            return values;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static OtaGetUpgradeResultRequest FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var value = new OtaGetUpgradeResultRequest();
            // A missing, null or non-string job_id still yields a request, just one without a job
            // id. For example, "job_id": 7 throws JsonException inside the try and is ignored.
            if (document.RootElement.TryGetProperty("job_id", out var property))
            {
                try
                {
                    var decoded = JsonSerializer.Deserialize<string>(property.GetRawText());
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
            return value;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(ToJson());
        }

        public static OtaGetUpgradeResultRequest FromDorronoPayloadBytes(byte[] payload)
        {
            // UTF-8 decoding comes before FromJson, so malformed JSON bytes throw JsonException
            // and a non-object root returns null.
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// These static members describe the service to generic code through the service-request
        /// interface. The name and route scope match the constants in
        /// OtaGetUpgradeResultRequestService.
        /// </summary>
        public static string DorronoServiceName => "ota_get_upgrade_result";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";

        [JsonPropertyName("is_valid")]
        public OtaGetUpgradeResultRequestValidity IsValid { get; } = new();
    }

    /// <summary>Generated ota_get_upgrade_result request service helpers.</summary>
    public static class OtaGetUpgradeResultRequestService
    {
        public const string Name = "ota_get_upgrade_result";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static OtaGetUpgradeResultResponse Call(Session client, OtaGetUpgradeResultRequest request, uint timeoutMs = 1000)
        {
            var requestPayload = request.ToDorronoPayloadBytes();

            // The route scope is passed as the literal device scope, which must stay equal to
            // RouteScope and DorronoRouteScope for callers and handlers to meet.
            var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, OtaGetUpgradeResultRequest.DorronoEncoding, timeoutMs);
            var decoded = OtaGetUpgradeResultResponse.FromDorronoPayloadBytes(response.Payload);
            // A null result here means the reply was well-formed JSON but not an object. A reply
            // with missing fields still decodes, with those fields absent.
            if (decoded == null)
            {
                throw new InvalidOperationException("typed service response must decode from payload bytes");
            }
            return decoded;
        }

        public static ServiceRegistration Register(Session client, Func<OtaGetUpgradeResultRequest, OtaGetUpgradeResultResponse> handler)
        {
            // The handler is checked up front, so a null handler fails at registration time rather
            // than inside the callback.
            ArgumentNullException.ThrowIfNull(handler);
            return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) => {
                var typedRequest = OtaGetUpgradeResultRequest.FromDorronoPayloadBytes(requestPayload);
                if (typedRequest == null)
                {
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                }
                var typedResponse = handler(typedRequest);
                // The handler must return a non-null response, because its bytes are taken here
                // with no null check.
                return typedResponse.ToDorronoPayloadBytes();
            }, null);
        }
    }
}
