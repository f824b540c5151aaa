using System;
using Google.Protobuf;
using ProtobufByteString = Google.Protobuf.ByteString;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorrono.GatewayRos;

namespace Dorrono.Generated;

public static class PointCloud2PubSub
{
    /// <summary>
    /// Publish a typed DORRONO message on its declared topic.
    /// </summary>
    public static int Publish(
        IRawMessageClient client,
        PointCloud2 message,
        int? qos = null)
    {
        var bytes = message.ToDorronoPayloadBytes();
        // A Session client takes the reliable publish path, which is given no QoS, so the qos
        // argument has no effect there.
        if (client is Session session)
        {
            session.PublishReliableRawName(
                PointCloud2.DorronoMessageName,
                PointCloud2.DorronoRouteScope,
                bytes,
                PointCloud2.DorronoEncoding);
            return 0;
        }

        // When qos is omitted, 0 is passed, which matches PointCloud2.DorronoQos.
        client.PublishRawName(
            PointCloud2.DorronoMessageName,
            PointCloud2.DorronoRouteScope,
            bytes,
            PointCloud2.DorronoEncoding,
            qos ?? 0);
        // Zero is returned on both paths.
        return 0;
    }

    /// <summary>
    /// Subscribe to a typed DORRONO message on its declared topic.
    /// </summary>
    public static Subscription Subscribe(
        IRawMessageClient client,
        Action<PointCloud2> callback)
    {
        return client.SubscribeRawName(
            PointCloud2.DorronoMessageName,
            PointCloud2.DorronoRouteScope,
            (_, payload, payloadSize, _) =>
            {
                // Only the first payloadSize bytes are decoded. A payload that does not decode is
                // dropped without invoking the callback.
                var decoded = PointCloud2.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                if (decoded is not null)
                {
                    callback(decoded);
                }
            },
            null);
    }
}
