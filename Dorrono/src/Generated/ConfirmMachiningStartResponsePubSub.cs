using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// Every field is kept twice: as a nullable backing value and as a flag on IsValid. The setters
/// keep the flag in step with whether the value is non-null, and the flag alone decides whether a
/// getter returns or throws and whether ToDictionary writes the key.
/// </summary>
public sealed class ConfirmMachiningStartResponse : IDorronoJsonPayload<ConfirmMachiningStartResponse>, IDorronoPayload<ConfirmMachiningStartResponse>, IDorronoTopicMessage<ConfirmMachiningStartResponse>
{
    private bool? _Success;
    private string? _Message;
    private uint? _Result_code;
    private List<uint>? _Mismatch_tool_numbers;
    private List<string>? _Missing_accessory_ids;
    private uint? _Precheck_issue_flags;

    /// <summary>
    /// The presence flags are created with the message and never replaced, so a reference to them
    /// stays current. ToJson goes through ToDictionary, so this object is not part of the JSON that
    /// ToJson writes.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public ConfirmMachiningStartResponseValidity IsValid { get; } = new();

    [JsonPropertyName("success")]
    public bool? Success
    {
        get
        {
            // An absent field throws instead of returning null, so callers check IsValid.Success
            // first. For example, after FromJson on {"message":"ok"}, reading Success throws
            // InvalidOperationException.
            if (!IsValid.Success) throw new InvalidOperationException("ConfirmMachiningStartResponse.Success is not present in this payload");
            return _Success;
        }
        set
        {
            _Success = value;
            // Assigning null marks the field absent again, which drops it from ToDictionary and
            // makes the getter throw.
            IsValid.Success = value.HasValue;
        }
    }
    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message) throw new InvalidOperationException("ConfirmMachiningStartResponse.Message is not present in this payload");
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }
    [JsonPropertyName("result_code")]
    public uint? Result_code
    {
        get
        {
            if (!IsValid.Result_code) throw new InvalidOperationException("ConfirmMachiningStartResponse.Result_code is not present in this payload");
            return _Result_code;
        }
        set
        {
            _Result_code = value;
            IsValid.Result_code = value.HasValue;
        }
    }
    [JsonPropertyName("mismatch_tool_numbers")]
    public List<uint>? Mismatch_tool_numbers
    {
        get
        {
            if (!IsValid.Mismatch_tool_numbers) throw new InvalidOperationException("ConfirmMachiningStartResponse.Mismatch_tool_numbers is not present in this payload");
            return _Mismatch_tool_numbers;
        }
        set
        {
            _Mismatch_tool_numbers = value;
            // Only the list reference is stored, so later changes to the caller's list show up in
            // this message and in its next ToJson.
            IsValid.Mismatch_tool_numbers = value != null;
        }
    }

    [JsonPropertyName("missing_accessory_ids")]
    public List<string>? Missing_accessory_ids
    {
        get
        {
            if (!IsValid.Missing_accessory_ids) throw new InvalidOperationException("ConfirmMachiningStartResponse.Missing_accessory_ids is not present in this payload");
            return _Missing_accessory_ids;
        }
        set
        {
            _Missing_accessory_ids = value;
            IsValid.Missing_accessory_ids = value != null;
        }
    }

    [JsonPropertyName("precheck_issue_flags")]
    public uint? Precheck_issue_flags
    {
        get
        {
            if (!IsValid.Precheck_issue_flags) throw new InvalidOperationException("ConfirmMachiningStartResponse.Precheck_issue_flags is not present in this payload");
            return _Precheck_issue_flags;
        }
        set
        {
            _Precheck_issue_flags = value;
            IsValid.Precheck_issue_flags = value.HasValue;
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        // Values go in as boxed nullables, and JsonSerializer writes their runtime type. Success
        // true and Result_code 3 give {"success":true,"result_code":3}. An absent field produces
        // no key at all, not a null.
        if (IsValid.Success) dict["success"] = Success!;
        if (IsValid.Message) dict["message"] = Message!;
        if (IsValid.Result_code) dict["result_code"] = Result_code!;
        if (IsValid.Mismatch_tool_numbers) dict["mismatch_tool_numbers"] = Mismatch_tool_numbers!;
        if (IsValid.Missing_accessory_ids) dict["missing_accessory_ids"] = Missing_accessory_ids!;
        if (IsValid.Precheck_issue_flags) dict["precheck_issue_flags"] = Precheck_issue_flags!;
        return dict;
    }

    public string ToJson()
    {
        // Serializing the dictionary instead of the object means only present fields appear and
        // IsValid is left out.
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static ConfirmMachiningStartResponse? FromJson(string json)
    {
        // JsonDocument.Parse throws JsonException on text that is not valid JSON. Only a
        // well-formed root that is not an object, such as [] or 5, makes this method return null.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var message = new ConfirmMachiningStartResponse();
        // Each known key is converted on its own, and a JsonException leaves only that field
        // absent. For example, "success":"yes" or "success":null fails the bool conversion, so
        // Success stays unset while the other fields still load. Unknown keys are ignored.
        if (root.TryGetProperty("success", out var jsonSuccess))
        {
            try
            {
                var value = JsonSerializer.Deserialize<bool>(jsonSuccess.GetRawText());
                message.Success = value;
                message.IsValid.Success = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("message", out var jsonMessage))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(jsonMessage.GetRawText());
                // A JSON null deserializes to a null string and is skipped, so "message":null
                // reads as absent.
                if (value != null)
                {
                    message.Message = value;
                    message.IsValid.Message = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("result_code", out var jsonResult_code))
        {
            try
            {
                // Conversion to uint throws JsonException for negative, fractional or too-large
                // numbers such as -1, 2.5 or 4294967296, and those leave Result_code absent.
                var value = JsonSerializer.Deserialize<uint>(jsonResult_code.GetRawText());
                message.Result_code = value;
                message.IsValid.Result_code = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("mismatch_tool_numbers", out var jsonMismatch_tool_numbers))
        {
            try
            {
                // One bad element such as [1,-2] fails the whole list, so Mismatch_tool_numbers is
                // either every converted value or absent.
                var value = JsonSerializer.Deserialize<List<uint>>(jsonMismatch_tool_numbers.GetRawText());
                if (value != null)
                {
                    message.Mismatch_tool_numbers = value;
                    message.IsValid.Mismatch_tool_numbers = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("missing_accessory_ids", out var jsonMissing_accessory_ids))
        {
            try
            {
                var value = JsonSerializer.Deserialize<List<string>>(jsonMissing_accessory_ids.GetRawText());
                if (value != null)
                {
                    message.Missing_accessory_ids = value;
                    message.IsValid.Missing_accessory_ids = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        if (root.TryGetProperty("precheck_issue_flags", out var jsonPrecheck_issue_flags))
        {
            try
            {
                var value = JsonSerializer.Deserialize<uint>(jsonPrecheck_issue_flags.GetRawText());
                message.Precheck_issue_flags = value;
                message.IsValid.Precheck_issue_flags = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        return message;
    }

    /// <summary>
    /// The wire form is the UTF-8 bytes of ToJson, which matches the JSON encoding that
    /// DorronoEncoding advertises.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Decoding follows FromJson's rules: invalid JSON throws, and a root that is not an object
    /// gives null.
    /// </summary>
    public static ConfirmMachiningStartResponse? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// These static descriptors are exposed through the topic-message interface. The PubSub helpers
    /// below repeat this name and the global scope as literals, so a change here has to be repeated
    /// there.
    /// </summary>
    public static string DorronoMessageName => "confirm_machining_start_response";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class ConfirmMachiningStartResponsePubSub
{
    /// <summary>
    /// A Session takes the reliable publish call, which has no qos parameter, so the qos argument
    /// reaches only other clients, where null becomes 0. Both paths return 0.
    /// </summary>
    public static int Publish(IRawMessageClient client, ConfirmMachiningStartResponse message, int? qos = null)
    {
        // A message with no present fields still publishes, as the bytes of {}.
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("confirm_machining_start_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, ConfirmMachiningStartResponse.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("confirm_machining_start_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, ConfirmMachiningStartResponse.DorronoEncoding, qos.GetValueOrDefault());
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<ConfirmMachiningStartResponse> callback)
    {
        // The callback runs only for payloads whose root is a JSON object. A non-object root is
        // dropped without notice, and invalid JSON makes FromJson throw inside this handler.
        return client.SubscribeRawName("confirm_machining_start_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded, so any bytes in the buffer past the
            // reported size are not parsed.
            var decoded = ConfirmMachiningStartResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded != null)
            {
                callback(decoded);
            }
        }, null);
    }
}
