using System;
using System.Text.Json;
using System.Linq;
using Google.Protobuf;
using Dorrono;

namespace Dorrono.Generated;

public static class CoolingStatusPubSub {
    public static int Publish(IRawMessageClient client, CoolingStatus message, int? qos = null) {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session) {
            session.PublishReliableRawName("cooling_status", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, CoolingStatus.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("cooling_status", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, CoolingStatus.DorronoEncoding, qos ?? 0);
        return 0;
    }
    public static Subscription Subscribe(IRawMessageClient client, Action<CoolingStatus> callback) {
        return client.SubscribeRawName("cooling_status", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) => {
            var parsed = CoolingStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (parsed != null) callback(parsed);
        }, null);
    }
}
