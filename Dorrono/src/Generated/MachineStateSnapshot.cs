using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// Implements the JSON, payload and topic message interfaces with itself as the type argument, so
/// FromJson, FromDorronoPayloadBytes and the Dorrono* metadata are static and reached through the
/// type. Instances are mutable and have no locking, so a caller that shares one across threads must
/// coordinate access itself.
/// </summary>
public sealed class MachineStateSnapshot : IDorronoJsonPayload<MachineStateSnapshot>, IDorronoPayload<MachineStateSnapshot>, IDorronoTopicMessage<MachineStateSnapshot>
{

    /// <summary>
    /// Presence flags, one bool per property name. The property has no setter, so the object is
    /// fixed per instance, but any caller can still change its flags, and changing a flag directly
    /// does not touch the backing value. The JsonPropertyName attribute only matters if the whole
    /// object is handed to JsonSerializer. ToJson builds its output from ToDictionary instead and
    /// never writes an is_valid key.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public MachineStateSnapshotValidity IsValid { get; } = new MachineStateSnapshotValidity();

    /// <summary>
    /// Backing value for Schema_version, where null means nothing is stored. Every property below
    /// repeats this pairing of a nullable private field with the IsValid flag of the same name.
    /// </summary>
    private string? _Schema_version;
    /// <summary>
    /// The attribute name is only used by attribute-driven serialization. ToDictionary and FromJson
    /// spell the same key as string literals, so renaming a key means changing all three places.
    /// </summary>
    [JsonPropertyName("schema_version")]
    public string Schema_version
    {
        // Presence is read from the flag, not from the field, so after null has been assigned the
        // getter throws instead of returning null. Code that may see partial payloads should test
        // IsValid.Schema_version before reading.
        get
        {
            if (!IsValid.Schema_version)
                throw new System.InvalidOperationException("MachineStateSnapshot.Schema_version is not present in this payload");
            // The flag is the only guard, and the stored value is returned as it is. If the flag
            // was set directly on IsValid without a value being stored, this returns null despite
            // the non-nullable string type.
            return _Schema_version!;
        }
        // Assigning null withdraws the field: the flag goes false, later reads throw, and
        // ToDictionary leaves the key out.
        set
        {
            _Schema_version = value;
            // The flag follows the value just stored, so the two stay in step as long as writes go
            // through this setter.
            IsValid.Schema_version = value != null;
        }
    }

    /// <summary>
    /// Boot_id is a free-form string. No format or length check happens on set or on parse, so any
    /// JSON string is stored as given.
    /// </summary>
    private string? _Boot_id;
    [JsonPropertyName("boot_id")]
    public string Boot_id
    {
        get
        {
            if (!IsValid.Boot_id)
                throw new System.InvalidOperationException("MachineStateSnapshot.Boot_id is not present in this payload");
            return _Boot_id!;
        }
        set
        {
            _Boot_id = value;
            IsValid.Boot_id = value != null;
        }
    }

    /// <summary>
    /// Value-type fields use a nullable backing value so that absence can be recorded separately
    /// from every ulong, including zero. Storing 0 sets the flag like any other number.
    /// </summary>
    private ulong? _Snapshot_revision;
    [JsonPropertyName("snapshot_revision")]
    public ulong? Snapshot_revision
    {
        get
        {
            if (!IsValid.Snapshot_revision)
                throw new System.InvalidOperationException("MachineStateSnapshot.Snapshot_revision is not present in this payload");
            // Returns the stored ulong? unchanged. The null-forgiving operator has no runtime
            // effect on a nullable value type.
            return _Snapshot_revision!;
        }
        set
        {
            // Assigning null here makes the next ToDictionary omit snapshot_revision entirely
            // rather than writing a JSON null for it.
            _Snapshot_revision = value;
            IsValid.Snapshot_revision = value != null;
        }
    }

    /// <summary>
    /// Same nullable-ulong pattern as Snapshot_revision. The two revisions are stored and checked
    /// independently, and nothing in this class compares or orders them.
    /// </summary>
    private ulong? _State_revision;
    [JsonPropertyName("state_revision")]
    public ulong? State_revision
    {
        get
        {
            if (!IsValid.State_revision)
                throw new System.InvalidOperationException("MachineStateSnapshot.State_revision is not present in this payload");
            return _State_revision!;
        }
        set
        {
            _State_revision = value;
            IsValid.State_revision = value != null;
        }
    }

    /// <summary>
    /// No range or ordering check applies. Any ulong from 0 to 18446744073709551615 is accepted by
    /// the setter and by FromJson, and no increase over an earlier value is enforced.
    /// </summary>
    private ulong? _Transition_seq;
    [JsonPropertyName("transition_seq")]
    public ulong? Transition_seq
    {
        get
        {
            if (!IsValid.Transition_seq)
                throw new System.InvalidOperationException("MachineStateSnapshot.Transition_seq is not present in this payload");
            return _Transition_seq!;
        }
        set
        {
            _Transition_seq = value;
            IsValid.Transition_seq = value != null;
        }
    }

    /// <summary>
    /// Stored as a raw ulong, with no unit conversion and no clock reading in this class. The value
    /// is whatever the producer set or the JSON carried.
    /// </summary>
    private ulong? _Generated_at_monotonic_ns;
    [JsonPropertyName("generated_at_monotonic_ns")]
    public ulong? Generated_at_monotonic_ns
    {
        get
        {
            if (!IsValid.Generated_at_monotonic_ns)
                throw new System.InvalidOperationException("MachineStateSnapshot.Generated_at_monotonic_ns is not present in this payload");
            return _Generated_at_monotonic_ns!;
        }
        set
        {
            _Generated_at_monotonic_ns = value;
            IsValid.Generated_at_monotonic_ns = value != null;
        }
    }

    /// <summary>
    /// Held as free text rather than an enum, so any string is accepted on set and on parse. The
    /// class does not check the value against a list of allowed states.
    /// </summary>
    private string? _Machine_state;
    [JsonPropertyName("machine_state")]
    public string Machine_state
    {
        get
        {
            if (!IsValid.Machine_state)
                throw new System.InvalidOperationException("MachineStateSnapshot.Machine_state is not present in this payload");
            return _Machine_state!;
        }
        set
        {
            _Machine_state = value;
            IsValid.Machine_state = value != null;
        }
    }

    /// <summary>
    /// Like Machine_state, this is an unchecked string. The two fields are independent and may each
    /// be present or absent.
    /// </summary>
    private string? _Process_state;
    [JsonPropertyName("process_state")]
    public string Process_state
    {
        get
        {
            if (!IsValid.Process_state)
                throw new System.InvalidOperationException("MachineStateSnapshot.Process_state is not present in this payload");
            return _Process_state!;
        }
        set
        {
            _Process_state = value;
            IsValid.Process_state = value != null;
        }
    }

    /// <summary>
    /// Idle_activity and Preparation_activity are separate optional strings, so both, either or
    /// neither may be present in one snapshot.
    /// </summary>
    private string? _Idle_activity;
    [JsonPropertyName("idle_activity")]
    public string Idle_activity
    {
        get
        {
            if (!IsValid.Idle_activity)
                throw new System.InvalidOperationException("MachineStateSnapshot.Idle_activity is not present in this payload");
            return _Idle_activity!;
        }
        set
        {
            _Idle_activity = value;
            IsValid.Idle_activity = value != null;
        }
    }

    private string? _Preparation_activity;
    [JsonPropertyName("preparation_activity")]
    public string Preparation_activity
    {
        get
        {
            if (!IsValid.Preparation_activity)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preparation_activity is not present in this payload");
            return _Preparation_activity!;
        }
        set
        {
            _Preparation_activity = value;
            IsValid.Preparation_activity = value != null;
        }
    }

    /// <summary>
    /// Another unchecked string. The class does not relate it to Machine_state, Process_state or
    /// either activity field.
    /// </summary>
    private string? _Operation_phase;
    [JsonPropertyName("operation_phase")]
    public string Operation_phase
    {
        get
        {
            if (!IsValid.Operation_phase)
                throw new System.InvalidOperationException("MachineStateSnapshot.Operation_phase is not present in this payload");
            return _Operation_phase!;
        }
        set
        {
            _Operation_phase = value;
            IsValid.Operation_phase = value != null;
        }
    }

    /// <summary>
    /// Preflight_status and Preflight_report_revision each have their own flag, so one can be
    /// present without the other.
    /// </summary>
    private string? _Preflight_status;
    [JsonPropertyName("preflight_status")]
    public string Preflight_status
    {
        get
        {
            if (!IsValid.Preflight_status)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preflight_status is not present in this payload");
            return _Preflight_status!;
        }
        set
        {
            _Preflight_status = value;
            IsValid.Preflight_status = value != null;
        }
    }

    private ulong? _Preflight_report_revision;
    [JsonPropertyName("preflight_report_revision")]
    public ulong? Preflight_report_revision
    {
        get
        {
            if (!IsValid.Preflight_report_revision)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preflight_report_revision is not present in this payload");
            return _Preflight_report_revision!;
        }
        set
        {
            _Preflight_report_revision = value;
            IsValid.Preflight_report_revision = value != null;
        }
    }

    /// <summary>
    /// Active_operation_id, Active_job_id and Active_job_revision are independent optional fields.
    /// Nothing here requires a job revision whenever a job id is present.
    /// </summary>
    private string? _Active_operation_id;
    [JsonPropertyName("active_operation_id")]
    public string Active_operation_id
    {
        get
        {
            if (!IsValid.Active_operation_id)
                throw new System.InvalidOperationException("MachineStateSnapshot.Active_operation_id is not present in this payload");
            return _Active_operation_id!;
        }
        set
        {
            _Active_operation_id = value;
            IsValid.Active_operation_id = value != null;
        }
    }

    private string? _Active_job_id;
    [JsonPropertyName("active_job_id")]
    public string Active_job_id
    {
        get
        {
            if (!IsValid.Active_job_id)
                throw new System.InvalidOperationException("MachineStateSnapshot.Active_job_id is not present in this payload");
            return _Active_job_id!;
        }
        set
        {
            _Active_job_id = value;
            IsValid.Active_job_id = value != null;
        }
    }

    private ulong? _Active_job_revision;
    [JsonPropertyName("active_job_revision")]
    public ulong? Active_job_revision
    {
        get
        {
            if (!IsValid.Active_job_revision)
                throw new System.InvalidOperationException("MachineStateSnapshot.Active_job_revision is not present in this payload");
            return _Active_job_revision!;
        }
        set
        {
            _Active_job_revision = value;
            IsValid.Active_job_revision = value != null;
        }
    }

    /// <summary>
    /// Fields of this kind use bool?, which gives three cases: absent (the getter throws), true and
    /// false. False is a present value: it sets the flag and is written to the dictionary.
    /// </summary>
    private bool? _Machine_available;
    [JsonPropertyName("machine_available")]
    public bool? Machine_available
    {
        get
        {
            if (!IsValid.Machine_available)
                throw new System.InvalidOperationException("MachineStateSnapshot.Machine_available is not present in this payload");
            return _Machine_available!;
        }
        set
        {
            _Machine_available = value;
            IsValid.Machine_available = value != null;
        }
    }

    /// <summary>
    /// Position_trusted, Rehome_required and Homing_self_check_completed are stored independently.
    /// Nothing here keeps them consistent, so a snapshot may carry Position_trusted true together
    /// with Rehome_required true.
    /// </summary>
    private bool? _Position_trusted;
    [JsonPropertyName("position_trusted")]
    public bool? Position_trusted
    {
        get
        {
            if (!IsValid.Position_trusted)
                throw new System.InvalidOperationException("MachineStateSnapshot.Position_trusted is not present in this payload");
            return _Position_trusted!;
        }
        set
        {
            _Position_trusted = value;
            IsValid.Position_trusted = value != null;
        }
    }

    private bool? _Rehome_required;
    [JsonPropertyName("rehome_required")]
    public bool? Rehome_required
    {
        get
        {
            if (!IsValid.Rehome_required)
                throw new System.InvalidOperationException("MachineStateSnapshot.Rehome_required is not present in this payload");
            return _Rehome_required!;
        }
        set
        {
            _Rehome_required = value;
            IsValid.Rehome_required = value != null;
        }
    }

    private bool? _Homing_self_check_completed;
    [JsonPropertyName("homing_self_check_completed")]
    public bool? Homing_self_check_completed
    {
        get
        {
            if (!IsValid.Homing_self_check_completed)
                throw new System.InvalidOperationException("MachineStateSnapshot.Homing_self_check_completed is not present in this payload");
            return _Homing_self_check_completed!;
        }
        set
        {
            _Homing_self_check_completed = value;
            IsValid.Homing_self_check_completed = value != null;
        }
    }

    /// <summary>
    /// State_reason and Required_action are stored as given and may be present independently.
    /// Neither is derived from the state fields above.
    /// </summary>
    private string? _State_reason;
    [JsonPropertyName("state_reason")]
    public string State_reason
    {
        get
        {
            if (!IsValid.State_reason)
                throw new System.InvalidOperationException("MachineStateSnapshot.State_reason is not present in this payload");
            return _State_reason!;
        }
        set
        {
            _State_reason = value;
            IsValid.State_reason = value != null;
        }
    }

    private string? _Required_action;
    [JsonPropertyName("required_action")]
    public string Required_action
    {
        get
        {
            if (!IsValid.Required_action)
                throw new System.InvalidOperationException("MachineStateSnapshot.Required_action is not present in this payload");
            return _Required_action!;
        }
        set
        {
            _Required_action = value;
            IsValid.Required_action = value != null;
        }
    }

    /// <summary>
    /// The list is held by reference. The setter keeps the caller's list, the getter hands back
    /// that same list, and ToDictionary inserts it, so changing the list after assignment changes
    /// what ToJson writes. An empty list counts as present, and only null clears the flag.
    /// </summary>
    private System.Collections.Generic.List<string>? _Active_block_path;
    [JsonPropertyName("active_block_path")]
    public System.Collections.Generic.List<string> Active_block_path
    {
        get
        {
            if (!IsValid.Active_block_path)
                throw new System.InvalidOperationException("MachineStateSnapshot.Active_block_path is not present in this payload");
            return _Active_block_path!;
        }
        set
        {
            _Active_block_path = value;
            IsValid.Active_block_path = value != null;
        }
    }

    /// <summary>
    /// An ordinary optional bool with its own flag, IsValid.Projection_valid. It plays no part in
    /// deciding whether other fields are present.
    /// </summary>
    private bool? _Projection_valid;
    [JsonPropertyName("projection_valid")]
    public bool? Projection_valid
    {
        get
        {
            if (!IsValid.Projection_valid)
                throw new System.InvalidOperationException("MachineStateSnapshot.Projection_valid is not present in this payload");
            return _Projection_valid!;
        }
        set
        {
            _Projection_valid = value;
            IsValid.Projection_valid = value != null;
        }
    }

    /// <summary>
    /// Fault_latched, Fault_revision, Fault_code and Fault_message are separate optional values.
    /// The class does not require a code or message when Fault_latched is true, and it does not
    /// clear them when it is false.
    /// </summary>
    private bool? _Fault_latched;
    [JsonPropertyName("fault_latched")]
    public bool? Fault_latched
    {
        get
        {
            if (!IsValid.Fault_latched)
                throw new System.InvalidOperationException("MachineStateSnapshot.Fault_latched is not present in this payload");
            return _Fault_latched!;
        }
        set
        {
            _Fault_latched = value;
            IsValid.Fault_latched = value != null;
        }
    }

    private ulong? _Fault_revision;
    [JsonPropertyName("fault_revision")]
    public ulong? Fault_revision
    {
        get
        {
            if (!IsValid.Fault_revision)
                throw new System.InvalidOperationException("MachineStateSnapshot.Fault_revision is not present in this payload");
            return _Fault_revision!;
        }
        set
        {
            _Fault_revision = value;
            IsValid.Fault_revision = value != null;
        }
    }

    private string? _Fault_code;
    [JsonPropertyName("fault_code")]
    public string Fault_code
    {
        get
        {
            if (!IsValid.Fault_code)
                throw new System.InvalidOperationException("MachineStateSnapshot.Fault_code is not present in this payload");
            return _Fault_code!;
        }
        set
        {
            _Fault_code = value;
            IsValid.Fault_code = value != null;
        }
    }

    private string? _Fault_message;
    [JsonPropertyName("fault_message")]
    public string Fault_message
    {
        get
        {
            if (!IsValid.Fault_message)
                throw new System.InvalidOperationException("MachineStateSnapshot.Fault_message is not present in this payload");
            return _Fault_message!;
        }
        set
        {
            _Fault_message = value;
            IsValid.Fault_message = value != null;
        }
    }

    /// <summary>
    /// An independent optional bool. It is not computed from Fault_latched or from any other field.
    /// </summary>
    private bool? _Recovery_ready;
    [JsonPropertyName("recovery_ready")]
    public bool? Recovery_ready
    {
        get
        {
            if (!IsValid.Recovery_ready)
                throw new System.InvalidOperationException("MachineStateSnapshot.Recovery_ready is not present in this payload");
            return _Recovery_ready!;
        }
        set
        {
            _Recovery_ready = value;
            IsValid.Recovery_ready = value != null;
        }
    }

    /// <summary>
    /// The interaction text fields are plain strings passed through unchanged. ToJson escapes them
    /// during serialization and FromJson unescapes them on parse.
    /// </summary>
    private string? _Interaction_prompt;
    [JsonPropertyName("interaction_prompt")]
    public string Interaction_prompt
    {
        get
        {
            if (!IsValid.Interaction_prompt)
                throw new System.InvalidOperationException("MachineStateSnapshot.Interaction_prompt is not present in this payload");
            return _Interaction_prompt!;
        }
        set
        {
            _Interaction_prompt = value;
            IsValid.Interaction_prompt = value != null;
        }
    }

    /// <summary>
    /// Stored as an opaque string. This class neither loads nor validates anything it refers to.
    /// </summary>
    private string? _Interaction_media;
    [JsonPropertyName("interaction_media")]
    public string Interaction_media
    {
        get
        {
            if (!IsValid.Interaction_media)
                throw new System.InvalidOperationException("MachineStateSnapshot.Interaction_media is not present in this payload");
            return _Interaction_media!;
        }
        set
        {
            _Interaction_media = value;
            IsValid.Interaction_media = value != null;
        }
    }

    private string? _Interaction_confirm_text;
    [JsonPropertyName("interaction_confirm_text")]
    public string Interaction_confirm_text
    {
        get
        {
            if (!IsValid.Interaction_confirm_text)
                throw new System.InvalidOperationException("MachineStateSnapshot.Interaction_confirm_text is not present in this payload");
            return _Interaction_confirm_text!;
        }
        set
        {
            _Interaction_confirm_text = value;
            IsValid.Interaction_confirm_text = value != null;
        }
    }

    private string? _Interaction_cancel_text;
    [JsonPropertyName("interaction_cancel_text")]
    public string Interaction_cancel_text
    {
        get
        {
            if (!IsValid.Interaction_cancel_text)
                throw new System.InvalidOperationException("MachineStateSnapshot.Interaction_cancel_text is not present in this payload");
            return _Interaction_cancel_text!;
        }
        set
        {
            _Interaction_cancel_text = value;
            IsValid.Interaction_cancel_text = value != null;
        }
    }

    /// <summary>
    /// Stored as a plain string. This class never contacts or resolves it.
    /// </summary>
    private string? _Interaction_decision_service;
    [JsonPropertyName("interaction_decision_service")]
    public string Interaction_decision_service
    {
        get
        {
            if (!IsValid.Interaction_decision_service)
                throw new System.InvalidOperationException("MachineStateSnapshot.Interaction_decision_service is not present in this payload");
            return _Interaction_decision_service!;
        }
        set
        {
            _Interaction_decision_service = value;
            IsValid.Interaction_decision_service = value != null;
        }
    }

    /// <summary>
    /// The preparation work offset fields are set and parsed one at a time, not as a group. A
    /// snapshot can therefore carry any mix of Preparation_work_offset_established, _source,
    /// _revision and _operation_id.
    /// </summary>
    private bool? _Preparation_work_offset_established;
    [JsonPropertyName("preparation_work_offset_established")]
    public bool? Preparation_work_offset_established
    {
        get
        {
            if (!IsValid.Preparation_work_offset_established)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preparation_work_offset_established is not present in this payload");
            return _Preparation_work_offset_established!;
        }
        set
        {
            _Preparation_work_offset_established = value;
            IsValid.Preparation_work_offset_established = value != null;
        }
    }

    private string? _Preparation_work_offset_source;
    [JsonPropertyName("preparation_work_offset_source")]
    public string Preparation_work_offset_source
    {
        get
        {
            if (!IsValid.Preparation_work_offset_source)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preparation_work_offset_source is not present in this payload");
            return _Preparation_work_offset_source!;
        }
        set
        {
            _Preparation_work_offset_source = value;
            IsValid.Preparation_work_offset_source = value != null;
        }
    }

    private ulong? _Preparation_work_offset_revision;
    [JsonPropertyName("preparation_work_offset_revision")]
    public ulong? Preparation_work_offset_revision
    {
        get
        {
            if (!IsValid.Preparation_work_offset_revision)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preparation_work_offset_revision is not present in this payload");
            return _Preparation_work_offset_revision!;
        }
        set
        {
            _Preparation_work_offset_revision = value;
            IsValid.Preparation_work_offset_revision = value != null;
        }
    }

    /// <summary>
    /// The only nested message field. It holds a CenteringCapabilities object by reference, and
    /// ToDictionary and FromJson convert it through that type's own ToDictionary and FromJson.
    /// </summary>
    private CenteringCapabilities? _Centering_capabilities;
    [JsonPropertyName("centering_capabilities")]
    public CenteringCapabilities Centering_capabilities
    {
        get
        {
            if (!IsValid.Centering_capabilities)
                throw new System.InvalidOperationException("MachineStateSnapshot.Centering_capabilities is not present in this payload");
            return _Centering_capabilities!;
        }
        set
        {
            _Centering_capabilities = value;
            IsValid.Centering_capabilities = value != null;
        }
    }

    private string? _Preparation_work_offset_operation_id;
    [JsonPropertyName("preparation_work_offset_operation_id")]
    public string Preparation_work_offset_operation_id
    {
        get
        {
            if (!IsValid.Preparation_work_offset_operation_id)
                throw new System.InvalidOperationException("MachineStateSnapshot.Preparation_work_offset_operation_id is not present in this payload");
            return _Preparation_work_offset_operation_id!;
        }
        set
        {
            _Preparation_work_offset_operation_id = value;
            IsValid.Preparation_work_offset_operation_id = value != null;
        }
    }

    /// <summary>
    /// Builds a key-value view of the present fields only, keyed by the same snake_case names
    /// FromJson reads. Each branch checks the flag before calling the getter, which is what stops
    /// this method from throwing on absent fields. Absent fields add no key at all rather than a
    /// null entry. For example, a snapshot with only Schema_version and Fault_latched set gives a
    /// two-entry dictionary.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object?> ToDictionary()
    {
        // A new dictionary is built on each call, so callers may change it without affecting this
        // snapshot. The exception is the Active_block_path list, which the dictionary and the
        // snapshot share.
        var d = new System.Collections.Generic.Dictionary<string, object?>();
        if (IsValid.Schema_version)
            d["schema_version"] = Schema_version;
        if (IsValid.Boot_id)
            d["boot_id"] = Boot_id;
        // Boxing a ulong? that holds a value stores a boxed ulong, so the serializer later writes
        // a plain JSON number for it.
        if (IsValid.Snapshot_revision)
            d["snapshot_revision"] = Snapshot_revision;
        if (IsValid.State_revision)
            d["state_revision"] = State_revision;
        if (IsValid.Transition_seq)
            d["transition_seq"] = Transition_seq;
        if (IsValid.Generated_at_monotonic_ns)
            d["generated_at_monotonic_ns"] = Generated_at_monotonic_ns;
        if (IsValid.Machine_state)
            d["machine_state"] = Machine_state;
        if (IsValid.Process_state)
            d["process_state"] = Process_state;
        if (IsValid.Idle_activity)
            d["idle_activity"] = Idle_activity;
        if (IsValid.Preparation_activity)
            d["preparation_activity"] = Preparation_activity;
        if (IsValid.Operation_phase)
            d["operation_phase"] = Operation_phase;
        if (IsValid.Preflight_status)
            d["preflight_status"] = Preflight_status;
        if (IsValid.Preflight_report_revision)
            d["preflight_report_revision"] = Preflight_report_revision;
        if (IsValid.Active_operation_id)
            d["active_operation_id"] = Active_operation_id;
        if (IsValid.Active_job_id)
            d["active_job_id"] = Active_job_id;
        if (IsValid.Active_job_revision)
            d["active_job_revision"] = Active_job_revision;
        // A present false is written as false, not left out, because only the flag decides whether
        // a key is added.
        if (IsValid.Machine_available)
            d["machine_available"] = Machine_available;
        if (IsValid.Position_trusted)
            d["position_trusted"] = Position_trusted;
        if (IsValid.Rehome_required)
            d["rehome_required"] = Rehome_required;
        if (IsValid.Homing_self_check_completed)
            d["homing_self_check_completed"] = Homing_self_check_completed;
        if (IsValid.State_reason)
            d["state_reason"] = State_reason;
        if (IsValid.Required_action)
            d["required_action"] = Required_action;
        // Adds the list itself, the same instance the property holds.
        if (IsValid.Active_block_path)
            d["active_block_path"] = Active_block_path;
        if (IsValid.Projection_valid)
            d["projection_valid"] = Projection_valid;
        if (IsValid.Fault_latched)
            d["fault_latched"] = Fault_latched;
        if (IsValid.Fault_revision)
            d["fault_revision"] = Fault_revision;
        if (IsValid.Fault_code)
            d["fault_code"] = Fault_code;
        if (IsValid.Fault_message)
            d["fault_message"] = Fault_message;
        if (IsValid.Recovery_ready)
            d["recovery_ready"] = Recovery_ready;
        if (IsValid.Interaction_prompt)
            d["interaction_prompt"] = Interaction_prompt;
        if (IsValid.Interaction_media)
            d["interaction_media"] = Interaction_media;
        if (IsValid.Interaction_confirm_text)
            d["interaction_confirm_text"] = Interaction_confirm_text;
        if (IsValid.Interaction_cancel_text)
            d["interaction_cancel_text"] = Interaction_cancel_text;
        if (IsValid.Interaction_decision_service)
            d["interaction_decision_service"] = Interaction_decision_service;
        if (IsValid.Preparation_work_offset_established)
            d["preparation_work_offset_established"] = Preparation_work_offset_established;
        if (IsValid.Preparation_work_offset_source)
            d["preparation_work_offset_source"] = Preparation_work_offset_source;
        if (IsValid.Preparation_work_offset_revision)
            d["preparation_work_offset_revision"] = Preparation_work_offset_revision;
        // The short-circuit && keeps the getter from running, and throwing, when the flag is
        // false. The nested message becomes a nested dictionary, which serializes as a JSON object
        // under centering_capabilities.
        if (IsValid.Centering_capabilities && Centering_capabilities != null)
            d["centering_capabilities"] = Centering_capabilities.ToDictionary();
        if (IsValid.Preparation_work_offset_operation_id)
            d["preparation_work_offset_operation_id"] = Preparation_work_offset_operation_id;
        return d;
    }

    /// <summary>
    /// Serializes the ToDictionary result with default JsonSerializer options. The output is
    /// compact, dictionary keys stay exactly as written, and each boxed value is written by its
    /// runtime type: ulong as a number, bool as true or false, the list as an array of strings. A
    /// snapshot with no present fields yields {}.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses with JsonDocument and fills a new instance key by key. Malformed text is not caught
    /// here: JsonDocument.Parse throws JsonException, and a null argument throws as well. A
    /// well-formed root that is not an object, such as [] or 42, returns null instead. Keys match
    /// by exact, case-sensitive name, unknown keys are ignored, and a field that fails to convert
    /// stays absent while the remaining keys are still read.
    /// </summary>
    public static MachineStateSnapshot? FromJson(string json)
    {
        // The document is disposed when the method returns, so each value is taken out of it as
        // raw JSON text via GetRawText before then.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
            return null;
        // Fields are added to this instance one at a time. The instance is returned even if no key
        // matched, so {} gives a snapshot in which every getter throws.
        var msg = new MachineStateSnapshot();
        if (root.TryGetProperty("schema_version", out var schema_version_Element))
        {
            try
            {
                // Each value is turned back into JSON text and deserialized on its own as the
                // target type. For a string target, a JSON null gives null and is skipped below. A
                // number or boolean such as 5 or true throws JsonException, which is caught, so
                // schema_version simply stays absent.
                var schema_version_Value = JsonSerializer.Deserialize<string>(schema_version_Element.GetRawText());
                if (schema_version_Value != null)
                {
                    msg.Schema_version = schema_version_Value;
                    msg.IsValid.Schema_version = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("boot_id", out var boot_id_Element))
        {
            try
            {
                var boot_id_Value = JsonSerializer.Deserialize<string>(boot_id_Element.GetRawText());
                if (boot_id_Value != null)
                {
                    msg.Boot_id = boot_id_Value;
                    msg.IsValid.Boot_id = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("snapshot_revision", out var snapshot_revision_Element))
        {
            try
            {
                // Only a non-negative integer in range converts to ulong: 42 gives 42. By
                // contrast, -1, 1.5, "42" in quotes, null and 18446744073709551616 all throw
                // JsonException, which is caught and leaves snapshot_revision absent.
                var snapshot_revision_Value = JsonSerializer.Deserialize<ulong>(snapshot_revision_Element.GetRawText());
                // No null test is needed because Deserialize<ulong> either returns a number or
                // throws.
                msg.Snapshot_revision = snapshot_revision_Value;
                msg.IsValid.Snapshot_revision = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("state_revision", out var state_revision_Element))
        {
            try
            {
                var state_revision_Value = JsonSerializer.Deserialize<ulong>(state_revision_Element.GetRawText());
                msg.State_revision = state_revision_Value;
                msg.IsValid.State_revision = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("transition_seq", out var transition_seq_Element))
        {
            try
            {
                var transition_seq_Value = JsonSerializer.Deserialize<ulong>(transition_seq_Element.GetRawText());
                msg.Transition_seq = transition_seq_Value;
                msg.IsValid.Transition_seq = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("generated_at_monotonic_ns", out var generated_at_monotonic_ns_Element))
        {
            try
            {
                // The value is read straight into ulong and never goes through a double, so all 64
                // bits survive a round trip. For example, 18446744073709551615 comes back exactly.
                var generated_at_monotonic_ns_Value = JsonSerializer.Deserialize<ulong>(generated_at_monotonic_ns_Element.GetRawText());
                msg.Generated_at_monotonic_ns = generated_at_monotonic_ns_Value;
                msg.IsValid.Generated_at_monotonic_ns = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("machine_state", out var machine_state_Element))
        {
            try
            {
                var machine_state_Value = JsonSerializer.Deserialize<string>(machine_state_Element.GetRawText());
                if (machine_state_Value != null)
                {
                    msg.Machine_state = machine_state_Value;
                    msg.IsValid.Machine_state = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("process_state", out var process_state_Element))
        {
            try
            {
                var process_state_Value = JsonSerializer.Deserialize<string>(process_state_Element.GetRawText());
                if (process_state_Value != null)
                {
                    msg.Process_state = process_state_Value;
                    msg.IsValid.Process_state = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("idle_activity", out var idle_activity_Element))
        {
            try
            {
                var idle_activity_Value = JsonSerializer.Deserialize<string>(idle_activity_Element.GetRawText());
                if (idle_activity_Value != null)
                {
                    msg.Idle_activity = idle_activity_Value;
                    msg.IsValid.Idle_activity = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("preparation_activity", out var preparation_activity_Element))
        {
            try
            {
                var preparation_activity_Value = JsonSerializer.Deserialize<string>(preparation_activity_Element.GetRawText());
                if (preparation_activity_Value != null)
                {
                    msg.Preparation_activity = preparation_activity_Value;
                    msg.IsValid.Preparation_activity = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("operation_phase", out var operation_phase_Element))
        {
            try
            {
                var operation_phase_Value = JsonSerializer.Deserialize<string>(operation_phase_Element.GetRawText());
                if (operation_phase_Value != null)
                {
                    msg.Operation_phase = operation_phase_Value;
                    msg.IsValid.Operation_phase = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("preflight_status", out var preflight_status_Element))
        {
            try
            {
                var preflight_status_Value = JsonSerializer.Deserialize<string>(preflight_status_Element.GetRawText());
                if (preflight_status_Value != null)
                {
                    msg.Preflight_status = preflight_status_Value;
                    msg.IsValid.Preflight_status = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("preflight_report_revision", out var preflight_report_revision_Element))
        {
            try
            {
                var preflight_report_revision_Value = JsonSerializer.Deserialize<ulong>(preflight_report_revision_Element.GetRawText());
                msg.Preflight_report_revision = preflight_report_revision_Value;
                msg.IsValid.Preflight_report_revision = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("active_operation_id", out var active_operation_id_Element))
        {
            try
            {
                var active_operation_id_Value = JsonSerializer.Deserialize<string>(active_operation_id_Element.GetRawText());
                if (active_operation_id_Value != null)
                {
                    msg.Active_operation_id = active_operation_id_Value;
                    msg.IsValid.Active_operation_id = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("active_job_id", out var active_job_id_Element))
        {
            try
            {
                // active_job_id and active_job_revision are parsed separately, so a bad revision
                // such as -1 still leaves a good job id in place.
                var active_job_id_Value = JsonSerializer.Deserialize<string>(active_job_id_Element.GetRawText());
                if (active_job_id_Value != null)
                {
                    msg.Active_job_id = active_job_id_Value;
                    msg.IsValid.Active_job_id = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("active_job_revision", out var active_job_revision_Element))
        {
            try
            {
                var active_job_revision_Value = JsonSerializer.Deserialize<ulong>(active_job_revision_Element.GetRawText());
                msg.Active_job_revision = active_job_revision_Value;
                msg.IsValid.Active_job_revision = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("machine_available", out var machine_available_Element))
        {
            try
            {
                // Only the JSON literals true and false convert to bool. A quoted "true", 1 or
                // null throws JsonException and leaves machine_available absent.
                var machine_available_Value = JsonSerializer.Deserialize<bool>(machine_available_Element.GetRawText());
                msg.Machine_available = machine_available_Value;
                msg.IsValid.Machine_available = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("position_trusted", out var position_trusted_Element))
        {
            try
            {
                var position_trusted_Value = JsonSerializer.Deserialize<bool>(position_trusted_Element.GetRawText());
                msg.Position_trusted = position_trusted_Value;
                msg.IsValid.Position_trusted = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("rehome_required", out var rehome_required_Element))
        {
            try
            {
                var rehome_required_Value = JsonSerializer.Deserialize<bool>(rehome_required_Element.GetRawText());
                msg.Rehome_required = rehome_required_Value;
                msg.IsValid.Rehome_required = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("homing_self_check_completed", out var homing_self_check_completed_Element))
        {
            try
            {
                var homing_self_check_completed_Value = JsonSerializer.Deserialize<bool>(homing_self_check_completed_Element.GetRawText());
                msg.Homing_self_check_completed = homing_self_check_completed_Value;
                msg.IsValid.Homing_self_check_completed = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("state_reason", out var state_reason_Element))
        {
            try
            {
                var state_reason_Value = JsonSerializer.Deserialize<string>(state_reason_Element.GetRawText());
                if (state_reason_Value != null)
                {
                    msg.State_reason = state_reason_Value;
                    msg.IsValid.State_reason = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("required_action", out var required_action_Element))
        {
            try
            {
                var required_action_Value = JsonSerializer.Deserialize<string>(required_action_Element.GetRawText());
                if (required_action_Value != null)
                {
                    msg.Required_action = required_action_Value;
                    msg.IsValid.Required_action = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("active_block_path", out var active_block_path_Element))
        {
            try
            {
                // The array is deserialized as a whole, so a single non-string element such as 3
                // makes the entire list fail and stay absent rather than dropping just that
                // element. A JSON null gives null and is skipped, while [] gives an empty list
                // that counts as present.
                var active_block_path_Value = JsonSerializer.Deserialize<System.Collections.Generic.List<string>>(active_block_path_Element.GetRawText());
                if (active_block_path_Value != null)
                {
                    msg.Active_block_path = active_block_path_Value;
                    msg.IsValid.Active_block_path = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("projection_valid", out var projection_valid_Element))
        {
            try
            {
                var projection_valid_Value = JsonSerializer.Deserialize<bool>(projection_valid_Element.GetRawText());
                msg.Projection_valid = projection_valid_Value;
                msg.IsValid.Projection_valid = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("fault_latched", out var fault_latched_Element))
        {
            try
            {
                var fault_latched_Value = JsonSerializer.Deserialize<bool>(fault_latched_Element.GetRawText());
                msg.Fault_latched = fault_latched_Value;
                msg.IsValid.Fault_latched = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("fault_revision", out var fault_revision_Element))
        {
            try
            {
                var fault_revision_Value = JsonSerializer.Deserialize<ulong>(fault_revision_Element.GetRawText());
                msg.Fault_revision = fault_revision_Value;
                msg.IsValid.Fault_revision = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("fault_code", out var fault_code_Element))
        {
            try
            {
                var fault_code_Value = JsonSerializer.Deserialize<string>(fault_code_Element.GetRawText());
                if (fault_code_Value != null)
                {
                    msg.Fault_code = fault_code_Value;
                    msg.IsValid.Fault_code = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("fault_message", out var fault_message_Element))
        {
            try
            {
                var fault_message_Value = JsonSerializer.Deserialize<string>(fault_message_Element.GetRawText());
                if (fault_message_Value != null)
                {
                    msg.Fault_message = fault_message_Value;
                    msg.IsValid.Fault_message = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("recovery_ready", out var recovery_ready_Element))
        {
            try
            {
                var recovery_ready_Value = JsonSerializer.Deserialize<bool>(recovery_ready_Element.GetRawText());
                msg.Recovery_ready = recovery_ready_Value;
                msg.IsValid.Recovery_ready = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("interaction_prompt", out var interaction_prompt_Element))
        {
            try
            {
                var interaction_prompt_Value = JsonSerializer.Deserialize<string>(interaction_prompt_Element.GetRawText());
                if (interaction_prompt_Value != null)
                {
                    msg.Interaction_prompt = interaction_prompt_Value;
                    msg.IsValid.Interaction_prompt = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("interaction_media", out var interaction_media_Element))
        {
            try
            {
                var interaction_media_Value = JsonSerializer.Deserialize<string>(interaction_media_Element.GetRawText());
                if (interaction_media_Value != null)
                {
                    msg.Interaction_media = interaction_media_Value;
                    msg.IsValid.Interaction_media = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("interaction_confirm_text", out var interaction_confirm_text_Element))
        {
            try
            {
                var interaction_confirm_text_Value = JsonSerializer.Deserialize<string>(interaction_confirm_text_Element.GetRawText());
                if (interaction_confirm_text_Value != null)
                {
                    msg.Interaction_confirm_text = interaction_confirm_text_Value;
                    msg.IsValid.Interaction_confirm_text = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("interaction_cancel_text", out var interaction_cancel_text_Element))
        {
            try
            {
                var interaction_cancel_text_Value = JsonSerializer.Deserialize<string>(interaction_cancel_text_Element.GetRawText());
                if (interaction_cancel_text_Value != null)
                {
                    msg.Interaction_cancel_text = interaction_cancel_text_Value;
                    msg.IsValid.Interaction_cancel_text = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("interaction_decision_service", out var interaction_decision_service_Element))
        {
            try
            {
                var interaction_decision_service_Value = JsonSerializer.Deserialize<string>(interaction_decision_service_Element.GetRawText());
                if (interaction_decision_service_Value != null)
                {
                    msg.Interaction_decision_service = interaction_decision_service_Value;
                    msg.IsValid.Interaction_decision_service = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("preparation_work_offset_established", out var preparation_work_offset_established_Element))
        {
            try
            {
                // A JSON false is a successful read. It makes preparation_work_offset_established
                // present with the value false, which differs from the key being missing.
                var preparation_work_offset_established_Value = JsonSerializer.Deserialize<bool>(preparation_work_offset_established_Element.GetRawText());
                msg.Preparation_work_offset_established = preparation_work_offset_established_Value;
                msg.IsValid.Preparation_work_offset_established = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("preparation_work_offset_source", out var preparation_work_offset_source_Element))
        {
            try
            {
                var preparation_work_offset_source_Value = JsonSerializer.Deserialize<string>(preparation_work_offset_source_Element.GetRawText());
                if (preparation_work_offset_source_Value != null)
                {
                    msg.Preparation_work_offset_source = preparation_work_offset_source_Value;
                    msg.IsValid.Preparation_work_offset_source = true;
                }
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("preparation_work_offset_revision", out var preparation_work_offset_revision_Element))
        {
            try
            {
                var preparation_work_offset_revision_Value = JsonSerializer.Deserialize<ulong>(preparation_work_offset_revision_Element.GetRawText());
                msg.Preparation_work_offset_revision = preparation_work_offset_revision_Value;
                msg.IsValid.Preparation_work_offset_revision = true;
            }
            catch (JsonException) {}
        }
        if (root.TryGetProperty("centering_capabilities", out var centering_capabilities_Element))
        {
            // The nested object is parsed by CenteringCapabilities.FromJson from its own raw text.
            // This call is outside any try/catch, so whatever it throws propagates out of this
            // FromJson and no snapshot is returned.
            var centering_capabilities_Value = CenteringCapabilities.FromJson(centering_capabilities_Element.GetRawText());
            // A null result from the nested parse leaves centering_capabilities absent, while
            // every other field read so far is kept.
            if (centering_capabilities_Value != null)
            {
                msg.Centering_capabilities = centering_capabilities_Value;
                msg.IsValid.Centering_capabilities = true;
            }
        }
        if (root.TryGetProperty("preparation_work_offset_operation_id", out var preparation_work_offset_operation_id_Element))
        {
            try
            {
                var preparation_work_offset_operation_id_Value = JsonSerializer.Deserialize<string>(preparation_work_offset_operation_id_Element.GetRawText());
                if (preparation_work_offset_operation_id_Value != null)
                {
                    msg.Preparation_work_offset_operation_id = preparation_work_offset_operation_id_Value;
                    msg.IsValid.Preparation_work_offset_operation_id = true;
                }
            }
            catch (JsonException) {}
        }
        // Returns the instance even when every key was missing or failed to convert. Callers tell
        // fields apart through IsValid, not through a null result.
        return msg;
    }

    /// <summary>
    /// Payload bytes are the UTF-8 encoding of ToJson, with no byte order mark. A round trip
    /// through FromDorronoPayloadBytes keeps exactly the present fields.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        // The default serializer escapes every non-ASCII character in the JSON text, so in
        // practice every byte produced here is ASCII.
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// Encoding.UTF8.GetString replaces invalid byte sequences with U+FFFD instead of rejecting
    /// them, so damaged bytes inside a string value can still parse and show up as altered text. A
    /// null array throws ArgumentNullException. After decoding, parse errors and non-object roots
    /// behave exactly as in FromJson.
    /// </summary>
    public static MachineStateSnapshot? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }


    /// <summary>
    /// Static metadata read per type, not per instance. The message name is a fixed string and does
    /// not depend on any field value.
    /// </summary>
    public static string DorronoMessageName => "machine_state_snapshot";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    /// <summary>
    /// QoS 0 and retain false are fixed for every snapshot. Because they are static, a single
    /// message cannot override them.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}
