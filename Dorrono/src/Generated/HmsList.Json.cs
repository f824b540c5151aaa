/*
 * Holds a header and one list of HmsItem entries, and sends them as UTF-8 JSON on the
 * device-scoped "hms_list" topic. Presence flags in HmsListValidity guard each getter.
 * ToDictionary writes only the fields that are present, and FromJson keeps whatever parses while
 * dropping the rest. HmsListPubSub wraps publish and subscribe on a raw message client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Dorrono.Generated;

#nullable enable

namespace Dorrono.Generated;

using System.Text.Json.Serialization;

public sealed class HmsList : IDorronoJsonPayload<HmsList>
{
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        // Reading Header or Hms_list before it has been set or parsed throws
        // InvalidOperationException instead of returning null.
        get
        {
            if (!IsValid.Header)
                throw new InvalidOperationException("HmsList.Header is not present in this payload");
            return _Header;
        }
        // A null assignment resets the flag, which removes the field from later output.
        set
        {
            _Header = value;
            IsValid.Header = value != null;
        }
    }

    private RosHeader _Header;

    [JsonPropertyName("hms_list")]
    public List<HmsItem> Hms_list
    {
        get
        {
            if (!IsValid.Hms_list)
                throw new InvalidOperationException("HmsList.Hms_list is not present in this payload");
            return _Hms_list;
        }
        set
        {
            _Hms_list = value;
            IsValid.Hms_list = value != null;
        }
    }

    private List<HmsItem> _Hms_list;

    /// <summary>
    /// Callers read these flags to learn which fields the decoded payload actually contained.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public HmsListValidity IsValid { get; } = new HmsListValidity();

    /// <summary>
    /// Emits only fields whose flag is set. The list is converted item by item through
    /// HmsItem.ToDictionary, and an empty present list is still written as [].
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        // Checking the flag before the getter keeps an absent header from throwing here.
        if (IsValid.Header && Header != null)
        {
            result["header"] = Header.ToDictionary();
        }
        if (IsValid.Hms_list && Hms_list != null)
        {
            var items = new List<object?>();
            foreach (var item in Hms_list)
            {
                items.Add(item.ToDictionary());
            }
            result["hms_list"] = items;
        }
        return result;
    }

    /// <summary>
    /// The output contains only the "header" and "hms_list" keys that ToDictionary chose, and no
    /// is_valid member.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// A non-object root such as [] or 5 returns null. Unparsable JSON text throws from
    /// JsonDocument.Parse.
    /// </summary>
    public static HmsList? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new HmsList();
        if (root.TryGetProperty("header", out var headerElem))
        {
            // The header is parsed from its own raw text, and a null result leaves it absent.
            var headerValue = RosHeader.FromJson(headerElem.GetRawText());
            if (headerValue != null)
            {
                result.Header = headerValue;
                result.IsValid.Header = true;
            }
        }
        // The list is read only when the member is a JSON array. Any other kind leaves Hms_list
        // absent.
        if (root.TryGetProperty("hms_list", out var hms_listElem) && hms_listElem.ValueKind == JsonValueKind.Array)
        {
            var list = new List<HmsItem>();
            // A single element that HmsItem.FromJson rejects stops the loop and discards the
            // partial list.
            var valid = true;
            foreach (var item in hms_listElem.EnumerateArray())
            {
                var itemValue = HmsItem.FromJson(item.GetRawText());
                if (itemValue == null)
                {
                    valid = false;
                    break;
                }
                list.Add(itemValue);
            }
            if (valid)
            {
                result.Hms_list = list;
                result.IsValid.Hms_list = true;
            }
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static HmsList? FromDorronoPayloadBytes(byte[] payload)
    {
        // Bytes must be UTF-8 JSON; the inverse of ToDorronoPayloadBytes.
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    public static string DorronoMessageName => "hms_list";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class HmsListPubSub
{
    /// <summary>
    /// Session clients use the reliable call without a QoS. Other clients get the qos argument, or
    /// 0 when it is null. The result is always 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, HmsList message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("hms_list", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, HmsList.DorronoEncoding);
        }
        else
        {
            client.PublishRawName("hms_list", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, HmsList.DorronoEncoding, qos ?? 0);
        }
        return 0;
    }

    /// <summary>
    /// Only the first payloadSize bytes of the buffer are decoded, and a null decode result is
    /// dropped without calling the callback.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<HmsList> callback)
    {
        return client.SubscribeRawName("hms_list", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            var message = HmsList.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message != null)
            {
                callback(message);
            }
        });
    }
}

/// <summary>
/// Flags are set through the HmsList property setters or by FromJson, since their setters are
/// internal.
/// </summary>
public sealed class HmsListValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("hms_list")]
    public bool Hms_list { get; internal set; }
}
