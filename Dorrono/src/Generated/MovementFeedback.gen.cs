using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Dorrono.Generated;

#region MessageClass
public sealed class MovementFeedback : IDorronoJsonPayload<MovementFeedback>, IDorronoPayload<MovementFeedback>, IDorronoTopicMessage<MovementFeedback>
{
    #region Private Backing Fields
    /// <summary>
    /// Every slot is nullable and starts null, but presence is recorded in IsValid, not here. The
    /// setters keep the two in step: storing a value raises the matching flag and storing null
    /// lowers it, so code should read fields through the properties rather than these slots.
    /// </summary>
    private RosHeader? _Header;
    /// <summary>
    /// Double slots accept any JSON number on parse, including integer tokens such as 3, which come
    /// back as 3.0.
    /// </summary>
    private double? _Feed_axis_x;
    private double? _Feed_axis_y;
    private double? _Feed_axis_z;
    private double? _Feed_axis_a;
    /// <summary>
    /// Int slots hold whole numbers from -2147483648 to 2147483647; FromJson rejects anything
    /// outside that range or with a fraction.
    /// </summary>
    private int? _Feed_axis_pulse_x;
    private int? _Feed_axis_pulse_y;
    private int? _Feed_axis_pulse_z;
    private int? _Feed_axis_pulse_a;
    private int? _Spindle_velocity;
    private int? _Mcu_queue_free;
    private int? _Mcu_queue_total;
    /// <summary>
    /// Uint slots reject negative input on parse instead of wrapping it, so -1 never becomes
    /// 4294967295.
    /// </summary>
    private uint? _Finished_packet_index;
    private uint? _Completed_gcode_line;
    private int? _Completed_line_number;
    private uint? _Executing_gcode_line;
    private int? _Executing_line_number;
    private uint? _Homing_status_x;
    private uint? _Homing_status_y;
    private uint? _Homing_status_z;
    private uint? _Homing_status_a;
    private uint? _Probe_status;
    private uint? _Probe_type;
    private uint? _Probe_tool_number;
    private double? _Probe_position_x;
    private double? _Probe_position_y;
    private double? _Probe_position_z;
    private double? _Probe_position_a;
    private uint? _Current_tool;
    private double? _Current_tool_length;
    private uint? _Controller_status_level;
    private int? _Controller_status_code;
    /// <summary>
    /// The only string slot; FromJson treats a JSON null for it as absent instead of storing null.
    /// </summary>
    private string? _Controller_status_message;
    private uint? _Tool_change_mode;
    private uint? _Tool_change_phase;
    private uint? _Tool_change_old_tool;
    private uint? _Tool_change_target_tool;
    private uint? _Handwheel_axis_id;
    private uint? _Handwheel_zoom_value;
    private double? _Feed_axis_velocity_x;
    private double? _Feed_axis_velocity_y;
    private double? _Feed_axis_velocity_z;
    private double? _Actual_feed_rate;
    private bool? _Actual_feed_rate_valid;
    private uint? _Velocity_sample_seq;
    private bool? _Emergency_stop_active;
    /// <summary>
    /// The only ulong slot, wide enough for whole numbers up to 18446744073709551615.
    /// </summary>
    private ulong? _Execution_epoch;
    private uint? _Completed_global_block_id;
    private int? _Raw_probe_position_pulse_x;
    private int? _Raw_probe_position_pulse_y;
    private int? _Raw_probe_position_pulse_z;
    private int? _Raw_probe_position_pulse_a;
    #endregion

    #region Properties
    /// <summary>
    /// Header is the one nested message field and is typed non-nullable. The setter still accepts
    /// null, for example through null!, and then lowers the flag, after which the getter throws
    /// rather than returning null.
    /// </summary>
    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            // The guard runs before the slot is touched, so an absent header surfaces as
            // InvalidOperationException naming the field instead of as a null RosHeader further
            // on.
            if (!IsValid.Header)
                throw new InvalidOperationException(
                    "MovementFeedback.Header is not present in this payload"
                );
            // The null-forgiving operator relies on the setter rule: a header stored through the
            // setter or FromJson raises the flag only when it is non-null.
            return _Header!;
        }
        set
        {
            _Header = value;
            // The flag follows the stored value, so assigning a header and then null leaves the
            // field absent, and ToDictionary omits the header key.
            IsValid.Header = value != null;
        }
    }
    /// <summary>
    /// The value fields use nullable types. As long as flags change only through setters and
    /// FromJson, a present field still reads as non-null, because storing null lowers the flag and
    /// the next read throws.
    /// </summary>
    [JsonPropertyName("feed_axis_x")]
    public double? Feed_axis_x
    {
        get
        {
            // Every getter below follows this pattern: test IsValid.Feed_axis_x first, because
            // reading a field that the incoming JSON lacked throws here.
            if (!IsValid.Feed_axis_x)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_x is not present in this payload"
                );
            return _Feed_axis_x;
        }
        set
        {
            _Feed_axis_x = value;
            // Example: Feed_axis_x = 12.5 raises the flag. A later Feed_axis_x = null clears it,
            // and ToDictionary then leaves out the feed_axis_x key.
            IsValid.Feed_axis_x = value != null;
        }
    }
    /// <summary>
    /// This property shares no state with the other axes, so the y value can be present while x, z
    /// or a is absent.
    /// </summary>
    [JsonPropertyName("feed_axis_y")]
    public double? Feed_axis_y
    {
        get
        {
            if (!IsValid.Feed_axis_y)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_y is not present in this payload"
                );
            return _Feed_axis_y;
        }
        set
        {
            _Feed_axis_y = value;
            IsValid.Feed_axis_y = value != null;
        }
    }
    /// <summary>
    /// FromJson fills Feed_axis_z only from a feed_axis_z key that holds a JSON number; any other
    /// token leaves it absent.
    /// </summary>
    [JsonPropertyName("feed_axis_z")]
    public double? Feed_axis_z
    {
        get
        {
            if (!IsValid.Feed_axis_z)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_z is not present in this payload"
                );
            return _Feed_axis_z;
        }
        set
        {
            _Feed_axis_z = value;
            IsValid.Feed_axis_z = value != null;
        }
    }
    /// <summary>
    /// The a axis uses the same double layout as x, y and z. Nothing in this class ties the four
    /// values together or checks their range.
    /// </summary>
    [JsonPropertyName("feed_axis_a")]
    public double? Feed_axis_a
    {
        get
        {
            if (!IsValid.Feed_axis_a)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_a is not present in this payload"
                );
            return _Feed_axis_a;
        }
        set
        {
            _Feed_axis_a = value;
            IsValid.Feed_axis_a = value != null;
        }
    }
    /// <summary>
    /// Pulse counts are int. A fractional token such as 1.5 in the JSON fails to convert, and the
    /// field stays absent.
    /// </summary>
    [JsonPropertyName("feed_axis_pulse_x")]
    public int? Feed_axis_pulse_x
    {
        get
        {
            if (!IsValid.Feed_axis_pulse_x)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_pulse_x is not present in this payload"
                );
            return _Feed_axis_pulse_x;
        }
        set
        {
            _Feed_axis_pulse_x = value;
            IsValid.Feed_axis_pulse_x = value != null;
        }
    }
    /// <summary>
    /// Signed like the other pulse counts, so negative values such as -400 round-trip unchanged.
    /// </summary>
    [JsonPropertyName("feed_axis_pulse_y")]
    public int? Feed_axis_pulse_y
    {
        get
        {
            if (!IsValid.Feed_axis_pulse_y)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_pulse_y is not present in this payload"
                );
            return _Feed_axis_pulse_y;
        }
        set
        {
            _Feed_axis_pulse_y = value;
            IsValid.Feed_axis_pulse_y = value != null;
        }
    }
    /// <summary>
    /// Set independently of Feed_axis_z; no code here converts between pulse counts and double
    /// positions.
    /// </summary>
    [JsonPropertyName("feed_axis_pulse_z")]
    public int? Feed_axis_pulse_z
    {
        get
        {
            if (!IsValid.Feed_axis_pulse_z)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_pulse_z is not present in this payload"
                );
            return _Feed_axis_pulse_z;
        }
        set
        {
            _Feed_axis_pulse_z = value;
            IsValid.Feed_axis_pulse_z = value != null;
        }
    }
    /// <summary>
    /// Last of the four feed pulse counters; it is absent unless the feed_axis_pulse_a key carried
    /// an integer.
    /// </summary>
    [JsonPropertyName("feed_axis_pulse_a")]
    public int? Feed_axis_pulse_a
    {
        get
        {
            if (!IsValid.Feed_axis_pulse_a)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_pulse_a is not present in this payload"
                );
            return _Feed_axis_pulse_a;
        }
        set
        {
            _Feed_axis_pulse_a = value;
            IsValid.Feed_axis_pulse_a = value != null;
        }
    }
    /// <summary>
    /// Spindle_velocity is a signed int, so a negative value is stored as given; the class applies
    /// no sign or range rule of its own.
    /// </summary>
    [JsonPropertyName("spindle_velocity")]
    public int? Spindle_velocity
    {
        get
        {
            if (!IsValid.Spindle_velocity)
                throw new InvalidOperationException(
                    "MovementFeedback.Spindle_velocity is not present in this payload"
                );
            return _Spindle_velocity;
        }
        set
        {
            _Spindle_velocity = value;
            IsValid.Spindle_velocity = value != null;
        }
    }
    /// <summary>
    /// No check relates this value to Mcu_queue_total, so a message may carry either one, both or
    /// neither.
    /// </summary>
    [JsonPropertyName("mcu_queue_free")]
    public int? Mcu_queue_free
    {
        get
        {
            if (!IsValid.Mcu_queue_free)
                throw new InvalidOperationException(
                    "MovementFeedback.Mcu_queue_free is not present in this payload"
                );
            return _Mcu_queue_free;
        }
        set
        {
            _Mcu_queue_free = value;
            IsValid.Mcu_queue_free = value != null;
        }
    }
    /// <summary>
    /// Integer-only like the free count. A value above 2147483647 in the JSON fails to convert and
    /// leaves the field absent.
    /// </summary>
    [JsonPropertyName("mcu_queue_total")]
    public int? Mcu_queue_total
    {
        get
        {
            if (!IsValid.Mcu_queue_total)
                throw new InvalidOperationException(
                    "MovementFeedback.Mcu_queue_total is not present in this payload"
                );
            return _Mcu_queue_total;
        }
        set
        {
            _Mcu_queue_total = value;
            IsValid.Mcu_queue_total = value != null;
        }
    }
    /// <summary>
    /// Unsigned field: -1 in the JSON leaves Finished_packet_index absent instead of wrapping to
    /// 4294967295.
    /// </summary>
    [JsonPropertyName("finished_packet_index")]
    public uint? Finished_packet_index
    {
        get
        {
            if (!IsValid.Finished_packet_index)
                throw new InvalidOperationException(
                    "MovementFeedback.Finished_packet_index is not present in this payload"
                );
            return _Finished_packet_index;
        }
        set
        {
            _Finished_packet_index = value;
            IsValid.Finished_packet_index = value != null;
        }
    }
    /// <summary>
    /// Completed_gcode_line is uint while Completed_line_number is int. The two come from separate
    /// keys and are never compared.
    /// </summary>
    [JsonPropertyName("completed_gcode_line")]
    public uint? Completed_gcode_line
    {
        get
        {
            if (!IsValid.Completed_gcode_line)
                throw new InvalidOperationException(
                    "MovementFeedback.Completed_gcode_line is not present in this payload"
                );
            return _Completed_gcode_line;
        }
        set
        {
            _Completed_gcode_line = value;
            IsValid.Completed_gcode_line = value != null;
        }
    }
    /// <summary>
    /// Signed, so a negative number such as -1 is accepted and stored as is.
    /// </summary>
    [JsonPropertyName("completed_line_number")]
    public int? Completed_line_number
    {
        get
        {
            if (!IsValid.Completed_line_number)
                throw new InvalidOperationException(
                    "MovementFeedback.Completed_line_number is not present in this payload"
                );
            return _Completed_line_number;
        }
        set
        {
            _Completed_line_number = value;
            IsValid.Completed_line_number = value != null;
        }
    }
    /// <summary>
    /// Same type and rules as Completed_gcode_line. Nothing here enforces an order between the
    /// executing and completed values.
    /// </summary>
    [JsonPropertyName("executing_gcode_line")]
    public uint? Executing_gcode_line
    {
        get
        {
            if (!IsValid.Executing_gcode_line)
                throw new InvalidOperationException(
                    "MovementFeedback.Executing_gcode_line is not present in this payload"
                );
            return _Executing_gcode_line;
        }
        set
        {
            _Executing_gcode_line = value;
            IsValid.Executing_gcode_line = value != null;
        }
    }
    /// <summary>
    /// Signed counterpart of Executing_gcode_line, filled from its own executing_line_number key.
    /// </summary>
    [JsonPropertyName("executing_line_number")]
    public int? Executing_line_number
    {
        get
        {
            if (!IsValid.Executing_line_number)
                throw new InvalidOperationException(
                    "MovementFeedback.Executing_line_number is not present in this payload"
                );
            return _Executing_line_number;
        }
        set
        {
            _Executing_line_number = value;
            IsValid.Executing_line_number = value != null;
        }
    }
    /// <summary>
    /// Homing status values are uint codes stored without interpretation, so any value from 0 to
    /// 4294967295 round-trips.
    /// </summary>
    [JsonPropertyName("homing_status_x")]
    public uint? Homing_status_x
    {
        get
        {
            if (!IsValid.Homing_status_x)
                throw new InvalidOperationException(
                    "MovementFeedback.Homing_status_x is not present in this payload"
                );
            return _Homing_status_x;
        }
        set
        {
            _Homing_status_x = value;
            IsValid.Homing_status_x = value != null;
        }
    }
    /// <summary>
    /// Present only if homing_status_y was in the source JSON or was set through this property.
    /// </summary>
    [JsonPropertyName("homing_status_y")]
    public uint? Homing_status_y
    {
        get
        {
            if (!IsValid.Homing_status_y)
                throw new InvalidOperationException(
                    "MovementFeedback.Homing_status_y is not present in this payload"
                );
            return _Homing_status_y;
        }
        set
        {
            _Homing_status_y = value;
            IsValid.Homing_status_y = value != null;
        }
    }
    /// <summary>
    /// Independent of the other homing flags, so a message can report z without x or y.
    /// </summary>
    [JsonPropertyName("homing_status_z")]
    public uint? Homing_status_z
    {
        get
        {
            if (!IsValid.Homing_status_z)
                throw new InvalidOperationException(
                    "MovementFeedback.Homing_status_z is not present in this payload"
                );
            return _Homing_status_z;
        }
        set
        {
            _Homing_status_z = value;
            IsValid.Homing_status_z = value != null;
        }
    }
    /// <summary>
    /// Last of the per-axis homing set, with the same unsigned range as the other three.
    /// </summary>
    [JsonPropertyName("homing_status_a")]
    public uint? Homing_status_a
    {
        get
        {
            if (!IsValid.Homing_status_a)
                throw new InvalidOperationException(
                    "MovementFeedback.Homing_status_a is not present in this payload"
                );
            return _Homing_status_a;
        }
        set
        {
            _Homing_status_a = value;
            IsValid.Homing_status_a = value != null;
        }
    }
    /// <summary>
    /// Probe status, type and tool number are separate uint fields with no cross-checks, so a
    /// status may arrive without a type.
    /// </summary>
    [JsonPropertyName("probe_status")]
    public uint? Probe_status
    {
        get
        {
            if (!IsValid.Probe_status)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_status is not present in this payload"
                );
            return _Probe_status;
        }
        set
        {
            _Probe_status = value;
            IsValid.Probe_status = value != null;
        }
    }
    /// <summary>
    /// Stored as received; FromJson accepts only a non-negative whole number here.
    /// </summary>
    [JsonPropertyName("probe_type")]
    public uint? Probe_type
    {
        get
        {
            if (!IsValid.Probe_type)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_type is not present in this payload"
                );
            return _Probe_type;
        }
        set
        {
            _Probe_type = value;
            IsValid.Probe_type = value != null;
        }
    }
    /// <summary>
    /// Kept apart from Current_tool, and neither value is checked against the other.
    /// </summary>
    [JsonPropertyName("probe_tool_number")]
    public uint? Probe_tool_number
    {
        get
        {
            if (!IsValid.Probe_tool_number)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_tool_number is not present in this payload"
                );
            return _Probe_tool_number;
        }
        set
        {
            _Probe_tool_number = value;
            IsValid.Probe_tool_number = value != null;
        }
    }
    /// <summary>
    /// Probe positions are doubles, separate from the int Raw_probe_position_pulse fields further
    /// down; this class converts between neither.
    /// </summary>
    [JsonPropertyName("probe_position_x")]
    public double? Probe_position_x
    {
        get
        {
            if (!IsValid.Probe_position_x)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_position_x is not present in this payload"
                );
            return _Probe_position_x;
        }
        set
        {
            _Probe_position_x = value;
            IsValid.Probe_position_x = value != null;
        }
    }
    /// <summary>
    /// A JSON integer such as 10 is accepted for this double field and reads back as 10.0.
    /// </summary>
    [JsonPropertyName("probe_position_y")]
    public double? Probe_position_y
    {
        get
        {
            if (!IsValid.Probe_position_y)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_position_y is not present in this payload"
                );
            return _Probe_position_y;
        }
        set
        {
            _Probe_position_y = value;
            IsValid.Probe_position_y = value != null;
        }
    }
    /// <summary>
    /// Same double contract as the other probe positions; present only if probe_position_z
    /// converted.
    /// </summary>
    [JsonPropertyName("probe_position_z")]
    public double? Probe_position_z
    {
        get
        {
            if (!IsValid.Probe_position_z)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_position_z is not present in this payload"
                );
            return _Probe_position_z;
        }
        set
        {
            _Probe_position_z = value;
            IsValid.Probe_position_z = value != null;
        }
    }
    /// <summary>
    /// Last probe coordinate; absent unless it was set or parsed.
    /// </summary>
    [JsonPropertyName("probe_position_a")]
    public double? Probe_position_a
    {
        get
        {
            if (!IsValid.Probe_position_a)
                throw new InvalidOperationException(
                    "MovementFeedback.Probe_position_a is not present in this payload"
                );
            return _Probe_position_a;
        }
        set
        {
            _Probe_position_a = value;
            IsValid.Probe_position_a = value != null;
        }
    }
    /// <summary>
    /// Unsigned, so a negative number in the JSON leaves the field absent.
    /// </summary>
    [JsonPropertyName("current_tool")]
    public uint? Current_tool
    {
        get
        {
            if (!IsValid.Current_tool)
                throw new InvalidOperationException(
                    "MovementFeedback.Current_tool is not present in this payload"
                );
            return _Current_tool;
        }
        set
        {
            _Current_tool = value;
            IsValid.Current_tool = value != null;
        }
    }
    /// <summary>
    /// Stored independently of Current_tool, so either value may be present alone.
    /// </summary>
    [JsonPropertyName("current_tool_length")]
    public double? Current_tool_length
    {
        get
        {
            if (!IsValid.Current_tool_length)
                throw new InvalidOperationException(
                    "MovementFeedback.Current_tool_length is not present in this payload"
                );
            return _Current_tool_length;
        }
        set
        {
            _Current_tool_length = value;
            IsValid.Current_tool_length = value != null;
        }
    }
    /// <summary>
    /// Level and code differ in sign: the level is uint and the code int. On parse, a code of -5 is
    /// kept while a level of -5 is rejected.
    /// </summary>
    [JsonPropertyName("controller_status_level")]
    public uint? Controller_status_level
    {
        get
        {
            if (!IsValid.Controller_status_level)
                throw new InvalidOperationException(
                    "MovementFeedback.Controller_status_level is not present in this payload"
                );
            return _Controller_status_level;
        }
        set
        {
            _Controller_status_level = value;
            IsValid.Controller_status_level = value != null;
        }
    }
    /// <summary>
    /// Signed, so negative codes round-trip through ToJson and FromJson unchanged.
    /// </summary>
    [JsonPropertyName("controller_status_code")]
    public int? Controller_status_code
    {
        get
        {
            if (!IsValid.Controller_status_code)
                throw new InvalidOperationException(
                    "MovementFeedback.Controller_status_code is not present in this payload"
                );
            return _Controller_status_code;
        }
        set
        {
            _Controller_status_code = value;
            IsValid.Controller_status_code = value != null;
        }
    }
    /// <summary>
    /// The only reference-typed value field besides Header. Its getter can therefore only return a
    /// stored string, because a null assignment lowers the flag.
    /// </summary>
    [JsonPropertyName("controller_status_message")]
    public string? Controller_status_message
    {
        get
        {
            if (!IsValid.Controller_status_message)
                throw new InvalidOperationException(
                    "MovementFeedback.Controller_status_message is not present in this payload"
                );
            return _Controller_status_message;
        }
        set
        {
            _Controller_status_message = value;
            // Same null rule as the value fields: assigning null makes the message drop the
            // controller_status_message key.
            IsValid.Controller_status_message = value != null;
        }
    }
    /// <summary>
    /// Tool-change mode and phase are uint codes stored without interpretation. They come from
    /// separate keys and may be present independently.
    /// </summary>
    [JsonPropertyName("tool_change_mode")]
    public uint? Tool_change_mode
    {
        get
        {
            if (!IsValid.Tool_change_mode)
                throw new InvalidOperationException(
                    "MovementFeedback.Tool_change_mode is not present in this payload"
                );
            return _Tool_change_mode;
        }
        set
        {
            _Tool_change_mode = value;
            IsValid.Tool_change_mode = value != null;
        }
    }
    /// <summary>
    /// Nothing here checks that a phase only appears together with a mode.
    /// </summary>
    [JsonPropertyName("tool_change_phase")]
    public uint? Tool_change_phase
    {
        get
        {
            if (!IsValid.Tool_change_phase)
                throw new InvalidOperationException(
                    "MovementFeedback.Tool_change_phase is not present in this payload"
                );
            return _Tool_change_phase;
        }
        set
        {
            _Tool_change_phase = value;
            IsValid.Tool_change_phase = value != null;
        }
    }
    /// <summary>
    /// Old and target tool numbers are unsigned and are not checked against Current_tool or against
    /// each other.
    /// </summary>
    [JsonPropertyName("tool_change_old_tool")]
    public uint? Tool_change_old_tool
    {
        get
        {
            if (!IsValid.Tool_change_old_tool)
                throw new InvalidOperationException(
                    "MovementFeedback.Tool_change_old_tool is not present in this payload"
                );
            return _Tool_change_old_tool;
        }
        set
        {
            _Tool_change_old_tool = value;
            IsValid.Tool_change_old_tool = value != null;
        }
    }
    [JsonPropertyName("tool_change_target_tool")]
    public uint? Tool_change_target_tool
    {
        get
        {
            if (!IsValid.Tool_change_target_tool)
                throw new InvalidOperationException(
                    "MovementFeedback.Tool_change_target_tool is not present in this payload"
                );
            return _Tool_change_target_tool;
        }
        set
        {
            _Tool_change_target_tool = value;
            IsValid.Tool_change_target_tool = value != null;
        }
    }
    /// <summary>
    /// Handwheel axis id and zoom value are stored as received uint values; no mapping to the axis
    /// letters elsewhere in the message is made here.
    /// </summary>
    [JsonPropertyName("handwheel_axis_id")]
    public uint? Handwheel_axis_id
    {
        get
        {
            if (!IsValid.Handwheel_axis_id)
                throw new InvalidOperationException(
                    "MovementFeedback.Handwheel_axis_id is not present in this payload"
                );
            return _Handwheel_axis_id;
        }
        set
        {
            _Handwheel_axis_id = value;
            IsValid.Handwheel_axis_id = value != null;
        }
    }
    /// <summary>
    /// Same unsigned parse rule as the axis id; the two fields are present independently.
    /// </summary>
    [JsonPropertyName("handwheel_zoom_value")]
    public uint? Handwheel_zoom_value
    {
        get
        {
            if (!IsValid.Handwheel_zoom_value)
                throw new InvalidOperationException(
                    "MovementFeedback.Handwheel_zoom_value is not present in this payload"
                );
            return _Handwheel_zoom_value;
        }
        set
        {
            _Handwheel_zoom_value = value;
            IsValid.Handwheel_zoom_value = value != null;
        }
    }
    /// <summary>
    /// Velocities exist only for x, y and z; unlike the position and pulse groups, there is no
    /// a-axis velocity field.
    /// </summary>
    [JsonPropertyName("feed_axis_velocity_x")]
    public double? Feed_axis_velocity_x
    {
        get
        {
            if (!IsValid.Feed_axis_velocity_x)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_velocity_x is not present in this payload"
                );
            return _Feed_axis_velocity_x;
        }
        set
        {
            _Feed_axis_velocity_x = value;
            IsValid.Feed_axis_velocity_x = value != null;
        }
    }
    /// <summary>
    /// Double like the other velocities; FromJson fills it only from a numeric feed_axis_velocity_y
    /// token.
    /// </summary>
    [JsonPropertyName("feed_axis_velocity_y")]
    public double? Feed_axis_velocity_y
    {
        get
        {
            if (!IsValid.Feed_axis_velocity_y)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_velocity_y is not present in this payload"
                );
            return _Feed_axis_velocity_y;
        }
        set
        {
            _Feed_axis_velocity_y = value;
            IsValid.Feed_axis_velocity_y = value != null;
        }
    }
    /// <summary>
    /// Last velocity component, with the same double and presence rules as x and y.
    /// </summary>
    [JsonPropertyName("feed_axis_velocity_z")]
    public double? Feed_axis_velocity_z
    {
        get
        {
            if (!IsValid.Feed_axis_velocity_z)
                throw new InvalidOperationException(
                    "MovementFeedback.Feed_axis_velocity_z is not present in this payload"
                );
            return _Feed_axis_velocity_z;
        }
        set
        {
            _Feed_axis_velocity_z = value;
            IsValid.Feed_axis_velocity_z = value != null;
        }
    }
    /// <summary>
    /// Actual_feed_rate and Actual_feed_rate_valid are separate fields with separate presence
    /// flags. This getter does not consult Actual_feed_rate_valid.
    /// </summary>
    [JsonPropertyName("actual_feed_rate")]
    public double? Actual_feed_rate
    {
        get
        {
            if (!IsValid.Actual_feed_rate)
                throw new InvalidOperationException(
                    "MovementFeedback.Actual_feed_rate is not present in this payload"
                );
            return _Actual_feed_rate;
        }
        set
        {
            _Actual_feed_rate = value;
            IsValid.Actual_feed_rate = value != null;
        }
    }
    /// <summary>
    /// The presence flag in IsValid and this field's own true/false value are distinct, so the
    /// field can be present and still hold false.
    /// </summary>
    [JsonPropertyName("actual_feed_rate_valid")]
    public bool? Actual_feed_rate_valid
    {
        get
        {
            if (!IsValid.Actual_feed_rate_valid)
                throw new InvalidOperationException(
                    "MovementFeedback.Actual_feed_rate_valid is not present in this payload"
                );
            return _Actual_feed_rate_valid;
        }
        set
        {
            _Actual_feed_rate_valid = value;
            IsValid.Actual_feed_rate_valid = value != null;
        }
    }
    /// <summary>
    /// Unsigned sequence value. FromJson rejects numbers above 4294967295 rather than wrapping
    /// them.
    /// </summary>
    [JsonPropertyName("velocity_sample_seq")]
    public uint? Velocity_sample_seq
    {
        get
        {
            if (!IsValid.Velocity_sample_seq)
                throw new InvalidOperationException(
                    "MovementFeedback.Velocity_sample_seq is not present in this payload"
                );
            return _Velocity_sample_seq;
        }
        set
        {
            _Velocity_sample_seq = value;
            IsValid.Velocity_sample_seq = value != null;
        }
    }
    /// <summary>
    /// Nullable bool. Only JSON true or false converts, so a number such as 1 leaves the field
    /// absent.
    /// </summary>
    [JsonPropertyName("emergency_stop_active")]
    public bool? Emergency_stop_active
    {
        get
        {
            if (!IsValid.Emergency_stop_active)
                throw new InvalidOperationException(
                    "MovementFeedback.Emergency_stop_active is not present in this payload"
                );
            return _Emergency_stop_active;
        }
        set
        {
            _Emergency_stop_active = value;
            IsValid.Emergency_stop_active = value != null;
        }
    }
    /// <summary>
    /// Uses the full ulong range. Like the uint fields, it rejects negative numbers on parse.
    /// </summary>
    [JsonPropertyName("execution_epoch")]
    public ulong? Execution_epoch
    {
        get
        {
            if (!IsValid.Execution_epoch)
                throw new InvalidOperationException(
                    "MovementFeedback.Execution_epoch is not present in this payload"
                );
            return _Execution_epoch;
        }
        set
        {
            _Execution_epoch = value;
            IsValid.Execution_epoch = value != null;
        }
    }
    /// <summary>
    /// Unsigned block id, parsed with the same uint rules as the line and packet counters.
    /// </summary>
    [JsonPropertyName("completed_global_block_id")]
    public uint? Completed_global_block_id
    {
        get
        {
            if (!IsValid.Completed_global_block_id)
                throw new InvalidOperationException(
                    "MovementFeedback.Completed_global_block_id is not present in this payload"
                );
            return _Completed_global_block_id;
        }
        set
        {
            _Completed_global_block_id = value;
            IsValid.Completed_global_block_id = value != null;
        }
    }
    /// <summary>
    /// Raw probe pulse counts are signed ints like the feed axis pulse counts. They come from their
    /// own raw_probe_position_pulse keys.
    /// </summary>
    [JsonPropertyName("raw_probe_position_pulse_x")]
    public int? Raw_probe_position_pulse_x
    {
        get
        {
            if (!IsValid.Raw_probe_position_pulse_x)
                throw new InvalidOperationException(
                    "MovementFeedback.Raw_probe_position_pulse_x is not present in this payload"
                );
            return _Raw_probe_position_pulse_x;
        }
        set
        {
            _Raw_probe_position_pulse_x = value;
            IsValid.Raw_probe_position_pulse_x = value != null;
        }
    }
    /// <summary>
    /// Independent of Probe_position_y, and nothing here derives one value from the other.
    /// </summary>
    [JsonPropertyName("raw_probe_position_pulse_y")]
    public int? Raw_probe_position_pulse_y
    {
        get
        {
            if (!IsValid.Raw_probe_position_pulse_y)
                throw new InvalidOperationException(
                    "MovementFeedback.Raw_probe_position_pulse_y is not present in this payload"
                );
            return _Raw_probe_position_pulse_y;
        }
        set
        {
            _Raw_probe_position_pulse_y = value;
            IsValid.Raw_probe_position_pulse_y = value != null;
        }
    }
    /// <summary>
    /// Same int contract as the other raw pulse counts.
    /// </summary>
    [JsonPropertyName("raw_probe_position_pulse_z")]
    public int? Raw_probe_position_pulse_z
    {
        get
        {
            if (!IsValid.Raw_probe_position_pulse_z)
                throw new InvalidOperationException(
                    "MovementFeedback.Raw_probe_position_pulse_z is not present in this payload"
                );
            return _Raw_probe_position_pulse_z;
        }
        set
        {
            _Raw_probe_position_pulse_z = value;
            IsValid.Raw_probe_position_pulse_z = value != null;
        }
    }
    /// <summary>
    /// Last field of the message; it is absent unless set or parsed.
    /// </summary>
    [JsonPropertyName("raw_probe_position_pulse_a")]
    public int? Raw_probe_position_pulse_a
    {
        get
        {
            if (!IsValid.Raw_probe_position_pulse_a)
                throw new InvalidOperationException(
                    "MovementFeedback.Raw_probe_position_pulse_a is not present in this payload"
                );
            return _Raw_probe_position_pulse_a;
        }
        set
        {
            _Raw_probe_position_pulse_a = value;
            IsValid.Raw_probe_position_pulse_a = value != null;
        }
    }
    #endregion

    #region Serialization Methods
    /// <summary>
    /// Builds the wire-shaped map. Each present field gets one entry under its snake_case key and
    /// an absent field gets none, so absent fields are omitted rather than written as null.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var map = new Dictionary<string, object?>();
        // The null test guards the nested call. When the flag is down, && short-circuits before
        // the getter is reached, so the getter cannot throw here.
        if (IsValid.Header && Header != null)
        {
            // The header is stored as the result of its own ToDictionary, so its shape in the
            // output is decided by RosHeader, not by this class.
            map["header"] = Header.ToDictionary();
        }
        // Each guarded read below cannot throw, because the getter checks the same flag that was
        // just found true.
        if (IsValid.Feed_axis_x)
        {
            // The nullable value is boxed as its underlying double, so the serializer writes a
            // plain JSON number.
            map["feed_axis_x"] = Feed_axis_x;
        }
        if (IsValid.Feed_axis_y)
        {
            map["feed_axis_y"] = Feed_axis_y;
        }
        if (IsValid.Feed_axis_z)
        {
            map["feed_axis_z"] = Feed_axis_z;
        }
        if (IsValid.Feed_axis_a)
        {
            map["feed_axis_a"] = Feed_axis_a;
        }
        if (IsValid.Feed_axis_pulse_x)
        {
            map["feed_axis_pulse_x"] = Feed_axis_pulse_x;
        }
        if (IsValid.Feed_axis_pulse_y)
        {
            map["feed_axis_pulse_y"] = Feed_axis_pulse_y;
        }
        if (IsValid.Feed_axis_pulse_z)
        {
            map["feed_axis_pulse_z"] = Feed_axis_pulse_z;
        }
        if (IsValid.Feed_axis_pulse_a)
        {
            map["feed_axis_pulse_a"] = Feed_axis_pulse_a;
        }
        if (IsValid.Spindle_velocity)
        {
            map["spindle_velocity"] = Spindle_velocity;
        }
        if (IsValid.Mcu_queue_free)
        {
            map["mcu_queue_free"] = Mcu_queue_free;
        }
        if (IsValid.Mcu_queue_total)
        {
            map["mcu_queue_total"] = Mcu_queue_total;
        }
        if (IsValid.Finished_packet_index)
        {
            // Boxed as uint, so the serializer writes the unsigned value without sign changes.
            map["finished_packet_index"] = Finished_packet_index;
        }
        if (IsValid.Completed_gcode_line)
        {
            map["completed_gcode_line"] = Completed_gcode_line;
        }
        if (IsValid.Completed_line_number)
        {
            map["completed_line_number"] = Completed_line_number;
        }
        if (IsValid.Executing_gcode_line)
        {
            map["executing_gcode_line"] = Executing_gcode_line;
        }
        if (IsValid.Executing_line_number)
        {
            map["executing_line_number"] = Executing_line_number;
        }
        if (IsValid.Homing_status_x)
        {
            map["homing_status_x"] = Homing_status_x;
        }
        if (IsValid.Homing_status_y)
        {
            map["homing_status_y"] = Homing_status_y;
        }
        if (IsValid.Homing_status_z)
        {
            map["homing_status_z"] = Homing_status_z;
        }
        if (IsValid.Homing_status_a)
        {
            map["homing_status_a"] = Homing_status_a;
        }
        if (IsValid.Probe_status)
        {
            map["probe_status"] = Probe_status;
        }
        if (IsValid.Probe_type)
        {
            map["probe_type"] = Probe_type;
        }
        if (IsValid.Probe_tool_number)
        {
            map["probe_tool_number"] = Probe_tool_number;
        }
        if (IsValid.Probe_position_x)
        {
            map["probe_position_x"] = Probe_position_x;
        }
        if (IsValid.Probe_position_y)
        {
            map["probe_position_y"] = Probe_position_y;
        }
        if (IsValid.Probe_position_z)
        {
            map["probe_position_z"] = Probe_position_z;
        }
        if (IsValid.Probe_position_a)
        {
            map["probe_position_a"] = Probe_position_a;
        }
        if (IsValid.Current_tool)
        {
            map["current_tool"] = Current_tool;
        }
        if (IsValid.Current_tool_length)
        {
            map["current_tool_length"] = Current_tool_length;
        }
        if (IsValid.Controller_status_level)
        {
            map["controller_status_level"] = Controller_status_level;
        }
        if (IsValid.Controller_status_code)
        {
            map["controller_status_code"] = Controller_status_code;
        }
        if (IsValid.Controller_status_message)
        {
            // The status message is written as a JSON string, with escaping applied by the
            // serializer.
            map["controller_status_message"] = Controller_status_message;
        }
        if (IsValid.Tool_change_mode)
        {
            map["tool_change_mode"] = Tool_change_mode;
        }
        if (IsValid.Tool_change_phase)
        {
            map["tool_change_phase"] = Tool_change_phase;
        }
        if (IsValid.Tool_change_old_tool)
        {
            map["tool_change_old_tool"] = Tool_change_old_tool;
        }
        if (IsValid.Tool_change_target_tool)
        {
            map["tool_change_target_tool"] = Tool_change_target_tool;
        }
        if (IsValid.Handwheel_axis_id)
        {
            map["handwheel_axis_id"] = Handwheel_axis_id;
        }
        if (IsValid.Handwheel_zoom_value)
        {
            map["handwheel_zoom_value"] = Handwheel_zoom_value;
        }
        if (IsValid.Feed_axis_velocity_x)
        {
            map["feed_axis_velocity_x"] = Feed_axis_velocity_x;
        }
        if (IsValid.Feed_axis_velocity_y)
        {
            map["feed_axis_velocity_y"] = Feed_axis_velocity_y;
        }
        if (IsValid.Feed_axis_velocity_z)
        {
            map["feed_axis_velocity_z"] = Feed_axis_velocity_z;
        }
        if (IsValid.Actual_feed_rate)
        {
            map["actual_feed_rate"] = Actual_feed_rate;
        }
        if (IsValid.Actual_feed_rate_valid)
        {
            map["actual_feed_rate_valid"] = Actual_feed_rate_valid;
        }
        if (IsValid.Velocity_sample_seq)
        {
            map["velocity_sample_seq"] = Velocity_sample_seq;
        }
        if (IsValid.Emergency_stop_active)
        {
            map["emergency_stop_active"] = Emergency_stop_active;
        }
        if (IsValid.Execution_epoch)
        {
            // Boxed as ulong, so values above 9223372036854775807 are written as full unsigned
            // numbers.
            map["execution_epoch"] = Execution_epoch;
        }
        if (IsValid.Completed_global_block_id)
        {
            map["completed_global_block_id"] = Completed_global_block_id;
        }
        if (IsValid.Raw_probe_position_pulse_x)
        {
            map["raw_probe_position_pulse_x"] = Raw_probe_position_pulse_x;
        }
        if (IsValid.Raw_probe_position_pulse_y)
        {
            map["raw_probe_position_pulse_y"] = Raw_probe_position_pulse_y;
        }
        if (IsValid.Raw_probe_position_pulse_z)
        {
            map["raw_probe_position_pulse_z"] = Raw_probe_position_pulse_z;
        }
        if (IsValid.Raw_probe_position_pulse_a)
        {
            map["raw_probe_position_pulse_a"] = Raw_probe_position_pulse_a;
        }
        // Example: with only Feed_axis_x = 12.5 and Mcu_queue_free = 7 set, the map holds just the
        // keys feed_axis_x and mcu_queue_free.
        return map;
    }

    /// <summary>
    /// Serializes the map from ToDictionary. The JsonPropertyName attributes and the IsValid
    /// property play no part in this output; the keys come only from the literals in ToDictionary,
    /// which must match the keys FromJson looks up.
    /// </summary>
    public string ToJson()
    {
        // Object-typed values are written by their runtime type. Under default options, a NaN or
        // infinite double in any present field makes JsonSerializer throw instead of writing it.
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Returns null only when the root is valid JSON but not an object, such as [1,2] or 42.
    /// Malformed text is not caught here, so the JsonException from JsonDocument.Parse reaches the
    /// caller.
    /// </summary>
    public static MovementFeedback? FromJson(string json)
    {
        // The document is disposed when the method returns. Each value is copied out through
        // GetRawText and deserialized on its own, so nothing in msg refers to the document
        // afterwards.
        using var doc = JsonDocument.Parse(json);
        var map = doc.RootElement;
        if (map.ValueKind != JsonValueKind.Object) return null;
        // Keys the method never reads are ignored, including any is_valid entry, so input can
        // carry extra keys without error.
        var msg = new MovementFeedback();
        // Property lookup is case-sensitive, so Header or FEED_AXIS_X in the input would not match
        // these keys.
        if (map.TryGetProperty("header", out var headerJson))
        {
            // A null result from RosHeader.FromJson leaves the header absent. This block has no
            // try, so anything that call throws reaches the caller.
            var header = RosHeader.FromJson(headerJson.GetRawText());
            if (header != null)
            {
                msg.Header = header;
                // The setter has already raised the flag for this non-null header; the assignment
                // keeps it true.
                msg.IsValid.Header = true;
            }
        }
        if (map.TryGetProperty("feed_axis_x", out var feed_axis_xJson))
        {
            try
            {
                // Deserialize<double> accepts any JSON number token. JSON null, quoted numbers
                // such as "12.5" and booleans throw JsonException under default options, and the
                // empty catch turns that into an absent field.
                var val = JsonSerializer.Deserialize<double>(feed_axis_xJson.GetRawText());
                msg.Feed_axis_x = val;
                // val is a non-null double, so the setter has already raised this flag; the
                // explicit assignment leaves it true.
                msg.IsValid.Feed_axis_x = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_y", out var feed_axis_yJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_axis_yJson.GetRawText());
                msg.Feed_axis_y = val;
                msg.IsValid.Feed_axis_y = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_z", out var feed_axis_zJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_axis_zJson.GetRawText());
                msg.Feed_axis_z = val;
                msg.IsValid.Feed_axis_z = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_a", out var feed_axis_aJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_axis_aJson.GetRawText());
                msg.Feed_axis_a = val;
                msg.IsValid.Feed_axis_a = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_pulse_x", out var feed_axis_pulse_xJson))
        {
            try
            {
                // For int targets, a fractional token like 1.5 or a value outside the int range
                // throws JsonException. The field stays absent while later keys are still read.
                var val = JsonSerializer.Deserialize<int>(feed_axis_pulse_xJson.GetRawText());
                msg.Feed_axis_pulse_x = val;
                msg.IsValid.Feed_axis_pulse_x = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_pulse_y", out var feed_axis_pulse_yJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(feed_axis_pulse_yJson.GetRawText());
                msg.Feed_axis_pulse_y = val;
                msg.IsValid.Feed_axis_pulse_y = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_pulse_z", out var feed_axis_pulse_zJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(feed_axis_pulse_zJson.GetRawText());
                msg.Feed_axis_pulse_z = val;
                msg.IsValid.Feed_axis_pulse_z = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_pulse_a", out var feed_axis_pulse_aJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(feed_axis_pulse_aJson.GetRawText());
                msg.Feed_axis_pulse_a = val;
                msg.IsValid.Feed_axis_pulse_a = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("spindle_velocity", out var spindle_velocityJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(spindle_velocityJson.GetRawText());
                msg.Spindle_velocity = val;
                msg.IsValid.Spindle_velocity = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("mcu_queue_free", out var mcu_queue_freeJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(mcu_queue_freeJson.GetRawText());
                msg.Mcu_queue_free = val;
                msg.IsValid.Mcu_queue_free = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("mcu_queue_total", out var mcu_queue_totalJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(mcu_queue_totalJson.GetRawText());
                msg.Mcu_queue_total = val;
                msg.IsValid.Mcu_queue_total = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("finished_packet_index", out var finished_packet_indexJson))
        {
            try
            {
                // For uint targets, a negative token such as -1 fails to convert. The catch keeps
                // the partial message and moves on.
                var val = JsonSerializer.Deserialize<uint>(finished_packet_indexJson.GetRawText());
                msg.Finished_packet_index = val;
                msg.IsValid.Finished_packet_index = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("completed_gcode_line", out var completed_gcode_lineJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(completed_gcode_lineJson.GetRawText());
                msg.Completed_gcode_line = val;
                msg.IsValid.Completed_gcode_line = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("completed_line_number", out var completed_line_numberJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(completed_line_numberJson.GetRawText());
                msg.Completed_line_number = val;
                msg.IsValid.Completed_line_number = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("executing_gcode_line", out var executing_gcode_lineJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(executing_gcode_lineJson.GetRawText());
                msg.Executing_gcode_line = val;
                msg.IsValid.Executing_gcode_line = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("executing_line_number", out var executing_line_numberJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(executing_line_numberJson.GetRawText());
                msg.Executing_line_number = val;
                msg.IsValid.Executing_line_number = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("homing_status_x", out var homing_status_xJson))
        {
            try
            {
                // Each key has its own try, so one bad value costs only that field. For example,
                // {"homing_status_x":-3,"homing_status_y":2} yields y present and x absent.
                var val = JsonSerializer.Deserialize<uint>(homing_status_xJson.GetRawText());
                msg.Homing_status_x = val;
                msg.IsValid.Homing_status_x = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("homing_status_y", out var homing_status_yJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(homing_status_yJson.GetRawText());
                msg.Homing_status_y = val;
                msg.IsValid.Homing_status_y = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("homing_status_z", out var homing_status_zJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(homing_status_zJson.GetRawText());
                msg.Homing_status_z = val;
                msg.IsValid.Homing_status_z = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("homing_status_a", out var homing_status_aJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(homing_status_aJson.GetRawText());
                msg.Homing_status_a = val;
                msg.IsValid.Homing_status_a = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_status", out var probe_statusJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(probe_statusJson.GetRawText());
                msg.Probe_status = val;
                msg.IsValid.Probe_status = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_type", out var probe_typeJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(probe_typeJson.GetRawText());
                msg.Probe_type = val;
                msg.IsValid.Probe_type = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_tool_number", out var probe_tool_numberJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(probe_tool_numberJson.GetRawText());
                msg.Probe_tool_number = val;
                msg.IsValid.Probe_tool_number = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_position_x", out var probe_position_xJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(probe_position_xJson.GetRawText());
                msg.Probe_position_x = val;
                msg.IsValid.Probe_position_x = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_position_y", out var probe_position_yJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(probe_position_yJson.GetRawText());
                msg.Probe_position_y = val;
                msg.IsValid.Probe_position_y = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_position_z", out var probe_position_zJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(probe_position_zJson.GetRawText());
                msg.Probe_position_z = val;
                msg.IsValid.Probe_position_z = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("probe_position_a", out var probe_position_aJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(probe_position_aJson.GetRawText());
                msg.Probe_position_a = val;
                msg.IsValid.Probe_position_a = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("current_tool", out var current_toolJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(current_toolJson.GetRawText());
                msg.Current_tool = val;
                msg.IsValid.Current_tool = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("current_tool_length", out var current_tool_lengthJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(current_tool_lengthJson.GetRawText());
                msg.Current_tool_length = val;
                msg.IsValid.Current_tool_length = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("controller_status_level", out var controller_status_levelJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(controller_status_levelJson.GetRawText());
                msg.Controller_status_level = val;
                msg.IsValid.Controller_status_level = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("controller_status_code", out var controller_status_codeJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(controller_status_codeJson.GetRawText());
                msg.Controller_status_code = val;
                msg.IsValid.Controller_status_code = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("controller_status_message", out var controller_status_messageJson))
        {
            try
            {
                // JSON null deserializes to a null string without throwing, which is why this case
                // alone needs the explicit check. A number token throws JsonException instead.
                var val = JsonSerializer.Deserialize<string>(controller_status_messageJson.GetRawText());
                if (val != null)
                {
                    msg.Controller_status_message = val;
                    msg.IsValid.Controller_status_message = true;
                }
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("tool_change_mode", out var tool_change_modeJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(tool_change_modeJson.GetRawText());
                msg.Tool_change_mode = val;
                msg.IsValid.Tool_change_mode = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("tool_change_phase", out var tool_change_phaseJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(tool_change_phaseJson.GetRawText());
                msg.Tool_change_phase = val;
                msg.IsValid.Tool_change_phase = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("tool_change_old_tool", out var tool_change_old_toolJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(tool_change_old_toolJson.GetRawText());
                msg.Tool_change_old_tool = val;
                msg.IsValid.Tool_change_old_tool = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("tool_change_target_tool", out var tool_change_target_toolJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(tool_change_target_toolJson.GetRawText());
                msg.Tool_change_target_tool = val;
                msg.IsValid.Tool_change_target_tool = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("handwheel_axis_id", out var handwheel_axis_idJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(handwheel_axis_idJson.GetRawText());
                msg.Handwheel_axis_id = val;
                msg.IsValid.Handwheel_axis_id = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("handwheel_zoom_value", out var handwheel_zoom_valueJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(handwheel_zoom_valueJson.GetRawText());
                msg.Handwheel_zoom_value = val;
                msg.IsValid.Handwheel_zoom_value = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_velocity_x", out var feed_axis_velocity_xJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_axis_velocity_xJson.GetRawText());
                msg.Feed_axis_velocity_x = val;
                msg.IsValid.Feed_axis_velocity_x = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_velocity_y", out var feed_axis_velocity_yJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_axis_velocity_yJson.GetRawText());
                msg.Feed_axis_velocity_y = val;
                msg.IsValid.Feed_axis_velocity_y = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("feed_axis_velocity_z", out var feed_axis_velocity_zJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(feed_axis_velocity_zJson.GetRawText());
                msg.Feed_axis_velocity_z = val;
                msg.IsValid.Feed_axis_velocity_z = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("actual_feed_rate", out var actual_feed_rateJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<double>(actual_feed_rateJson.GetRawText());
                msg.Actual_feed_rate = val;
                msg.IsValid.Actual_feed_rate = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("actual_feed_rate_valid", out var actual_feed_rate_validJson))
        {
            try
            {
                // Only the tokens true and false convert to bool; 0, 1 or "true" leave the field
                // absent.
                var val = JsonSerializer.Deserialize<bool>(actual_feed_rate_validJson.GetRawText());
                msg.Actual_feed_rate_valid = val;
                msg.IsValid.Actual_feed_rate_valid = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("velocity_sample_seq", out var velocity_sample_seqJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(velocity_sample_seqJson.GetRawText());
                msg.Velocity_sample_seq = val;
                msg.IsValid.Velocity_sample_seq = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("emergency_stop_active", out var emergency_stop_activeJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<bool>(emergency_stop_activeJson.GetRawText());
                msg.Emergency_stop_active = val;
                msg.IsValid.Emergency_stop_active = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("execution_epoch", out var execution_epochJson))
        {
            try
            {
                // Read as ulong, so the whole unsigned 64-bit range converts, unlike the uint
                // fields, which reject values above 4294967295.
                var val = JsonSerializer.Deserialize<ulong>(execution_epochJson.GetRawText());
                msg.Execution_epoch = val;
                msg.IsValid.Execution_epoch = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("completed_global_block_id", out var completed_global_block_idJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<uint>(completed_global_block_idJson.GetRawText());
                msg.Completed_global_block_id = val;
                msg.IsValid.Completed_global_block_id = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("raw_probe_position_pulse_x", out var raw_probe_position_pulse_xJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(raw_probe_position_pulse_xJson.GetRawText());
                msg.Raw_probe_position_pulse_x = val;
                msg.IsValid.Raw_probe_position_pulse_x = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("raw_probe_position_pulse_y", out var raw_probe_position_pulse_yJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(raw_probe_position_pulse_yJson.GetRawText());
                msg.Raw_probe_position_pulse_y = val;
                msg.IsValid.Raw_probe_position_pulse_y = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("raw_probe_position_pulse_z", out var raw_probe_position_pulse_zJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(raw_probe_position_pulse_zJson.GetRawText());
                msg.Raw_probe_position_pulse_z = val;
                msg.IsValid.Raw_probe_position_pulse_z = true;
            }
            catch (JsonException) { }
        }
        if (map.TryGetProperty("raw_probe_position_pulse_a", out var raw_probe_position_pulse_aJson))
        {
            try
            {
                var val = JsonSerializer.Deserialize<int>(raw_probe_position_pulse_aJson.GetRawText());
                msg.Raw_probe_position_pulse_a = val;
                msg.IsValid.Raw_probe_position_pulse_a = true;
            }
            catch (JsonException) { }
        }
        // The message can come back with no fields present at all, for example from the input {},
        // so callers must check IsValid before reading.
        return msg;
    }

    /// <summary>
    /// One validity object per instance, created with the message and never replaced because the
    /// property has no setter; its flags are the only record of which fields are present. The
    /// attribute matters only if the object itself is serialized, since ToJson leaves it out.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public MovementFeedbackValidity IsValid { get; } = new MovementFeedbackValidity();

    /// <summary>
    /// Produces the payload as the UTF-8 bytes of ToJson; Encoding.UTF8.GetBytes writes no byte
    /// order mark.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static MovementFeedback? FromDorronoPayloadBytes(byte[] payload)
    {
        // Invalid UTF-8 sequences become U+FFFD instead of failing, and a null array makes
        // GetString throw ArgumentNullException.
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// The message name is fixed per type, the same for every instance, and matches no field key;
    /// it names the message as a whole.
    /// </summary>
    public static string DorronoMessageName => "movement_feedback";
    /// <summary>
    /// Route scope is fixed to the device scope for every MovementFeedback message.
    /// </summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Declares JSON encoding, consistent with the UTF-8 JSON bytes produced by
    /// ToDorronoPayloadBytes.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    /// <summary>
    /// Direction is a plain string rather than an enum value like the scope and encoding, so its
    /// spelling must match whatever reads it.
    /// </summary>
    public static string DorronoDirection => "publish";
    /// <summary>
    /// QoS is the constant 0u for this message type; no instance can override it.
    /// </summary>
    public static uint DorronoQos => 0u;
    /// <summary>
    /// Retain is fixed to false for this type; like the other static settings, it cannot vary
    /// between messages.
    /// </summary>
    public static bool DorronoRetain => false;
    #endregion
}
#endregion
