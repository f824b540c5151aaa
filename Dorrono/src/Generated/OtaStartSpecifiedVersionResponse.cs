/*
 * Defines the reply to ota_start_specified_version: a type with four optional fields whose
 * presence is tracked in OtaStartSpecifiedVersionResponseValidity, plus topic helpers to publish
 * and receive it. A field read from JSON or set through its property raises its flag. Getters
 * throw when the flag is clear, and ToDictionary, ToJson and the byte methods carry only flagged
 * fields. OtaStartSpecifiedVersionRequestService.Call decodes service replies through
 * FromDorronoPayloadBytes. OtaStartSpecifiedVersionResponsePubSub also sends the type as a global
 * topic message.
 */
using System.Text.Json.Serialization;
using System.Text.Json;
using Dorrono;

namespace Dorrono.Generated;

/// <summary>
/// Flags are read-only outside the assembly. A flag is true only when its field was set to a
/// non-null value or parsed from JSON.
/// </summary>
public sealed class OtaStartSpecifiedVersionResponseValidity
{
    [JsonPropertyName("accepted")]
    public bool Accepted { get; internal set; }

    [JsonPropertyName("status")]
    public bool Status { get; internal set; }

    [JsonPropertyName("job_id")]
    public bool Job_id { get; internal set; }

    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
}

/// <summary>
/// Reading any field whose flag is clear throws InvalidOperationException. Setting a field to null
/// removes it from ToJson output.
/// </summary>
public sealed class OtaStartSpecifiedVersionResponse : IDorronoJsonPayload<OtaStartSpecifiedVersionResponse>, IDorronoTopicMessage<OtaStartSpecifiedVersionResponse>
{
    private bool? _Accepted;
    private uint? _Status;
    private string? _Job_id;
    private string? _Message;
    [JsonPropertyName("accepted")]
    public bool? Accepted
    {
        get => IsValid.Accepted
            ? _Accepted
            : throw new InvalidOperationException("OtaStartSpecifiedVersionResponse.Accepted is not present in this payload");
        set
        {
            _Accepted = value;
            IsValid.Accepted = value.HasValue;
        }
    }
    /// <summary>
    /// Status is uint, so a negative JSON value such as -1 is rejected in FromJson and Status stays
    /// absent.
    /// </summary>
    [JsonPropertyName("status")]
    public uint? Status
    {
        get => IsValid.Status
            ? _Status
            : throw new InvalidOperationException("OtaStartSpecifiedVersionResponse.Status is not present in this payload");
        set
        {
            _Status = value;
            IsValid.Status = value.HasValue;
        }
    }
    [JsonPropertyName("job_id")]
    public string? Job_id
    {
        get => IsValid.Job_id
            ? _Job_id
            : throw new InvalidOperationException("OtaStartSpecifiedVersionResponse.Job_id is not present in this payload");
        set
        {
            _Job_id = value;
            IsValid.Job_id = value is not null;
        }
    }
    [JsonPropertyName("message")]
    public string? Message
    {
        get => IsValid.Message
            ? _Message
            : throw new InvalidOperationException("OtaStartSpecifiedVersionResponse.Message is not present in this payload");
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }

    /// <summary>
    /// Guarded by the flags, so a response with only Accepted set to true serializes as
    /// {"accepted":true}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.Accepted)
        {
            dictionary["accepted"] = Accepted;
        }
        if (IsValid.Status)
        {
            dictionary["status"] = Status;
        }
        if (IsValid.Job_id)
        {
            dictionary["job_id"] = Job_id;
        }
        if (IsValid.Message)
        {
            dictionary["message"] = Message;
        }
        return dictionary;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Has the same outcomes as the request parser: null for a non-object root, JsonException for
    /// unparsable text, and per-field catches that drop only the bad field.
    /// </summary>
    public static OtaStartSpecifiedVersionResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var obj = new OtaStartSpecifiedVersionResponse();
        if (root.TryGetProperty("accepted", out var acceptedElement))
        {
            try
            {
                var acceptedValue = JsonSerializer.Deserialize<bool>(acceptedElement.GetRawText());
                obj.Accepted = acceptedValue;
                obj.IsValid.Accepted = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("status", out var statusElement))
        {
            try
            {
                var statusValue = JsonSerializer.Deserialize<uint>(statusElement.GetRawText());
                obj.Status = statusValue;
                obj.IsValid.Status = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("job_id", out var job_idElement))
        {
            try
            {
                var job_idValue = JsonSerializer.Deserialize<string>(job_idElement.GetRawText());
                if (job_idValue is not null)
                {
                    obj.Job_id = job_idValue;
                    obj.IsValid.Job_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var messageValue = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (messageValue is not null)
                {
                    obj.Message = messageValue;
                    obj.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        return obj;
    }

    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    public static OtaStartSpecifiedVersionResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));

    /// <summary>
    /// The PubSub class below passes this same name and the global scope as literals.
    /// </summary>
    public static string DorronoMessageName => "ota_start_specified_version_response";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;

    [JsonPropertyName("is_valid")]
    public OtaStartSpecifiedVersionResponseValidity IsValid { get; } = new();
}

public static class OtaStartSpecifiedVersionResponsePubSub
{
    /// <summary>
    /// Session clients get the reliable path and qos is ignored. Other clients publish with qos, or
    /// 0 when it is null. Returns 0 on both paths.
    /// </summary>
    public static int Publish(IRawMessageClient client, OtaStartSpecifiedVersionResponse message, int? qos = null)
    {
        var encoded = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("ota_start_specified_version_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, encoded, OtaStartSpecifiedVersionResponse.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("ota_start_specified_version_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, encoded, OtaStartSpecifiedVersionResponse.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<OtaStartSpecifiedVersionResponse> callback)
    {
        // Keeps only the first payloadSize bytes. There is no JsonException catch here, so
        // malformed text raises out of this handler. A non-object root is dropped and callback is
        // skipped.
        return client.SubscribeRawName("ota_start_specified_version_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
        {
            var decoded = OtaStartSpecifiedVersionResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded is null)
            {
                return;
            }
            callback(decoded);
        });
    }
}
