/*
 * Describes one task package with seven optional fields: an id, a name, a package root, a preview
 * image path, an estimated total in seconds, a list of setup preview image paths and an in-use
 * flag. It serves both as an item inside ListTaskPackagesResponse.Tasks and as a message of its
 * own published on a global topic. Each value sits in a private field whose presence is tracked by
 * the IsValid flags; getters throw for absent values, and setters set the flag from whether the
 * value is non-null. ToDictionary, ToJson and the UTF-8 byte methods form the encode path, and
 * FromJson and FromDorronoPayloadBytes form the decode path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class TaskPackageSummary : IDorronoJsonPayload<TaskPackageSummary>, IDorronoPayload<TaskPackageSummary>, IDorronoTopicMessage<TaskPackageSummary>
{
    /// <summary>
    /// Backing values; each is meaningful only while its IsValid flag is true.
    /// </summary>
    private string _Task_id;
    private string _Task_name;
    private string _Package_root;
    private string _Preview_image_path;
    private double? _Est_seconds_total;
    private List<string> _Setup_preview_image_paths;
    private bool? _In_use;

    [JsonPropertyName("task_id")]
    public string Task_id
    {
        // Throws InvalidOperationException when Task_id was never set or decoded, so check
        // IsValid.Task_id first.
        get
        {
            if (!IsValid.Task_id)
            {
                throw new InvalidOperationException("TaskPackageSummary.Task_id is not present in this payload");
            }
            return _Task_id;
        }
        // Null clears the flag and removes the key from encoded output; the empty string counts as
        // present.
        set
        {
            _Task_id = value;
            IsValid.Task_id = value != null;
        }
    }
    [JsonPropertyName("task_name")]
    public string Task_name
    {
        get
        {
            if (!IsValid.Task_name)
            {
                throw new InvalidOperationException("TaskPackageSummary.Task_name is not present in this payload");
            }
            return _Task_name;
        }
        set
        {
            _Task_name = value;
            IsValid.Task_name = value != null;
        }
    }
    [JsonPropertyName("package_root")]
    public string Package_root
    {
        get
        {
            if (!IsValid.Package_root)
            {
                throw new InvalidOperationException("TaskPackageSummary.Package_root is not present in this payload");
            }
            return _Package_root;
        }
        set
        {
            _Package_root = value;
            IsValid.Package_root = value != null;
        }
    }
    [JsonPropertyName("preview_image_path")]
    public string Preview_image_path
    {
        get
        {
            if (!IsValid.Preview_image_path)
            {
                throw new InvalidOperationException("TaskPackageSummary.Preview_image_path is not present in this payload");
            }
            return _Preview_image_path;
        }
        set
        {
            _Preview_image_path = value;
            IsValid.Preview_image_path = value != null;
        }
    }
    [JsonPropertyName("est_seconds_total")]
    public double? Est_seconds_total
    {
        // As with the other fields, an absent estimate throws instead of returning null.
        get
        {
            if (!IsValid.Est_seconds_total)
            {
                throw new InvalidOperationException("TaskPackageSummary.Est_seconds_total is not present in this payload");
            }
            return _Est_seconds_total;
        }
        // Any double counts as present, including 0 and negative values; only null clears it.
        set
        {
            _Est_seconds_total = value;
            IsValid.Est_seconds_total = value.HasValue;
        }
    }
    [JsonPropertyName("setup_preview_image_paths")]
    public List<string> Setup_preview_image_paths
    {
        get
        {
            if (!IsValid.Setup_preview_image_paths)
            {
                throw new InvalidOperationException("TaskPackageSummary.Setup_preview_image_paths is not present in this payload");
            }
            return _Setup_preview_image_paths;
        }
        // The list is stored by reference, so later changes to the caller's list show up in this
        // message and in ToDictionary.
        set
        {
            _Setup_preview_image_paths = value;
            IsValid.Setup_preview_image_paths = value != null;
        }
    }
    [JsonPropertyName("in_use")]
    public bool? In_use
    {
        get
        {
            if (!IsValid.In_use)
            {
                throw new InvalidOperationException("TaskPackageSummary.In_use is not present in this payload");
            }
            return _In_use;
        }
        set
        {
            _In_use = value;
            IsValid.In_use = value.HasValue;
        }
    }

    [JsonPropertyName("is_valid")]
    public TaskPackageSummaryValidity IsValid { get; } = new TaskPackageSummaryValidity();

    /// <summary>
    /// Writes only present fields, so a summary built with just Task_id "a" encodes as
    /// {"task_id":"a"}. The paths list goes in as the list itself, and JsonSerializer writes it as
    /// a JSON array.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Task_id)
        {
            payload["task_id"] = Task_id;
        }
        if (IsValid.Task_name)
        {
            payload["task_name"] = Task_name;
        }
        if (IsValid.Package_root)
        {
            payload["package_root"] = Package_root;
        }
        if (IsValid.Preview_image_path)
        {
            payload["preview_image_path"] = Preview_image_path;
        }
        if (IsValid.Est_seconds_total)
        {
            payload["est_seconds_total"] = Est_seconds_total;
        }
        if (IsValid.Setup_preview_image_paths)
        {
            payload["setup_preview_image_paths"] = Setup_preview_image_paths;
        }
        if (IsValid.In_use)
        {
            payload["in_use"] = In_use;
        }
        return payload;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static TaskPackageSummary? FromJson(string json)
    {
        // Malformed JSON throws JsonException here. FromJson returns null only for valid JSON
        // whose root is not an object, which is what ListTaskPackagesResponse relies on to reject
        // an array item.
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var message = new TaskPackageSummary();
        // Every key decodes independently and a failure only leaves that one field absent; unknown
        // keys are ignored.
        if (document.RootElement.TryGetProperty("task_id", out var task_idElement))
        {
            try
            {
                var client_id = JsonSerializer.Deserialize<string>(task_idElement.GetRawText());
                // A JSON null yields a null string and is skipped, keeping the field absent.
                if (client_id != null)
                {
                    message.Task_id = client_id;
                    message.IsValid.Task_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("task_name", out var task_nameElement))
        {
            try
            {
                var client_name = JsonSerializer.Deserialize<string>(task_nameElement.GetRawText());
                if (client_name != null)
                {
                    message.Task_name = client_name;
                    message.IsValid.Task_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("package_root", out var package_rootElement))
        {
            try
            {
                var server_package_root = JsonSerializer.Deserialize<string>(package_rootElement.GetRawText());
                if (server_package_root != null)
                {
                    message.Package_root = server_package_root;
                    message.IsValid.Package_root = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("preview_image_path", out var preview_image_pathElement))
        {
            try
            {
                var server_path = JsonSerializer.Deserialize<string>(preview_image_pathElement.GetRawText());
                if (server_path != null)
                {
                    message.Preview_image_path = server_path;
                    message.IsValid.Preview_image_path = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("est_seconds_total", out var est_seconds_totalElement))
        {
            try
            {
                // Only JSON numbers are accepted: 12 gives 12.0, while "12", true or null throw
                // JsonException and leave the estimate absent.
                var client_seconds = JsonSerializer.Deserialize<double>(est_seconds_totalElement.GetRawText());
                message.Est_seconds_total = client_seconds;
                message.IsValid.Est_seconds_total = true;
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("setup_preview_image_paths", out var setup_preview_image_pathsElement))
        {
            try
            {
                // The whole list fails if any element is neither a string nor null: ["a",5] throws
                // and the field stays absent, while ["a",null] keeps a null entry.
                var values = JsonSerializer.Deserialize<List<string>>(setup_preview_image_pathsElement.GetRawText());
                if (values != null)
                {
                    message.Setup_preview_image_paths = values;
                    message.IsValid.Setup_preview_image_paths = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("in_use", out var in_useElement))
        {
            try
            {
                // Only JSON true or false is taken; 0, 1 or "true" throw and leave In_use absent.
                var server_in_use = JsonSerializer.Deserialize<bool>(in_useElement.GetRawText());
                message.In_use = server_in_use;
                message.IsValid.In_use = true;
            }
            catch (JsonException)
            {
            }
        }
        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static TaskPackageSummary? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static descriptors read by the pub/sub helper below, so that publishing and subscribing both
    /// use this name, the global route scope and JSON encoding.
    /// </summary>
    public static string DorronoMessageName => "task_package_summary";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}

public static class TaskPackageSummaryPubSub
{
    /// <summary>
    /// Encodes once and returns 0 on both paths. A Session goes through PublishReliableRawName,
    /// which takes no QoS argument, so qos only reaches other clients and defaults to 0 there.
    /// </summary>
    public static int Publish(IRawMessageClient client, TaskPackageSummary message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName(TaskPackageSummary.DorronoMessageName, TaskPackageSummary.DorronoRouteScope, payload, TaskPackageSummary.DorronoEncoding);
            return 0;
        }
        client.PublishRawName(TaskPackageSummary.DorronoMessageName, TaskPackageSummary.DorronoRouteScope, payload, TaskPackageSummary.DorronoEncoding, qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<TaskPackageSummary> callback)
    {
        return client.SubscribeRawName(TaskPackageSummary.DorronoMessageName, TaskPackageSummary.DorronoRouteScope, (topicName, payload, payloadSize, userData) =>
        {
            // Only the first payloadSize bytes are decoded. A decode that returns null is dropped
            // without a callback, while a JsonException from malformed text is not caught in this
            // handler.
            var decoded = TaskPackageSummary.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
            if (decoded != null)
            {
                callback(decoded);
            }
        }, null);
    }
}
