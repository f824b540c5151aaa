/*
 * Models a parameter entry as a JSON message with six optional fields: four strings, a bool and a
 * nested ParameterAttributes, each with a presence flag in ParameterEntryValidity. Reading an
 * absent field throws, and only present fields are serialized. The nested attributes are handled
 * through ParameterAttributes.ToDictionary and FromJson. GetParameterResponse embeds this type the
 * same way, so a reply forms one JSON tree at most three objects deep. ParameterEntryPubSub
 * publishes and subscribes to entries by message name under a global route scope.
 */
namespace Dorrono.Generated;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


/// <summary>
/// Flags share the JSON names of the fields they track. Outside the assembly they change only
/// through the ParameterEntry setters.
/// </summary>
public sealed class ParameterEntryValidity
{
    [JsonPropertyName("node_name")]
    public bool Node_name { get; internal set; }

    [JsonPropertyName("name")]
    public bool Name { get; internal set; }

    [JsonPropertyName("type")]
    public bool Type { get; internal set; }

    [JsonPropertyName("value_json")]
    public bool Value_json { get; internal set; }

    [JsonPropertyName("editable")]
    public bool Editable { get; internal set; }

    [JsonPropertyName("attributes")]
    public bool Attributes { get; internal set; }
}

public sealed class ParameterEntry : IDorronoJsonPayload<ParameterEntry>, IDorronoTopicMessage<ParameterEntry>
{
    private string? _Node_name;
    [JsonPropertyName("node_name")]
    public string? Node_name
    {
        get
        {
            if (!IsValid.Node_name)
                throw new InvalidOperationException("ParameterEntry.Node_name is not present in this payload");
            return _Node_name;
        }
        set
        {
            _Node_name = value;
            IsValid.Node_name = value is not null;
        }
    }
    private string? _Name;
    [JsonPropertyName("name")]
    public string? Name
    {
        get
        {
            if (!IsValid.Name)
                throw new InvalidOperationException("ParameterEntry.Name is not present in this payload");
            return _Name;
        }
        set
        {
            _Name = value;
            IsValid.Name = value is not null;
        }
    }
    private string? _Type;
    [JsonPropertyName("type")]
    public string? Type
    {
        get
        {
            if (!IsValid.Type)
                throw new InvalidOperationException("ParameterEntry.Type is not present in this payload");
            return _Type;
        }
        set
        {
            _Type = value;
            IsValid.Type = value is not null;
        }
    }
    private string? _Value_json;
    /// <summary>
    /// Value_json is a plain string. ToJson writes it as a JSON string even when its text looks
    /// like a number or object, and FromJson returns that text unparsed.
    /// </summary>
    [JsonPropertyName("value_json")]
    public string? Value_json
    {
        get
        {
            if (!IsValid.Value_json)
                throw new InvalidOperationException("ParameterEntry.Value_json is not present in this payload");
            return _Value_json;
        }
        set
        {
            _Value_json = value;
            IsValid.Value_json = value is not null;
        }
    }
    private bool? _Editable;
    [JsonPropertyName("editable")]
    public bool? Editable
    {
        get
        {
            if (!IsValid.Editable)
                throw new InvalidOperationException("ParameterEntry.Editable is not present in this payload");
            return _Editable;
        }
        set
        {
            _Editable = value;
            IsValid.Editable = value.HasValue;
        }
    }
    private ParameterAttributes? _Attributes;
    [JsonPropertyName("attributes")]
    public ParameterAttributes? Attributes
    {
        get
        {
            if (!IsValid.Attributes)
                throw new InvalidOperationException("ParameterEntry.Attributes is not present in this payload");
            return _Attributes;
        }
        set
        {
            _Attributes = value;
            // Assigning null drops the nested attributes from ToDictionary and makes the getter
            // throw.
            IsValid.Attributes = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public ParameterEntryValidity IsValid { get; } = new();

    /// <summary>
    /// Unset fields are omitted at both levels. For example, Name "gain", Editable false and
    /// Attributes holding only Read_only true serialize to an object with name, editable and
    /// attributes keys, where attributes contains just read_only.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Node_name)
            payload["node_name"] = Node_name;
        if (IsValid.Name)
            payload["name"] = Name;
        if (IsValid.Type)
            payload["type"] = Type;
        if (IsValid.Value_json)
            payload["value_json"] = Value_json;
        if (IsValid.Editable)
            payload["editable"] = Editable;
        if (IsValid.Attributes && Attributes is not null)
            payload["attributes"] = Attributes.ToDictionary();
        return payload;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Malformed text throws JsonException from Parse, and a non-object root returns null. Every
    /// other problem stays confined to the one field it affects.
    /// </summary>
    public static ParameterEntry? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;

        var model = new ParameterEntry();
        if (root.TryGetProperty("node_name", out var node_nameValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(node_nameValue.GetRawText());
                if (decoded is not null)
                {
                    model.Node_name = decoded;
                    model.IsValid.Node_name = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("name", out var nameValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(nameValue.GetRawText());
                if (decoded is not null)
                {
                    model.Name = decoded;
                    model.IsValid.Name = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("type", out var typeValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(typeValue.GetRawText());
                if (decoded is not null)
                {
                    model.Type = decoded;
                    model.IsValid.Type = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("value_json", out var value_jsonValue))
        {
            try
            {
                // Only a JSON string is accepted for value_json. A raw number or object here
                // throws JsonException, which is swallowed, leaving Value_json absent.
                var decoded = JsonSerializer.Deserialize<string>(value_jsonValue.GetRawText());
                if (decoded is not null)
                {
                    model.Value_json = decoded;
                    model.IsValid.Value_json = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("editable", out var editableValue))
        {
            try
            {
                // A JSON null or a non-boolean throws and is swallowed, so Editable stays absent.
                // "editable":false is kept as present.
                var decoded = JsonSerializer.Deserialize<bool>(editableValue.GetRawText());
                model.Editable = decoded;
                model.IsValid.Editable = true;
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("attributes", out var attributesValue))
        {
            // Not inside a try. ParameterAttributes.FromJson returns null for a non-object value
            // such as null or a string, which leaves Attributes absent. The raw text of an already
            // parsed element is valid JSON.
            var decoded = ParameterAttributes.FromJson(attributesValue.GetRawText());
            if (decoded is not null)
            {
                model.Attributes = decoded;
                model.IsValid.Attributes = true;
            }
        }
        return model;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// The bytes are decoded as UTF-8. The result is null only when that text is valid JSON whose
    /// root is not an object.
    /// </summary>
    public static ParameterEntry? FromDorronoPayloadBytes(byte[] payload)
        => FromJson(Encoding.UTF8.GetString(payload));


    // DORRONO generated metadata used by publisher/subscriber helpers.
    public static string DorronoMessageName => "parameter_entry";
    /// <summary>
    /// Read by both Publish paths and by Subscribe, so the route scope is set here once for all
    /// three calls.
    /// </summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;

}

public static class ParameterEntryPubSub
{
    /// <summary>
    /// Returns 0 on both paths. With a Session the reliable publish is used and qos is not
    /// forwarded; otherwise a null qos becomes 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, ParameterEntry message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName(ParameterEntry.DorronoMessageName, ParameterEntry.DorronoRouteScope, payload, ParameterEntry.DorronoEncoding);
            return 0;
        }
        client.PublishRawName(ParameterEntry.DorronoMessageName, ParameterEntry.DorronoRouteScope, payload, ParameterEntry.DorronoEncoding, qos.GetValueOrDefault());
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<ParameterEntry> callback)
    {
        // Only the first payloadSize bytes of the delivered buffer are decoded. A non-object
        // payload is dropped without calling the callback, and malformed JSON throws JsonException
        // from inside this handler.
        return client.SubscribeRawName(ParameterEntry.DorronoMessageName, ParameterEntry.DorronoRouteScope, (_, payload, payloadSize, _) =>
        {
            var decoded = ParameterEntry.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded is not null)
            {
                callback(decoded);
            }
        });
    }
}
