/*
 * Holds a single status record of 21 fields about a firmware upgrade and converts it to and from
 * the Protocol Buffers wire format. Each field lives in a private backing field behind a property.
 * Strings start as empty and reject null, while numbers and flags start at zero or false.
 * Serialization writes only fields that differ from those defaults, and CalculateSize predicts the
 * same byte count. Parsing fills the properties by tag and keeps unrecognized tags in
 * _unknownFields so they are written back out. Equality, hashing, merging, cloning, writing and
 * parsing each walk the same field list, so a field added to one must be added to all of them.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {

  /// <summary>
  ///
  /// 固件升级状态消息
  /// </summary>
  public sealed class McuUpgradeStatus : pb::IMessage<McuUpgradeStatus>
      , pb::IBufferMessage {
    /// <summary>
    /// Tags met during parsing that match no case in InternalMergeFrom are kept here. The set is
    /// null until the first such tag arrives, and it is written back after the known fields so
    /// unrecognized data survives a read-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Shared parser whose factory creates an empty instance for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    static readonly pb::MessageParser<McuUpgradeStatus> _parser = new pb::MessageParser<McuUpgradeStatus>(() => new McuUpgradeStatus());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<McuUpgradeStatus> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Resolves to the first message type listed in McuUpgradeStatusReflection's file descriptor,
      // so index 0 must match this message's position in that file.
      get { return global::Dorrono.GatewayRos.McuUpgradeStatusReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public McuUpgradeStatus() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public McuUpgradeStatus(McuUpgradeStatus other) : this() {
      // The header is a mutable message, so it goes through its Clone instead of sharing the
      // reference. Strings are immutable and the rest are value types, so plain assignment is
      // enough for them.
      header_ = other.header_ != null ? other.header_.Clone() : null;
      receiver_ = other.receiver_;
      jobId_ = other.jobId_;
      packageName_ = other.packageName_;
      packagePath_ = other.packagePath_;
      hasSelection_ = other.hasSelection_;
      running_ = other.running_;
      state_ = other.state_;
      stage_ = other.stage_;
      progressPercent_ = other.progressPercent_;
      message_ = other.message_;
      errorMessage_ = other.errorMessage_;
      imageSizeBytes_ = other.imageSizeBytes_;
      bytesSent_ = other.bytesSent_;
      totalBytes_ = other.totalBytes_;
      productId_ = other.productId_;
      chipId_ = other.chipId_;
      hwVersionMin_ = other.hwVersionMin_;
      hwVersionMax_ = other.hwVersionMax_;
      targetFwVersion_ = other.targetFwVersion_;
      observedFwVersion_ = other.observedFwVersion_;
      // Unknown fields are cloned too, so the copy serializes to the same bytes as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public McuUpgradeStatus Clone() {
      // Returns a full copy built by the copy constructor above.
      return new McuUpgradeStatus(this);
    }

    /// <summary>Field number for the "header" field.</summary>
    public const int HeaderFieldNumber = 1;
    /// <summary>
    /// The only field allowed to be null. Null means no header, and serialization, size calculation
    /// and hashing then skip it.
    /// </summary>
    private global::Dorrono.GatewayRos.RosHeader header_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Dorrono.GatewayRos.RosHeader Header {
      get { return header_; }
      set {
        header_ = value;
      }
    }

    /// <summary>Field number for the "receiver" field.</summary>
    public const int ReceiverFieldNumber = 2;
    private string receiver_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Receiver {
      get { return receiver_; }
      set {
        // Null is rejected with an ArgumentNullException, which keeps every string field non-null
        // so the Length checks elsewhere never dereference null. Assign "" to clear a string
        // instead.
        receiver_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "job_id" field.</summary>
    public const int JobIdFieldNumber = 3;
    private string jobId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string JobId {
      get { return jobId_; }
      set {
        jobId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "package_name" field.</summary>
    public const int PackageNameFieldNumber = 4;
    private string packageName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PackageName {
      get { return packageName_; }
      set {
        packageName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "package_path" field.</summary>
    public const int PackagePathFieldNumber = 5;
    private string packagePath_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PackagePath {
      get { return packagePath_; }
      set {
        packagePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "has_selection" field.</summary>
    public const int HasSelectionFieldNumber = 6;
    private bool hasSelection_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSelection {
      get { return hasSelection_; }
      set {
        hasSelection_ = value;
      }
    }

    /// <summary>Field number for the "running" field.</summary>
    public const int RunningFieldNumber = 7;
    private bool running_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Running {
      get { return running_; }
      set {
        running_ = value;
      }
    }

    /// <summary>Field number for the "state" field.</summary>
    public const int StateFieldNumber = 8;
    /// <summary>
    /// State and Stage are raw unsigned codes with no range check here. Because zero values are
    /// never serialized, a reader cannot tell 0 apart from a field that was not sent.
    /// </summary>
    private uint state_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint State {
      get { return state_; }
      set {
        state_ = value;
      }
    }

    /// <summary>Field number for the "stage" field.</summary>
    public const int StageFieldNumber = 9;
    private uint stage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Stage {
      get { return stage_; }
      set {
        stage_ = value;
      }
    }

    /// <summary>Field number for the "progress_percent" field.</summary>
    public const int ProgressPercentFieldNumber = 10;
    /// <summary>
    /// Not clamped, so any uint is stored and sent; a value such as 150 round-trips unchanged.
    /// </summary>
    private uint progressPercent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ProgressPercent {
      get { return progressPercent_; }
      set {
        progressPercent_ = value;
      }
    }

    /// <summary>Field number for the "message" field.</summary>
    public const int MessageFieldNumber = 11;
    private string message_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Message {
      get { return message_; }
      set {
        message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "error_message" field.</summary>
    public const int ErrorMessageFieldNumber = 12;
    /// <summary>
    /// Message and ErrorMessage are separate free-text fields. An empty string is never written, so
    /// empty and absent look the same to a reader.
    /// </summary>
    private string errorMessage_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ErrorMessage {
      get { return errorMessage_; }
      set {
        errorMessage_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "image_size_bytes" field.</summary>
    public const int ImageSizeBytesFieldNumber = 13;
    private uint imageSizeBytes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ImageSizeBytes {
      get { return imageSizeBytes_; }
      set {
        imageSizeBytes_ = value;
      }
    }

    /// <summary>Field number for the "bytes_sent" field.</summary>
    public const int BytesSentFieldNumber = 14;
    /// <summary>
    /// BytesSent and TotalBytes are independent counters. This class never relates them to each
    /// other or to ProgressPercent, so keeping them consistent falls to whoever fills the message.
    /// </summary>
    private uint bytesSent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint BytesSent {
      get { return bytesSent_; }
      set {
        bytesSent_ = value;
      }
    }

    /// <summary>Field number for the "total_bytes" field.</summary>
    public const int TotalBytesFieldNumber = 15;
    private uint totalBytes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint TotalBytes {
      get { return totalBytes_; }
      set {
        totalBytes_ = value;
      }
    }

    /// <summary>Field number for the "product_id" field.</summary>
    public const int ProductIdFieldNumber = 16;
    /// <summary>
    /// Fields 16 to 21 have field numbers above 15, so their tags take two bytes on the wire; see
    /// InternalWriteTo and CalculateSize.
    /// </summary>
    private uint productId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ProductId {
      get { return productId_; }
      set {
        productId_ = value;
      }
    }

    /// <summary>Field number for the "chip_id" field.</summary>
    public const int ChipIdFieldNumber = 17;
    private uint chipId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ChipId {
      get { return chipId_; }
      set {
        chipId_ = value;
      }
    }

    /// <summary>Field number for the "hw_version_min" field.</summary>
    public const int HwVersionMinFieldNumber = 18;
    /// <summary>
    /// HwVersionMin and HwVersionMax are stored as given, and no check here keeps the minimum at or
    /// below the maximum.
    /// </summary>
    private uint hwVersionMin_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint HwVersionMin {
      get { return hwVersionMin_; }
      set {
        hwVersionMin_ = value;
      }
    }

    /// <summary>Field number for the "hw_version_max" field.</summary>
    public const int HwVersionMaxFieldNumber = 19;
    private uint hwVersionMax_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint HwVersionMax {
      get { return hwVersionMax_; }
      set {
        hwVersionMax_ = value;
      }
    }

    /// <summary>Field number for the "target_fw_version" field.</summary>
    public const int TargetFwVersionFieldNumber = 20;
    /// <summary>
    /// TargetFwVersion and ObservedFwVersion are independent numbers, and nothing in this class
    /// compares them.
    /// </summary>
    private uint targetFwVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint TargetFwVersion {
      get { return targetFwVersion_; }
      set {
        targetFwVersion_ = value;
      }
    }

    /// <summary>Field number for the "observed_fw_version" field.</summary>
    public const int ObservedFwVersionFieldNumber = 21;
    private uint observedFwVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ObservedFwVersion {
      get { return observedFwVersion_; }
      set {
        observedFwVersion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an argument of any other type into null, for which the typed overload
      // returns false.
      return Equals(other as McuUpgradeStatus);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(McuUpgradeStatus other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null headers as equal and otherwise calls the header's Equals, so
      // headers compare by content rather than by reference.
      if (!object.Equals(Header, other.Header)) return false;
      // Strings compare by value with ==. The remaining fields are checked in field-number order,
      // and the first mismatch ends the comparison.
      if (Receiver != other.Receiver) return false;
      if (JobId != other.JobId) return false;
      if (PackageName != other.PackageName) return false;
      if (PackagePath != other.PackagePath) return false;
      if (HasSelection != other.HasSelection) return false;
      if (Running != other.Running) return false;
      if (State != other.State) return false;
      if (Stage != other.Stage) return false;
      if (ProgressPercent != other.ProgressPercent) return false;
      if (Message != other.Message) return false;
      if (ErrorMessage != other.ErrorMessage) return false;
      if (ImageSizeBytes != other.ImageSizeBytes) return false;
      if (BytesSent != other.BytesSent) return false;
      if (TotalBytes != other.TotalBytes) return false;
      if (ProductId != other.ProductId) return false;
      if (ChipId != other.ChipId) return false;
      if (HwVersionMin != other.HwVersionMin) return false;
      if (HwVersionMax != other.HwVersionMax) return false;
      if (TargetFwVersion != other.TargetFwVersion) return false;
      if (ObservedFwVersion != other.ObservedFwVersion) return false;
      // Unknown fields count toward equality, so two messages with identical known fields but
      // different unrecognized data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, matching what Equals compares, so equal
      // messages get the same hash and an all-default message hashes to 1. XOR ignores order and
      // lets equal contributions cancel: with State = 5 and Stage = 5, hash becomes 1 ^ 5 ^ 5 = 1.
      int hash = 1;
      if (header_ != null) hash ^= Header.GetHashCode();
      if (Receiver.Length != 0) hash ^= Receiver.GetHashCode();
      if (JobId.Length != 0) hash ^= JobId.GetHashCode();
      if (PackageName.Length != 0) hash ^= PackageName.GetHashCode();
      if (PackagePath.Length != 0) hash ^= PackagePath.GetHashCode();
      if (HasSelection != false) hash ^= HasSelection.GetHashCode();
      if (Running != false) hash ^= Running.GetHashCode();
      if (State != 0) hash ^= State.GetHashCode();
      if (Stage != 0) hash ^= Stage.GetHashCode();
      if (ProgressPercent != 0) hash ^= ProgressPercent.GetHashCode();
      if (Message.Length != 0) hash ^= Message.GetHashCode();
      if (ErrorMessage.Length != 0) hash ^= ErrorMessage.GetHashCode();
      if (ImageSizeBytes != 0) hash ^= ImageSizeBytes.GetHashCode();
      if (BytesSent != 0) hash ^= BytesSent.GetHashCode();
      if (TotalBytes != 0) hash ^= TotalBytes.GetHashCode();
      if (ProductId != 0) hash ^= ProductId.GetHashCode();
      if (ChipId != 0) hash ^= ChipId.GetHashCode();
      if (HwVersionMin != 0) hash ^= HwVersionMin.GetHashCode();
      if (HwVersionMax != 0) hash ^= HwVersionMax.GetHashCode();
      if (TargetFwVersion != 0) hash ^= TargetFwVersion.GetHashCode();
      if (ObservedFwVersion != 0) hash ^= ObservedFwVersion.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON through the library's diagnostic formatter, for logs and
      // debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo below, so CalculateSize must agree with
      // that method byte for byte.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each field is written as a tag followed by its value, only when it differs from its
      // default, in ascending field-number order. A tag is the field number shifted left 3 bits
      // OR'd with the wire type. The header is field 1 with length-delimited type 2, giving (1 <<
      // 3) | 2 = 10. HasSelection is field 6 with varint type 0, giving 6 << 3 = 48.
      if (header_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Header);
      }
      if (Receiver.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Receiver);
      }
      if (JobId.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(JobId);
      }
      if (PackageName.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(PackageName);
      }
      if (PackagePath.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(PackagePath);
      }
      // Only true is written. False is the default and is omitted, so a reader gets false either
      // way.
      if (HasSelection != false) {
        output.WriteRawTag(48);
        output.WriteBool(HasSelection);
      }
      if (Running != false) {
        output.WriteRawTag(56);
        output.WriteBool(Running);
      }
      if (State != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(State);
      }
      if (Stage != 0) {
        output.WriteRawTag(72);
        output.WriteUInt32(Stage);
      }
      if (ProgressPercent != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(ProgressPercent);
      }
      if (Message.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(Message);
      }
      if (ErrorMessage.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(ErrorMessage);
      }
      if (ImageSizeBytes != 0) {
        output.WriteRawTag(104);
        output.WriteUInt32(ImageSizeBytes);
      }
      if (BytesSent != 0) {
        output.WriteRawTag(112);
        output.WriteUInt32(BytesSent);
      }
      if (TotalBytes != 0) {
        output.WriteRawTag(120);
        output.WriteUInt32(TotalBytes);
      }
      if (ProductId != 0) {
        // Field 16 as a varint gives tag 16 << 3 = 128, which needs two varint bytes. The first is
        // 128 (low seven bits 0 plus the continuation bit) and the second is 1.
        output.WriteRawTag(128, 1);
        output.WriteUInt32(ProductId);
      }
      if (ChipId != 0) {
        output.WriteRawTag(136, 1);
        output.WriteUInt32(ChipId);
      }
      if (HwVersionMin != 0) {
        output.WriteRawTag(144, 1);
        output.WriteUInt32(HwVersionMin);
      }
      if (HwVersionMax != 0) {
        output.WriteRawTag(152, 1);
        output.WriteUInt32(HwVersionMax);
      }
      if (TargetFwVersion != 0) {
        output.WriteRawTag(160, 1);
        output.WriteUInt32(TargetFwVersion);
      }
      if (ObservedFwVersion != 0) {
        output.WriteRawTag(168, 1);
        output.WriteUInt32(ObservedFwVersion);
      }
      // Retained unknown tags are written last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo exactly, with the same skip conditions and a tag cost of 1
      // byte for fields 1 to 15 and 2 bytes for fields 16 to 21. For example, ProgressPercent = 50
      // adds 1 + 1 = 2 bytes, while ProgressPercent = 300 adds 1 + 2 = 3 because 300 needs two
      // varint bytes.
      int size = 0;
      if (header_ != null) {
        // ComputeMessageSize counts the header's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
      }
      if (Receiver.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Receiver);
      }
      if (JobId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(JobId);
      }
      if (PackageName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackageName);
      }
      if (PackagePath.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackagePath);
      }
      if (HasSelection != false) {
        // A bool costs one tag byte plus one value byte, so no size call is needed.
        size += 1 + 1;
      }
      if (Running != false) {
        size += 1 + 1;
      }
      if (State != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(State);
      }
      if (Stage != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Stage);
      }
      if (ProgressPercent != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProgressPercent);
      }
      if (Message.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Message);
      }
      if (ErrorMessage.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorMessage);
      }
      if (ImageSizeBytes != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ImageSizeBytes);
      }
      if (BytesSent != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BytesSent);
      }
      if (TotalBytes != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TotalBytes);
      }
      if (ProductId != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(ProductId);
      }
      if (ChipId != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(ChipId);
      }
      if (HwVersionMin != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HwVersionMin);
      }
      if (HwVersionMax != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HwVersionMax);
      }
      if (TargetFwVersion != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(TargetFwVersion);
      }
      if (ObservedFwVersion != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(ObservedFwVersion);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(McuUpgradeStatus other) {
      // A null source leaves this instance unchanged.
      if (other == null) {
        return;
      }
      // The header is merged into the existing one rather than replaced. A new empty header is
      // created first when this instance has none.
      if (other.header_ != null) {
        if (header_ == null) {
          Header = new global::Dorrono.GatewayRos.RosHeader();
        }
        Header.MergeFrom(other.Header);
      }
      // Values are copied only when the source holds a non-default value. A source with State = 0
      // or an empty Message therefore cannot reset a value already set here, so merging overlays
      // rather than assigns.
      if (other.Receiver.Length != 0) {
        Receiver = other.Receiver;
      }
      if (other.JobId.Length != 0) {
        JobId = other.JobId;
      }
      if (other.PackageName.Length != 0) {
        PackageName = other.PackageName;
      }
      if (other.PackagePath.Length != 0) {
        PackagePath = other.PackagePath;
      }
      if (other.HasSelection != false) {
        HasSelection = other.HasSelection;
      }
      if (other.Running != false) {
        Running = other.Running;
      }
      if (other.State != 0) {
        State = other.State;
      }
      if (other.Stage != 0) {
        Stage = other.Stage;
      }
      if (other.ProgressPercent != 0) {
        ProgressPercent = other.ProgressPercent;
      }
      if (other.Message.Length != 0) {
        Message = other.Message;
      }
      if (other.ErrorMessage.Length != 0) {
        ErrorMessage = other.ErrorMessage;
      }
      if (other.ImageSizeBytes != 0) {
        ImageSizeBytes = other.ImageSizeBytes;
      }
      if (other.BytesSent != 0) {
        BytesSent = other.BytesSent;
      }
      if (other.TotalBytes != 0) {
        TotalBytes = other.TotalBytes;
      }
      if (other.ProductId != 0) {
        ProductId = other.ProductId;
      }
      if (other.ChipId != 0) {
        ChipId = other.ChipId;
      }
      if (other.HwVersionMin != 0) {
        HwVersionMin = other.HwVersionMin;
      }
      if (other.HwVersionMax != 0) {
        HwVersionMax = other.HwVersionMax;
      }
      if (other.TargetFwVersion != 0) {
        TargetFwVersion = other.TargetFwVersion;
      }
      if (other.ObservedFwVersion != 0) {
        ObservedFwVersion = other.ObservedFwVersion;
      }
      // Unknown fields from the source are combined with this instance's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage hands parsing to InternalMergeFrom, so reading into an instance that
      // already holds data merges into it rather than clearing it first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Each case matches field
      // number and wire type together; State arrives as (8 << 3) | 0 = 64, and the same field sent
      // with another wire type would produce a different tag.
      while ((tag = input.ReadTag()) != 0) {
      switch (tag) {
          default:
            // Any tag not listed is stored in _unknownFields instead of failing the parse. This
            // includes a known field number arriving with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated header tag merges into the header already read, whereas for every other
            // field the last occurrence wins.
            if (header_ == null) {
              Header = new global::Dorrono.GatewayRos.RosHeader();
            }
            input.ReadMessage(Header);
            break;
          }
          case 18: {
            Receiver = input.ReadString();
            break;
          }
          case 26: {
            JobId = input.ReadString();
            break;
          }
          case 34: {
            PackageName = input.ReadString();
            break;
          }
          case 42: {
            PackagePath = input.ReadString();
            break;
          }
          case 48: {
            HasSelection = input.ReadBool();
            break;
          }
          case 56: {
            Running = input.ReadBool();
            break;
          }
          case 64: {
            State = input.ReadUInt32();
            break;
          }
          case 72: {
            Stage = input.ReadUInt32();
            break;
          }
          case 80: {
            ProgressPercent = input.ReadUInt32();
            break;
          }
          case 90: {
            Message = input.ReadString();
            break;
          }
          case 98: {
            ErrorMessage = input.ReadString();
            break;
          }
          case 104: {
            ImageSizeBytes = input.ReadUInt32();
            break;
          }
          case 112: {
            BytesSent = input.ReadUInt32();
            break;
          }
          case 120: {
            TotalBytes = input.ReadUInt32();
            break;
          }
          // Tag 128 is field 16 with varint wire type. ReadTag has already combined its two wire
          // bytes, 128 and 1, into this single value.
          case 128: {
            ProductId = input.ReadUInt32();
            break;
          }
          case 136: {
            ChipId = input.ReadUInt32();
            break;
          }
          case 144: {
            HwVersionMin = input.ReadUInt32();
            break;
          }
          case 152: {
            HwVersionMax = input.ReadUInt32();
            break;
          }
          case 160: {
            TargetFwVersion = input.ReadUInt32();
            break;
          }
          case 168: {
            ObservedFwVersion = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}
