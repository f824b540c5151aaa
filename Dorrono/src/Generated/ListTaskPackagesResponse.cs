/*
 * Holds the reply of the task-package listing service: a success flag, a text message, a root path
 * and a list of task summaries, each of them optional. As in the other generated messages, a
 * private field stores each value, a flags object marks which values are present, and getters
 * throw for absent values. Encoding turns each summary into its own dictionary, so the list
 * becomes a JSON array of objects. Decoding hands every array item back to
 * TaskPackageSummary.FromJson.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// One flag per field, set through the matching property setters or by FromJson.
/// </summary>
public sealed class ListTaskPackagesResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("task_package_root")]
    public bool Task_package_root { get; internal set; }
    [JsonPropertyName("tasks")]
    public bool Tasks { get; internal set; }
}

public sealed class ListTaskPackagesResponse : IDorronoJsonPayload<ListTaskPackagesResponse>, IDorronoPayload<ListTaskPackagesResponse>
{
    private bool? _Success;
    private string _Message;
    private string _Task_package_root;
    private List<TaskPackageSummary> _Tasks;

    [JsonPropertyName("success")]
    public bool? Success
    {
        // Throws InvalidOperationException when the flag is false, so a reply that omitted success
        // cannot be mistaken for false.
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException("ListTaskPackagesResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set
        {
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }
    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("ListTaskPackagesResponse.Message is not present in this payload");
            }
            return _Message;
        }
        // A null string clears the flag; an empty string counts as present.
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }
    [JsonPropertyName("task_package_root")]
    public string Task_package_root
    {
        get
        {
            if (!IsValid.Task_package_root)
            {
                throw new InvalidOperationException("ListTaskPackagesResponse.Task_package_root is not present in this payload");
            }
            return _Task_package_root;
        }
        set
        {
            _Task_package_root = value;
            IsValid.Task_package_root = value != null;
        }
    }
    [JsonPropertyName("tasks")]
    public List<TaskPackageSummary> Tasks
    {
        get
        {
            if (!IsValid.Tasks)
            {
                throw new InvalidOperationException("ListTaskPackagesResponse.Tasks is not present in this payload");
            }
            return _Tasks;
        }
        set
        {
            _Tasks = value;
            IsValid.Tasks = value != null;
        }
    }

    [JsonPropertyName("is_valid")]
    public ListTaskPackagesResponseValidity IsValid { get; } = new ListTaskPackagesResponseValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            payload["success"] = Success;
        }
        if (IsValid.Message)
        {
            payload["message"] = Message;
        }
        if (IsValid.Task_package_root)
        {
            payload["task_package_root"] = Task_package_root;
        }
        // Each summary goes through its own ToDictionary, so only its present fields appear in the
        // nested objects.
        if (IsValid.Tasks && Tasks != null)
        {
            var taskarr = new List<object?>();
            foreach (var v in Tasks)
            {
                taskarr.Add(v.ToDictionary());
            }
            payload["tasks"] = taskarr;
        }
        return payload;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static ListTaskPackagesResponse? FromJson(string json)
    {
        // Malformed JSON throws JsonException from here, and FromDorronoPayloadBytes passes it on.
        // A valid non-object root returns null, which Call turns into InvalidOperationException.
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var message = new ListTaskPackagesResponse();
        if (document.RootElement.TryGetProperty("success", out var successElement))
        {
            try
            {
                // Only JSON true or false is taken; other kinds such as 1, "true" or null throw
                // JsonException and leave Success absent.
                var success = JsonSerializer.Deserialize<bool>(successElement.GetRawText());
                message.Success = success;
                message.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var server_message = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                // A JSON null decodes to a null string and is skipped, so the field stays absent
                // rather than present with null.
                if (server_message != null)
                {
                    message.Message = server_message;
                    message.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("task_package_root", out var task_package_rootElement))
        {
            try
            {
                var taskPackageRoot = JsonSerializer.Deserialize<string>(task_package_rootElement.GetRawText());
                if (taskPackageRoot != null)
                {
                    message.Task_package_root = taskPackageRoot;
                    message.IsValid.Task_package_root = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (document.RootElement.TryGetProperty("tasks", out var tasksElement))
        {
            // A non-array value, such as an object or a string, leaves Tasks absent.
            if (tasksElement.ValueKind == JsonValueKind.Array)
            {
                var values = new List<TaskPackageSummary>();
                var allDecoded = true;
                // The list is all or nothing. For [{"task_id":"a"},7] the first item decodes, but
                // 7 is not an object, so FromJson returns null, the loop stops and Tasks stays
                // absent. An item with bad fields still counts as decoded, with those fields
                // absent, and an empty array gives an empty list that is present.
                foreach (var item in tasksElement.EnumerateArray())
                {
                    var value = TaskPackageSummary.FromJson(item.GetRawText());
                    if (value == null)
                    {
                        allDecoded = false;
                        break;
                    }
                    values.Add(value);
                }
                if (allDecoded)
                {
                    message.Tasks = values;
                    message.IsValid.Tasks = true;
                }
            }
        }
        return message;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static ListTaskPackagesResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}
