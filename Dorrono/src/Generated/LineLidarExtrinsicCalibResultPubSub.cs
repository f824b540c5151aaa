/*
 * Sends and receives LineLidarExtrinsicCalibResult over a raw message client, addressed by the
 * message's static name, route scope and encoding. Publish encodes once and picks a path by client
 * type; Subscribe decodes each payload before the callback runs.
 */
using System;
using System.Linq;

namespace Dorrono.Generated
{
public static class LineLidarExtrinsicCalibResultPubSub
{
    public static int Publish(IRawMessageClient client, LineLidarExtrinsicCalibResult message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session takes the reliable path and ignores qos; other clients get qos or 0. Both
        // paths return 0.
        if (client is Session session)
        {
            session.PublishReliableRawName(LineLidarExtrinsicCalibResult.DorronoMessageName, LineLidarExtrinsicCalibResult.DorronoRouteScope, payload, LineLidarExtrinsicCalibResult.DorronoEncoding);
            return 0;
        }
        client.PublishRawName(LineLidarExtrinsicCalibResult.DorronoMessageName, LineLidarExtrinsicCalibResult.DorronoRouteScope, payload, LineLidarExtrinsicCalibResult.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<LineLidarExtrinsicCalibResult> callback)
    {
        return client.SubscribeRawName(LineLidarExtrinsicCalibResult.DorronoMessageName, LineLidarExtrinsicCalibResult.DorronoRouteScope, (topicName, payload, payloadSize, _) =>
        {
            // Only the first payloadSize bytes are decoded. A non-object root is dropped, but
            // malformed JSON throws out of this handler.
            var message = LineLidarExtrinsicCalibResult.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message is not null)
            {
                callback(message);
            }
        }, null);
    }
}

}
