using System;
using System.Text.Json;
using System.Linq;
using Dorrono;

namespace Dorrono.Generated;

public static class CurrentTaskStatusPubSub {
    public static int Publish(IRawMessageClient client, CurrentTaskStatus message, int? qos = null) {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session) {
            session.PublishReliableRawName("current_task_status", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, CurrentTaskStatus.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("current_task_status", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, CurrentTaskStatus.DorronoEncoding, qos ?? 0);
        return 0;
    }
    public static Subscription Subscribe(IRawMessageClient client, Action<CurrentTaskStatus> callback) {
        return client.SubscribeRawName("current_task_status", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) => {
            var parsed = CurrentTaskStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (parsed != null) callback(parsed);
        }, null);
    }
}
