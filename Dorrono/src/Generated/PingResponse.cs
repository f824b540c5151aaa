/*
 * Defines the reply of the "ping" service: two optional RosTime stamps and an optional list of
 * echoed strings, each with a presence flag in PingResponseValidity. Properties throw when read
 * while absent, and setters mark a field absent on null. ToJson writes only present fields.
 * FromJson, which PingRequestService.Call reaches through FromDorronoPayloadBytes, loads each
 * field that parses and ignores the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Dorrono.Generated;

public sealed class PingResponseValidity
{
    [JsonPropertyName("request_timestamp")]
    public bool Request_timestamp { get; internal set; }

    [JsonPropertyName("received_timestamp")]
    public bool Received_timestamp { get; internal set; }

    [JsonPropertyName("string_echo")]
    public bool String_echo { get; internal set; }
}

/// <summary>
/// Unlike PingRequest, this type declares no static service name, scope or encoding; the request
/// type and PingRequestService supply those.
/// </summary>
public sealed class PingResponse : IDorronoJsonPayload<PingResponse>, IDorronoPayload<PingResponse>
{
    private RosTime _Request_timestamp;
    private RosTime _Received_timestamp;
    private List<string> _String_echo;

    [JsonPropertyName("request_timestamp")]
    public RosTime Request_timestamp
    {
        get
        {
            if (!IsValid.Request_timestamp)
            {
                throw new InvalidOperationException("PingResponse.Request_timestamp is not present in this payload");
            }
            return _Request_timestamp;
        }
        set
        {
            _Request_timestamp = value;
            // Assigning null makes the field absent, so a handler that leaves a field unset sends
            // a reply without that key.
            IsValid.Request_timestamp = value != null;
        }
    }

    [JsonPropertyName("received_timestamp")]
    public RosTime Received_timestamp
    {
        get
        {
            if (!IsValid.Received_timestamp)
            {
                throw new InvalidOperationException("PingResponse.Received_timestamp is not present in this payload");
            }
            return _Received_timestamp;
        }
        set
        {
            _Received_timestamp = value;
            IsValid.Received_timestamp = value != null;
        }
    }

    [JsonPropertyName("string_echo")]
    public List<string> String_echo
    {
        get
        {
            if (!IsValid.String_echo)
            {
                throw new InvalidOperationException("PingResponse.String_echo is not present in this payload");
            }
            return _String_echo;
        }
        set
        {
            _String_echo = value;
            IsValid.String_echo = value != null;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        // Each flag is tested before its getter, so absent fields are skipped rather than thrown
        // on. A reply with only string_echo set serializes as an object holding just that key.
        if (IsValid.Request_timestamp && Request_timestamp != null)
        {
            result["request_timestamp"] = Request_timestamp.ToDictionary();
        }
        if (IsValid.Received_timestamp && Received_timestamp != null)
        {
            result["received_timestamp"] = Received_timestamp.ToDictionary();
        }
        if (IsValid.String_echo)
        {
            // The list itself is placed in the map, so the serializer writes its contents as they
            // are when ToJson runs.
            result["string_echo"] = String_echo!;
        }
        return result;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static PingResponse? FromJson(string json)
    {
        // Invalid JSON throws from Parse. A valid root that is not an object returns null, which
        // Call reports as an exception.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var result = new PingResponse();

        if (root.TryGetProperty("request_timestamp", out var request_timestampElement))
        {
            // The two timestamps are read separately, so a reply may carry received_timestamp
            // without request_timestamp.
            var request_timestamp = RosTime.FromJson(request_timestampElement.GetRawText());
            if (request_timestamp != null)
            {
                result.Request_timestamp = request_timestamp;
                result.IsValid.Request_timestamp = true;
            }
        }

        if (root.TryGetProperty("received_timestamp", out var received_timestampElement))
        {
            var received_timestamp = RosTime.FromJson(received_timestampElement.GetRawText());
            if (received_timestamp != null)
            {
                result.Received_timestamp = received_timestamp;
                result.IsValid.Received_timestamp = true;
            }
        }

        if (root.TryGetProperty("string_echo", out var string_echoElement))
        {
            try
            {
                // A JSON null or a value that is not an array leaves String_echo absent without
                // affecting the timestamps.
                var string_echo = JsonSerializer.Deserialize<List<string>>(string_echoElement.GetRawText());
                if (string_echo != null)
                {
                    result.String_echo = string_echo;
                    result.IsValid.String_echo = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        // An input of {} yields a response whose three flags are all false.
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// Decodes every byte of the array; Call passes response.Payload unchanged.
    /// </summary>
    public static PingResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// These flags are per instance and are not written by ToJson, which serializes the dictionary
    /// instead.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public PingResponseValidity IsValid { get; } = new PingResponseValidity();
}
