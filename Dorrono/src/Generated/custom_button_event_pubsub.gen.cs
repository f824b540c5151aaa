using System.Linq;

namespace Dorrono.Generated;

public static class CustomButtonEventPubSub
{
    public static int Publish(global::Dorrono.IRawMessageClient client, CustomButtonEvent message, System.Nullable<int> qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session takes the reliable publish path, which passes no QoS, so the qos argument
        // matters only for other clients, where it defaults to 0. Both paths return 0.
        if (client is global::Dorrono.Session session)
        {
            session.PublishReliableRawName("custom_button_event", global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, CustomButtonEvent.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("custom_button_event", global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, CustomButtonEvent.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static global::Dorrono.Subscription Subscribe(global::Dorrono.IRawMessageClient client, Action<CustomButtonEvent> callback)
    {
        return client.SubscribeRawName("custom_button_event", global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded. A null decode skips the callback, and
            // topicName and userData go unused.
            var decoded = CustomButtonEvent.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded is not null)
            {
                callback(decoded);
            }
        }, null);
    }
}
