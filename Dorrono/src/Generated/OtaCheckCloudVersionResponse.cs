/*
 * Models one cloud version-check reply as optional fields, each paired with a presence flag in
 * IsValid, so a field missing from the JSON can be told apart from one that was sent. FromJson
 * fills the fields and flags from a JSON object. ToDictionary and ToJson write back only the
 * flagged fields, and the byte methods wrap both in UTF-8 for transport. The static Dorrono
 * properties describe how the message travels: its name, global scope, JSON encoding, QoS 0 and no
 * retain. OtaCheckCloudVersionResponsePubSub uses the byte methods to publish and receive the
 * message under that name.
 */
using System.Text.Json.Serialization;
using System.Text.Json;
using Dorrono;

namespace Dorrono.Generated;

/// <summary>
/// Every property follows one pattern. The getter throws InvalidOperationException when its flag is
/// clear instead of returning null. The setter stores the value and sets the flag to whether the
/// value is non-null, so assigning null makes the field absent and later reads throw.
/// </summary>
public sealed class OtaCheckCloudVersionResponse : IDorronoJsonPayload<OtaCheckCloudVersionResponse>, IDorronoTopicMessage<OtaCheckCloudVersionResponse>
{
    /// <summary>
    /// Backing fields hold the raw values, and the getters return them only while the matching
    /// IsValid flag is set.
    /// </summary>
    private bool? _Success;
    private uint? _Result;
    private string? _Message;
    private string? _App_type;
    private string? _Version;
    private string? _Description;
    private ulong? _Size_bytes;
    private string? _Sha256;
    private bool? _Is_force;
    private bool? _Require_confirm;
    /// <summary>
    /// For bool? fields, the setter marks both true and false as present and only null as absent,
    /// so false is a real value and not a missing one.
    /// </summary>
    [JsonPropertyName("success")]
    public bool? Success
    {
        get => IsValid.Success
            ? _Success
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Success is not present in this payload");
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    /// <summary>
    /// Result is unsigned, so a negative JSON number such as -1 fails in FromJson and leaves the
    /// field absent instead of wrapping around.
    /// </summary>
    [JsonPropertyName("result")]
    public uint? Result
    {
        get => IsValid.Result
            ? _Result
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Result is not present in this payload");
        set
        {
            _Result = value;
            IsValid.Result = value.HasValue;
        }
    }
    /// <summary>
    /// String fields use a null test for presence, so any non-null string counts as present and is
    /// written out.
    /// </summary>
    [JsonPropertyName("message")]
    public string? Message
    {
        get => IsValid.Message
            ? _Message
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Message is not present in this payload");
        set
        {
            _Message = value;
            IsValid.Message = value is not null;
        }
    }
    [JsonPropertyName("app_type")]
    public string? App_type
    {
        get => IsValid.App_type
            ? _App_type
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.App_type is not present in this payload");
        set
        {
            _App_type = value;
            IsValid.App_type = value is not null;
        }
    }
    [JsonPropertyName("version")]
    public string? Version
    {
        get => IsValid.Version
            ? _Version
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Version is not present in this payload");
        set
        {
            _Version = value;
            IsValid.Version = value is not null;
        }
    }
    [JsonPropertyName("description")]
    public string? Description
    {
        get => IsValid.Description
            ? _Description
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Description is not present in this payload");
        set
        {
            _Description = value;
            IsValid.Description = value is not null;
        }
    }
    /// <summary>
    /// Stored as ulong, so sizes beyond uint's range are accepted. Negative or fractional JSON
    /// numbers fail to parse and leave the field absent.
    /// </summary>
    [JsonPropertyName("size_bytes")]
    public ulong? Size_bytes
    {
        get => IsValid.Size_bytes
            ? _Size_bytes
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Size_bytes is not present in this payload");
        set
        {
            _Size_bytes = value;
            IsValid.Size_bytes = value.HasValue;
        }
    }
    /// <summary>
    /// Holds whatever string the JSON carried; nothing here checks its length or format.
    /// </summary>
    [JsonPropertyName("sha256")]
    public string? Sha256
    {
        get => IsValid.Sha256
            ? _Sha256
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Sha256 is not present in this payload");
        set
        {
            _Sha256 = value;
            IsValid.Sha256 = value is not null;
        }
    }
    [JsonPropertyName("is_force")]
    public bool? Is_force
    {
        get => IsValid.Is_force
            ? _Is_force
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Is_force is not present in this payload");
        set
        {
            _Is_force = value;
            IsValid.Is_force = value.HasValue;
        }
    }
    [JsonPropertyName("require_confirm")]
    public bool? Require_confirm
    {
        get => IsValid.Require_confirm
            ? _Require_confirm
            : throw new InvalidOperationException("OtaCheckCloudVersionResponse.Require_confirm is not present in this payload");
        set
        {
            _Require_confirm = value;
            IsValid.Require_confirm = value.HasValue;
        }
    }

    /// <summary>
    /// Builds a map keyed by the JSON names that holds only the flagged fields, so each getter call
    /// here is guarded and cannot throw. An object with no flags set yields an empty map, and
    /// ToJson then gives {}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            dictionary["success"] = Success;
        }
        if (IsValid.Result)
        {
            dictionary["result"] = Result;
        }
        if (IsValid.Message)
        {
            dictionary["message"] = Message;
        }
        if (IsValid.App_type)
        {
            dictionary["app_type"] = App_type;
        }
        if (IsValid.Version)
        {
            dictionary["version"] = Version;
        }
        if (IsValid.Description)
        {
            dictionary["description"] = Description;
        }
        if (IsValid.Size_bytes)
        {
            dictionary["size_bytes"] = Size_bytes;
        }
        if (IsValid.Sha256)
        {
            dictionary["sha256"] = Sha256;
        }
        if (IsValid.Is_force)
        {
            dictionary["is_force"] = Is_force;
        }
        if (IsValid.Require_confirm)
        {
            dictionary["require_confirm"] = Require_confirm;
        }
        return dictionary;
    }

    /// <summary>
    /// IsValid is not one of the dictionary keys, so its is_valid attribute plays no part in this
    /// output. Absent fields are left out rather than written as null.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Returns null when the root is not an object (for example [] or 42). Text that is not JSON at
    /// all makes JsonDocument.Parse throw JsonException. The subscribe handler below handles both
    /// outcomes.
    /// </summary>
    public static OtaCheckCloudVersionResponse? FromJson(string json)
    {
        // The using statement disposes the document at return, so each field is turned into a CLR
        // value before then.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        // Starts with every flag clear, so keys missing from the JSON stay absent and their
        // getters throw.
        var obj = new OtaCheckCloudVersionResponse();
        // Key lookup is case-sensitive, so "Success" would not match. Each field is parsed in its
        // own try/catch, so a bad value drops only that field: {"success":"yes","result":3} gives
        // Result 3 with Success absent.
        if (root.TryGetProperty("success", out var successElement))
        {
            try
            {
                // Deserialize<bool> throws JsonException on a JSON null or a string, and the empty
                // catch turns that into an absent field.
                var successValue = JsonSerializer.Deserialize<bool>(successElement.GetRawText());
                obj.Success = successValue;
                obj.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("result", out var resultElement))
        {
            try
            {
                var resultValue = JsonSerializer.Deserialize<uint>(resultElement.GetRawText());
                obj.Result = resultValue;
                obj.IsValid.Result = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                // A JSON null deserializes to a null string without throwing, so the null test,
                // not the catch, keeps message absent in that case. A number or object throws and
                // is caught.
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
        if (root.TryGetProperty("app_type", out var app_typeElement))
        {
            try
            {
                var app_typeValue = JsonSerializer.Deserialize<string>(app_typeElement.GetRawText());
                if (app_typeValue is not null)
                {
                    obj.App_type = app_typeValue;
                    obj.IsValid.App_type = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("version", out var versionElement))
        {
            try
            {
                var versionValue = JsonSerializer.Deserialize<string>(versionElement.GetRawText());
                if (versionValue is not null)
                {
                    obj.Version = versionValue;
                    obj.IsValid.Version = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("description", out var descriptionElement))
        {
            try
            {
                var descriptionValue = JsonSerializer.Deserialize<string>(descriptionElement.GetRawText());
                if (descriptionValue is not null)
                {
                    obj.Description = descriptionValue;
                    obj.IsValid.Description = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("size_bytes", out var size_bytesElement))
        {
            try
            {
                var size_bytesValue = JsonSerializer.Deserialize<ulong>(size_bytesElement.GetRawText());
                obj.Size_bytes = size_bytesValue;
                obj.IsValid.Size_bytes = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("sha256", out var sha256Element))
        {
            try
            {
                var sha256Value = JsonSerializer.Deserialize<string>(sha256Element.GetRawText());
                if (sha256Value is not null)
                {
                    obj.Sha256 = sha256Value;
                    obj.IsValid.Sha256 = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("is_force", out var is_forceElement))
        {
            try
            {
                var is_forceValue = JsonSerializer.Deserialize<bool>(is_forceElement.GetRawText());
                obj.Is_force = is_forceValue;
                obj.IsValid.Is_force = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("require_confirm", out var require_confirmElement))
        {
            try
            {
                var require_confirmValue = JsonSerializer.Deserialize<bool>(require_confirmElement.GetRawText());
                obj.Require_confirm = require_confirmValue;
                obj.IsValid.Require_confirm = true;
            }
            catch (JsonException)
            {
            }
        }
        // Returns the object even if no key matched, so {} gives a non-null result with every flag
        // clear.
        return obj;
    }

    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Decodes UTF-8 and then defers to FromJson, so it has the same null and JsonException
    /// outcomes.
    /// </summary>
    public static OtaCheckCloudVersionResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Publish and Subscribe below repeat this name and the global scope as literals, so a change
    /// here must be made there too.
    /// </summary>
    public static string DorronoMessageName => "ota_check_cloud_version_response";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;

    /// <summary>
    /// Get-only, so the flag object is never replaced. Its flags change only through the property
    /// setters and FromJson.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public OtaCheckCloudVersionResponseValidity IsValid { get; } = new();
}

/// <summary>
/// Topic helpers that send and receive this message under ota_check_cloud_version_response with
/// global scope.
/// </summary>
public static class OtaCheckCloudVersionResponsePubSub
{
    /// <summary>
    /// A Session client gets the reliable publish path and the qos argument is ignored. Any other
    /// client gets a plain publish, with qos defaulting to 0. Returns 0 on both paths, and
    /// exceptions from the client calls are not caught here.
    /// </summary>
    public static int Publish(IRawMessageClient client, OtaCheckCloudVersionResponse message, int? qos = null)
    {
        var encoded = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName("ota_check_cloud_version_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, encoded, OtaCheckCloudVersionResponse.DorronoEncoding);
            return 0;
        }
        client.PublishRawName("ota_check_cloud_version_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, encoded, OtaCheckCloudVersionResponse.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<OtaCheckCloudVersionResponse> callback)
    {
        // The handler keeps only the first payloadSize bytes of payload before decoding.
        return client.SubscribeRawName("ota_check_cloud_version_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (topicName, payload, payloadSize, userData) =>
        {
            OtaCheckCloudVersionResponse? decoded;
            // Malformed JSON is dropped by the catch and a non-object root by the null check, so
            // callback only ever receives decoded objects.
            try
            {
                decoded = OtaCheckCloudVersionResponse.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            }
            catch (JsonException)
            {
                return;
            }
            if (decoded is null)
            {
                return;
            }
            callback(decoded);
        });
    }
}
