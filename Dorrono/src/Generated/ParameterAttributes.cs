namespace Dorrono.Generated;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


/// <summary>
/// One flag per field, keyed by the same JSON names. The internal setters mean outside code marks a
/// field present or absent only by assigning the model property.
/// </summary>
public sealed class ParameterAttributesValidity
{
    [JsonPropertyName("read_only")]
    public bool Read_only { get; internal set; }

    [JsonPropertyName("access")]
    public bool Access { get; internal set; }

    [JsonPropertyName("persist_policy")]
    public bool Persist_policy { get; internal set; }

    [JsonPropertyName("description")]
    public bool Description { get; internal set; }

    [JsonPropertyName("additional_constraints")]
    public bool Additional_constraints { get; internal set; }

    [JsonPropertyName("dynamic_typing")]
    public bool Dynamic_typing { get; internal set; }

    [JsonPropertyName("type")]
    public bool Type { get; internal set; }
}

public sealed class ParameterAttributes : IDorronoJsonPayload<ParameterAttributes>, IDorronoTopicMessage<ParameterAttributes>
{
    private bool? _Read_only;
    [JsonPropertyName("read_only")]
    public bool? Read_only
    {
        get
        {
            // Reading an absent attribute throws rather than returning null, so code that handles
            // partial messages checks IsValid.Read_only first.
            if (!IsValid.Read_only)
                throw new InvalidOperationException("ParameterAttributes.Read_only is not present in this payload");
            return _Read_only;
        }
        set
        {
            _Read_only = value;
            // HasValue makes false a present value; only assigning null marks Read_only absent.
            IsValid.Read_only = value.HasValue;
        }
    }
    private string? _Access;
    [JsonPropertyName("access")]
    public string? Access
    {
        get
        {
            if (!IsValid.Access)
                throw new InvalidOperationException("ParameterAttributes.Access is not present in this payload");
            return _Access;
        }
        set
        {
            _Access = value;
            // An empty string is non-null and therefore present; only null clears Access.
            IsValid.Access = value is not null;
        }
    }
    private string? _Persist_policy;
    [JsonPropertyName("persist_policy")]
    public string? Persist_policy
    {
        get
        {
            if (!IsValid.Persist_policy)
                throw new InvalidOperationException("ParameterAttributes.Persist_policy is not present in this payload");
            return _Persist_policy;
        }
        set
        {
            _Persist_policy = value;
            IsValid.Persist_policy = value is not null;
        }
    }
    private string? _Description;
    [JsonPropertyName("description")]
    public string? Description
    {
        get
        {
            if (!IsValid.Description)
                throw new InvalidOperationException("ParameterAttributes.Description is not present in this payload");
            return _Description;
        }
        set
        {
            _Description = value;
            IsValid.Description = value is not null;
        }
    }
    private string? _Additional_constraints;
    [JsonPropertyName("additional_constraints")]
    public string? Additional_constraints
    {
        get
        {
            if (!IsValid.Additional_constraints)
                throw new InvalidOperationException("ParameterAttributes.Additional_constraints is not present in this payload");
            return _Additional_constraints;
        }
        set
        {
            _Additional_constraints = value;
            // Additional_constraints is kept as an opaque string, and nothing here parses its
            // content.
            IsValid.Additional_constraints = value is not null;
        }
    }
    private bool? _Dynamic_typing;
    [JsonPropertyName("dynamic_typing")]
    public bool? Dynamic_typing
    {
        get
        {
            if (!IsValid.Dynamic_typing)
                throw new InvalidOperationException("ParameterAttributes.Dynamic_typing is not present in this payload");
            return _Dynamic_typing;
        }
        set
        {
            _Dynamic_typing = value;
            IsValid.Dynamic_typing = value.HasValue;
        }
    }
    private string? _Type;
    [JsonPropertyName("type")]
    public string? Type
    {
        get
        {
            if (!IsValid.Type)
                throw new InvalidOperationException("ParameterAttributes.Type is not present in this payload");
            return _Type;
        }
        set
        {
            _Type = value;
            IsValid.Type = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public ParameterAttributesValidity IsValid { get; } = new();

    /// <summary>
    /// Builds the set of keys that goes on the wire. With Read_only true, Type "int" and nothing
    /// else set, ToJson gives an object holding just read_only and type. IsValid is never added.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Read_only)
            payload["read_only"] = Read_only;
        if (IsValid.Access)
            payload["access"] = Access;
        if (IsValid.Persist_policy)
            payload["persist_policy"] = Persist_policy;
        if (IsValid.Description)
            payload["description"] = Description;
        if (IsValid.Additional_constraints)
            payload["additional_constraints"] = Additional_constraints;
        if (IsValid.Dynamic_typing)
            payload["dynamic_typing"] = Dynamic_typing;
        if (IsValid.Type)
            payload["type"] = Type;
        return payload;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Malformed JSON text throws JsonException from Parse, which is outside every try. A valid
    /// root that is not an object returns null. Unknown properties are ignored, and names must
    /// match exactly, including case.
    /// </summary>
    public static ParameterAttributes? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;

        var model = new ParameterAttributes();
        if (root.TryGetProperty("read_only", out var read_onlyValue))
        {
            try
            {
                // A JSON null or a non-boolean such as "true" in quotes or 1 makes
                // Deserialize<bool> throw JsonException. The catch then leaves Read_only absent
                // instead of failing the message.
                var decoded = JsonSerializer.Deserialize<bool>(read_onlyValue.GetRawText());
                model.Read_only = decoded;
                model.IsValid.Read_only = true;
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("access", out var accessValue))
        {
            try
            {
                // A JSON null decodes to a null string and is skipped. A number, boolean, object
                // or array throws and is swallowed, so Access stays absent.
                var decoded = JsonSerializer.Deserialize<string>(accessValue.GetRawText());
                if (decoded is not null)
                {
                    model.Access = decoded;
                    model.IsValid.Access = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("persist_policy", out var persist_policyValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(persist_policyValue.GetRawText());
                if (decoded is not null)
                {
                    model.Persist_policy = decoded;
                    model.IsValid.Persist_policy = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("description", out var descriptionValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(descriptionValue.GetRawText());
                if (decoded is not null)
                {
                    model.Description = decoded;
                    model.IsValid.Description = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("additional_constraints", out var additional_constraintsValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(additional_constraintsValue.GetRawText());
                if (decoded is not null)
                {
                    model.Additional_constraints = decoded;
                    model.IsValid.Additional_constraints = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("dynamic_typing", out var dynamic_typingValue))
        {
            try
            {
                // Same rule as Read_only: "dynamic_typing":false is present, while null or a
                // non-boolean leaves the field absent.
                var decoded = JsonSerializer.Deserialize<bool>(dynamic_typingValue.GetRawText());
                model.Dynamic_typing = decoded;
                model.IsValid.Dynamic_typing = true;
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
        return model;
    }

    /// <summary>
    /// Payload bytes are UTF-8 JSON text, matching the JSON encoding declared by DorronoEncoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Encoding.UTF8 replaces invalid byte sequences with U+FFFD before parsing. Bad bytes
    /// therefore show up as altered string content or a JSON parse error, not as a decoding
    /// exception.
    /// </summary>
    public static ParameterAttributes? FromDorronoPayloadBytes(byte[] payload)
        => FromJson(Encoding.UTF8.GetString(payload));


    // DORRONO generated metadata used by publisher/subscriber helpers.
    public static string DorronoMessageName => "parameter_attributes";
    /// <summary>
    /// This scope value is passed on every publish and subscribe call in ParameterAttributesPubSub.
    /// </summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "";
    /// <summary>
    /// Publish reads neither DorronoQos nor DorronoRetain, and no retain flag is passed on either
    /// path.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;

}

/// <summary>
/// Typed wrappers over the raw name-based publish and subscribe calls, so callers deal in
/// ParameterAttributes instead of bytes.
/// </summary>
public static class ParameterAttributesPubSub
{
    /// <summary>
    /// Returns 0 on both paths. A Session goes through PublishReliableRawName, and the qos argument
    /// is not forwarded there. Any other IRawMessageClient gets PublishRawName with the caller's
    /// qos.
    /// </summary>
    public static int Publish(IRawMessageClient client, ParameterAttributes message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName(ParameterAttributes.DorronoMessageName, ParameterAttributes.DorronoRouteScope, payload, ParameterAttributes.DorronoEncoding);
            return 0;
        }
        // A null qos becomes 0, which is also the DorronoQos value.
        client.PublishRawName(ParameterAttributes.DorronoMessageName, ParameterAttributes.DorronoRouteScope, payload, ParameterAttributes.DorronoEncoding, qos.GetValueOrDefault());
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<ParameterAttributes> callback)
    {
        // The client supplies a buffer and a separate size, so only the first payloadSize bytes
        // are decoded. A non-object payload yields null and the callback is skipped. Malformed
        // JSON throws JsonException out of this handler.
        return client.SubscribeRawName(ParameterAttributes.DorronoMessageName, ParameterAttributes.DorronoRouteScope, (_, payload, payloadSize, _) =>
        {
            var decoded = ParameterAttributes.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded is not null)
            {
                callback(decoded);
            }
        });
    }
}
