/*
 * Defines a device-scoped topic message with three optional string fields, sender, receiver and
 * cmd, plus helpers that publish and subscribe it through a raw message client. The message keeps
 * the same presence pattern as the other payloads: a flag per field, getters that throw when a
 * field is absent, and JSON output that holds only present fields. Publish turns the message into
 * UTF-8 JSON bytes, using the reliable path when the client is a Session. Subscribe decodes each
 * delivery and passes it on only when the JSON root is an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated {





/// <summary>
/// Flags start false; a setter or FromJson sets each one only when its string is non-null.
/// </summary>
public sealed class MockTestCMDValidity
{
    [JsonPropertyName("sender")]
    public bool Sender { get; internal set; }

    [JsonPropertyName("receiver")]
    public bool Receiver { get; internal set; }

    [JsonPropertyName("cmd")]
    public bool Cmd { get; internal set; }

}

/// <summary>
/// Besides field access and JSON conversion, the static members at the end give the topic name,
/// scope, encoding, direction, QoS and retain setting.
/// </summary>
public sealed class MockTestCMD : IDorronoTopicMessage<MockTestCMD>
{
    [JsonPropertyName("is_valid")]
    public MockTestCMDValidity IsValid { get; } = new MockTestCMDValidity();

    private string _Sender;

    [JsonPropertyName("sender")]
    public string Sender
    {
        // Reading a field that was never set or was set to null throws instead of returning null.
        get => IsValid.Sender ? _Sender : throw new InvalidOperationException("MockTestCMD.Sender is not present in this payload");
        set { _Sender = value; IsValid.Sender = value != null; }
    }
    private string _Receiver;

    [JsonPropertyName("receiver")]
    public string Receiver
    {
        get => IsValid.Receiver ? _Receiver : throw new InvalidOperationException("MockTestCMD.Receiver is not present in this payload");
        set { _Receiver = value; IsValid.Receiver = value != null; }
    }
    private string _Cmd;

    [JsonPropertyName("cmd")]
    public string Cmd
    {
        get => IsValid.Cmd ? _Cmd : throw new InvalidOperationException("MockTestCMD.Cmd is not present in this payload");
        set { _Cmd = value; IsValid.Cmd = value != null; }
    }

    /// <summary>
    /// An empty message serializes to {}; with Sender = "a" alone it becomes {"sender":"a"}.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var obj = new Dictionary<string, object>();
        if (IsValid.Sender) { obj["sender"] = Sender; }
        if (IsValid.Receiver) { obj["receiver"] = Receiver; }
        if (IsValid.Cmd) { obj["cmd"] = Cmd; }
        return obj;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static MockTestCMD FromJson(string json)
    {
        // Fields decode one by one, so {"sender":"a","cmd":7} yields Sender present while Cmd and
        // Receiver stay absent.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        // A non-object root returns null, and the subscriber callback drops such deliveries.
        if (root.ValueKind != JsonValueKind.Object) { return null; }
        var obj = new MockTestCMD();
        if (root.TryGetProperty("sender", out var field_sender))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(field_sender.GetRawText());
                // A JSON null is left absent rather than stored, keeping the flag tied to a
                // non-null value.
                if (value != null) { obj.Sender = value; obj.IsValid.Sender = true; }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("receiver", out var field_receiver))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(field_receiver.GetRawText());
                if (value != null) { obj.Receiver = value; obj.IsValid.Receiver = true; }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("cmd", out var field_cmd))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(field_cmd.GetRawText());
                if (value != null) { obj.Cmd = value; obj.IsValid.Cmd = true; }
            }
            catch (JsonException) { }
        }
        return obj;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static MockTestCMD FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// The same topic name and scope are repeated as literals in MockTestCMDPubSub, so a change
    /// here must be made there as well or the two will address different topics.
    /// </summary>
    public static string DorronoMessageName => "mock_test_cmd";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "subscribe";
    /// <summary>
    /// Publish takes its QoS from its own argument, defaulting to 0, rather than from this
    /// property.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

/// <summary>
/// Both helpers use the device scope and the name "mock_test_cmd" directly, not through the
/// DorronoMessageName and DorronoRouteScope properties.
/// </summary>
public static class MockTestCMDPubSub
{
    public static int Publish(
        IRawMessageClient client,
        MockTestCMD message,
        int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session client takes the reliable publish, which has no QoS parameter, so the qos
        // argument has no effect there; both branches return 0.
        if (client is Session session)
        {
            session.PublishReliableRawName("mock_test_cmd", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, MockTestCMD.DorronoEncoding);
            return 0;
        }
        // A null qos falls back to 0; any other value, negative included, is passed on as it is.
        client.PublishRawName("mock_test_cmd", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, MockTestCMD.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// The Subscription returned by the client is handed straight back to the caller.
    /// </summary>
    public static Subscription Subscribe(
        IRawMessageClient client,
        Action<MockTestCMD> callback)
    {
        return client.SubscribeRawName("mock_test_cmd", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded, so any extra bytes in the buffer never
            // reach the parser; for example, payloadSize 20 on a 64-byte array decodes indices 0
            // to 19.
            var message = MockTestCMD.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            // A null decode from a non-object root is dropped without calling back; malformed JSON
            // instead throws from JsonDocument.Parse inside this lambda.
            if (message != null)
            {
                callback(message);
            }
        });
    }
}

}
