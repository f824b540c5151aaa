/*
 * Sends and receives GetCurrentTaskPlanInfoResponse messages on one topic name with global route
 * scope, using the message's own payload encoding. Publish takes the reliable path when the client
 * is a Session and ignores qos there; for any other client it publishes raw with qos defaulting to
 * 0. Both paths return 0. Subscribe wraps the callback so each delivery is trimmed to its reported
 * size and decoded, and it is dropped silently when decoding yields null.
 */
namespace Dorrono.Generated;

#nullable enable

using System;
using System.Linq;
using Dorrono.GatewayRos;
using Google.Protobuf;

public static class GetCurrentTaskPlanInfoResponsePubSub
{
    public static int Publish(IRawMessageClient client, GetCurrentTaskPlanInfoResponse message, int? qos = null)
    {
        byte[] payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("get_current_task_plan_info_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, GetCurrentTaskPlanInfoResponse.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("get_current_task_plan_info_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, GetCurrentTaskPlanInfoResponse.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<GetCurrentTaskPlanInfoResponse> callback)
    {
        return client.SubscribeRawName("get_current_task_plan_info_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (string topicName, byte[] payload, nuint payloadSize, object? userData) =>
        {
            byte[] messageBytes = payload.Take((int)payloadSize).ToArray();
            GetCurrentTaskPlanInfoResponse? message = GetCurrentTaskPlanInfoResponse.FromDorronoPayloadBytes(messageBytes);
            if (message is not null)
            {
                callback(message);
            }
        });
    }
}
