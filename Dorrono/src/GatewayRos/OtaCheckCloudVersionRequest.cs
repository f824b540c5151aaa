/*
 * Holds a two-string message, an app type and a version, and converts it to and from the Protocol
 * Buffers binary wire format. Callers fill it through the property setters or get one from Parser.
 * WriteTo and MergeFrom(CodedInputStream) hand the stream to the library, which calls back into
 * InternalWriteTo and InternalMergeFrom below. Empty fields are neither written, sized nor hashed,
 * and any tag the class does not recognise is kept in _unknownFields so it is written out again.
 * Its Descriptor is entry 0 of the file descriptor built in OtaSpecifiedUpgradeReflection.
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
  public sealed class OtaCheckCloudVersionRequest : pb::IMessage<OtaCheckCloudVersionRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory yields an empty instance, which the library then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<OtaCheckCloudVersionRequest> _parser = new pb::MessageParser<OtaCheckCloudVersionRequest>(() => new OtaCheckCloudVersionRequest());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, so every method that uses it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static pb::MessageParser<OtaCheckCloudVersionRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 matches the first entry in the type-info list that OtaSpecifiedUpgradeReflection
      // passes when it builds the file descriptor. Reordering that list would hand this class the
      // wrong descriptor.
      get { return global::Dorrono.GatewayRos.OtaSpecifiedUpgradeReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public const int AppTypeFieldNumber = 1;
    /// <summary>
    /// Both string fields start empty and the setters refuse null, so the Length checks in the
    /// methods below never meet a null.
    /// </summary>
    private string appType_ = "";

    public const int VersionFieldNumber = 2;
    private string version_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public OtaCheckCloudVersionRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public OtaCheckCloudVersionRequest(OtaCheckCloudVersionRequest other) : this() {
      appType_ = other.appType_;
      version_ = other.version_;
      // Strings are immutable and can be shared, but the unknown-field set is cloned so later
      // merges into the copy leave the source unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public OtaCheckCloudVersionRequest Clone() {
      return new OtaCheckCloudVersionRequest(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string AppType {
      get { return appType_; }
      set {
        // Throws on null instead of storing it. To clear the field, assign an empty string, which
        // is then left out when serialising.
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
    public override bool Equals(object other) {
      return Equals(other as OtaCheckCloudVersionRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public bool Equals(OtaCheckCloudVersionRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String inequality here is ordinal and case-sensitive, so "1.0" and "1.0 " count as
      // different versions.
      if (AppType != other.AppType) return false;
      if (Version != other.Version) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Empty fields add nothing, which agrees with serialisation, where an empty value is not
      // written at all.
      if (AppType.Length != 0) hash ^= AppType.GetHashCode();
      if (Version.Length != 0) hash ^= Version.GetHashCode();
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
      if (AppType.Length != 0) {
        // Tag 10 is field 1 shifted left by three and ORed with wire type 2 (length-delimited): 1
        // << 3 | 2 = 10.
        output.WriteRawTag(10);
        output.WriteString(AppType);
      }
      if (Version.Length != 0) {
        // Tag 18 is field 2 with the same wire type: 2 << 3 | 2 = 18.
        output.WriteRawTag(18);
        output.WriteString(Version);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (AppType.Length != 0) {
        // Adds one tag byte plus the length prefix and UTF-8 bytes. For AppType "abc" that is 1 +
        // (1 + 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AppType);
      }
      if (Version.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Version);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void MergeFrom(OtaCheckCloudVersionRequest other) {
      if (other == null) {
        return;
      }
      // Only non-empty values overwrite, so a merge cannot clear a field this instance already
      // holds.
      if (other.AppType.Length != 0) {
        AppType = other.AppType;
      }
      if (other.Version.Length != 0) {
        Version = other.Version;
      }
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
      // ReadTag returns 0 at the end of the message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, and InternalWriteTo writes them
            // out again. This includes a known field number that arrives with a different wire
            // type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same field appears twice, the later value wins, because each read simply
            // reassigns the property.
            AppType = input.ReadString();
            break;
          }
          case 18: {
            Version = input.ReadString();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
