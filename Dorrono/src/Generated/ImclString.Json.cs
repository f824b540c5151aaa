/*
 * Wraps a single string under the key "data" and sends it as UTF-8 JSON on the device-scoped
 * "ota_status" topic. The Data getter throws until a value is present. ToDictionary and ToJson
 * write the key only when it is, and FromJson sets it only when the member holds a JSON string.
 * ImclStringPubSub publishes through a raw client and decodes incoming payloads before handing
 * them to the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Dorrono.Generated;

#nullable enable

namespace Dorrono.Generated;

using System.Text.Json.Serialization;

public sealed class ImclString : IDorronoJsonPayload<ImclString>
{
    [JsonPropertyName("data")]
    public string Data
    {
        // An unset Data throws InvalidOperationException rather than returning null.
        get
        {
            if (!IsValid.Data)
                throw new InvalidOperationException("ImclString.Data is not present in this payload");
            return _Data;
        }
        set
        {
            _Data = value;
            IsValid.Data = value != null;
        }
    }

    private string _Data;

    [JsonPropertyName("is_valid")]
    public ImclStringValidity IsValid { get; } = new ImclStringValidity();

    /// <summary>
    /// With Data absent, the result is an empty dictionary, so ToJson produces {}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Data)
        {
            result["data"] = Data;
        }
        return result;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// A non-object root returns null, and invalid JSON text throws from JsonDocument.Parse. Within
    /// an object, a missing, null or non-string "data" member leaves Data absent, while any JSON
    /// string makes it present.
    /// </summary>
    public static ImclString? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new ImclString();
        if (root.TryGetProperty("data", out var dataElem))
        {
            try
            {
                // A number or other non-string value raises JsonException here, which the catch
                // below swallows.
                var dataValue = JsonSerializer.Deserialize<string>(dataElem.GetRawText());
                if (dataValue != null)
                {
                    result.Data = dataValue;
                    result.IsValid.Data = true;
                }
            }
            catch (JsonException) {}
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// Decodes the bytes as UTF-8 and parses them as JSON. The subscriber has already trimmed the
    /// receive buffer to its reported size.
    /// </summary>
    public static ImclString? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// The topic name differs from the class name, and the PubSub methods below repeat it as a
    /// literal rather than reading this property.
    /// </summary>
    public static string DorronoMessageName => "ota_status";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class ImclStringPubSub
{
    /// <summary>
    /// The reliable Session path takes no QoS, so qos only reaches other clients and defaults to 0.
    /// The return value is always 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, ImclString message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("ota_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, ImclString.DorronoEncoding);
        }
        else
        {
            client.PublishRawName("ota_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, ImclString.DorronoEncoding, qos ?? 0);
        }
        return 0;
    }

    /// <summary>
    /// Payloads whose root is not a JSON object decode to null and are dropped without calling the
    /// callback.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<ImclString> callback)
    {
        return client.SubscribeRawName("ota_status", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            var message = ImclString.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message != null)
            {
                callback(message);
            }
        });
    }
}

/// <summary>
/// Holds the single presence flag that the Data getter checks before returning a value.
/// </summary>
public sealed class ImclStringValidity
{
    [JsonPropertyName("data")]
    public bool Data { get; internal set; }
}
