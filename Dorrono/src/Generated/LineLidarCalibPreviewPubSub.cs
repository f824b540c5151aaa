using System;
using System.Linq;

#pragma warning disable CS8618, CS0649, CS8632

namespace Dorrono.Generated
{
    /// <summary>Provides static helpers to publish and subscribe to <see cref="LineLidarCalibPreview"/>.</summary>
    public static class LineLidarCalibPreviewPubSub
    {
        /// <summary>Serializes the given message and publishes it on its DORRONO topic.</summary>
        public static int Publish(IRawMessageClient client, LineLidarCalibPreview message, int? qos = null)
        {
            byte[] payload = message.ToDorronoPayloadBytes();
            // A Session publishes through its reliable path, which takes no qos argument, so any
            // qos passed in is ignored for sessions.
            if (client is Session sess)
            {
                sess.PublishReliableRawName(LineLidarCalibPreview.DorronoMessageName, LineLidarCalibPreview.DorronoRouteScope, payload, LineLidarCalibPreview.DorronoEncoding);
                return 0;
            }

            // Other clients use the qos given, or 0 when it is null. The method returns 0 on both
            // paths.
            client.PublishRawName(LineLidarCalibPreview.DorronoMessageName, LineLidarCalibPreview.DorronoRouteScope, payload, LineLidarCalibPreview.DorronoEncoding, qos ?? 0);
            return 0;
        }

        /// <summary>Registers a callback that is invoked when a message of this type is received.</summary>
        public static Subscription Subscribe(IRawMessageClient client, Action<LineLidarCalibPreview> callback)
        {
            return client.SubscribeRawName(LineLidarCalibPreview.DorronoMessageName, LineLidarCalibPreview.DorronoRouteScope, delegate (string topicName, byte[] payload, nuint payloadSize, object? userData) {
                // The buffer may be larger than the message, so only the first payloadSize bytes
                // are decoded. The cast to int would overflow for sizes above int.MaxValue.
                var payloadBytes = payload.Take((int)payloadSize).ToArray();
                var msg = LineLidarCalibPreview.FromDorronoPayloadBytes(payloadBytes);
                // Payloads that cannot be decoded are dropped without notice, and the callback
                // never runs for them.
                if (msg != null) { callback(msg); }
            }, null);
        }
    }
}
