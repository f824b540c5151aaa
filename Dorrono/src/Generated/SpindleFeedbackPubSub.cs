/*
 * Publishes and subscribes to SpindleFeedback on the device-scoped "spindle_feedback" topic, using
 * the message's UTF-8 JSON bytes as the payload.
 */
namespace Dorrono.Generated;

#pragma warning disable CS8618, CS0169, CS8603

using System;
using System.Linq;

public static class SpindleFeedbackPubSub
{
    public static int Publish(IRawMessageClient client, SpindleFeedback message, int? qos = null)
    {
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session goes through the reliable publish, which takes no QoS, so qos matters only on
        // the other path, where null means 0; both paths return 0.
        if (client is Session session)
        {
            session.PublishReliableRawName("spindle_feedback", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, SpindleFeedback.DorronoEncoding);
            return 0;
        }
        else
        {
            client.PublishRawName("spindle_feedback", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, SpindleFeedback.DorronoEncoding, qos ?? 0);
            return 0;
        }
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<SpindleFeedback> callback)
    {
        return client.SubscribeRawName("spindle_feedback", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, byte[] payload, nuint payloadSize, object? userData) =>
        {
            // Only the first payloadSize bytes are decoded, and a payload that parses to a
            // non-object is dropped without calling back.
            var message = SpindleFeedback.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message != null) callback(message);
        }, null);
    }
}
