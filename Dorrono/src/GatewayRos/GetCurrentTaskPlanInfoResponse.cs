/*
 * Holds a task-plan information reply as a protobuf message with twenty-five fields. The fields
 * are status flags and strings, an estimated duration as a double, several unsigned integers, and
 * seven repeated lists, two of which hold nested messages. Incoming bytes reach the message
 * through Parser or MergeFrom(CodedInputStream), which run InternalMergeFrom. That method reads
 * one tag at a time and sets a property or appends to a list. Outgoing bytes come from WriteTo,
 * which runs InternalWriteTo, and CalculateSize must report exactly the byte count that method
 * writes. Unrecognized data is kept in _unknownFields and written out again, and Clone, Equals,
 * GetHashCode and MergeFrom each cover every field plus that unknown-field set.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System;
namespace Dorrono.GatewayRos {
  public sealed partial class GetCurrentTaskPlanInfoResponse : pb::IMessage<GetCurrentTaskPlanInfoResponse>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser shared by all callers. Its factory lambda creates a new empty instance for each
    /// parse, and that instance is then filled through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<GetCurrentTaskPlanInfoResponse> _parser = new pb::MessageParser<GetCurrentTaskPlanInfoResponse>(() => new GetCurrentTaskPlanInfoResponse());
    /// <summary>
    /// Stays null until the read loop meets a tag that no case handles. Each later use either
    /// checks for null or passes the current value to a static UnknownFieldSet helper that returns
    /// the new value.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetCurrentTaskPlanInfoResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns entry 3 (zero-based) of the message types in the file descriptor held by
      // GetCurrentTaskPlanInfoReflection, which makes it the fourth message declared in that
      // schema file.
      get { return global::Dorrono.GatewayRos.GetCurrentTaskPlanInfoReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The interface property forwards to the static Descriptor, so both routes return the same
      // descriptor object.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetCurrentTaskPlanInfoResponse() {
      // OnConstruction is a partial method. If no other part of this partial class gives it a
      // body, C# removes the call, and construction only runs the field initializers.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetCurrentTaskPlanInfoResponse(GetCurrentTaskPlanInfoResponse other) : this() {
      // Chains to this(), so the initializers and OnConstruction run before any copying. Scalars
      // and strings are assigned directly, which is harmless for strings because they are
      // immutable.
      success_ = other.success_;
      message_ = other.message_;
      taskName_ = other.taskName_;
      packageRoot_ = other.packageRoot_;
      previewImagePath_ = other.previewImagePath_;
      estSecondsTotal_ = other.estSecondsTotal_;
      toolCheckAvailable_ = other.toolCheckAvailable_;
      toolCheckPassed_ = other.toolCheckPassed_;
      // RepeatedField.Clone builds a new list and deep-clones message elements, so editing a
      // tool-check item in the copy does not change the original.
      toolChecks_ = other.toolChecks_.Clone();
      accessoryCheckAvailable_ = other.accessoryCheckAvailable_;
      accessoryCheckPassed_ = other.accessoryCheckPassed_;
      fileCoolingMode_ = other.fileCoolingMode_;
      fileDustCollectionRequired_ = other.fileDustCollectionRequired_;
      machineDustCollectionAvailable_ = other.machineDustCollectionAvailable_;
      machineAirCoolingAvailable_ = other.machineAirCoolingAvailable_;
      machineLiquidCoolingAvailable_ = other.machineLiquidCoolingAvailable_;
      // The string lists get new list instances, so adding to or removing from the copy leaves the
      // original list's contents unchanged.
      missingAccessoryIds_ = other.missingAccessoryIds_.Clone();
      precheckIssueFlags_ = other.precheckIssueFlags_;
      machineTools_ = other.machineTools_.Clone();
      processType_ = other.processType_.Clone();
      stockType_ = other.stockType_.Clone();
      machiningSpeed_ = other.machiningSpeed_.Clone();
      setupNames_ = other.setupNames_.Clone();
      startSetupIndex_ = other.startSetupIndex_;
      setupTotal_ = other.setupTotal_;
      // Copies the unknown-field set, so serializing the copy emits the same unrecognized bytes as
      // the original.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetCurrentTaskPlanInfoResponse Clone() {
      // Same result as the copy constructor: a deep copy that can be changed independently.
      return new GetCurrentTaskPlanInfoResponse(this);
    }

    /// <summary>Field number for the "success" field.</summary>
    public const int SuccessFieldNumber = 1;
    /// <summary>
    /// Defaults to false. False is never written to the wire, so a reader cannot tell "sent as
    /// false" from "not sent".
    /// </summary>
    private bool success_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Success {
      get { return success_; }
      set {
        success_ = value;
      }
    }

    /// <summary>Field number for the "message" field.</summary>
    public const int MessageFieldNumber = 2;
    /// <summary>
    /// Starts as "" rather than null, and the setter's CheckNotNull throws ArgumentNullException on
    /// null. Because of this, the Message.Length checks in hashing, writing and merging can never
    /// meet a null.
    /// </summary>
    private string message_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Message {
      get { return message_; }
      set {
        message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "task_name" field.</summary>
    public const int TaskNameFieldNumber = 3;
    /// <summary>
    /// Follows the same non-null rule as message_. An empty task name is treated as absent and is
    /// not serialized.
    /// </summary>
    private string taskName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TaskName {
      get { return taskName_; }
      set {
        taskName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "package_root" field.</summary>
    public const int PackageRootFieldNumber = 4;
    /// <summary>
    /// Follows the same non-null, empty-means-absent rule as the other string fields.
    /// </summary>
    private string packageRoot_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PackageRoot {
      get { return packageRoot_; }
      set {
        packageRoot_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "preview_image_path" field.</summary>
    public const int PreviewImagePathFieldNumber = 5;
    /// <summary>
    /// Same rule: the property accepts any string except null, and "" is omitted when writing.
    /// </summary>
    private string previewImagePath_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PreviewImagePath {
      get { return previewImagePath_; }
      set {
        previewImagePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "est_seconds_total" field.</summary>
    public const int EstSecondsTotalFieldNumber = 6;
    /// <summary>
    /// Sent with tag 49, which is 6 &lt;&lt; 3 | 1, where wire type 1 means a fixed 64-bit value.
    /// It always takes 8 bytes after the tag when it is nonzero.
    /// </summary>
    private double estSecondsTotal_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double EstSecondsTotal {
      get { return estSecondsTotal_; }
      set {
        estSecondsTotal_ = value;
      }
    }

    /// <summary>Field number for the "tool_check_available" field.</summary>
    public const int ToolCheckAvailableFieldNumber = 7;
    /// <summary>
    /// Holds a plain flag. As with every bool here, true is written as tag plus one byte and false
    /// is not written at all.
    /// </summary>
    private bool toolCheckAvailable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ToolCheckAvailable {
      get { return toolCheckAvailable_; }
      set {
        toolCheckAvailable_ = value;
      }
    }

    /// <summary>Field number for the "tool_check_passed" field.</summary>
    public const int ToolCheckPassedFieldNumber = 8;
    /// <summary>
    /// Kept and serialized separately from toolCheckAvailable. Nothing in this type enforces any
    /// relation between the two flags.
    /// </summary>
    private bool toolCheckPassed_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ToolCheckPassed {
      get { return toolCheckPassed_; }
      set {
        toolCheckPassed_ = value;
      }
    }

    /// <summary>Field number for the "tool_checks" field.</summary>
    public const int ToolChecksFieldNumber = 9;
    /// <summary>
    /// Tag 74 is 9 &lt;&lt; 3 | 2, where wire type 2 means length-delimited. Each tool-check item
    /// is written as its own tagged, length-prefixed record and parsed with
    /// MachiningToolCheckItem.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Dorrono.GatewayRos.MachiningToolCheckItem> _repeated_toolChecks_codec
        = pb::FieldCodec.ForMessage(74, global::Dorrono.GatewayRos.MachiningToolCheckItem.Parser);
    /// <summary>
    /// The field is readonly and the property has no setter, so callers fill this list in place.
    /// Clone, Equals and MergeFrom always act on this one instance. The list rejects null elements.
    /// </summary>
    private readonly pbc::RepeatedField<global::Dorrono.GatewayRos.MachiningToolCheckItem> toolChecks_ = new pbc::RepeatedField<global::Dorrono.GatewayRos.MachiningToolCheckItem>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Dorrono.GatewayRos.MachiningToolCheckItem> ToolChecks {
      get { return toolChecks_; }
    }

    /// <summary>Field number for the "accessory_check_available" field.</summary>
    public const int AccessoryCheckAvailableFieldNumber = 10;
    /// <summary>
    /// A plain flag stored on its own. Nothing here ties it to accessoryCheckPassed_ or to
    /// missingAccessoryIds_.
    /// </summary>
    private bool accessoryCheckAvailable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AccessoryCheckAvailable {
      get { return accessoryCheckAvailable_; }
      set {
        accessoryCheckAvailable_ = value;
      }
    }

    /// <summary>Field number for the "accessory_check_passed" field.</summary>
    public const int AccessoryCheckPassedFieldNumber = 11;
    private bool accessoryCheckPassed_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AccessoryCheckPassed {
      get { return accessoryCheckPassed_; }
      set {
        accessoryCheckPassed_ = value;
      }
    }

    /// <summary>Field number for the "file_cooling_mode" field.</summary>
    public const int FileCoolingModeFieldNumber = 12;
    /// <summary>
    /// Carried as a varint with no interpretation in this type. 0 is the default and is left out on
    /// the wire.
    /// </summary>
    private uint fileCoolingMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint FileCoolingMode {
      get { return fileCoolingMode_; }
      set {
        fileCoolingMode_ = value;
      }
    }

    /// <summary>Field number for the "file_dust_collection_required" field.</summary>
    public const int FileDustCollectionRequiredFieldNumber = 13;
    /// <summary>
    /// A plain flag. It is written with tag 104 (13 &lt;&lt; 3) only when true.
    /// </summary>
    private bool fileDustCollectionRequired_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool FileDustCollectionRequired {
      get { return fileDustCollectionRequired_; }
      set {
        fileDustCollectionRequired_ = value;
      }
    }

    /// <summary>Field number for the "machine_dust_collection_available" field.</summary>
    public const int MachineDustCollectionAvailableFieldNumber = 14;
    private bool machineDustCollectionAvailable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool MachineDustCollectionAvailable {
      get { return machineDustCollectionAvailable_; }
      set {
        machineDustCollectionAvailable_ = value;
      }
    }

    /// <summary>Field number for the "machine_air_cooling_available" field.</summary>
    public const int MachineAirCoolingAvailableFieldNumber = 15;
    /// <summary>
    /// A plain flag. Tag 120 (15 &lt;&lt; 3) is the last single-byte tag in this message; from
    /// field 16 on, tags need two bytes.
    /// </summary>
    private bool machineAirCoolingAvailable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool MachineAirCoolingAvailable {
      get { return machineAirCoolingAvailable_; }
      set {
        machineAirCoolingAvailable_ = value;
      }
    }

    /// <summary>Field number for the "machine_liquid_cooling_available" field.</summary>
    public const int MachineLiquidCoolingAvailableFieldNumber = 16;
    private bool machineLiquidCoolingAvailable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool MachineLiquidCoolingAvailable {
      get { return machineLiquidCoolingAvailable_; }
      set {
        machineLiquidCoolingAvailable_ = value;
      }
    }

    /// <summary>Field number for the "missing_accessory_ids" field.</summary>
    public const int MissingAccessoryIdsFieldNumber = 17;
    /// <summary>
    /// Tag 138 is 17 &lt;&lt; 3 | 2. It is larger than 127, so as a varint it takes two bytes (0x8A
    /// 0x01). Each id string gets its own tag and length prefix.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_missingAccessoryIds_codec
        = pb::FieldCodec.ForString(138);
    private readonly pbc::RepeatedField<string> missingAccessoryIds_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> MissingAccessoryIds {
      get { return missingAccessoryIds_; }
    }

    /// <summary>Field number for the "precheck_issue_flags" field.</summary>
    public const int PrecheckIssueFlagsFieldNumber = 18;
    /// <summary>
    /// Kept as a raw unsigned integer that this type does not decode. Like the other uint fields, 0
    /// is not serialized.
    /// </summary>
    private uint precheckIssueFlags_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint PrecheckIssueFlags {
      get { return precheckIssueFlags_; }
      set {
        precheckIssueFlags_ = value;
      }
    }

    /// <summary>Field number for the "machine_tools" field.</summary>
    public const int MachineToolsFieldNumber = 19;
    /// <summary>
    /// Tag 154 is 19 &lt;&lt; 3 | 2. Each slot item is a separate length-delimited record parsed
    /// with MachineToolSlotItem.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Dorrono.GatewayRos.MachineToolSlotItem> _repeated_machineTools_codec
        = pb::FieldCodec.ForMessage(154, global::Dorrono.GatewayRos.MachineToolSlotItem.Parser);
    private readonly pbc::RepeatedField<global::Dorrono.GatewayRos.MachineToolSlotItem> machineTools_ = new pbc::RepeatedField<global::Dorrono.GatewayRos.MachineToolSlotItem>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Dorrono.GatewayRos.MachineToolSlotItem> MachineTools {
      get { return machineTools_; }
    }

    /// <summary>Field number for the "process_type" field.</summary>
    public const int ProcessTypeFieldNumber = 20;
    /// <summary>
    /// Tag 162 is 20 &lt;&lt; 3 | 2. The stock, speed and setup-name codecs below follow the same
    /// pattern with fields 21, 22 and 23, giving tags 170, 178 and 186.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_processType_codec
        = pb::FieldCodec.ForString(162);
    private readonly pbc::RepeatedField<string> processType_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> ProcessType {
      get { return processType_; }
    }

    /// <summary>Field number for the "stock_type" field.</summary>
    public const int StockTypeFieldNumber = 21;
    private static readonly pb::FieldCodec<string> _repeated_stockType_codec
        = pb::FieldCodec.ForString(170);
    private readonly pbc::RepeatedField<string> stockType_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> StockType {
      get { return stockType_; }
    }

    /// <summary>Field number for the "machining_speed" field.</summary>
    public const int MachiningSpeedFieldNumber = 22;
    private static readonly pb::FieldCodec<string> _repeated_machiningSpeed_codec
        = pb::FieldCodec.ForString(178);
    private readonly pbc::RepeatedField<string> machiningSpeed_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> MachiningSpeed {
      get { return machiningSpeed_; }
    }

    /// <summary>Field number for the "setup_names" field.</summary>
    public const int SetupNamesFieldNumber = 23;
    private static readonly pb::FieldCodec<string> _repeated_setupNames_codec
        = pb::FieldCodec.ForString(186);
    private readonly pbc::RepeatedField<string> setupNames_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> SetupNames {
      get { return setupNames_; }
    }

    /// <summary>Field number for the "start_setup_index" field.</summary>
    public const int StartSetupIndexFieldNumber = 24;
    /// <summary>
    /// Stored as given. Nothing in this type checks it against setupNames_.Count or setupTotal_.
    /// </summary>
    private uint startSetupIndex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint StartSetupIndex {
      get { return startSetupIndex_; }
      set {
        startSetupIndex_ = value;
      }
    }

    /// <summary>Field number for the "setup_total" field.</summary>
    public const int SetupTotalFieldNumber = 25;
    /// <summary>
    /// Carried separately from the setupNames_ list. Its value is not derived from the list's count
    /// here, and the two can differ.
    /// </summary>
    private uint setupTotal_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint SetupTotal {
      get { return setupTotal_; }
      set {
        setupTotal_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload returns false for null.
      return Equals(other as GetCurrentTaskPlanInfoResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetCurrentTaskPlanInfoResponse other) {
      // A null argument is never equal. The same-reference shortcut skips the field-by-field walk.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Checks run in field-number order and return on the first difference. Strings compare by
      // ordinal value.
      if (Success != other.Success) return false;
      if (Message != other.Message) return false;
      if (TaskName != other.TaskName) return false;
      if (PackageRoot != other.PackageRoot) return false;
      if (PreviewImagePath != other.PreviewImagePath) return false;
      // Compares the raw bits of the doubles. Two NaNs with the same bits count as equal, while
      // 0.0 and -0.0 count as different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(EstSecondsTotal, other.EstSecondsTotal)) return false;
      if (ToolCheckAvailable != other.ToolCheckAvailable) return false;
      if (ToolCheckPassed != other.ToolCheckPassed) return false;
      // RepeatedField.Equals compares element by element and depends on order. For example, lists
      // [a, b] and [b, a] are unequal even though they hold the same items.
      if(!toolChecks_.Equals(other.toolChecks_)) return false;
      if (AccessoryCheckAvailable != other.AccessoryCheckAvailable) return false;
      if (AccessoryCheckPassed != other.AccessoryCheckPassed) return false;
      if (FileCoolingMode != other.FileCoolingMode) return false;
      if (FileDustCollectionRequired != other.FileDustCollectionRequired) return false;
      if (MachineDustCollectionAvailable != other.MachineDustCollectionAvailable) return false;
      if (MachineAirCoolingAvailable != other.MachineAirCoolingAvailable) return false;
      if (MachineLiquidCoolingAvailable != other.MachineLiquidCoolingAvailable) return false;
      if(!missingAccessoryIds_.Equals(other.missingAccessoryIds_)) return false;
      if (PrecheckIssueFlags != other.PrecheckIssueFlags) return false;
      if(!machineTools_.Equals(other.machineTools_)) return false;
      if(!processType_.Equals(other.processType_)) return false;
      if(!stockType_.Equals(other.stockType_)) return false;
      if(!machiningSpeed_.Equals(other.machiningSpeed_)) return false;
      if(!setupNames_.Equals(other.setupNames_)) return false;
      if (StartSetupIndex != other.StartSetupIndex) return false;
      if (SetupTotal != other.SetupTotal) return false;
      // The static object.Equals treats two null unknown-field sets as equal and exactly one null
      // as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default scalar, so default values add
      // nothing. Repeated lists are always mixed in, empty or not. Equal messages therefore
      // produce equal hashes.
      int hash = 1;
      if (Success != false) hash ^= Success.GetHashCode();
      if (Message.Length != 0) hash ^= Message.GetHashCode();
      if (TaskName.Length != 0) hash ^= TaskName.GetHashCode();
      if (PackageRoot.Length != 0) hash ^= PackageRoot.GetHashCode();
      if (PreviewImagePath.Length != 0) hash ^= PreviewImagePath.GetHashCode();
      // Uses the same bitwise comparer as Equals, so the hash agrees with how Equals treats NaN.
      if (EstSecondsTotal != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(EstSecondsTotal);
      if (ToolCheckAvailable != false) hash ^= ToolCheckAvailable.GetHashCode();
      if (ToolCheckPassed != false) hash ^= ToolCheckPassed.GetHashCode();
      hash ^= toolChecks_.GetHashCode();
      if (AccessoryCheckAvailable != false) hash ^= AccessoryCheckAvailable.GetHashCode();
      if (AccessoryCheckPassed != false) hash ^= AccessoryCheckPassed.GetHashCode();
      if (FileCoolingMode != 0) hash ^= FileCoolingMode.GetHashCode();
      if (FileDustCollectionRequired != false) hash ^= FileDustCollectionRequired.GetHashCode();
      if (MachineDustCollectionAvailable != false) hash ^= MachineDustCollectionAvailable.GetHashCode();
      if (MachineAirCoolingAvailable != false) hash ^= MachineAirCoolingAvailable.GetHashCode();
      if (MachineLiquidCoolingAvailable != false) hash ^= MachineLiquidCoolingAvailable.GetHashCode();
      hash ^= missingAccessoryIds_.GetHashCode();
      if (PrecheckIssueFlags != 0) hash ^= PrecheckIssueFlags.GetHashCode();
      hash ^= machineTools_.GetHashCode();
      hash ^= processType_.GetHashCode();
      hash ^= stockType_.GetHashCode();
      hash ^= machiningSpeed_.GetHashCode();
      hash ^= setupNames_.GetHashCode();
      if (StartSetupIndex != 0) hash ^= StartSetupIndex.GetHashCode();
      if (SetupTotal != 0) hash ^= SetupTotal.GetHashCode();
      // The unknown-field set affects the hash only when it exists, which matches the null
      // handling in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the diagnostic JSON form from the protobuf JsonFormatter, meant for logs and
      // debugging rather than for exchanging data.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage sends the call to IBufferMessage.InternalWriteTo below, so all byte-level
      // writing lives in that one method.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes fields in ascending field-number order and leaves out every scalar that holds its
      // default. Each raw tag is field number << 3 | wire type; for example, Success uses 8, which
      // is 1 << 3 | 0.
      if (Success != false) {
        output.WriteRawTag(8);
        output.WriteBool(Success);
      }
      if (Message.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Message);
      }
      if (TaskName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(TaskName);
      }
      if (PackageRoot.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(PackageRoot);
      }
      if (PreviewImagePath.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(PreviewImagePath);
      }
      if (EstSecondsTotal != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(EstSecondsTotal);
      }
      if (ToolCheckAvailable != false) {
        output.WriteRawTag(56);
        output.WriteBool(ToolCheckAvailable);
      }
      if (ToolCheckPassed != false) {
        output.WriteRawTag(64);
        output.WriteBool(ToolCheckPassed);
      }
      // Writes nothing when the list is empty. Otherwise each element gets its own tag 74 and
      // length prefix.
      toolChecks_.WriteTo(ref output, _repeated_toolChecks_codec);
      if (AccessoryCheckAvailable != false) {
        output.WriteRawTag(80);
        output.WriteBool(AccessoryCheckAvailable);
      }
      if (AccessoryCheckPassed != false) {
        output.WriteRawTag(88);
        output.WriteBool(AccessoryCheckPassed);
      }
      if (FileCoolingMode != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(FileCoolingMode);
      }
      if (FileDustCollectionRequired != false) {
        output.WriteRawTag(104);
        output.WriteBool(FileDustCollectionRequired);
      }
      if (MachineDustCollectionAvailable != false) {
        output.WriteRawTag(112);
        output.WriteBool(MachineDustCollectionAvailable);
      }
      if (MachineAirCoolingAvailable != false) {
        output.WriteRawTag(120);
        output.WriteBool(MachineAirCoolingAvailable);
      }
      if (MachineLiquidCoolingAvailable != false) {
        // Field 16 gives 16 << 3 = 128, which does not fit in seven bits. As a varint it becomes
        // the two bytes 0x80 0x01, written here as 128, 1.
        output.WriteRawTag(128, 1);
        output.WriteBool(MachineLiquidCoolingAvailable);
      }
      // Each id is written as a separate tag-138 record, in list order.
      missingAccessoryIds_.WriteTo(ref output, _repeated_missingAccessoryIds_codec);
      if (PrecheckIssueFlags != 0) {
        // Field 18 gives 18 << 3 = 144, which is written as the two varint bytes 144, 1.
        output.WriteRawTag(144, 1);
        output.WriteUInt32(PrecheckIssueFlags);
      }
      // These five lists are written in field order 19 to 23, which matches the order
      // CalculateSize counts them.
      machineTools_.WriteTo(ref output, _repeated_machineTools_codec);
      processType_.WriteTo(ref output, _repeated_processType_codec);
      stockType_.WriteTo(ref output, _repeated_stockType_codec);
      machiningSpeed_.WriteTo(ref output, _repeated_machiningSpeed_codec);
      setupNames_.WriteTo(ref output, _repeated_setupNames_codec);
      if (StartSetupIndex != 0) {
        // Field 24 gives 192, encoded as the bytes 192, 1. Field 25 below gives 200, encoded as
        // 200, 1.
        output.WriteRawTag(192, 1);
        output.WriteUInt32(StartSetupIndex);
      }
      if (SetupTotal != 0) {
        output.WriteRawTag(200, 1);
        output.WriteUInt32(SetupTotal);
      }
      if (_unknownFields != null) {
        // Unrecognized data is written after all known fields, so a message that was parsed and
        // written again still carries it.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, with the same default-skipping
      // conditions. If the two drift apart, any length prefix built from this value is wrong and
      // the enclosing message cannot be read.
      int size = 0;
      if (Success != false) {
        // One tag byte plus one byte for the bool value.
        size += 1 + 1;
      }
      if (Message.Length != 0) {
        // ComputeStringSize counts the varint length prefix plus the UTF-8 bytes. For example,
        // "abc" gives 1 + 3 = 4, and with the tag byte the total is 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Message);
      }
      if (TaskName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TaskName);
      }
      if (PackageRoot.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackageRoot);
      }
      if (PreviewImagePath.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PreviewImagePath);
      }
      if (EstSecondsTotal != 0D) {
        // One tag byte plus the fixed 8 bytes of a double.
        size += 1 + 8;
      }
      if (ToolCheckAvailable != false) {
        size += 1 + 1;
      }
      if (ToolCheckPassed != false) {
        size += 1 + 1;
      }
      // The codec's CalculateSize includes a tag and a length prefix for each element, and returns
      // 0 for an empty list.
      size += toolChecks_.CalculateSize(_repeated_toolChecks_codec);
      if (AccessoryCheckAvailable != false) {
        size += 1 + 1;
      }
      if (AccessoryCheckPassed != false) {
        size += 1 + 1;
      }
      if (FileCoolingMode != 0) {
        // A uint varint takes 1 byte for 0 to 127 and 2 bytes for 128 to 16383. For example, 300
        // takes 2 bytes, making 3 with the tag.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(FileCoolingMode);
      }
      if (FileDustCollectionRequired != false) {
        size += 1 + 1;
      }
      if (MachineDustCollectionAvailable != false) {
        size += 1 + 1;
      }
      if (MachineAirCoolingAvailable != false) {
        size += 1 + 1;
      }
      if (MachineLiquidCoolingAvailable != false) {
        // Fields 16 and up have two-byte tags, as written in InternalWriteTo, hence 2 + 1 here.
        size += 2 + 1;
      }
      size += missingAccessoryIds_.CalculateSize(_repeated_missingAccessoryIds_codec);
      if (PrecheckIssueFlags != 0) {
        // Two-byte tag 144, 1 plus the varint size of the flags value.
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(PrecheckIssueFlags);
      }
      size += machineTools_.CalculateSize(_repeated_machineTools_codec);
      size += processType_.CalculateSize(_repeated_processType_codec);
      size += stockType_.CalculateSize(_repeated_stockType_codec);
      size += machiningSpeed_.CalculateSize(_repeated_machiningSpeed_codec);
      size += setupNames_.CalculateSize(_repeated_setupNames_codec);
      if (StartSetupIndex != 0) {
        // Two-byte tags 192, 1 and 200, 1 for the last two fields.
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(StartSetupIndex);
      }
      if (SetupTotal != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(SetupTotal);
      }
      if (_unknownFields != null) {
        // Adds the bytes that _unknownFields.WriteTo appends at the end.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetCurrentTaskPlanInfoResponse other) {
      // Merging from null does nothing.
      if (other == null) {
        return;
      }
      // A scalar is overwritten only when the other message holds a non-default value. Because of
      // this, a merge can never reset a field to false, 0 or "".
      if (other.Success != false) {
        Success = other.Success;
      }
      if (other.Message.Length != 0) {
        Message = other.Message;
      }
      if (other.TaskName.Length != 0) {
        TaskName = other.TaskName;
      }
      if (other.PackageRoot.Length != 0) {
        PackageRoot = other.PackageRoot;
      }
      if (other.PreviewImagePath.Length != 0) {
        PreviewImagePath = other.PreviewImagePath;
      }
      if (other.EstSecondsTotal != 0D) {
        EstSecondsTotal = other.EstSecondsTotal;
      }
      if (other.ToolCheckAvailable != false) {
        ToolCheckAvailable = other.ToolCheckAvailable;
      }
      if (other.ToolCheckPassed != false) {
        ToolCheckPassed = other.ToolCheckPassed;
      }
      // Appends all of other's tool checks after the existing ones. Merging the same message twice
      // therefore leaves each of its items in the list twice.
      toolChecks_.Add(other.toolChecks_);
      if (other.AccessoryCheckAvailable != false) {
        AccessoryCheckAvailable = other.AccessoryCheckAvailable;
      }
      if (other.AccessoryCheckPassed != false) {
        AccessoryCheckPassed = other.AccessoryCheckPassed;
      }
      if (other.FileCoolingMode != 0) {
        FileCoolingMode = other.FileCoolingMode;
      }
      if (other.FileDustCollectionRequired != false) {
        FileDustCollectionRequired = other.FileDustCollectionRequired;
      }
      if (other.MachineDustCollectionAvailable != false) {
        MachineDustCollectionAvailable = other.MachineDustCollectionAvailable;
      }
      if (other.MachineAirCoolingAvailable != false) {
        MachineAirCoolingAvailable = other.MachineAirCoolingAvailable;
      }
      if (other.MachineLiquidCoolingAvailable != false) {
        MachineLiquidCoolingAvailable = other.MachineLiquidCoolingAvailable;
      }
      // Appends rather than replaces, the same as every repeated field in this method.
      missingAccessoryIds_.Add(other.missingAccessoryIds_);
      if (other.PrecheckIssueFlags != 0) {
        PrecheckIssueFlags = other.PrecheckIssueFlags;
      }
      // The five lists for fields 19 to 23 are each extended with other's entries, in other's
      // order.
      machineTools_.Add(other.machineTools_);
      processType_.Add(other.processType_);
      stockType_.Add(other.stockType_);
      machiningSpeed_.Add(other.machiningSpeed_);
      setupNames_.Add(other.setupNames_);
      if (other.StartSetupIndex != 0) {
        StartSetupIndex = other.StartSetupIndex;
      }
      if (other.SetupTotal != 0) {
        SetupTotal = other.SetupTotal;
      }
      // Combines other's unrecognized fields into this message's set, creating the set if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage runs InternalMergeFrom. Existing values are not cleared first, so parsing
      // into a filled instance merges the new data into it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag with no case is kept instead of dropped. This includes a known field number
            // sent with a different wire type; for example, field 1 sent length-delimited arrives
            // as tag 10 and is stored here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar tag appears more than once, each read overwrites the previous value, so
            // the last occurrence wins.
            Success = input.ReadBool();
            break;
          }
          case 18: {
            Message = input.ReadString();
            break;
          }
          case 26: {
            TaskName = input.ReadString();
            break;
          }
          case 34: {
            PackageRoot = input.ReadString();
            break;
          }
          case 42: {
            PreviewImagePath = input.ReadString();
            break;
          }
          case 49: {
            EstSecondsTotal = input.ReadDouble();
            break;
          }
          case 56: {
            ToolCheckAvailable = input.ReadBool();
            break;
          }
          case 64: {
            ToolCheckPassed = input.ReadBool();
            break;
          }
          case 74: {
            // Each tag-74 record holds one MachiningToolCheckItem, which is parsed and appended.
            // Repeated records build up the list in wire order.
            toolChecks_.AddEntriesFrom(ref input, _repeated_toolChecks_codec);
            break;
          }
          case 80: {
            AccessoryCheckAvailable = input.ReadBool();
            break;
          }
          case 88: {
            AccessoryCheckPassed = input.ReadBool();
            break;
          }
          case 96: {
            FileCoolingMode = input.ReadUInt32();
            break;
          }
          case 104: {
            FileDustCollectionRequired = input.ReadBool();
            break;
          }
          case 112: {
            MachineDustCollectionAvailable = input.ReadBool();
            break;
          }
          case 120: {
            MachineAirCoolingAvailable = input.ReadBool();
            break;
          }
          // ReadTag returns the whole decoded varint, so the two bytes 0x80 0x01 arrive as 128 and
          // match this case.
          case 128: {
            MachineLiquidCoolingAvailable = input.ReadBool();
            break;
          }
          case 138: {
            // Each string record is appended to the list. Records for the same field do not have
            // to be next to each other on the wire.
            missingAccessoryIds_.AddEntriesFrom(ref input, _repeated_missingAccessoryIds_codec);
            break;
          }
          case 144: {
            PrecheckIssueFlags = input.ReadUInt32();
            break;
          }
          case 154: {
            // Appends one MachineToolSlotItem for each tag-154 record.
            machineTools_.AddEntriesFrom(ref input, _repeated_machineTools_codec);
            break;
          }
          case 162: {
            processType_.AddEntriesFrom(ref input, _repeated_processType_codec);
            break;
          }
          case 170: {
            stockType_.AddEntriesFrom(ref input, _repeated_stockType_codec);
            break;
          }
          case 178: {
            machiningSpeed_.AddEntriesFrom(ref input, _repeated_machiningSpeed_codec);
            break;
          }
          case 186: {
            // Setup names are appended in wire order. That order is the only link between a name
            // and a position such as StartSetupIndex.
            setupNames_.AddEntriesFrom(ref input, _repeated_setupNames_codec);
            break;
          }
          case 192: {
            // Read without any range check, so any uint value is accepted here.
            StartSetupIndex = input.ReadUInt32();
            break;
          }
          case 200: {
            // Taken as sent. It is not compared with the number of setup names just read.
            SetupTotal = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }

}
