/*
 * Publishes PathData messages and subscribes to them under the topic name "path_data" at device
 * scope. Each message is turned into payload bytes on send and back into a PathData before the
 * callback runs.
 */
using System;
using System.Linq;
using System.Text.Json;





namespace Dorrono.Generated;

public static class PathDataPubSub
{
    public static int Publish(
        IRawMessageClient client,
        PathData message,
        int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // Session clients go through the reliable publish method, which takes no qos. Other
        // clients get the given qos, or 0 when none is passed.
        if (client is Session session)
        {
            session.PublishReliableRawName("path_data", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, PathData.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("path_data", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, PathData.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(
        IRawMessageClient client,
        Action<PathData> callback)
    {
        return client.SubscribeRawName("path_data", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded, and a null decode result skips the
            // callback.
            var message = PathData.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message != null)
            {
                callback(message);
            }
        },
        null);
    }
}
