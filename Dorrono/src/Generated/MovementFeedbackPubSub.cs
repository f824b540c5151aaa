/*
 * Publishes and subscribes MovementFeedback on the device-scoped "movement_feedback" topic.
 * Publish encodes the message and sends it reliably through a Session, or otherwise through
 * PublishRawName with qos. Subscribe decodes each payload and invokes the callback only when
 * decoding yields a value.
 */
using System;
using System.Linq;

namespace Dorrono.Generated
{
    public static class MovementFeedbackPubSub
    {
        public static int Publish(IRawMessageClient client, MovementFeedback message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // A Session ignores qos, and both branches return 0.
            if (client is Session session)
            {
                session.PublishReliableRawName("movement_feedback", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, MovementFeedback.DorronoEncoding);
                return 0;
            }

            client.PublishRawName("movement_feedback", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, MovementFeedback.DorronoEncoding, qos ?? 0);
            return 0;
        }

        public static Subscription Subscribe(IRawMessageClient client, Action<MovementFeedback> callback)
        {
            return client.SubscribeRawName("movement_feedback", Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
            {
                // Only the first payloadSize bytes of the buffer are decoded.
                var value = MovementFeedback.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                if (value != null)
                    callback(value);
            }, null);
        }
    }
}
