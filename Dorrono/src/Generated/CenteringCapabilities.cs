/*
 * Carries three optional unsigned mask values as a JSON message that can be published on, and
 * received from, a named topic. Each value sits in a private nullable field, and a companion flags
 * object records whether it is present, so reading an absent value throws instead of returning
 * null. Encoding runs ToDictionary, then ToJson, then UTF-8 bytes. Decoding runs the reverse way,
 * and the static pub/sub helper ties that byte form to the message name and route scope declared
 * on the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class CenteringCapabilitiesValidity
{
    [JsonPropertyName("auto_mask")]
    public bool Auto_mask { get; internal set; }
    [JsonPropertyName("semi_auto_mask")]
    public bool Semi_auto_mask { get; internal set; }
    [JsonPropertyName("manual_mask")]
    public bool Manual_mask { get; internal set; }
}

public sealed class CenteringCapabilities : IDorronoJsonPayload<CenteringCapabilities>, IDorronoPayload<CenteringCapabilities>, IDorronoTopicMessage<CenteringCapabilities>
{
    /// <summary>
    /// Backing values; each is meaningful only while its matching IsValid flag is true.
    /// </summary>
    private uint? _Auto_mask;
    private uint? _Semi_auto_mask;
    private uint? _Manual_mask;

    [JsonPropertyName("auto_mask")]
    public uint? Auto_mask
    {
        // Reading a mask that was never set or parsed throws InvalidOperationException rather than
        // yielding null, so callers check IsValid first.
        get
        {
            if (!IsValid.Auto_mask)
            {
                throw new InvalidOperationException("CenteringCapabilities.Auto_mask is not present in this payload");
            }
            return _Auto_mask;
        }
        // Assigning null clears the presence flag, which also drops the key from ToDictionary and
        // ToJson.
        set
        {
            _Auto_mask = value;
            IsValid.Auto_mask = value.HasValue;
        }
    }
    [JsonPropertyName("semi_auto_mask")]
    public uint? Semi_auto_mask
    {
        get
        {
            if (!IsValid.Semi_auto_mask)
            {
                throw new InvalidOperationException("CenteringCapabilities.Semi_auto_mask is not present in this payload");
            }
            return _Semi_auto_mask;
        }
        set
        {
            _Semi_auto_mask = value;
            IsValid.Semi_auto_mask = value.HasValue;
        }
    }
    [JsonPropertyName("manual_mask")]
    public uint? Manual_mask
    {
        get
        {
            if (!IsValid.Manual_mask)
            {
                throw new InvalidOperationException("CenteringCapabilities.Manual_mask is not present in this payload");
            }
            return _Manual_mask;
        }
        set
        {
            _Manual_mask = value;
            IsValid.Manual_mask = value.HasValue;
        }
    }

    [JsonPropertyName("is_valid")]
    public CenteringCapabilitiesValidity IsValid { get; } = new CenteringCapabilitiesValidity();

    /// <summary>
    /// Adds a key only for present masks, so a message with nothing set encodes as {} and absent
    /// fields never appear as null.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Auto_mask)
        {
            payload["auto_mask"] = Auto_mask;
        }
        if (IsValid.Semi_auto_mask)
        {
            payload["semi_auto_mask"] = Semi_auto_mask;
        }
        if (IsValid.Manual_mask)
        {
            payload["manual_mask"] = Manual_mask;
        }
        return payload;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Malformed text becomes null here, so FromJson and FromDorronoPayloadBytes return null
    /// instead of throwing on bad JSON.
    /// </summary>
    private static JsonDocument? TryParseDocument(string json)
    {
        try
        {
            return JsonDocument.Parse(json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static CenteringCapabilities? FromJson(string json)
    {
        using var document = TryParseDocument(json);
        // A valid document whose root is not an object, such as [1] or 5, is rejected as a whole.
        if (document == null || document.RootElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var message = new CenteringCapabilities();
        // Each mask decodes on its own and a bad value only leaves that mask absent: for
        // {"auto_mask":3,"manual_mask":-1} the result has Auto_mask 3, Manual_mask absent because
        // -1 does not fit uint and throws JsonException, and Semi_auto_mask absent.
        if (document.RootElement.TryGetProperty("auto_mask", out var auto_maskElement))
        {
            try
            {
                var mask = JsonSerializer.Deserialize<uint>(auto_maskElement.GetRawText());
                message.Auto_mask = mask;
                message.IsValid.Auto_mask = true;
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("semi_auto_mask", out var semi_auto_maskElement))
        {
            try
            {
                var mask = JsonSerializer.Deserialize<uint>(semi_auto_maskElement.GetRawText());
                message.Semi_auto_mask = mask;
                message.IsValid.Semi_auto_mask = true;
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("manual_mask", out var manual_maskElement))
        {
            try
            {
                var mask = JsonSerializer.Deserialize<uint>(manual_maskElement.GetRawText());
                message.Manual_mask = mask;
                message.IsValid.Manual_mask = true;
            }
            catch (JsonException)
            {
            }
        }
        // Unknown keys are ignored, so an object with none of the three keys still yields a
        // message, with every flag false.
        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static CenteringCapabilities? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// These static descriptors are what the pub/sub helper below passes to the client, so
    /// publishers and subscribers meet on the same name, scope and encoding.
    /// </summary>
    public static string DorronoMessageName => "centering_capabilities";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class CenteringCapabilitiesPubSub
{
    /// <summary>
    /// Encodes once, then picks the call by the runtime type of client; the method returns 0 on
    /// both paths.
    /// </summary>
    public static int Publish(IRawMessageClient client, CenteringCapabilities message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        // A Session goes through PublishReliableRawName, which takes no QoS argument, so qos is
        // ignored on this path.
        if (client is Session session)
        {
            session.PublishReliableRawName(CenteringCapabilities.DorronoMessageName, CenteringCapabilities.DorronoRouteScope, payload, CenteringCapabilities.DorronoEncoding);
            return 0;
        }
        // Any other client gets PublishRawName, with qos defaulting to 0 when not given.
        client.PublishRawName(CenteringCapabilities.DorronoMessageName, CenteringCapabilities.DorronoRouteScope, payload, CenteringCapabilities.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<CenteringCapabilities> callback)
    {
        return client.SubscribeRawName(CenteringCapabilities.DorronoMessageName, CenteringCapabilities.DorronoRouteScope, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes belong to the message, so the buffer is cut to that
            // length before decoding.
            var decoded = CenteringCapabilities.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            // Payloads that fail to decode are dropped silently and the callback is not called.
            if (decoded != null)
            {
                callback(decoded);
            }
        }, null);
    }
}
