using System;
using System.Linq;

namespace Dorrono.Generated
{
/// <summary>
/// Pub/sub helpers for dorrono/common/mcu_upgrade_status
/// Status information for MCU upgrade process
/// </summary>
public static class McuUpgradeStatusPubSub
{
    /// <summary>
    /// Publish McuUpgradeStatus to the device route, using reliable publish when available and otherwise falling back to the raw name publish path.
    /// </summary>
    public static int Publish(IRawMessageClient client, McuUpgradeStatus message, int? qos = null)
    {
        // Serialized once up front so both publish paths send identical bytes.
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session uses its reliable publish and ignores the qos argument. Any other client gets
        // the raw publish with qos, or 0 when qos is null.
        if (client is Session session)
        {
            session.PublishReliableRawName("mcu_upgrade_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, McuUpgradeStatus.DorronoEncoding);
            // Always returns 0, so the result carries no failure information; any error surfaces
            // only as an exception from the client.
            return 0;
        }
        client.PublishRawName("mcu_upgrade_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payloadBytes, McuUpgradeStatus.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Subscribe to McuUpgradeStatus using the device route.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<McuUpgradeStatus> callback)
    {
        return client.SubscribeRawName("mcu_upgrade_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, byte[] payload, nuint payloadSize, object userData) =>
        {
            // The buffer may be longer than the message, so only the first payloadSize bytes are
            // decoded. The cast to int limits this to int.MaxValue. Non-object payloads are
            // dropped silently, but malformed JSON throws inside the handler.
            var decoded = McuUpgradeStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded != null) callback(decoded);
        }, null);
    }

}

}
