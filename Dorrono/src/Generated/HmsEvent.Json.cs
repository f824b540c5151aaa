using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Dorrono.Generated;

#nullable enable

namespace Dorrono.Generated;

using System.Text.Json.Serialization;

public sealed class HmsEvent : IDorronoJsonPayload<HmsEvent>
{
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        // An absent header is reported by an exception rather than by a null, so callers cannot
        // confuse a missing header with an empty one.
        get
        {
            if (!IsValid.Header)
                throw new InvalidOperationException("HmsEvent.Header is not present in this payload");
            return _Header;
        }
        // Assigning null clears the presence flag, so setting a property to null is how a field is
        // marked absent again.
        set
        {
            _Header = value;
            IsValid.Header = value != null;
        }
    }

    private RosHeader _Header;

    [JsonPropertyName("new_hms_list")]
    public List<HmsItem> New_hms_list
    {
        get
        {
            if (!IsValid.New_hms_list)
                throw new InvalidOperationException("HmsEvent.New_hms_list is not present in this payload");
            return _New_hms_list;
        }
        set
        {
            _New_hms_list = value;
            IsValid.New_hms_list = value != null;
        }
    }

    private List<HmsItem> _New_hms_list;

    [JsonPropertyName("clear_hms_list")]
    public List<HmsItem> Clear_hms_list
    {
        get
        {
            if (!IsValid.Clear_hms_list)
                throw new InvalidOperationException("HmsEvent.Clear_hms_list is not present in this payload");
            return _Clear_hms_list;
        }
        set
        {
            _Clear_hms_list = value;
            IsValid.Clear_hms_list = value != null;
        }
    }

    private List<HmsItem> _Clear_hms_list;

    /// <summary>
    /// The flags have internal setters, so code outside this assembly can change presence only
    /// through the property setters above.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public HmsEventValidity IsValid { get; } = new HmsEventValidity();

    /// <summary>
    /// Builds the JSON shape by hand. Only fields whose flag is set are written, and nested values
    /// go through their own ToDictionary, so an absent field is left out instead of being written
    /// as null.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        // The flag is tested first, and short-circuit evaluation keeps the throwing getter from
        // running when the header is absent.
        if (IsValid.Header && Header != null)
        {
            result["header"] = Header.ToDictionary();
        }
        // Presence depends on the flag and not on the count, so an empty list still produces an
        // empty array under its key.
        if (IsValid.New_hms_list && New_hms_list != null)
        {
            var items = new List<object?>();
            foreach (var item in New_hms_list)
            {
                items.Add(item.ToDictionary());
            }
            result["new_hms_list"] = items;
        }
        if (IsValid.Clear_hms_list && Clear_hms_list != null)
        {
            var items = new List<object?>();
            foreach (var item in Clear_hms_list)
            {
                items.Add(item.ToDictionary());
            }
            result["clear_hms_list"] = items;
        }
        return result;
    }

    /// <summary>
    /// Serializes the dictionary rather than this object, so the attributes on the properties and
    /// on IsValid play no part in the output. For example, a message holding only a header becomes
    /// an object with a single "header" key.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null only when the root is not a JSON object. Malformed text makes
    /// JsonDocument.Parse throw, and that exception is not caught here. Missing or unparsable
    /// members leave only their own field absent.
    /// </summary>
    public static HmsEvent? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var result = new HmsEvent();
        if (root.TryGetProperty("header", out var headerElem))
        {
            // Each nested value is written back to text with GetRawText and handed to the nested
            // type's own parser.
            var headerValue = RosHeader.FromJson(headerElem.GetRawText());
            if (headerValue != null)
            {
                result.Header = headerValue;
                result.IsValid.Header = true;
            }
        }
        // A member that is present but is not an array, such as null or an object, is skipped, and
        // the list stays absent.
        if (root.TryGetProperty("new_hms_list", out var new_hms_listElem) && new_hms_listElem.ValueKind == JsonValueKind.Array)
        {
            var list = new List<HmsItem>();
            // Parsing is all-or-nothing. If any element fails, the whole list is dropped. For
            // example, [a, bad, c] leaves New_hms_list absent rather than holding just a.
            var valid = true;
            foreach (var item in new_hms_listElem.EnumerateArray())
            {
                var itemValue = HmsItem.FromJson(item.GetRawText());
                if (itemValue == null)
                {
                    valid = false;
                    break;
                }
                list.Add(itemValue);
            }
            // An empty array passes this check, so [] yields a list that is present and empty.
            if (valid)
            {
                result.New_hms_list = list;
                result.IsValid.New_hms_list = true;
            }
        }
        if (root.TryGetProperty("clear_hms_list", out var clear_hms_listElem) && clear_hms_listElem.ValueKind == JsonValueKind.Array)
        {
            var list = new List<HmsItem>();
            var valid = true;
            foreach (var item in clear_hms_listElem.EnumerateArray())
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
                result.Clear_hms_list = list;
                result.IsValid.Clear_hms_list = true;
            }
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// Expects the whole array to be the JSON text. The subscriber trims the receive buffer to its
    /// reported size before calling this.
    /// </summary>
    public static HmsEvent? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static topic metadata. Publish and Subscribe below spell the same name and scope as
    /// literals, so a change here must be repeated there.
    /// </summary>
    public static string DorronoMessageName => "hms_event";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class HmsEventPubSub
{
    /// <summary>
    /// A Session client takes the reliable path, which is given no QoS, so the qos argument only
    /// affects other clients, where null falls back to 0. The method returns 0 on every path and
    /// does not report what the client did.
    /// </summary>
    public static int Publish(IRawMessageClient client, HmsEvent message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("hms_event", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, HmsEvent.DorronoEncoding);
        }
        else
        {
            client.PublishRawName("hms_event", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, HmsEvent.DorronoEncoding, qos ?? 0);
        }
        return 0;
    }

    /// <summary>
    /// The handler copies the first payloadSize bytes into a new array before decoding. It drops
    /// messages that decode to null, so the callback only receives payloads whose root was a JSON
    /// object.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<HmsEvent> callback)
    {
        return client.SubscribeRawName("hms_event", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
        {
            var message = HmsEvent.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (message != null)
            {
                callback(message);
            }
        });
    }
}

/// <summary>
/// One presence flag per property. ToJson never writes this object, even though it carries JSON
/// names.
/// </summary>
public sealed class HmsEventValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("new_hms_list")]
    public bool New_hms_list { get; internal set; }
    [JsonPropertyName("clear_hms_list")]
    public bool Clear_hms_list { get; internal set; }
}
