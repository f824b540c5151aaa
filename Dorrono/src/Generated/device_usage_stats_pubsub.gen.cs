/*
 * Publishes and subscribes DeviceUsageStats on the global device_usage_stats topic, converting
 * messages with their UTF-8 JSON byte methods.
 */
using System.Linq;

namespace Dorrono.Generated;

public static class DeviceUsageStatsPubSub
{
    public static int Publish(global::Dorrono.IRawMessageClient client, DeviceUsageStats message, System.Nullable<int> qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // Session clients use the reliable path, which passes no QoS; other clients get qos, or 0
        // when it is not given. Both paths return 0.
        if (client is global::Dorrono.Session session)
        {
            session.PublishReliableRawName("device_usage_stats", global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, DeviceUsageStats.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("device_usage_stats", global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, DeviceUsageStats.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static global::Dorrono.Subscription Subscribe(global::Dorrono.IRawMessageClient client, Action<DeviceUsageStats> callback)
    {
        return client.SubscribeRawName("device_usage_stats", global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
        {
            // Copies the first payloadSize bytes and decodes them. A null result, which comes from
            // a non-object root, skips the callback.
            var decoded = DeviceUsageStats.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded is not null)
            {
                callback(decoded);
            }
        }, null);
    }
}
