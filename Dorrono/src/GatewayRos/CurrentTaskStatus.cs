/*
 * Holds one snapshot of task progress (task name, operation names, elapsed and estimated seconds,
 * G-code line position, operation and setup counters, a picture string and a summed estimate) as a
 * Protocol Buffers message with proto3 rules. Values come in through property setters, through
 * MergeFrom from another instance, or through InternalMergeFrom, which reads tagged fields from a
 * stream. They go out through InternalWriteTo, and CalculateSize must predict its byte count
 * exactly. Zero scalars and empty strings are not written, do not overwrite on merge and are not
 * hashed, so an absent field reads the same as a default one. Tags not recognised during parsing
 * are kept in _unknownFields and written back out, so they survive a round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {
  #region Messages

  /// <summary>
  /// 任務設置狀態
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed partial class CurrentTaskStatus : pb::IMessage<CurrentTaskStatus>
      , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser; its factory builds each instance through the public constructor, so
  /// OnConstruction runs for parsed messages as well.
  /// </summary>
  private static readonly pb::MessageParser<CurrentTaskStatus> _parser = new pb::MessageParser<CurrentTaskStatus>(() => new CurrentTaskStatus());
  /// <summary>
  /// Stores fields read from input whose tags this class does not handle; it stays null until the
  /// first such field arrives, which is why writing, sizing and hashing test it for null.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// Entry point for parsing bytes into a new instance; every call returns the same static parser.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<CurrentTaskStatus> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 must match this message's position among the message types in
    // CurrentTaskStatusReflection's file descriptor.
    get { return global::Dorrono.GatewayRos.CurrentTaskStatusReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Lets callers that hold only the IMessage interface reach the same static descriptor.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CurrentTaskStatus() {
    // Calls the partial hook; if no other partial declaration implements it, the language removes
    // the call.
    OnConstruction();
  }

  /// <summary>
  /// Extension point that another partial declaration may implement to adjust a new instance after
  /// its field defaults are set.
  /// </summary>
  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CurrentTaskStatus(CurrentTaskStatus other) : this() {
    // Strings and value types are copied by assignment; strings are immutable, so sharing them
    // cannot let one instance change the other.
    taskName_ = other.taskName_;
    // The list is cloned, so adding to or clearing one instance's operation names leaves the
    // other's untouched.
    operationName_ = other.operationName_.Clone();
    estTime_ = other.estTime_;
    passedTime_ = other.passedTime_;
    nowGcodeLine_ = other.nowGcodeLine_;
    totalLine_ = other.totalLine_;
    operationIndex_ = other.operationIndex_;
    operationTotal_ = other.operationTotal_;
    setupProgressPercent_ = other.setupProgressPercent_;
    setupRemainingTimeSec_ = other.setupRemainingTimeSec_;
    setupIndex_ = other.setupIndex_;
    setupTotal_ = other.setupTotal_;
    setupOperationIndex_ = other.setupOperationIndex_;
    setupOperationTotal_ = other.setupOperationTotal_;
    pic_ = other.pic_;
    taskEstSecondsTotal_ = other.taskEstSecondsTotal_;
    // Unknown fields are cloned as well, so the copy serialises to the same bytes as its source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CurrentTaskStatus Clone() {
    // Deep copy through the copy constructor; see there for which parts are cloned.
    return new CurrentTaskStatus(this);
  }

  /// <summary>Field number for the "task_name" field.</summary>
  public const int TaskNameFieldNumber = 1;
  /// <summary>
  /// The empty string is the proto3 default and counts as absent, so it is skipped when writing.
  /// </summary>
  private string taskName_ = "";
  /// <summary>
  /// current task name
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaskName {
    get { return taskName_; }
    set {
      // A null value is rejected with an ArgumentNullException, so TaskName is never null and the
      // Length checks elsewhere cannot fail.
      taskName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "operation_name" field.</summary>
  public const int OperationNameFieldNumber = 2;
  /// <summary>
  /// Codec for the repeated string entries; 18 is the wire tag, field 2 times 8 (16) plus wire type
  /// 2 for length-delimited data.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_operationName_codec
      = pb::FieldCodec.ForString(18);
  /// <summary>
  /// Readonly: callers change the list's contents through the property but cannot replace the list,
  /// so the codec, clone and merge steps always work on this one instance.
  /// </summary>
  private readonly pbc::RepeatedField<string> operationName_ = new pbc::RepeatedField<string>();
  /// <summary>
  /// current operation name list
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<string> OperationName {
    // Returns the live list, not a copy, so changes go straight into the message.
    get { return operationName_; }
  }

  /// <summary>Field number for the "est_time" field.</summary>
  public const int EstTimeFieldNumber = 3;
  /// <summary>
  /// A value of 0 is the proto3 default and is treated as absent: it is not written, does not
  /// overwrite on merge and is not hashed.
  /// </summary>
  private double estTime_;
  /// <summary>
  /// estimated time，seconds
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double EstTime {
    get { return estTime_; }
    set {
      estTime_ = value;
    }
  }

  /// <summary>Field number for the "passed_time" field.</summary>
  public const int PassedTimeFieldNumber = 4;
  private double passedTime_;
  /// <summary>
  /// passed time，seconds
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double PassedTime {
    get { return passedTime_; }
    set {
      passedTime_ = value;
    }
  }

  /// <summary>Field number for the "now_gcode_line" field.</summary>
  public const int NowGcodeLineFieldNumber = 5;
  /// <summary>
  /// Signed 32-bit; a negative value is still written, but it costs a 10-byte varint (see
  /// CalculateSize).
  /// </summary>
  private int nowGcodeLine_;
  /// <summary>
  /// current GCode line
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int NowGcodeLine {
    get { return nowGcodeLine_; }
    set {
      nowGcodeLine_ = value;
    }
  }

  /// <summary>Field number for the "total_line" field.</summary>
  public const int TotalLineFieldNumber = 6;
  /// <summary>
  /// Paired with NowGcodeLine, but no code here checks that NowGcodeLine stays at or below this
  /// value.
  /// </summary>
  private int totalLine_;
  /// <summary>
  /// total GCode line
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int TotalLine {
    get { return totalLine_; }
    set {
      totalLine_ = value;
    }
  }

  /// <summary>Field number for the "operation_index" field.</summary>
  public const int OperationIndexFieldNumber = 7;
  /// <summary>
  /// Unsigned, so it cannot go negative; setting it to 0 makes it indistinguishable from unset.
  /// </summary>
  private uint operationIndex_;
  /// <summary>
  /// current index of operation
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint OperationIndex {
    get { return operationIndex_; }
    set {
      operationIndex_ = value;
    }
  }

  /// <summary>Field number for the "operation_total" field.</summary>
  public const int OperationTotalFieldNumber = 8;
  private uint operationTotal_;
  /// <summary>
  /// operation total
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint OperationTotal {
    get { return operationTotal_; }
    set {
      operationTotal_ = value;
    }
  }

  /// <summary>Field number for the "setup_progress_percent" field.</summary>
  public const int SetupProgressPercentFieldNumber = 9;
  /// <summary>
  /// Stored exactly as given; nothing limits it to the range 0 to 100.
  /// </summary>
  private double setupProgressPercent_;
  /// <summary>
  /// setup progress percentage
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double SetupProgressPercent {
    get { return setupProgressPercent_; }
    set {
      setupProgressPercent_ = value;
    }
  }

  /// <summary>Field number for the "setup_remaining_time_sec" field.</summary>
  public const int SetupRemainingTimeSecFieldNumber = 10;
  private double setupRemainingTimeSec_;
  /// <summary>
  /// setup remaining time (seconds)
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double SetupRemainingTimeSec {
    get { return setupRemainingTimeSec_; }
    set {
      setupRemainingTimeSec_ = value;
    }
  }

  /// <summary>Field number for the "setup_index" field.</summary>
  public const int SetupIndexFieldNumber = 11;
  private uint setupIndex_;
  /// <summary>
  /// current setup index
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint SetupIndex {
    get { return setupIndex_; }
    set {
      setupIndex_ = value;
    }
  }

  /// <summary>Field number for the "setup_total" field.</summary>
  public const int SetupTotalFieldNumber = 12;
  private uint setupTotal_;
  /// <summary>
  /// setup total
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint SetupTotal {
    get { return setupTotal_; }
    set {
      setupTotal_ = value;
    }
  }

  /// <summary>Field number for the "setup_operation_index" field.</summary>
  public const int SetupOperationIndexFieldNumber = 13;
  private uint setupOperationIndex_;
  /// <summary>
  /// current index of setup operation
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint SetupOperationIndex {
    get { return setupOperationIndex_; }
    set {
      setupOperationIndex_ = value;
    }
  }

  /// <summary>Field number for the "setup_operation_total" field.</summary>
  public const int SetupOperationTotalFieldNumber = 14;
  private uint setupOperationTotal_;
  /// <summary>
  /// setup operation total
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint SetupOperationTotal {
    get { return setupOperationTotal_; }
    set {
      setupOperationTotal_ = value;
    }
  }

  /// <summary>Field number for the "pic" field.</summary>
  public const int PicFieldNumber = 15;
  /// <summary>
  /// Follows the same default and null rule as taskName_.
  /// </summary>
  private string pic_ = "";
  /// <summary>
  /// PIC
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Pic {
    get { return pic_; }
    set {
      pic_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "task_est_seconds_total" field.</summary>
  public const int TaskEstSecondsTotalFieldNumber = 16;
  /// <summary>
  /// Field 16 is the only field here whose number needs a two-byte tag, which shows up in the
  /// writing, sizing and parsing code.
  /// </summary>
  private double taskEstSecondsTotal_;
  /// <summary>
  /// the sum of estTime from start_line to end_line(seconds)
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double TaskEstSecondsTotal {
    get { return taskEstSecondsTotal_; }
    set {
      taskEstSecondsTotal_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Any object that is not a CurrentTaskStatus, including null, becomes null through 'as' and so
    // compares unequal.
    return Equals(other as CurrentTaskStatus);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(CurrentTaskStatus other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // When both references are the same object, the field-by-field comparison is skipped.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (TaskName != other.TaskName) return false;
    // The lists are compared element by element in order, so the same names in a different order
    // are unequal.
    if(!operationName_.Equals(other.operationName_)) return false;
    // Doubles are compared by bit pattern, so two NaN values with identical bits count as equal
    // while 0.0 and -0.0 do not.
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(EstTime, other.EstTime)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PassedTime, other.PassedTime)) return false;
    if (NowGcodeLine != other.NowGcodeLine) return false;
    if (TotalLine != other.TotalLine) return false;
    if (OperationIndex != other.OperationIndex) return false;
    if (OperationTotal != other.OperationTotal) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(SetupProgressPercent, other.SetupProgressPercent)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(SetupRemainingTimeSec, other.SetupRemainingTimeSec)) return false;
    if (SetupIndex != other.SetupIndex) return false;
    if (SetupTotal != other.SetupTotal) return false;
    if (SetupOperationIndex != other.SetupOperationIndex) return false;
    if (SetupOperationTotal != other.SetupOperationTotal) return false;
    if (Pic != other.Pic) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(TaskEstSecondsTotal, other.TaskEstSecondsTotal)) return false;
    // The static object.Equals also covers the case where both unknown-field sets are null;
    // differing leftover fields make otherwise matching messages unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in each field that differs from its default; equal messages contribute
    // the same fields with the same values, so the hash stays consistent with Equals.
    int hash = 1;
    if (TaskName.Length != 0) hash ^= TaskName.GetHashCode();
    // The list's hash is always mixed in, even when the list is empty.
    hash ^= operationName_.GetHashCode();
    if (EstTime != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(EstTime);
    if (PassedTime != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PassedTime);
    if (NowGcodeLine != 0) hash ^= NowGcodeLine.GetHashCode();
    if (TotalLine != 0) hash ^= TotalLine.GetHashCode();
    if (OperationIndex != 0) hash ^= OperationIndex.GetHashCode();
    if (OperationTotal != 0) hash ^= OperationTotal.GetHashCode();
    if (SetupProgressPercent != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(SetupProgressPercent);
    if (SetupRemainingTimeSec != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(SetupRemainingTimeSec);
    if (SetupIndex != 0) hash ^= SetupIndex.GetHashCode();
    if (SetupTotal != 0) hash ^= SetupTotal.GetHashCode();
    if (SetupOperationIndex != 0) hash ^= SetupOperationIndex.GetHashCode();
    if (SetupOperationTotal != 0) hash ^= SetupOperationTotal.GetHashCode();
    if (Pic.Length != 0) hash ^= Pic.GetHashCode();
    if (TaskEstSecondsTotal != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(TaskEstSecondsTotal);
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON for debugging through the library's diagnostic formatter.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands off to the buffer-based writer, which calls back into InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order, and default-valued ones are left out.
    // Each tag byte is the field number times 8 plus the wire type: here 1 × 8 + 2 = 10 for a
    // length-delimited string.
    if (TaskName.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(TaskName);
    }
    // Writes one tag-18 entry for each list item; an empty list writes nothing.
    operationName_.WriteTo(ref output, _repeated_operationName_codec);
    if (EstTime != 0D) {
      // 25 = 3 × 8 + 1; wire type 1 marks a fixed 8-byte double.
      output.WriteRawTag(25);
      output.WriteDouble(EstTime);
    }
    if (PassedTime != 0D) {
      output.WriteRawTag(33);
      output.WriteDouble(PassedTime);
    }
    if (NowGcodeLine != 0) {
      // 40 = 5 × 8 + 0; wire type 0 marks a varint.
      output.WriteRawTag(40);
      output.WriteInt32(NowGcodeLine);
    }
    if (TotalLine != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(TotalLine);
    }
    if (OperationIndex != 0) {
      output.WriteRawTag(56);
      output.WriteUInt32(OperationIndex);
    }
    if (OperationTotal != 0) {
      output.WriteRawTag(64);
      output.WriteUInt32(OperationTotal);
    }
    if (SetupProgressPercent != 0D) {
      output.WriteRawTag(73);
      output.WriteDouble(SetupProgressPercent);
    }
    if (SetupRemainingTimeSec != 0D) {
      output.WriteRawTag(81);
      output.WriteDouble(SetupRemainingTimeSec);
    }
    if (SetupIndex != 0) {
      output.WriteRawTag(88);
      output.WriteUInt32(SetupIndex);
    }
    if (SetupTotal != 0) {
      output.WriteRawTag(96);
      output.WriteUInt32(SetupTotal);
    }
    if (SetupOperationIndex != 0) {
      output.WriteRawTag(104);
      output.WriteUInt32(SetupOperationIndex);
    }
    if (SetupOperationTotal != 0) {
      output.WriteRawTag(112);
      output.WriteUInt32(SetupOperationTotal);
    }
    if (Pic.Length != 0) {
      // 122 = 15 × 8 + 2, the largest tag here that still fits in one byte.
      output.WriteRawTag(122);
      output.WriteString(Pic);
    }
    if (TaskEstSecondsTotal != 0D) {
      // Field 16 gives 16 × 8 + 1 = 129, which needs two varint bytes: 129 (low seven bits equal
      // 1, with the continuation bit set) and then 1.
      output.WriteRawTag(129, 1);
      output.WriteDouble(TaskEstSecondsTotal);
    }
    if (_unknownFields != null) {
      // Unknown fields are appended last, after all the known ones.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must match InternalWriteTo byte for byte, because callers size their buffers from it; each
    // present field costs its tag bytes plus its payload.
    int size = 0;
    if (TaskName.Length != 0) {
      // One tag byte plus a length prefix plus the UTF-8 bytes; for example, "abc" costs 1 + 1 + 3
      // = 5.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TaskName);
    }
    size += operationName_.CalculateSize(_repeated_operationName_codec);
    if (EstTime != 0D) {
      // A double always costs one tag byte plus 8 fixed bytes.
      size += 1 + 8;
    }
    if (PassedTime != 0D) {
      size += 1 + 8;
    }
    if (NowGcodeLine != 0) {
      // Varint payload: for example, 300 takes 2 bytes, so 3 in total, while any negative int32
      // takes 10 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(NowGcodeLine);
    }
    if (TotalLine != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(TotalLine);
    }
    if (OperationIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(OperationIndex);
    }
    if (OperationTotal != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(OperationTotal);
    }
    if (SetupProgressPercent != 0D) {
      size += 1 + 8;
    }
    if (SetupRemainingTimeSec != 0D) {
      size += 1 + 8;
    }
    if (SetupIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SetupIndex);
    }
    if (SetupTotal != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SetupTotal);
    }
    if (SetupOperationIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SetupOperationIndex);
    }
    if (SetupOperationTotal != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SetupOperationTotal);
    }
    if (Pic.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Pic);
    }
    if (TaskEstSecondsTotal != 0D) {
      // The tag costs 2 here because field 16 is written with the two-byte tag 129, 1.
      size += 2 + 8;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(CurrentTaskStatus other) {
    // Merging null does nothing.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so a source with an empty TaskName or an EstTime of 0
    // leaves this instance's values alone; a merge cannot reset a field to its default.
    if (other.TaskName.Length != 0) {
      TaskName = other.TaskName;
    }
    // Operation names are appended, not replaced: merging ["a"] into ["b"] gives ["b", "a"].
    operationName_.Add(other.operationName_);
    if (other.EstTime != 0D) {
      EstTime = other.EstTime;
    }
    if (other.PassedTime != 0D) {
      PassedTime = other.PassedTime;
    }
    if (other.NowGcodeLine != 0) {
      NowGcodeLine = other.NowGcodeLine;
    }
    if (other.TotalLine != 0) {
      TotalLine = other.TotalLine;
    }
    if (other.OperationIndex != 0) {
      OperationIndex = other.OperationIndex;
    }
    if (other.OperationTotal != 0) {
      OperationTotal = other.OperationTotal;
    }
    if (other.SetupProgressPercent != 0D) {
      SetupProgressPercent = other.SetupProgressPercent;
    }
    if (other.SetupRemainingTimeSec != 0D) {
      SetupRemainingTimeSec = other.SetupRemainingTimeSec;
    }
    if (other.SetupIndex != 0) {
      SetupIndex = other.SetupIndex;
    }
    if (other.SetupTotal != 0) {
      SetupTotal = other.SetupTotal;
    }
    if (other.SetupOperationIndex != 0) {
      SetupOperationIndex = other.SetupOperationIndex;
    }
    if (other.SetupOperationTotal != 0) {
      SetupOperationTotal = other.SetupOperationTotal;
    }
    if (other.Pic.Length != 0) {
      Pic = other.Pic;
    }
    if (other.TaskEstSecondsTotal != 0D) {
      TaskEstSecondsTotal = other.TaskEstSecondsTotal;
    }
    // The source's unknown fields are combined into this instance's set.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads into this existing instance, so present scalars overwrite current values and list
    // entries are added to the existing list; the library calls InternalMergeFrom below.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 ends the loop; it marks the end of the input or of the current message's length
    // limit.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any unrecognised tag, including a known field number sent with a different wire type,
          // is stored as unknown rather than rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Assigning through the property keeps the not-null rule; a later occurrence of the same
          // tag replaces the earlier value.
          TaskName = input.ReadString();
          break;
        }
        case 18: {
          // Each tag-18 occurrence appends one entry, so names accumulate across the stream.
          operationName_.AddEntriesFrom(ref input, _repeated_operationName_codec);
          break;
        }
        case 25: {
          EstTime = input.ReadDouble();
          break;
        }
        case 33: {
          PassedTime = input.ReadDouble();
          break;
        }
        case 40: {
          NowGcodeLine = input.ReadInt32();
          break;
        }
        case 48: {
          TotalLine = input.ReadInt32();
          break;
        }
        case 56: {
          OperationIndex = input.ReadUInt32();
          break;
        }
        case 64: {
          OperationTotal = input.ReadUInt32();
          break;
        }
        case 73: {
          SetupProgressPercent = input.ReadDouble();
          break;
        }
        case 81: {
          SetupRemainingTimeSec = input.ReadDouble();
          break;
        }
        case 88: {
          SetupIndex = input.ReadUInt32();
          break;
        }
        case 96: {
          SetupTotal = input.ReadUInt32();
          break;
        }
        case 104: {
          SetupOperationIndex = input.ReadUInt32();
          break;
        }
        case 112: {
          SetupOperationTotal = input.ReadUInt32();
          break;
        }
        case 122: {
          Pic = input.ReadString();
          break;
        }
        case 129: {
          // ReadTag decodes the two bytes 129, 1 back into the single value 129.
          TaskEstSecondsTotal = input.ReadDouble();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
