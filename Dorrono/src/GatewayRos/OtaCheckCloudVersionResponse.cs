/*
 * Carries the reply to a cloud version query: a success flag, a numeric result, a message, and
 * details of a version. The details are the app type, version, description, a size in bytes, a
 * Sha256 string and two flags. It serialises to and from the Protocol Buffers wire format: WriteTo
 * and MergeFrom(CodedInputStream) hand off to the library, which calls InternalWriteTo and
 * InternalMergeFrom here. Every field at its default (false, 0 or empty) is skipped when writing,
 * sizing, hashing and merging, so a default value and an absent field cannot be told apart. Its
 * Descriptor is entry 1 of OtaSpecifiedUpgradeReflection's file descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed class OtaCheckCloudVersionResponse : pb::IMessage<OtaCheckCloudVersionResponse>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory yields an empty instance for the library to fill through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<OtaCheckCloudVersionResponse> _parser = new pb::MessageParser<OtaCheckCloudVersionResponse>(() => new OtaCheckCloudVersionResponse());
    /// <summary>
    /// Null until an unrecognised tag is read or merged in. Every method that uses it checks for
    /// null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static pb::MessageParser<OtaCheckCloudVersionResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 pairs with the second entry of the type-info list in
      // OtaSpecifiedUpgradeReflection, where the request type holds index 0. The two must stay in
      // step.
      get { return global::Dorrono.GatewayRos.OtaSpecifiedUpgradeReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int SuccessFieldNumber = 1;
    private bool success_;

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int ResultFieldNumber = 2;
    /// <summary>
    /// Kept as a uint and sent as a varint, so any value of 128 or more takes more than one byte on
    /// the wire.
    /// </summary>
    private uint result_;

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int MessageFieldNumber = 3;
    private string message_ = "";

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int AppTypeFieldNumber = 4;
    private string appType_ = "";

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int VersionFieldNumber = 5;
    private string version_ = "";

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int DescriptionFieldNumber = 6;
    private string description_ = "";

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int SizeBytesFieldNumber = 7;
    /// <summary>
    /// A ulong varint takes from 1 to 10 bytes depending on its magnitude, which CalculateSize
    /// accounts for through ComputeUInt64Size.
    /// </summary>
    private ulong sizeBytes_;

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int Sha256FieldNumber = 8;
    private string sha256_ = "";

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int IsForceFieldNumber = 9;
    private bool isForce_;

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public const int RequireConfirmFieldNumber = 10;
    private bool requireConfirm_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public OtaCheckCloudVersionResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public OtaCheckCloudVersionResponse(OtaCheckCloudVersionResponse other) : this() {
      success_ = other.success_;
      result_ = other.result_;
      message_ = other.message_;
      appType_ = other.appType_;
      version_ = other.version_;
      description_ = other.description_;
      sizeBytes_ = other.sizeBytes_;
      sha256_ = other.sha256_;
      isForce_ = other.isForce_;
      requireConfirm_ = other.requireConfirm_;
      // Strings and value fields can be shared as they are. The unknown-field set is cloned so
      // later merges into the copy do not reach the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public OtaCheckCloudVersionResponse Clone() {
      return new OtaCheckCloudVersionResponse(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public bool Success {
      get { return success_; }
      set {
        // Value-typed properties need no null check, unlike the string setters below, which throw
        // on null.
        success_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public uint Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string Message {
      get { return message_; }
      set {
        // Refuses null. An empty string is the way to leave the field unset, and it is then not
        // serialised.
        message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string AppType {
      get { return appType_; }
      set {
        appType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string Version {
      get { return version_; }
      set {
        version_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public ulong SizeBytes {
      get { return sizeBytes_; }
      set {
        sizeBytes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string Sha256 {
      get { return sha256_; }
      set {
        sha256_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public bool IsForce {
      get { return isForce_; }
      set {
        isForce_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public bool RequireConfirm {
      get { return requireConfirm_; }
      set {
        requireConfirm_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override bool Equals(object other) {
      return Equals(other as OtaCheckCloudVersionResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public bool Equals(OtaCheckCloudVersionResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Success != other.Success) return false;
      if (Result != other.Result) return false;
      // Strings compare ordinally, so two Sha256 values that differ only in letter case are
      // unequal.
      if (Message != other.Message) return false;
      if (AppType != other.AppType) return false;
      if (Version != other.Version) return false;
      if (Description != other.Description) return false;
      if (SizeBytes != other.SizeBytes) return false;
      if (Sha256 != other.Sha256) return false;
      if (IsForce != other.IsForce) return false;
      if (RequireConfirm != other.RequireConfirm) return false;
      // Unknown fields count toward equality, so two messages with the same known fields but
      // different unrecognised tags are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Defaults contribute nothing, in line with serialisation leaving them out.
      if (Success != false) hash ^= Success.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
      if (Message.Length != 0) hash ^= Message.GetHashCode();
      if (AppType.Length != 0) hash ^= AppType.GetHashCode();
      if (Version.Length != 0) hash ^= Version.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (SizeBytes != 0UL) hash ^= SizeBytes.GetHashCode();
      if (Sha256.Length != 0) hash ^= Sha256.GetHashCode();
      if (IsForce != false) hash ^= IsForce.GetHashCode();
      if (RequireConfirm != false) hash ^= RequireConfirm.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left by three, ORed with the wire type. Success is 1
      // << 3 | 0 = 8, a varint.
      if (Success != false) {
        output.WriteRawTag(8);
        output.WriteBool(Success);
      }
      if (Result != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Result);
      }
      if (Message.Length != 0) {
        // Message uses 3 << 3 | 2 = 26, the length-delimited type that every string field here
        // shares.
        output.WriteRawTag(26);
        output.WriteString(Message);
      }
      if (AppType.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(AppType);
      }
      if (Version.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Version);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Description);
      }
      if (SizeBytes != 0UL) {
        // SizeBytes is 7 << 3 | 0 = 56 and is written as a varint.
        output.WriteRawTag(56);
        output.WriteUInt64(SizeBytes);
      }
      if (Sha256.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Sha256);
      }
      if (IsForce != false) {
        output.WriteRawTag(72);
        output.WriteBool(IsForce);
      }
      if (RequireConfirm != false) {
        // RequireConfirm is 10 << 3 | 0 = 80. This still fits one tag byte, which CalculateSize
        // relies on when it counts 1 byte per tag.
        output.WriteRawTag(80);
        output.WriteBool(RequireConfirm);
      }
      if (_unknownFields != null) {
        // Unrecognised fields are written after all the known ones. A round trip keeps them, but
        // not necessarily in their original position.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Success != false) {
        // A true bool costs one tag byte and one value byte.
        size += 1 + 1;
      }
      if (Result != 0) {
        // A Result of 300 needs a two-byte varint, so this adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Result);
      }
      if (Message.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Message);
      }
      if (AppType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AppType);
      }
      if (Version.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Version);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (SizeBytes != 0UL) {
        // A SizeBytes of 1,000,000 lies between 16,384 and 2,097,151, so it needs three varint
        // bytes, and this adds 4.
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(SizeBytes);
      }
      if (Sha256.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Sha256);
      }
      if (IsForce != false) {
        size += 1 + 1;
      }
      if (RequireConfirm != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void MergeFrom(OtaCheckCloudVersionResponse other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite. A merge cannot turn a true flag back to false or a
      // non-zero number back to 0; that needs a direct assignment.
      if (other.Success != false) {
        Success = other.Success;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.Message.Length != 0) {
        Message = other.Message;
      }
      if (other.AppType.Length != 0) {
        AppType = other.AppType;
      }
      if (other.Version.Length != 0) {
        Version = other.Version;
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      if (other.SizeBytes != 0UL) {
        SizeBytes = other.SizeBytes;
      }
      if (other.Sha256.Length != 0) {
        Sha256 = other.Sha256;
      }
      if (other.IsForce != false) {
        IsForce = other.IsForce;
      }
      if (other.RequireConfirm != false) {
        RequireConfirm = other.RequireConfirm;
      }
      // The two unknown-field sets are combined, not replaced, so unrecognised data from both
      // sides survives.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The loop ends when ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags, and known field numbers with an unexpected wire type, are kept so
            // InternalWriteTo can write them out again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Success = input.ReadBool();
            break;
          }
          case 16: {
            // A repeated tag overwrites the earlier value, so the last occurrence of a field wins.
            Result = input.ReadUInt32();
            break;
          }
          case 26: {
            Message = input.ReadString();
            break;
          }
          case 34: {
            AppType = input.ReadString();
            break;
          }
          case 42: {
            Version = input.ReadString();
            break;
          }
          case 50: {
            Description = input.ReadString();
            break;
          }
          case 56: {
            // Field 7 is accepted here only as a varint. Sent with any other wire type, it falls
            // to the default branch and is kept as an unknown field.
            SizeBytes = input.ReadUInt64();
            break;
          }
          case 66: {
            Sha256 = input.ReadString();
            break;
          }
          case 72: {
            IsForce = input.ReadBool();
            break;
          }
          case 80: {
            RequireConfirm = input.ReadBool();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
