/*
 * Publishes and subscribes ModuleVersionInfo messages on the global module_version_info topic.
 */
using System;
using System.Linq;

namespace Dorrono.Generated;

public static class ModuleVersionInfoPubSub
{
    public static int Publish(global::Dorrono.IRawMessageClient client, ModuleVersionInfo message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session takes the reliable publish path, which ignores qos. Other clients get qos,
        // defaulting to 0. Both paths return 0.
        if (client is global::Dorrono.Session session) {
            session.PublishReliableRawName("module_version_info", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, ModuleVersionInfo.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("module_version_info", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, ModuleVersionInfo.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static global::Dorrono.Subscription Subscribe(global::Dorrono.IRawMessageClient client, Action<ModuleVersionInfo> callback)
        => client.SubscribeRawName("module_version_info", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) => {
            // Only the first payloadSize bytes are decoded. Payloads whose JSON root is not an
            // object are dropped without calling back.
            var message = ModuleVersionInfo.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message is not null) {
                callback(message);
            }
        }, null);
}
