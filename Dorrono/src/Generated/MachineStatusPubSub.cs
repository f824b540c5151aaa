/*
 * Publishes and subscribes MachineStatus messages through a raw message client, using
 * MachineStatus's own byte encoding and its static name, route scope, encoding and QoS. Publish
 * takes the reliable path when the client is a Session and the plain path otherwise. Subscribe
 * wraps the typed callback in a raw handler that decodes each payload first.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    public static class MachineStatusPubSub
    {
        public static int Publish(global::Dorrono.IRawMessageClient client, global::Dorrono.Generated.MachineStatus message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // For a Session the reliable publish is used and the qos argument is ignored.
            if (client is global::Dorrono.Session session)
            {
                session.PublishReliableRawName(
                    global::Dorrono.Generated.MachineStatus.DorronoMessageName,
                    global::Dorrono.Generated.MachineStatus.DorronoRouteScope,
                    payload,
                    global::Dorrono.Generated.MachineStatus.DorronoEncoding);
            }
            else
            {
                // A null qos falls back to MachineStatus.DorronoQos.
                client.PublishRawName(
                    global::Dorrono.Generated.MachineStatus.DorronoMessageName,
                    global::Dorrono.Generated.MachineStatus.DorronoRouteScope,
                    payload,
                    global::Dorrono.Generated.MachineStatus.DorronoEncoding,
                    qos ?? (int)global::Dorrono.Generated.MachineStatus.DorronoQos);
            }
            // Returns 0 on both paths.
            return 0;
        }

        public static global::Dorrono.Subscription Subscribe(
            global::Dorrono.IRawMessageClient client,
            System.Action<global::Dorrono.Generated.MachineStatus> callback)
        {
            return client.SubscribeRawName(
                global::Dorrono.Generated.MachineStatus.DorronoMessageName,
                global::Dorrono.Generated.MachineStatus.DorronoRouteScope,
                (topicName, payload, payloadSize, userData) =>
                {
                    // Trims the buffer to payloadSize before decoding, so any bytes past that
                    // count are ignored.
                    var message = global::Dorrono.Generated.MachineStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                    // Payloads that decode to null are dropped without calling the callback.
                    if (message != null)
                    {
                        callback(message);
                    }
                });
        }
    }
}
