namespace Dorrono.Generated;

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// FromJson starts from a fresh instance and raises a flag only for each key it decodes. It never
/// lowers one, so for every key it skips, the result shows whatever state a new IsValid starts
/// with.
/// </summary>
public sealed class MachineStatus : IDorronoJsonPayload<MachineStatus>, IDorronoPayload<MachineStatus>, IDorronoTopicMessage<MachineStatus>
{
    // IsValid container for presence tracking
    [JsonPropertyName("is_valid")]
    public MachineStatusValidity IsValid { get; } = new();

    /// <summary>
    /// Each property below keeps its value in a private field like this one and its presence in the
    /// matching IsValid flag. If the flag is later lowered, the field keeps its value but the
    /// getter stops returning it.
    /// </summary>
    private global::Dorrono.Generated.RosHeader _Header = default!;

    /// <summary>
    /// These JSON names match the keys that ToDictionary writes and FromJson reads by hand. ToJson
    /// serializes the dictionary, not this object, so editing an attribute alone does not change
    /// the key on the wire.
    /// </summary>
    [JsonPropertyName("header")]
    public global::Dorrono.Generated.RosHeader Header
    {
        get
        {
            // A header reads as absent until a setter or FromJson raises this flag. Code that may
            // receive a partial message should test IsValid.Header before reading, rather than
            // rely on catching the exception.
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("MachineStatus.Header is not present in this payload");
            }
            return _Header;
        }
        set
        {
            _Header = value;
            // Assigning null stores null and lowers the flag, so setting null marks the header
            // absent again and later reads throw. Any non-null header raises the flag.
            IsValid.Header = value != null;
        }
    }
    /// <summary>
    /// Value-type fields are declared nullable so that null can stand for absent; the setter turns
    /// that into the presence flag.
    /// </summary>
    private uint? _Operational_state = default!;

    [JsonPropertyName("operational_state")]
    public uint? Operational_state
    {
        // The getter still returns uint? even though, once the flag check passes after a normal
        // set, it holds a value; callers read .Value or compare directly.
        get
        {
            if (!IsValid.Operational_state)
            {
                throw new InvalidOperationException("MachineStatus.Operational_state is not present in this payload");
            }
            return _Operational_state;
        }
        set
        {
            _Operational_state = value;
            // HasValue drives the flag, so 0 counts as a real present value and only null means
            // absent. For example, setting 0 keeps the flag up and ToJson writes 0, while setting
            // null lowers it and the key disappears from ToJson output.
            IsValid.Operational_state = value.HasValue;
        }
    }
    /// <summary>
    /// This field is signed, unlike the uint fields, so negative line counts are stored and
    /// FromJson accepts them for this key.
    /// </summary>
    private int? _Total_lines = default!;

    [JsonPropertyName("total_lines")]
    public int? Total_lines
    {
        get
        {
            if (!IsValid.Total_lines)
            {
                throw new InvalidOperationException("MachineStatus.Total_lines is not present in this payload");
            }
            return _Total_lines;
        }
        set
        {
            _Total_lines = value;
            IsValid.Total_lines = value.HasValue;
        }
    }
    private string? _Program_name = default!;

    [JsonPropertyName("program_name")]
    public string? Program_name
    {
        get
        {
            if (!IsValid.Program_name)
            {
                throw new InvalidOperationException("MachineStatus.Program_name is not present in this payload");
            }
            return _Program_name;
        }
        set
        {
            _Program_name = value;
            // Only null lowers the flag. An empty string counts as present and comes out of ToJson
            // as "".
            IsValid.Program_name = value != null;
        }
    }
    /// <summary>
    /// This value is single precision. FromJson reads it as float, so digits beyond float's
    /// precision in the incoming JSON are rounded away.
    /// </summary>
    private float? _Progress_percentage = default!;

    [JsonPropertyName("progress_percentage")]
    public float? Progress_percentage
    {
        get
        {
            if (!IsValid.Progress_percentage)
            {
                throw new InvalidOperationException("MachineStatus.Progress_percentage is not present in this payload");
            }
            return _Progress_percentage;
        }
        set
        {
            _Progress_percentage = value;
            IsValid.Progress_percentage = value.HasValue;
        }
    }
    /// <summary>
    /// Both lists are held by reference. The setter keeps the very list the caller passed, not a
    /// copy.
    /// </summary>
    private List<string>? _Status_messages = default!;

    [JsonPropertyName("status_messages")]
    public List<string>? Status_messages
    {
        get
        {
            if (!IsValid.Status_messages)
            {
                throw new InvalidOperationException("MachineStatus.Status_messages is not present in this payload");
            }
            return _Status_messages;
        }
        set
        {
            _Status_messages = value;
            // An empty list is present and serializes as []. Because the same list object also
            // goes into ToDictionary's output, items added after assignment appear in later JSON.
            IsValid.Status_messages = value != null;
        }
    }
    /// <summary>
    /// The three offset coordinates have separate flags, so a message can carry x without y or z.
    /// Nothing here checks them as a group.
    /// </summary>
    private double? _Work_offset_x = default!;

    [JsonPropertyName("work_offset_x")]
    public double? Work_offset_x
    {
        get
        {
            if (!IsValid.Work_offset_x)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_x is not present in this payload");
            }
            return _Work_offset_x;
        }
        set
        {
            _Work_offset_x = value;
            IsValid.Work_offset_x = value.HasValue;
        }
    }
    private double? _Work_offset_y = default!;

    [JsonPropertyName("work_offset_y")]
    public double? Work_offset_y
    {
        get
        {
            if (!IsValid.Work_offset_y)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_y is not present in this payload");
            }
            return _Work_offset_y;
        }
        set
        {
            _Work_offset_y = value;
            IsValid.Work_offset_y = value.HasValue;
        }
    }
    private double? _Work_offset_z = default!;

    [JsonPropertyName("work_offset_z")]
    public double? Work_offset_z
    {
        get
        {
            if (!IsValid.Work_offset_z)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_z is not present in this payload");
            }
            return _Work_offset_z;
        }
        set
        {
            _Work_offset_z = value;
            IsValid.Work_offset_z = value.HasValue;
        }
    }
    /// <summary>
    /// This flag, Tool_length_offset and Tool_length_offset_tool_number are tracked independently,
    /// so a true value here does not make the other two present.
    /// </summary>
    private bool? _Tool_length_offset_active = default!;

    [JsonPropertyName("tool_length_offset_active")]
    public bool? Tool_length_offset_active
    {
        get
        {
            if (!IsValid.Tool_length_offset_active)
            {
                throw new InvalidOperationException("MachineStatus.Tool_length_offset_active is not present in this payload");
            }
            return _Tool_length_offset_active;
        }
        set
        {
            _Tool_length_offset_active = value;
            IsValid.Tool_length_offset_active = value.HasValue;
        }
    }
    private double? _Tool_length_offset = default!;

    [JsonPropertyName("tool_length_offset")]
    public double? Tool_length_offset
    {
        get
        {
            if (!IsValid.Tool_length_offset)
            {
                throw new InvalidOperationException("MachineStatus.Tool_length_offset is not present in this payload");
            }
            return _Tool_length_offset;
        }
        set
        {
            _Tool_length_offset = value;
            IsValid.Tool_length_offset = value.HasValue;
        }
    }
    private uint? _Tool_length_offset_tool_number = default!;

    [JsonPropertyName("tool_length_offset_tool_number")]
    public uint? Tool_length_offset_tool_number
    {
        get
        {
            if (!IsValid.Tool_length_offset_tool_number)
            {
                throw new InvalidOperationException("MachineStatus.Tool_length_offset_tool_number is not present in this payload");
            }
            return _Tool_length_offset_tool_number;
        }
        set
        {
            _Tool_length_offset_tool_number = value;
            IsValid.Tool_length_offset_tool_number = value.HasValue;
        }
    }
    /// <summary>
    /// Current_tool and the tool numbers inside Tool_table are stored separately, and nothing here
    /// checks one against the other.
    /// </summary>
    private uint? _Current_tool = default!;

    [JsonPropertyName("current_tool")]
    public uint? Current_tool
    {
        get
        {
            if (!IsValid.Current_tool)
            {
                throw new InvalidOperationException("MachineStatus.Current_tool is not present in this payload");
            }
            return _Current_tool;
        }
        set
        {
            _Current_tool = value;
            IsValid.Current_tool = value.HasValue;
        }
    }
    /// <summary>
    /// These entries are nested messages. ToDictionary and FromJson convert each one through
    /// ToolData's own methods rather than through JsonSerializer.
    /// </summary>
    private List<global::Dorrono.Generated.ToolData>? _Tool_table = default!;

    [JsonPropertyName("tool_table")]
    public List<global::Dorrono.Generated.ToolData>? Tool_table
    {
        get
        {
            if (!IsValid.Tool_table)
            {
                throw new InvalidOperationException("MachineStatus.Tool_table is not present in this payload");
            }
            return _Tool_table;
        }
        set
        {
            _Tool_table = value;
            // Presence depends only on the list reference: a null list lowers the flag, and an
            // empty list is present.
            IsValid.Tool_table = value != null;
        }
    }
    /// <summary>
    /// The operator prompt, media, confirm, cancel and service strings are five independent fields.
    /// Any subset can be present, and FromJson fills each one only from a JSON string value.
    /// </summary>
    private string? _Operator_prompt = default!;

    [JsonPropertyName("operator_prompt")]
    public string? Operator_prompt
    {
        get
        {
            if (!IsValid.Operator_prompt)
            {
                throw new InvalidOperationException("MachineStatus.Operator_prompt is not present in this payload");
            }
            return _Operator_prompt;
        }
        set
        {
            _Operator_prompt = value;
            IsValid.Operator_prompt = value != null;
        }
    }
    private string? _Operator_prompt_media = default!;

    [JsonPropertyName("operator_prompt_media")]
    public string? Operator_prompt_media
    {
        get
        {
            if (!IsValid.Operator_prompt_media)
            {
                throw new InvalidOperationException("MachineStatus.Operator_prompt_media is not present in this payload");
            }
            return _Operator_prompt_media;
        }
        set
        {
            _Operator_prompt_media = value;
            IsValid.Operator_prompt_media = value != null;
        }
    }
    private string? _Operator_confirm_text = default!;

    [JsonPropertyName("operator_confirm_text")]
    public string? Operator_confirm_text
    {
        get
        {
            if (!IsValid.Operator_confirm_text)
            {
                throw new InvalidOperationException("MachineStatus.Operator_confirm_text is not present in this payload");
            }
            return _Operator_confirm_text;
        }
        set
        {
            _Operator_confirm_text = value;
            IsValid.Operator_confirm_text = value != null;
        }
    }
    private string? _Operator_cancel_text = default!;

    [JsonPropertyName("operator_cancel_text")]
    public string? Operator_cancel_text
    {
        get
        {
            if (!IsValid.Operator_cancel_text)
            {
                throw new InvalidOperationException("MachineStatus.Operator_cancel_text is not present in this payload");
            }
            return _Operator_cancel_text;
        }
        set
        {
            _Operator_cancel_text = value;
            IsValid.Operator_cancel_text = value != null;
        }
    }
    private string? _Operator_prompt_service = default!;

    [JsonPropertyName("operator_prompt_service")]
    public string? Operator_prompt_service
    {
        get
        {
            if (!IsValid.Operator_prompt_service)
            {
                throw new InvalidOperationException("MachineStatus.Operator_prompt_service is not present in this payload");
            }
            return _Operator_prompt_service;
        }
        set
        {
            _Operator_prompt_service = value;
            IsValid.Operator_prompt_service = value != null;
        }
    }
    /// <summary>
    /// Work_offset_valid, Work_offset_validation_enabled and Requires_work_offset_confirmation are
    /// separate booleans with separate flags. Setting one has no effect on the others.
    /// </summary>
    private bool? _Work_offset_valid = default!;

    [JsonPropertyName("work_offset_valid")]
    public bool? Work_offset_valid
    {
        get
        {
            if (!IsValid.Work_offset_valid)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_valid is not present in this payload");
            }
            return _Work_offset_valid;
        }
        set
        {
            _Work_offset_valid = value;
            IsValid.Work_offset_valid = value.HasValue;
        }
    }
    /// <summary>
    /// Source, index and setup id are plain unsigned numbers. FromJson rejects negative or
    /// fractional JSON numbers for them, which leaves the field absent.
    /// </summary>
    private uint? _Work_offset_source = default!;

    [JsonPropertyName("work_offset_source")]
    public uint? Work_offset_source
    {
        get
        {
            if (!IsValid.Work_offset_source)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_source is not present in this payload");
            }
            return _Work_offset_source;
        }
        set
        {
            _Work_offset_source = value;
            IsValid.Work_offset_source = value.HasValue;
        }
    }
    private uint? _Work_offset_index = default!;

    [JsonPropertyName("work_offset_index")]
    public uint? Work_offset_index
    {
        get
        {
            if (!IsValid.Work_offset_index)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_index is not present in this payload");
            }
            return _Work_offset_index;
        }
        set
        {
            _Work_offset_index = value;
            IsValid.Work_offset_index = value.HasValue;
        }
    }
    private uint? _Work_offset_setup_id = default!;

    [JsonPropertyName("work_offset_setup_id")]
    public uint? Work_offset_setup_id
    {
        get
        {
            if (!IsValid.Work_offset_setup_id)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_setup_id is not present in this payload");
            }
            return _Work_offset_setup_id;
        }
        set
        {
            _Work_offset_setup_id = value;
            IsValid.Work_offset_setup_id = value.HasValue;
        }
    }
    private bool? _Requires_work_offset_confirmation = default!;

    [JsonPropertyName("requires_work_offset_confirmation")]
    public bool? Requires_work_offset_confirmation
    {
        get
        {
            if (!IsValid.Requires_work_offset_confirmation)
            {
                throw new InvalidOperationException("MachineStatus.Requires_work_offset_confirmation is not present in this payload");
            }
            return _Requires_work_offset_confirmation;
        }
        set
        {
            _Requires_work_offset_confirmation = value;
            IsValid.Requires_work_offset_confirmation = value.HasValue;
        }
    }
    /// <summary>
    /// This is free text with ordinary string presence rules: null is absent, and any other string,
    /// including "", is present.
    /// </summary>
    private string? _Task_command_source = default!;

    [JsonPropertyName("task_command_source")]
    public string? Task_command_source
    {
        get
        {
            if (!IsValid.Task_command_source)
            {
                throw new InvalidOperationException("MachineStatus.Task_command_source is not present in this payload");
            }
            return _Task_command_source;
        }
        set
        {
            _Task_command_source = value;
            IsValid.Task_command_source = value != null;
        }
    }
    private bool? _Work_offset_validation_enabled = default!;

    [JsonPropertyName("work_offset_validation_enabled")]
    public bool? Work_offset_validation_enabled
    {
        get
        {
            if (!IsValid.Work_offset_validation_enabled)
            {
                throw new InvalidOperationException("MachineStatus.Work_offset_validation_enabled is not present in this payload");
            }
            return _Work_offset_validation_enabled;
        }
        set
        {
            _Work_offset_validation_enabled = value;
            IsValid.Work_offset_validation_enabled = value.HasValue;
        }
    }
    /// <summary>
    /// Like Header, this is a nested message object. The setter flags it by reference null-ness,
    /// and conversion goes through MachineStateSnapshot's own ToDictionary and FromJson.
    /// </summary>
    private global::Dorrono.Generated.MachineStateSnapshot _Machine_state_snapshot = default!;

    [JsonPropertyName("machine_state_snapshot")]
    public global::Dorrono.Generated.MachineStateSnapshot Machine_state_snapshot
    {
        get
        {
            if (!IsValid.Machine_state_snapshot)
            {
                throw new InvalidOperationException("MachineStatus.Machine_state_snapshot is not present in this payload");
            }
            return _Machine_state_snapshot;
        }
        set
        {
            _Machine_state_snapshot = value;
            IsValid.Machine_state_snapshot = value != null;
        }
    }
    private bool? _Machining_start_allowed = default!;

    [JsonPropertyName("machining_start_allowed")]
    public bool? Machining_start_allowed
    {
        get
        {
            if (!IsValid.Machining_start_allowed)
            {
                throw new InvalidOperationException("MachineStatus.Machining_start_allowed is not present in this payload");
            }
            return _Machining_start_allowed;
        }
        set
        {
            _Machining_start_allowed = value;
            IsValid.Machining_start_allowed = value.HasValue;
        }
    }
    /// <summary>
    /// The numeric reason and its string key below have separate flags. For example, a JSON object
    /// that holds only machining_start_block_reason 3 decodes with the key absent, and reading
    /// Machining_start_block_reason_key then throws.
    /// </summary>
    private uint? _Machining_start_block_reason = default!;

    [JsonPropertyName("machining_start_block_reason")]
    public uint? Machining_start_block_reason
    {
        get
        {
            if (!IsValid.Machining_start_block_reason)
            {
                throw new InvalidOperationException("MachineStatus.Machining_start_block_reason is not present in this payload");
            }
            return _Machining_start_block_reason;
        }
        set
        {
            _Machining_start_block_reason = value;
            IsValid.Machining_start_block_reason = value.HasValue;
        }
    }
    private string? _Machining_start_block_reason_key = default!;

    [JsonPropertyName("machining_start_block_reason_key")]
    public string? Machining_start_block_reason_key
    {
        get
        {
            if (!IsValid.Machining_start_block_reason_key)
            {
                throw new InvalidOperationException("MachineStatus.Machining_start_block_reason_key is not present in this payload");
            }
            return _Machining_start_block_reason_key;
        }
        set
        {
            _Machining_start_block_reason_key = value;
            IsValid.Machining_start_block_reason_key = value != null;
        }
    }

    /// <summary>
    /// Builds a map holding only the fields whose flags are up. Absent fields get no key at all,
    /// rather than a null value. Each getter is read only after its own flag check, so none of them
    /// throws here. Nested messages become their own dictionaries and the tool table becomes a list
    /// of dictionaries, which ToJson then serializes.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        // The extra null test covers a flag raised directly on IsValid while no header was ever
        // assigned. Without it, Header.ToDictionary() would throw NullReferenceException.
        if (IsValid.Header && Header is not null)
        {
            dict["header"] = Header.ToDictionary();
        }
        if (IsValid.Operational_state)
        {
            // Scalars are stored boxed. For example, Operational_state 2 becomes a boxed uint 2,
            // which JsonSerializer writes as the number 2.
            dict["operational_state"] = Operational_state;
        }
        if (IsValid.Total_lines)
        {
            dict["total_lines"] = Total_lines;
        }
        if (IsValid.Program_name)
        {
            dict["program_name"] = Program_name;
        }
        if (IsValid.Progress_percentage)
        {
            dict["progress_percentage"] = Progress_percentage;
        }
        if (IsValid.Status_messages)
        {
            // The list goes in as is, not copied, so ToJson writes whatever the list holds at the
            // moment it runs.
            dict["status_messages"] = Status_messages;
        }
        if (IsValid.Work_offset_x)
        {
            dict["work_offset_x"] = Work_offset_x;
        }
        if (IsValid.Work_offset_y)
        {
            dict["work_offset_y"] = Work_offset_y;
        }
        if (IsValid.Work_offset_z)
        {
            dict["work_offset_z"] = Work_offset_z;
        }
        if (IsValid.Tool_length_offset_active)
        {
            dict["tool_length_offset_active"] = Tool_length_offset_active;
        }
        if (IsValid.Tool_length_offset)
        {
            dict["tool_length_offset"] = Tool_length_offset;
        }
        if (IsValid.Tool_length_offset_tool_number)
        {
            dict["tool_length_offset_tool_number"] = Tool_length_offset_tool_number;
        }
        if (IsValid.Current_tool)
        {
            dict["current_tool"] = Current_tool;
        }
        // This uses the same null guard as the header. Each entry is converted on its own, so the
        // JSON array holds one object per ToolData.ToDictionary() result.
        if (IsValid.Tool_table && Tool_table is not null)
        {
            var arr = new List<object?>();
            foreach (var item in Tool_table)
            {
                arr.Add(item.ToDictionary());
            }
            dict["tool_table"] = arr;
        }
        if (IsValid.Operator_prompt)
        {
            dict["operator_prompt"] = Operator_prompt;
        }
        if (IsValid.Operator_prompt_media)
        {
            dict["operator_prompt_media"] = Operator_prompt_media;
        }
        if (IsValid.Operator_confirm_text)
        {
            dict["operator_confirm_text"] = Operator_confirm_text;
        }
        if (IsValid.Operator_cancel_text)
        {
            dict["operator_cancel_text"] = Operator_cancel_text;
        }
        if (IsValid.Operator_prompt_service)
        {
            dict["operator_prompt_service"] = Operator_prompt_service;
        }
        if (IsValid.Work_offset_valid)
        {
            dict["work_offset_valid"] = Work_offset_valid;
        }
        if (IsValid.Work_offset_source)
        {
            dict["work_offset_source"] = Work_offset_source;
        }
        if (IsValid.Work_offset_index)
        {
            dict["work_offset_index"] = Work_offset_index;
        }
        if (IsValid.Work_offset_setup_id)
        {
            dict["work_offset_setup_id"] = Work_offset_setup_id;
        }
        if (IsValid.Requires_work_offset_confirmation)
        {
            dict["requires_work_offset_confirmation"] = Requires_work_offset_confirmation;
        }
        if (IsValid.Task_command_source)
        {
            dict["task_command_source"] = Task_command_source;
        }
        if (IsValid.Work_offset_validation_enabled)
        {
            dict["work_offset_validation_enabled"] = Work_offset_validation_enabled;
        }
        // This null guard matches the header's and covers a flag raised on IsValid with no
        // snapshot assigned.
        if (IsValid.Machine_state_snapshot && Machine_state_snapshot is not null)
        {
            dict["machine_state_snapshot"] = Machine_state_snapshot.ToDictionary();
        }
        if (IsValid.Machining_start_allowed)
        {
            dict["machining_start_allowed"] = Machining_start_allowed;
        }
        if (IsValid.Machining_start_block_reason)
        {
            dict["machining_start_block_reason"] = Machining_start_block_reason;
        }
        if (IsValid.Machining_start_block_reason_key)
        {
            dict["machining_start_block_reason_key"] = Machining_start_block_reason_key;
        }
        // An instance with no flags up returns an empty dictionary, which ToJson writes as {}.
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Decodes leniently. Only malformed JSON text fails outright, because JsonDocument.Parse
    /// throws JsonException, and a root that is not an object gives null. Inside an object, each
    /// known key is decoded on its own: a value of the wrong kind is dropped and leaves that field
    /// absent, and unknown keys are ignored.
    /// </summary>
    public static MachineStatus? FromJson(string json)
    {
        // The document is disposed when the method returns. Every value is first copied out as a
        // new string with GetRawText, so nothing decoded keeps pointing into the disposed
        // document.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // For example, "[1,2]" or "5" returns null, while "{}" returns an instance with no field
        // present.
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var obj = new MachineStatus();

        // The nested decoder is called without a try block here, so any exception it throws leaves
        // this method. A null result just leaves the header absent.
        if (root.TryGetProperty("header", out var jsonHeader))
        {
            var decodedHeader = global::Dorrono.Generated.RosHeader.FromJson(jsonHeader.GetRawText());
            if (decodedHeader is not null)
            {
                obj.Header = decodedHeader;
                obj.IsValid.Header = true;
            }
        }
        // A JsonException from a wrong-typed value is swallowed for that key only. For example,
        // "operational_state": "idle" or null leaves the field absent while the rest of the
        // message still decodes.
        if (root.TryGetProperty("operational_state", out var jsonOperational_state))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonOperational_state.GetRawText());
                obj.Operational_state = decoded;
                obj.IsValid.Operational_state = true;
            }
            catch (JsonException) { }
        }
        // Negative numbers pass because the target is int. A number outside int's range throws
        // JsonException and is dropped like any other wrong-typed value.
        if (root.TryGetProperty("total_lines", out var jsonTotal_lines))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<int>(jsonTotal_lines.GetRawText());
                obj.Total_lines = decoded;
                obj.IsValid.Total_lines = true;
            }
            catch (JsonException) { }
        }
        // A JSON null deserializes to a null string without throwing, so in that case the null
        // check, not the catch, is what leaves the field absent. A number or object here throws
        // and is caught.
        if (root.TryGetProperty("program_name", out var jsonProgram_name))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonProgram_name.GetRawText());
                if (decodedString is not null)
                {
                    obj.Program_name = decodedString;
                    obj.IsValid.Program_name = true;
                }
            }
            catch (JsonException) { }
        }
        // Any JSON number is accepted and narrowed to float. A quoted number such as "50" throws
        // and leaves the field absent.
        if (root.TryGetProperty("progress_percentage", out var jsonProgress_percentage))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<float>(jsonProgress_percentage.GetRawText());
                obj.Progress_percentage = decoded;
                obj.IsValid.Progress_percentage = true;
            }
            catch (JsonException) { }
        }
        // The value must be an array of strings. A JSON null gives a null list and leaves the
        // field absent, while one non-string element, such as a number, throws and drops the whole
        // list.
        if (root.TryGetProperty("status_messages", out var jsonStatus_messages))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<List<string>>(jsonStatus_messages.GetRawText());
                if (decodedString is not null)
                {
                    obj.Status_messages = decodedString;
                    obj.IsValid.Status_messages = true;
                }
            }
            catch (JsonException) { }
        }
        // The offsets are read as double, so a JSON integer such as 5 is accepted and stored as
        // 5.0.
        if (root.TryGetProperty("work_offset_x", out var jsonWork_offset_x))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<double>(jsonWork_offset_x.GetRawText());
                obj.Work_offset_x = decoded;
                obj.IsValid.Work_offset_x = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("work_offset_y", out var jsonWork_offset_y))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<double>(jsonWork_offset_y.GetRawText());
                obj.Work_offset_y = decoded;
                obj.IsValid.Work_offset_y = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("work_offset_z", out var jsonWork_offset_z))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<double>(jsonWork_offset_z.GetRawText());
                obj.Work_offset_z = decoded;
                obj.IsValid.Work_offset_z = true;
            }
            catch (JsonException) { }
        }
        // Only JSON true or false pass. A quoted "true" or the number 1 throws and leaves the
        // field absent.
        if (root.TryGetProperty("tool_length_offset_active", out var jsonTool_length_offset_active))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(jsonTool_length_offset_active.GetRawText());
                obj.Tool_length_offset_active = decoded;
                obj.IsValid.Tool_length_offset_active = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("tool_length_offset", out var jsonTool_length_offset))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<double>(jsonTool_length_offset.GetRawText());
                obj.Tool_length_offset = decoded;
                obj.IsValid.Tool_length_offset = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("tool_length_offset_tool_number", out var jsonTool_length_offset_tool_number))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonTool_length_offset_tool_number.GetRawText());
                obj.Tool_length_offset_tool_number = decoded;
                obj.IsValid.Tool_length_offset_tool_number = true;
            }
            catch (JsonException) { }
        }
        // A uint read like the other unsigned keys: 1.5, -1, null or a string all leave
        // Current_tool absent.
        if (root.TryGetProperty("current_tool", out var jsonCurrent_tool))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonCurrent_tool.GetRawText());
                obj.Current_tool = decoded;
                obj.IsValid.Current_tool = true;
            }
            catch (JsonException) { }
        }
        // There is no try block for this key. The table is considered only when the value is an
        // array, so any other kind, including null, leaves the table absent.
        if (root.TryGetProperty("tool_table", out var jsonTool_table) && jsonTool_table.ValueKind == JsonValueKind.Array)
        {
            var decodedList = new List<global::Dorrono.Generated.ToolData>();
            // Decoding is all-or-nothing. If the second of three entries decodes to null, the loop
            // stops there and Tool_table stays absent, rather than holding just the first entry.
            var allValid = true;
            foreach (var item in jsonTool_table.EnumerateArray())
            {
                var decodedItem = global::Dorrono.Generated.ToolData.FromJson(item.GetRawText());
                if (decodedItem is null)
                {
                    allValid = false;
                    break;
                }
                decodedList.Add(decodedItem);
            }
            // An empty array skips the loop with allValid still true, so [] gives a present, empty
            // table.
            if (allValid)
            {
                obj.Tool_table = decodedList;
                obj.IsValid.Tool_table = true;
            }
        }
        // The five operator strings follow the same rule: only a JSON string sets the field, and
        // null, numbers or objects leave it absent.
        if (root.TryGetProperty("operator_prompt", out var jsonOperator_prompt))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonOperator_prompt.GetRawText());
                if (decodedString is not null)
                {
                    obj.Operator_prompt = decodedString;
                    obj.IsValid.Operator_prompt = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("operator_prompt_media", out var jsonOperator_prompt_media))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonOperator_prompt_media.GetRawText());
                if (decodedString is not null)
                {
                    obj.Operator_prompt_media = decodedString;
                    obj.IsValid.Operator_prompt_media = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("operator_confirm_text", out var jsonOperator_confirm_text))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonOperator_confirm_text.GetRawText());
                if (decodedString is not null)
                {
                    obj.Operator_confirm_text = decodedString;
                    obj.IsValid.Operator_confirm_text = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("operator_cancel_text", out var jsonOperator_cancel_text))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonOperator_cancel_text.GetRawText());
                if (decodedString is not null)
                {
                    obj.Operator_cancel_text = decodedString;
                    obj.IsValid.Operator_cancel_text = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("operator_prompt_service", out var jsonOperator_prompt_service))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonOperator_prompt_service.GetRawText());
                if (decodedString is not null)
                {
                    obj.Operator_prompt_service = decodedString;
                    obj.IsValid.Operator_prompt_service = true;
                }
            }
            catch (JsonException) { }
        }
        // Same strict boolean rule as above: only a literal true or false is stored.
        if (root.TryGetProperty("work_offset_valid", out var jsonWork_offset_valid))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(jsonWork_offset_valid.GetRawText());
                obj.Work_offset_valid = decoded;
                obj.IsValid.Work_offset_valid = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("work_offset_source", out var jsonWork_offset_source))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonWork_offset_source.GetRawText());
                obj.Work_offset_source = decoded;
                obj.IsValid.Work_offset_source = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("work_offset_index", out var jsonWork_offset_index))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonWork_offset_index.GetRawText());
                obj.Work_offset_index = decoded;
                obj.IsValid.Work_offset_index = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("work_offset_setup_id", out var jsonWork_offset_setup_id))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonWork_offset_setup_id.GetRawText());
                obj.Work_offset_setup_id = decoded;
                obj.IsValid.Work_offset_setup_id = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("requires_work_offset_confirmation", out var jsonRequires_work_offset_confirmation))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(jsonRequires_work_offset_confirmation.GetRawText());
                obj.Requires_work_offset_confirmation = decoded;
                obj.IsValid.Requires_work_offset_confirmation = true;
            }
            catch (JsonException) { }
        }
        // A string like the operator fields. "" is stored as present, and null is skipped.
        if (root.TryGetProperty("task_command_source", out var jsonTask_command_source))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonTask_command_source.GetRawText());
                if (decodedString is not null)
                {
                    obj.Task_command_source = decodedString;
                    obj.IsValid.Task_command_source = true;
                }
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("work_offset_validation_enabled", out var jsonWork_offset_validation_enabled))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(jsonWork_offset_validation_enabled.GetRawText());
                obj.Work_offset_validation_enabled = decoded;
                obj.IsValid.Work_offset_validation_enabled = true;
            }
            catch (JsonException) { }
        }
        // This follows the same pattern as the header: no catch here, and a null from
        // MachineStateSnapshot.FromJson leaves the field absent.
        if (root.TryGetProperty("machine_state_snapshot", out var jsonMachine_state_snapshot))
        {
            var decodedMachine_state_snapshot = global::Dorrono.Generated.MachineStateSnapshot.FromJson(jsonMachine_state_snapshot.GetRawText());
            if (decodedMachine_state_snapshot is not null)
            {
                obj.Machine_state_snapshot = decodedMachine_state_snapshot;
                obj.IsValid.Machine_state_snapshot = true;
            }
        }
        if (root.TryGetProperty("machining_start_allowed", out var jsonMachining_start_allowed))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(jsonMachining_start_allowed.GetRawText());
                obj.Machining_start_allowed = decoded;
                obj.IsValid.Machining_start_allowed = true;
            }
            catch (JsonException) { }
        }
        // This key is decoded independently of machining_start_allowed and of the reason key
        // below, so any of the three can arrive without the others.
        if (root.TryGetProperty("machining_start_block_reason", out var jsonMachining_start_block_reason))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(jsonMachining_start_block_reason.GetRawText());
                obj.Machining_start_block_reason = decoded;
                obj.IsValid.Machining_start_block_reason = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("machining_start_block_reason_key", out var jsonMachining_start_block_reason_key))
        {
            try
            {
                var decodedString = JsonSerializer.Deserialize<string>(jsonMachining_start_block_reason_key.GetRawText());
                if (decodedString is not null)
                {
                    obj.Machining_start_block_reason_key = decodedString;
                    obj.IsValid.Machining_start_block_reason_key = true;
                }
            }
            catch (JsonException) { }
        }
        // Fields whose keys were missing or rejected stay absent, so callers check IsValid before
        // reading any property that may not have arrived.
        return obj;
    }

    /// <summary>
    /// Returns the UTF-8 bytes of ToJson's output, with no byte-order mark since
    /// Encoding.UTF8.GetBytes does not emit one. This is the byte form that DorronoEncoding below
    /// declares as JSON.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(this.ToJson());
    }

    /// <summary>
    /// This is the inverse of ToDorronoPayloadBytes. Invalid UTF-8 sequences are replaced with
    /// U+FFFD instead of throwing, and a null array throws. The result then follows the FromJson
    /// rules.
    /// </summary>
    public static MachineStatus? FromDorronoPayloadBytes(byte[] payload)
    {
        // Malformed JSON inside valid UTF-8 still throws JsonException from FromJson. Callers
        // taking bytes from outside therefore handle that exception as well as a null result.
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// These are static, so they are read from the type with no instance, and the values are the
    /// same for every MachineStatus.
    /// </summary>
    public static string DorronoMessageName => "machine_status";
    public static global::Dorrono.dorrono_topic_route_scope_t DorronoRouteScope => global::Dorrono.dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// This matches the payload methods above, which produce and read JSON text encoded as UTF-8.
    /// </summary>
    public static global::Dorrono.dorrono_encoding_t DorronoEncoding => global::Dorrono.dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    /// <summary>
    /// QoS and retain are fixed for the whole type, not set per message, so an instance cannot
    /// choose different values.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}
