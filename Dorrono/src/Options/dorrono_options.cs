/*
 * Builds, when the class is first used, the protobuf file descriptor for a set of custom options
 * and exposes those options as typed extension identifiers. A static constructor Base64-decodes
 * the embedded descriptor bytes and links them to descriptor.proto, which they depend on. It then
 * registers every extension from DorronoOptionsExtensions along with the one generated message,
 * SdkBindingText. Each extension pairs an option number with a codec whose tag is that number
 * shifted left three bits plus a wire type. This lets it be read from the FieldOptions or
 * MessageOptions of a descriptor.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Dorrono.Options {

  /// <summary>Holder for reflection information generated from dorrono_options.proto</summary>
  public static class DorronoOptionsReflection {

    #region Descriptor
    /// <summary>File descriptor for dorrono_options.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property runs the static constructor first, so the descriptor it returns is
      // already built, and the same instance is shared by every caller.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only once, inside the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per process before the class is first used; if anything here throws, such as a bad
    /// Base64 piece or a descriptor that fails to build, later access to the type fails with a
    /// TypeInitializationException.
    /// </summary>
    static DorronoOptionsReflection() {
      // The pieces are joined in order and decoded into the serialized descriptor of the .proto
      // file, so changing or reordering any piece changes or breaks the parsed descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJpbW9zX29wdGlvbnMucHJvdG8SDGltb3Mub3B0aW9ucxogZ29vZ2xlL3By",
            "b3RvYnVmL2Rlc2NyaXB0b3IucHJvdG8iPwoOU2RrQmluZGluZ1RleHQSDgoG",
            "cHl0aG9uGAEgASgJEg0KBWNzaGFwGAIgASgJEg4KBmNzaGFycBgDIAEoCTo1",
            "Cgxyb3NfaWRsX3R5cGUSHS5nb29nbGUucHJvdG9idWYuRmllbGRPcHRpb25z",
            "GMyOAyABKAk6MAoHc2RrX2RvYxIdLmdvb2dsZS5wcm90b2J1Zi5GaWVsZE9w",
            "dGlvbnMY4I4DIAEoCTo3CgxtcXR0X21lc3NhZ2USHy5nb29nbGUucHJvdG9i",
            "dWYuTWVzc2FnZU9wdGlvbnMYuY4DIAEoCTo1CgptcXR0X3RvcGljEh8uZ29v",
            "Z2xlLnByb3RvYnVmLk1lc3NhZ2VPcHRpb25zGLqOAyABKAk6NQoKbXF0dF9z",
            "Y29wZRIfLmdvb2dsZS5wcm90b2J1Zi5NZXNzYWdlT3B0aW9ucxi7jgMgASgJ",
            "OjgKDW1xdHRfZW5jb2RpbmcSHy5nb29nbGUucHJvdG9idWYuTWVzc2FnZU9w",
            "dGlvbnMYvI4DIAEoCTozCghtcXR0X3FvcxIfLmdvb2dsZS5wcm90b2J1Zi5N",
            "ZXNzYWdlT3B0aW9ucxi9jgMgASgFOjkKDm1xdHRfZGlyZWN0aW9uEh8uZ29v",
            "Z2xlLnByb3RvYnVmLk1lc3NhZ2VPcHRpb25zGL6OAyABKAk6NgoLbXF0dF9y",
            "ZXRhaW4SHy5nb29nbGUucHJvdG9idWYuTWVzc2FnZU9wdGlvbnMYv44DIAEo",
            "CDo3CgxtcXR0X3NlcnZpY2USHy5nb29nbGUucHJvdG9idWYuTWVzc2FnZU9w",
            "dGlvbnMYwI4DIAEoCTpAChVtcXR0X3Jlc3BvbnNlX21lc3NhZ2USHy5nb29n",
            "bGUucHJvdG9idWYuTWVzc2FnZU9wdGlvbnMYwY4DIAEoCTo3Cgxyb3NfaWRs",
            "X2tpbmQSHy5nb29nbGUucHJvdG9idWYuTWVzc2FnZU9wdGlvbnMYwo4DIAEo",
            "CTo3Cgxyb3NfaWRsX25hbWUSHy5nb29nbGUucHJvdG9idWYuTWVzc2FnZU9w",
            "dGlvbnMYw44DIAEoCTo7ChByb3NfaWRsX2NvbnN0YW50Eh8uZ29vZ2xlLnBy",
            "b3RvYnVmLk1lc3NhZ2VPcHRpb25zGMSOAyADKAk6SQoecm9zX2lkbF9jb25z",
            "dGFudHNfYWZ0ZXJfZmllbGRzEh8uZ29vZ2xlLnByb3RvYnVmLk1lc3NhZ2VP",
            "cHRpb25zGMWOAyABKAU6NAoJc2RrX3VzYWdlEh8uZ29vZ2xlLnByb3RvYnVm",
            "Lk1lc3NhZ2VPcHRpb25zGNaOAyABKAk6VAoLc2RrX2V4YW1wbGUSHy5nb29n",
            "bGUucHJvdG9idWYuTWVzc2FnZU9wdGlvbnMY144DIAEoCzIcLmltb3Mub3B0",
            "aW9ucy5TZGtCaW5kaW5nVGV4dDpYCg9zZGtfZXhhbXBsZV9yZWYSHy5nb29n",
            "bGUucHJvdG9idWYuTWVzc2FnZU9wdGlvbnMY2I4DIAEoCzIcLmltb3Mub3B0",
            "aW9ucy5TZGtCaW5kaW5nVGV4dGIGcHJvdG8z"));
      // The dependency array supplies descriptor.proto, which defines the FieldOptions and
      // MessageOptions these options extend; null means there are no generated enum types, the
      // extension array lists all 18 identifiers, and the nested type info maps SdkBindingText to
      // its parser and its three property names.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { pbr::DescriptorReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pb::Extension[] { global::Dorrono.Options.DorronoOptionsExtensions.RosIdlType, global::Dorrono.Options.DorronoOptionsExtensions.SdkDoc, global::Dorrono.Options.DorronoOptionsExtensions.MqttMessage, global::Dorrono.Options.DorronoOptionsExtensions.MqttTopic, global::Dorrono.Options.DorronoOptionsExtensions.MqttScope, global::Dorrono.Options.DorronoOptionsExtensions.MqttEncoding, global::Dorrono.Options.DorronoOptionsExtensions.MqttQos, global::Dorrono.Options.DorronoOptionsExtensions.MqttDirection, global::Dorrono.Options.DorronoOptionsExtensions.MqttRetain, global::Dorrono.Options.DorronoOptionsExtensions.MqttService, global::Dorrono.Options.DorronoOptionsExtensions.MqttResponseMessage, global::Dorrono.Options.DorronoOptionsExtensions.RosIdlKind, global::Dorrono.Options.DorronoOptionsExtensions.RosIdlName, global::Dorrono.Options.DorronoOptionsExtensions.RosIdlConstant, global::Dorrono.Options.DorronoOptionsExtensions.RosIdlConstantsAfterFields, global::Dorrono.Options.DorronoOptionsExtensions.SdkUsage, global::Dorrono.Options.DorronoOptionsExtensions.SdkExample, global::Dorrono.Options.DorronoOptionsExtensions.SdkExampleRef }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.Options.SdkBindingText), global::Dorrono.Options.SdkBindingText.Parser, new[]{ "Python", "Cshap", "Csharp" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#region Extensions
namespace Dorrono.Options {

  /// <summary>Holder for extension identifiers generated from the top level of dorrono_options.proto</summary>
  public static class DorronoOptionsExtensions {
    /// <summary>
    /// Extends FieldOptions with option number 51020; worked tag: 51020 * 8 = 408160, plus wire
    /// type 2 for length-delimited strings gives 408162, and an unset option reads as the
    /// empty-string default.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.FieldOptions, string> RosIdlType =
      new pb::Extension<global::Google.Protobuf.Reflection.FieldOptions, string>(51020, pb::FieldCodec.ForString(408162, ""));
    /// <summary>
    /// The second of the two FieldOptions extensions; its tag is 51040 * 8 + 2 = 408322.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.FieldOptions, string> SdkDoc =
      new pb::Extension<global::Google.Protobuf.Reflection.FieldOptions, string>(51040, pb::FieldCodec.ForString(408322, ""));
    /// <summary>
    /// From here on every extension applies to MessageOptions, with numbers 51001 to 51013 running
    /// consecutively; each string codec tag is the number * 8 + 2, here 408010.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttMessage =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51001, pb::FieldCodec.ForString(408010, ""));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttTopic =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51002, pb::FieldCodec.ForString(408018, ""));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttScope =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51003, pb::FieldCodec.ForString(408026, ""));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttEncoding =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51004, pb::FieldCodec.ForString(408034, ""));
    /// <summary>
    /// Int32 option, so it uses wire type 0 (varint): 51005 * 8 = 408040, and an unset option reads
    /// as 0.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, int> MqttQos =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, int>(51005, pb::FieldCodec.ForInt32(408040, 0));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttDirection =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51006, pb::FieldCodec.ForString(408050, ""));
    /// <summary>
    /// Bool option, also encoded as a varint: 51007 * 8 = 408056, defaulting to false.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, bool> MqttRetain =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, bool>(51007, pb::FieldCodec.ForBool(408056, false));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttService =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51008, pb::FieldCodec.ForString(408066, ""));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> MqttResponseMessage =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51009, pb::FieldCodec.ForString(408074, ""));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> RosIdlKind =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51010, pb::FieldCodec.ForString(408082, ""));
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> RosIdlName =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51011, pb::FieldCodec.ForString(408090, ""));
    /// <summary>
    /// Repeated string option; its codec takes only the tag (51012 * 8 + 2 = 408098) and no
    /// default, since a repeated option has no single default value.
    /// </summary>
    public static readonly pb::RepeatedExtension<global::Google.Protobuf.Reflection.MessageOptions, string> RosIdlConstant =
      new pb::RepeatedExtension<global::Google.Protobuf.Reflection.MessageOptions, string>(51012, pb::FieldCodec.ForString(408098));
    /// <summary>
    /// Int32 varint again: 51013 * 8 = 408104, with a default of 0.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, int> RosIdlConstantsAfterFields =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, int>(51013, pb::FieldCodec.ForInt32(408104, 0));
    /// <summary>
    /// The numbering jumps to 51030; its string tag is 51030 * 8 + 2 = 408242.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string> SdkUsage =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, string>(51030, pb::FieldCodec.ForString(408242, ""));
    /// <summary>
    /// Message-typed option holding an SdkBindingText that is read with its generated parser;
    /// embedded messages use wire type 2 like strings, so the tag is 51031 * 8 + 2 = 408250.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, global::Dorrono.Options.SdkBindingText> SdkExample =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, global::Dorrono.Options.SdkBindingText>(51031, pb::FieldCodec.ForMessage(408250, global::Dorrono.Options.SdkBindingText.Parser));
    /// <summary>
    /// Same value type and parser as SdkExample, under number 51032, which gives tag 408258.
    /// </summary>
    public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, global::Dorrono.Options.SdkBindingText> SdkExampleRef =
      new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, global::Dorrono.Options.SdkBindingText>(51032, pb::FieldCodec.ForMessage(408258, global::Dorrono.Options.SdkBindingText.Parser));
  }
}

#endregion
