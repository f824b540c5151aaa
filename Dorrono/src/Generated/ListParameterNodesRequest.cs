/*
 * Defines the field-less request for the list_parameter_nodes service and the static helpers that
 * call or serve it. Because the request carries no fields, it always serializes to an empty JSON
 * object, and it decodes from any JSON object while ignoring the object's members. Call turns the
 * request into UTF-8 JSON bytes, sends them over a Session under the device route scope and
 * decodes the reply as a ListParameterNodesResponse. Register works the other way for a handler:
 * it decodes incoming bytes, invokes the handler and returns the handler's response as bytes.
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
    /// <summary>Generated validity flags for ListParameterNodesRequest.</summary>
    public sealed class ListParameterNodesRequestValidity
    {
    }

    /// <summary>Generated ListParameterNodesRequest payload helpers.</summary>
    public sealed class ListParameterNodesRequest : IDorronoJsonPayload<ListParameterNodesRequest>, IDorronoPayload<ListParameterNodesRequest>, IDorronoServiceRequest<ListParameterNodesRequest, ListParameterNodesResponse>
    {
        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>();
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Only the kind of the root is checked. "{}" and {"x":1} both give a fresh request, and a
        /// well-formed non-object such as "[]" gives null. Malformed text makes JsonDocument.Parse
        /// throw JsonException.
        /// </summary>
        public static ListParameterNodesRequest FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            return new ListParameterNodesRequest();
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(ToJson());
        }

        public static ListParameterNodesRequest FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// These static members describe the service to generic code through the service-request
        /// interface. Their values equal Name and RouteScope in ListParameterNodesRequestService.
        /// </summary>
        public static string DorronoServiceName => "list_parameter_nodes";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";

        [JsonPropertyName("is_valid")]
        public ListParameterNodesRequestValidity IsValid { get; } = new();
    }

    /// <summary>Generated list_parameter_nodes request service helpers.</summary>
    public static class ListParameterNodesRequestService
    {
        public const string Name = "list_parameter_nodes";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static ListParameterNodesResponse Call(Session client, ListParameterNodesRequest request, uint timeoutMs = 1000)
        {
            var requestPayload = request.ToDorronoPayloadBytes();

            var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, ListParameterNodesRequest.DorronoEncoding, timeoutMs);
            var decoded = ListParameterNodesResponse.FromDorronoPayloadBytes(response.Payload);
            // A null result here means the reply was well-formed JSON but not an object. Malformed
            // reply bytes surface as a JsonException from the parse instead.
            if (decoded == null)
            {
                throw new InvalidOperationException("typed service response must decode from payload bytes");
            }
            return decoded;
        }

        public static ServiceRegistration Register(Session client, Func<ListParameterNodesRequest, ListParameterNodesResponse> handler)
        {
            // The handler is checked before registering, so a null handler fails at once rather
            // than on the first request.
            ArgumentNullException.ThrowIfNull(handler);
            return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) => {
                var typedRequest = ListParameterNodesRequest.FromDorronoPayloadBytes(requestPayload);
                if (typedRequest == null)
                {
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                }
                // The handler's result is serialized as is, so the handler must return a non-null
                // response.
                var typedResponse = handler(typedRequest);
                return typedResponse.ToDorronoPayloadBytes();
            }, null);
        }
    }
}
