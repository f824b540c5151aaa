/*
 * Defines a service request with no fields: it always serializes to an empty JSON object, sent as
 * UTF-8 bytes. Its static properties give the service name, device route scope, JSON encoding and
 * "request" direction that pair it with GetCurrentTaskPlanInfoResponse. Reading it back only
 * checks that the JSON root is an object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated
{
    /// <summary>
    /// Message metadata for GetCurrentTaskPlanInfoRequest
    /// </summary>
    public sealed class GetCurrentTaskPlanInfoRequestValidity
    {
    }

    /// <summary>
    /// A message.  Provides objects to ensure all required fields are present
    /// when building
    /// </summary>
    public sealed class GetCurrentTaskPlanInfoRequest : IDorronoJsonPayload<GetCurrentTaskPlanInfoRequest>, IDorronoPayload<GetCurrentTaskPlanInfoRequest>, IDorronoServiceRequest<GetCurrentTaskPlanInfoRequest, GetCurrentTaskPlanInfoResponse>
    {
        /// <summary>
        /// Object that contains validity information for the message (which fields are set)
        /// </summary>
        [JsonPropertyName("is_valid")]
        public GetCurrentTaskPlanInfoRequestValidity IsValid { get; } = new GetCurrentTaskPlanInfoRequestValidity();

        /// <summary>
        /// The dictionary is always empty, so ToJson always yields {}.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>();
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Any JSON object is accepted and its members are ignored, so {"x":1} and {} give equal
        /// requests. An array, string, number or null root returns null. Text that is not JSON
        /// makes JsonDocument.Parse throw a JsonException, which is not caught here.
        /// </summary>
        public static GetCurrentTaskPlanInfoRequest? FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            JsonElement root = document.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            return new GetCurrentTaskPlanInfoRequest();
        }

        /// <summary>
        /// The wire bytes are the UTF-8 text of ToJson, matching the JSON encoding declared below.
        /// </summary>
        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        public static GetCurrentTaskPlanInfoRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

        public static string DorronoServiceName => "get_current_task_plan_info";

        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "request";
    }
}
