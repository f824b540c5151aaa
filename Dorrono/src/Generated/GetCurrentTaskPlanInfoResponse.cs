/*
 * Holds one get_current_task_plan_info_response message whose fields may each be present or
 * absent, and converts it to and from JSON text and UTF-8 bytes. Each field keeps its value in a
 * nullable backing field and its presence in a flag on IsValid. Setters update both, and getters
 * throw when the flag is clear. ToDictionary collects only present fields, turning the two nested
 * lists into per-item dictionaries, and ToJson serializes that map; FromJson reads a JSON object
 * field by field, keeping only the fields that convert. The byte methods wrap ToJson and FromJson
 * in UTF-8, and static members report the message name and transport settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// All state lives in the backing fields below plus the IsValid object, so anything that copies or
/// compares instances has to account for both.
/// </summary>
public sealed class GetCurrentTaskPlanInfoResponse : IDorronoJsonPayload<GetCurrentTaskPlanInfoResponse>, IDorronoPayload<GetCurrentTaskPlanInfoResponse>
{
    /// <summary>
    /// Backing fields hold raw values only. Whether a field counts as present is decided by the
    /// matching IsValid flag, so code inside the class that reads one of these directly skips the
    /// presence check the properties enforce.
    /// </summary>
    private bool? _Success;
    private string? _Message;
    private string? _Task_name;
    private string? _Package_root;
    private string? _Preview_image_path;
    private double? _Est_seconds_total;
    private bool? _Tool_check_available;
    private bool? _Tool_check_passed;
    /// <summary>
    /// The two lists of message types (this one and _Machine_tools) are converted item by item in
    /// ToDictionary and FromJson. The plain string lists are handed to the serializer whole.
    /// </summary>
    private List<MachiningToolCheckItem>? _Tool_checks;
    private bool? _Accessory_check_available;
    private bool? _Accessory_check_passed;
    /// <summary>
    /// Numeric codes are kept as the unsigned numbers the JSON carries. Nothing in this type maps
    /// them to names or checks their range.
    /// </summary>
    private uint? _File_cooling_mode;
    private bool? _File_dust_collection_required;
    private bool? _Machine_dust_collection_available;
    private bool? _Machine_air_cooling_available;
    private bool? _Machine_liquid_cooling_available;
    private List<string>? _Missing_accessory_ids;
    private uint? _Precheck_issue_flags;
    private List<MachineToolSlotItem>? _Machine_tools;
    private List<string>? _Process_type;
    private List<string>? _Stock_type;
    private List<string>? _Machining_speed;
    private List<string>? _Setup_names;
    private uint? _Start_setup_index;
    private uint? _Setup_total;

    /// <summary>
    /// A get-only property created once with the instance, so presence flags can be changed but the
    /// flag object itself is never replaced. Setters and FromJson both write to it.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public GetCurrentTaskPlanInfoResponseValidity IsValid { get; } = new GetCurrentTaskPlanInfoResponseValidity();

    /// <summary>
    /// The JsonPropertyName attributes only take effect if an instance is handed to JsonSerializer
    /// directly, and then every absent field's getter would throw. ToJson and FromJson use their
    /// own string keys, so renaming a key means changing the attribute, ToDictionary and FromJson
    /// together.
    /// </summary>
    [JsonPropertyName("success")]
    public bool? Success
    {
        // Throws instead of returning null so an absent field can't be mistaken for a present one.
        // Callers unsure of presence should test IsValid.Success first.
        get
        {
            if (!IsValid.Success)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Success is not present in this payload");
            }

            return _Success;
        }
        set
        {
            // Assigning null clears the flag, so Success = null makes the field absent and later
            // reads throw. Assigning false keeps it present, because HasValue is true.
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Message is not present in this payload");
            }

            return _Message;
        }
        set
        {
            // For reference-typed fields, presence means non-null. Any string, including an empty
            // one, is present and is written by ToDictionary.
            _Message = value;
            IsValid.Message = value is not null;
        }
    }

    [JsonPropertyName("task_name")]
    public string? Task_name
    {
        get
        {
            if (!IsValid.Task_name)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Task_name is not present in this payload");
            }

            return _Task_name;
        }
        set
        {
            _Task_name = value;
            IsValid.Task_name = value is not null;
        }
    }

    [JsonPropertyName("package_root")]
    public string? Package_root
    {
        get
        {
            if (!IsValid.Package_root)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Package_root is not present in this payload");
            }

            return _Package_root;
        }
        set
        {
            _Package_root = value;
            IsValid.Package_root = value is not null;
        }
    }

    [JsonPropertyName("preview_image_path")]
    public string? Preview_image_path
    {
        get
        {
            if (!IsValid.Preview_image_path)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Preview_image_path is not present in this payload");
            }

            return _Preview_image_path;
        }
        set
        {
            _Preview_image_path = value;
            IsValid.Preview_image_path = value is not null;
        }
    }

    [JsonPropertyName("est_seconds_total")]
    public double? Est_seconds_total
    {
        get
        {
            // Same guard as Success: reading before a value is set or parsed throws
            // InvalidOperationException instead of returning null.
            if (!IsValid.Est_seconds_total)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Est_seconds_total is not present in this payload");
            }

            return _Est_seconds_total;
        }
        set
        {
            // A value of 0.0 is present like any other number. No sign or range check is applied,
            // and only null clears the flag.
            _Est_seconds_total = value;
            IsValid.Est_seconds_total = value.HasValue;
        }
    }

    [JsonPropertyName("tool_check_available")]
    public bool? Tool_check_available
    {
        get
        {
            if (!IsValid.Tool_check_available)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Tool_check_available is not present in this payload");
            }

            return _Tool_check_available;
        }
        set
        {
            _Tool_check_available = value;
            IsValid.Tool_check_available = value.HasValue;
        }
    }

    [JsonPropertyName("tool_check_passed")]
    public bool? Tool_check_passed
    {
        get
        {
            if (!IsValid.Tool_check_passed)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Tool_check_passed is not present in this payload");
            }

            return _Tool_check_passed;
        }
        set
        {
            _Tool_check_passed = value;
            IsValid.Tool_check_passed = value.HasValue;
        }
    }

    [JsonPropertyName("tool_checks")]
    public List<MachiningToolCheckItem>? Tool_checks
    {
        // Returns the stored list itself, so adding or removing items through this reference
        // changes what ToDictionary later emits without touching the flag.
        get
        {
            if (!IsValid.Tool_checks)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Tool_checks is not present in this payload");
            }

            return _Tool_checks;
        }
        set
        {
            // An empty list is non-null and therefore present. ToDictionary then writes an empty
            // array rather than omitting the key.
            _Tool_checks = value;
            IsValid.Tool_checks = value is not null;
        }
    }

    [JsonPropertyName("accessory_check_available")]
    public bool? Accessory_check_available
    {
        get
        {
            if (!IsValid.Accessory_check_available)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Accessory_check_available is not present in this payload");
            }

            return _Accessory_check_available;
        }
        set
        {
            _Accessory_check_available = value;
            IsValid.Accessory_check_available = value.HasValue;
        }
    }

    [JsonPropertyName("accessory_check_passed")]
    public bool? Accessory_check_passed
    {
        get
        {
            if (!IsValid.Accessory_check_passed)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Accessory_check_passed is not present in this payload");
            }

            return _Accessory_check_passed;
        }
        set
        {
            _Accessory_check_passed = value;
            IsValid.Accessory_check_passed = value.HasValue;
        }
    }

    [JsonPropertyName("file_cooling_mode")]
    public uint? File_cooling_mode
    {
        get
        {
            if (!IsValid.File_cooling_mode)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.File_cooling_mode is not present in this payload");
            }

            return _File_cooling_mode;
        }
        set
        {
            _File_cooling_mode = value;
            IsValid.File_cooling_mode = value.HasValue;
        }
    }

    [JsonPropertyName("file_dust_collection_required")]
    public bool? File_dust_collection_required
    {
        get
        {
            if (!IsValid.File_dust_collection_required)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.File_dust_collection_required is not present in this payload");
            }

            return _File_dust_collection_required;
        }
        set
        {
            _File_dust_collection_required = value;
            IsValid.File_dust_collection_required = value.HasValue;
        }
    }

    [JsonPropertyName("machine_dust_collection_available")]
    public bool? Machine_dust_collection_available
    {
        get
        {
            if (!IsValid.Machine_dust_collection_available)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Machine_dust_collection_available is not present in this payload");
            }

            return _Machine_dust_collection_available;
        }
        set
        {
            _Machine_dust_collection_available = value;
            IsValid.Machine_dust_collection_available = value.HasValue;
        }
    }

    [JsonPropertyName("machine_air_cooling_available")]
    public bool? Machine_air_cooling_available
    {
        get
        {
            if (!IsValid.Machine_air_cooling_available)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Machine_air_cooling_available is not present in this payload");
            }

            return _Machine_air_cooling_available;
        }
        set
        {
            _Machine_air_cooling_available = value;
            IsValid.Machine_air_cooling_available = value.HasValue;
        }
    }

    [JsonPropertyName("machine_liquid_cooling_available")]
    public bool? Machine_liquid_cooling_available
    {
        get
        {
            if (!IsValid.Machine_liquid_cooling_available)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Machine_liquid_cooling_available is not present in this payload");
            }

            return _Machine_liquid_cooling_available;
        }
        set
        {
            _Machine_liquid_cooling_available = value;
            IsValid.Machine_liquid_cooling_available = value.HasValue;
        }
    }

    [JsonPropertyName("missing_accessory_ids")]
    public List<string>? Missing_accessory_ids
    {
        get
        {
            if (!IsValid.Missing_accessory_ids)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Missing_accessory_ids is not present in this payload");
            }

            return _Missing_accessory_ids;
        }
        set
        {
            _Missing_accessory_ids = value;
            IsValid.Missing_accessory_ids = value is not null;
        }
    }

    /// <summary>
    /// Stored as a plain unsigned number. No bit of it is interpreted anywhere in this type.
    /// </summary>
    [JsonPropertyName("precheck_issue_flags")]
    public uint? Precheck_issue_flags
    {
        get
        {
            if (!IsValid.Precheck_issue_flags)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Precheck_issue_flags is not present in this payload");
            }

            return _Precheck_issue_flags;
        }
        set
        {
            _Precheck_issue_flags = value;
            IsValid.Precheck_issue_flags = value.HasValue;
        }
    }

    [JsonPropertyName("machine_tools")]
    public List<MachineToolSlotItem>? Machine_tools
    {
        get
        {
            if (!IsValid.Machine_tools)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Machine_tools is not present in this payload");
            }

            return _Machine_tools;
        }
        set
        {
            _Machine_tools = value;
            IsValid.Machine_tools = value is not null;
        }
    }

    /// <summary>
    /// Process_type, Stock_type and Machining_speed are lists of strings. Any number of entries,
    /// including zero, counts as present, and no entry is checked against a fixed set.
    /// </summary>
    [JsonPropertyName("process_type")]
    public List<string>? Process_type
    {
        get
        {
            if (!IsValid.Process_type)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Process_type is not present in this payload");
            }

            return _Process_type;
        }
        set
        {
            _Process_type = value;
            IsValid.Process_type = value is not null;
        }
    }

    [JsonPropertyName("stock_type")]
    public List<string>? Stock_type
    {
        get
        {
            if (!IsValid.Stock_type)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Stock_type is not present in this payload");
            }

            return _Stock_type;
        }
        set
        {
            _Stock_type = value;
            IsValid.Stock_type = value is not null;
        }
    }

    [JsonPropertyName("machining_speed")]
    public List<string>? Machining_speed
    {
        get
        {
            if (!IsValid.Machining_speed)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Machining_speed is not present in this payload");
            }

            return _Machining_speed;
        }
        set
        {
            _Machining_speed = value;
            IsValid.Machining_speed = value is not null;
        }
    }

    [JsonPropertyName("setup_names")]
    public List<string>? Setup_names
    {
        get
        {
            if (!IsValid.Setup_names)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Setup_names is not present in this payload");
            }

            return _Setup_names;
        }
        set
        {
            _Setup_names = value;
            IsValid.Setup_names = value is not null;
        }
    }

    [JsonPropertyName("start_setup_index")]
    public uint? Start_setup_index
    {
        // No code here relates Start_setup_index to Setup_total or to the length of Setup_names. A
        // caller using it as an index must bound it first.
        get
        {
            if (!IsValid.Start_setup_index)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Start_setup_index is not present in this payload");
            }

            return _Start_setup_index;
        }
        set
        {
            _Start_setup_index = value;
            IsValid.Start_setup_index = value.HasValue;
        }
    }

    [JsonPropertyName("setup_total")]
    public uint? Setup_total
    {
        get
        {
            if (!IsValid.Setup_total)
            {
                throw new InvalidOperationException(
                    "GetCurrentTaskPlanInfoResponse.Setup_total is not present in this payload");
            }

            return _Setup_total;
        }
        set
        {
            _Setup_total = value;
            IsValid.Setup_total = value.HasValue;
        }
    }

    /// <summary>
    /// Builds a map keyed by the JSON names and adds an entry only when its flag is set, so absent
    /// fields produce no key at all rather than a null value. Each guarded read goes through the
    /// getter, which can't throw here because the flag was just checked. Example: with only Success
    /// = true and Setup_total = 3 set, the result holds exactly the keys success and setup_total.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var data = new Dictionary<string, object?>();
        if (IsValid.Success)
        {
            data["success"] = Success;
        }

        if (IsValid.Message)
        {
            data["message"] = Message;
        }

        if (IsValid.Task_name)
        {
            data["task_name"] = Task_name;
        }

        if (IsValid.Package_root)
        {
            data["package_root"] = Package_root;
        }

        if (IsValid.Preview_image_path)
        {
            data["preview_image_path"] = Preview_image_path;
        }

        if (IsValid.Est_seconds_total)
        {
            data["est_seconds_total"] = Est_seconds_total;
        }

        if (IsValid.Tool_check_available)
        {
            data["tool_check_available"] = Tool_check_available;
        }

        if (IsValid.Tool_check_passed)
        {
            data["tool_check_passed"] = Tool_check_passed;
        }

        // The null test keeps the loop from running on a flag that is set without a list. Each
        // element becomes its own ToDictionary result, so the output contains nested maps rather
        // than MachiningToolCheckItem objects.
        if (IsValid.Tool_checks && Tool_checks is not null)
        {
            var tool_checksList = new List<object?>();
            foreach (var item in Tool_checks)
            {
                tool_checksList.Add(item.ToDictionary());
            }

            data["tool_checks"] = tool_checksList;
        }

        if (IsValid.Accessory_check_available)
        {
            data["accessory_check_available"] = Accessory_check_available;
        }

        if (IsValid.Accessory_check_passed)
        {
            data["accessory_check_passed"] = Accessory_check_passed;
        }

        if (IsValid.File_cooling_mode)
        {
            data["file_cooling_mode"] = File_cooling_mode;
        }

        if (IsValid.File_dust_collection_required)
        {
            data["file_dust_collection_required"] = File_dust_collection_required;
        }

        if (IsValid.Machine_dust_collection_available)
        {
            data["machine_dust_collection_available"] = Machine_dust_collection_available;
        }

        if (IsValid.Machine_air_cooling_available)
        {
            data["machine_air_cooling_available"] = Machine_air_cooling_available;
        }

        if (IsValid.Machine_liquid_cooling_available)
        {
            data["machine_liquid_cooling_available"] = Machine_liquid_cooling_available;
        }

        if (IsValid.Missing_accessory_ids)
        {
            // String lists are stored as the same List instance, not a copy, so changing the list
            // in the returned map also changes this message.
            data["missing_accessory_ids"] = Missing_accessory_ids;
        }

        if (IsValid.Precheck_issue_flags)
        {
            data["precheck_issue_flags"] = Precheck_issue_flags;
        }

        // Handled like tool_checks, with each MachineToolSlotItem turned into its own map. A
        // present empty list gives an empty array.
        if (IsValid.Machine_tools && Machine_tools is not null)
        {
            var machine_toolsList = new List<object?>();
            foreach (var item in Machine_tools)
            {
                machine_toolsList.Add(item.ToDictionary());
            }

            data["machine_tools"] = machine_toolsList;
        }

        if (IsValid.Process_type)
        {
            data["process_type"] = Process_type;
        }

        if (IsValid.Stock_type)
        {
            data["stock_type"] = Stock_type;
        }

        if (IsValid.Machining_speed)
        {
            data["machining_speed"] = Machining_speed;
        }

        if (IsValid.Setup_names)
        {
            data["setup_names"] = Setup_names;
        }

        if (IsValid.Start_setup_index)
        {
            data["start_setup_index"] = Start_setup_index;
        }

        if (IsValid.Setup_total)
        {
            data["setup_total"] = Setup_total;
        }

        return data;
    }

    /// <summary>
    /// Serializes the dictionary rather than the object, so keys come from the literals in
    /// ToDictionary, absent fields are omitted, the is_valid object is not written and no throwing
    /// getter is called.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null when the text parses but its root is not an object, such as an array or a
    /// number. Malformed text is not caught, so the JsonException from JsonDocument.Parse reaches
    /// the caller. Fields are read independently: unknown keys are ignored, and a field that fails
    /// to convert stays absent without affecting the others.
    /// </summary>
    public static GetCurrentTaskPlanInfoResponse? FromJson(string json)
    {
        // The using declaration disposes the document when the method returns. Every value is
        // copied out through GetRawText and deserialized before then, so the returned message
        // keeps no JsonElement tied to the document.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var msg = new GetCurrentTaskPlanInfoResponse();
        if (root.TryGetProperty("success", out var field_success))
        {
            try
            {
                // Scalars are deserialized into non-nullable types, so a JSON null or a quoted
                // "true" throws JsonException. The empty catch swallows it and leaves Success
                // absent. Example: {"success": 1} gives a message whose Success getter throws.
                var value_success = JsonSerializer.Deserialize<bool>(field_success.GetRawText());
                msg.Success = value_success;
                msg.IsValid.Success = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("message", out var field_message))
        {
            try
            {
                var value_message = JsonSerializer.Deserialize<string>(field_message.GetRawText());
                // A JSON null deserializes to a null string without throwing. This test is what
                // keeps "message": null from marking the field present.
                if (value_message is not null)
                {
                    msg.Message = value_message;
                    msg.IsValid.Message = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("task_name", out var field_task_name))
        {
            try
            {
                var value_task_name = JsonSerializer.Deserialize<string>(field_task_name.GetRawText());
                if (value_task_name is not null)
                {
                    msg.Task_name = value_task_name;
                    msg.IsValid.Task_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("package_root", out var field_package_root))
        {
            try
            {
                var value_package_root = JsonSerializer.Deserialize<string>(field_package_root.GetRawText());
                if (value_package_root is not null)
                {
                    msg.Package_root = value_package_root;
                    msg.IsValid.Package_root = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("preview_image_path", out var field_preview_image_path))
        {
            try
            {
                var value_preview_image_path = JsonSerializer.Deserialize<string>(field_preview_image_path.GetRawText());
                if (value_preview_image_path is not null)
                {
                    msg.Preview_image_path = value_preview_image_path;
                    msg.IsValid.Preview_image_path = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("est_seconds_total", out var field_est_seconds_total))
        {
            try
            {
                // Accepts any JSON number the serializer reads as a double. An integer such as 120
                // is stored as 120.0 and written back as a number.
                var value_est_seconds_total = JsonSerializer.Deserialize<double>(field_est_seconds_total.GetRawText());
                msg.Est_seconds_total = value_est_seconds_total;
                msg.IsValid.Est_seconds_total = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("tool_check_available", out var field_tool_check_available))
        {
            try
            {
                var value_tool_check_available = JsonSerializer.Deserialize<bool>(field_tool_check_available.GetRawText());
                msg.Tool_check_available = value_tool_check_available;
                msg.IsValid.Tool_check_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("tool_check_passed", out var field_tool_check_passed))
        {
            try
            {
                var value_tool_check_passed = JsonSerializer.Deserialize<bool>(field_tool_check_passed.GetRawText());
                msg.Tool_check_passed = value_tool_check_passed;
                msg.IsValid.Tool_check_passed = true;
            }
            catch (JsonException)
            {
            }
        }

        // Only a JSON array is considered. Any other value kind for tool_checks, including null,
        // is skipped silently and leaves the field absent.
        if (root.TryGetProperty("tool_checks", out var field_tool_checks) &&
            field_tool_checks.ValueKind == JsonValueKind.Array)
        {
            var value_tool_checks = new List<MachiningToolCheckItem>();
            // The list is all-or-nothing. The first element for which
            // MachiningToolCheckItem.FromJson returns null stops the loop, and nothing collected
            // so far is kept. Example: three elements where the second yields null leave
            // Tool_checks absent, not holding one item. An empty array passes and gives a present,
            // empty list.
            var valid_value_tool_checks = true;
            foreach (var element in field_tool_checks.EnumerateArray())
            {
                // Unlike the scalar fields, no try/catch surrounds this call, so any exception it
                // raises leaves FromJson instead of being swallowed.
                var item = MachiningToolCheckItem.FromJson(element.GetRawText());
                if (item is null)
                {
                    valid_value_tool_checks = false;
                    break;
                }

                value_tool_checks.Add(item);
            }

            if (valid_value_tool_checks)
            {
                msg.Tool_checks = value_tool_checks;
                msg.IsValid.Tool_checks = true;
            }
        }

        if (root.TryGetProperty("accessory_check_available", out var field_accessory_check_available))
        {
            try
            {
                var value_accessory_check_available = JsonSerializer.Deserialize<bool>(field_accessory_check_available.GetRawText());
                msg.Accessory_check_available = value_accessory_check_available;
                msg.IsValid.Accessory_check_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("accessory_check_passed", out var field_accessory_check_passed))
        {
            try
            {
                var value_accessory_check_passed = JsonSerializer.Deserialize<bool>(field_accessory_check_passed.GetRawText());
                msg.Accessory_check_passed = value_accessory_check_passed;
                msg.IsValid.Accessory_check_passed = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("file_cooling_mode", out var field_file_cooling_mode))
        {
            try
            {
                // A value the serializer can't read as a uint throws JsonException and leaves
                // File_cooling_mode absent, while earlier and later fields are still read.
                var value_file_cooling_mode = JsonSerializer.Deserialize<uint>(field_file_cooling_mode.GetRawText());
                msg.File_cooling_mode = value_file_cooling_mode;
                msg.IsValid.File_cooling_mode = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("file_dust_collection_required", out var field_file_dust_collection_required))
        {
            try
            {
                var value_file_dust_collection_required = JsonSerializer.Deserialize<bool>(field_file_dust_collection_required.GetRawText());
                msg.File_dust_collection_required = value_file_dust_collection_required;
                msg.IsValid.File_dust_collection_required = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("machine_dust_collection_available", out var field_machine_dust_collection_available))
        {
            try
            {
                var value_machine_dust_collection_available = JsonSerializer.Deserialize<bool>(field_machine_dust_collection_available.GetRawText());
                msg.Machine_dust_collection_available = value_machine_dust_collection_available;
                msg.IsValid.Machine_dust_collection_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("machine_air_cooling_available", out var field_machine_air_cooling_available))
        {
            try
            {
                var value_machine_air_cooling_available = JsonSerializer.Deserialize<bool>(field_machine_air_cooling_available.GetRawText());
                msg.Machine_air_cooling_available = value_machine_air_cooling_available;
                msg.IsValid.Machine_air_cooling_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("machine_liquid_cooling_available", out var field_machine_liquid_cooling_available))
        {
            try
            {
                var value_machine_liquid_cooling_available = JsonSerializer.Deserialize<bool>(field_machine_liquid_cooling_available.GetRawText());
                msg.Machine_liquid_cooling_available = value_machine_liquid_cooling_available;
                msg.IsValid.Machine_liquid_cooling_available = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("missing_accessory_ids", out var field_missing_accessory_ids))
        {
            try
            {
                // The whole array must deserialize as strings: one number inside it throws and
                // drops the field entirely. A JSON null gives a null list and is also left absent,
                // while a null element inside the array is kept as a null entry.
                var value_missing_accessory_ids = JsonSerializer.Deserialize<List<string>>(field_missing_accessory_ids.GetRawText());
                if (value_missing_accessory_ids is not null)
                {
                    msg.Missing_accessory_ids = value_missing_accessory_ids;
                    msg.IsValid.Missing_accessory_ids = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("precheck_issue_flags", out var field_precheck_issue_flags))
        {
            try
            {
                var value_precheck_issue_flags = JsonSerializer.Deserialize<uint>(field_precheck_issue_flags.GetRawText());
                msg.Precheck_issue_flags = value_precheck_issue_flags;
                msg.IsValid.Precheck_issue_flags = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("machine_tools", out var field_machine_tools) &&
            field_machine_tools.ValueKind == JsonValueKind.Array)
        {
            var value_machine_tools = new List<MachineToolSlotItem>();
            var valid_value_machine_tools = true;
            foreach (var element in field_machine_tools.EnumerateArray())
            {
                // Each element is parsed by MachineToolSlotItem.FromJson, with the same
                // stop-on-null rule as tool_checks. A single unreadable slot discards the whole
                // list.
                var item = MachineToolSlotItem.FromJson(element.GetRawText());
                if (item is null)
                {
                    valid_value_machine_tools = false;
                    break;
                }

                value_machine_tools.Add(item);
            }

            if (valid_value_machine_tools)
            {
                msg.Machine_tools = value_machine_tools;
                msg.IsValid.Machine_tools = true;
            }
        }

        if (root.TryGetProperty("process_type", out var field_process_type))
        {
            try
            {
                var value_process_type = JsonSerializer.Deserialize<List<string>>(field_process_type.GetRawText());
                if (value_process_type is not null)
                {
                    msg.Process_type = value_process_type;
                    msg.IsValid.Process_type = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("stock_type", out var field_stock_type))
        {
            try
            {
                var value_stock_type = JsonSerializer.Deserialize<List<string>>(field_stock_type.GetRawText());
                if (value_stock_type is not null)
                {
                    msg.Stock_type = value_stock_type;
                    msg.IsValid.Stock_type = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("machining_speed", out var field_machining_speed))
        {
            try
            {
                var value_machining_speed = JsonSerializer.Deserialize<List<string>>(field_machining_speed.GetRawText());
                if (value_machining_speed is not null)
                {
                    msg.Machining_speed = value_machining_speed;
                    msg.IsValid.Machining_speed = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("setup_names", out var field_setup_names))
        {
            try
            {
                var value_setup_names = JsonSerializer.Deserialize<List<string>>(field_setup_names.GetRawText());
                if (value_setup_names is not null)
                {
                    msg.Setup_names = value_setup_names;
                    msg.IsValid.Setup_names = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("start_setup_index", out var field_start_setup_index))
        {
            try
            {
                // Read with no check against setup_total or the setup_names array, so the pair can
                // disagree after parsing.
                var value_start_setup_index = JsonSerializer.Deserialize<uint>(field_start_setup_index.GetRawText());
                msg.Start_setup_index = value_start_setup_index;
                msg.IsValid.Start_setup_index = true;
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("setup_total", out var field_setup_total))
        {
            try
            {
                var value_setup_total = JsonSerializer.Deserialize<uint>(field_setup_total.GetRawText());
                msg.Setup_total = value_setup_total;
                msg.IsValid.Setup_total = true;
            }
            catch (JsonException)
            {
            }
        }

        // The message is returned even when no key matched, so {} yields a non-null instance with
        // no field set by this method. Callers must test IsValid rather than null to find out what
        // arrived.
        return msg;
    }

    /// <summary>
    /// Encodes ToJson's text as UTF-8 without a byte-order mark. FromDorronoPayloadBytes reverses
    /// it, so scalar and string-list fields that were present come back present after a round trip.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Encoding.UTF8.GetString replaces invalid byte sequences instead of rejecting them, so bad
    /// bytes show up as altered strings or a JSON parse error. A null array throws
    /// ArgumentNullException before parsing.
    /// </summary>
    public static GetCurrentTaskPlanInfoResponse? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Static, like the members after it, so the name and delivery settings can be read from the
    /// type without an instance.
    /// </summary>
    public static string DorronoMessageName => "get_current_task_plan_info_response";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    /// <summary>
    /// Declares JSON encoding, which matches ToDorronoPayloadBytes. Changing one without the other
    /// makes peers misread the payload.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    /// <summary>
    /// Direction, QoS and retain are fixed constants, so every call for this type reports the same
    /// empty direction, QoS 0 and no retain.
    /// </summary>
    public static string DorronoDirection => "";

    public static uint DorronoQos => 0;

    public static bool DorronoRetain => false;
}
