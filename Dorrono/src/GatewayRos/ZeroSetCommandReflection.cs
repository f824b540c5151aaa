/*
 * Builds the protobuf file descriptor for the ZeroSetCommand message from a Base64 string, so the
 * message class and reflection-based tools can look up its schema. The C# static constructor runs
 * once, before the first access to Descriptor. It decodes the bytes, links them to two dependency
 * descriptors, and binds the message to its CLR type, parser and property names. Reading the
 * dependencies' own Descriptor properties in the argument list makes their static constructors run
 * first, so they are built before this descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {

  /// <summary>Holder for reflection information generated from zero_set_command.proto</summary>
  public static class ZeroSetCommandReflection {

    #region Descriptor
    /// <summary>File descriptor for zero_set_command.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and read through Descriptor, so every caller sees
    /// the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static ZeroSetCommandReflection() {
      // The concatenated text is a Base64-encoded serialized file descriptor.
      // Convert.FromBase64String throws FormatException if the string is not valid Base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZ6ZXJvX3NldF9jb21tYW5kLnByb3RvEhBpbW9zLmdhdGV3YXlfcm9zGhJp",
            "bW9zX29wdGlvbnMucHJvdG8aEHJvc19jb21tb24ucHJvdG8ijQUKDlplcm9T",
            "ZXRDb21tYW5kEisKBmhlYWRlchgBIAEoCzIbLmltb3MuZ2F0ZXdheV9yb3Mu",
            "Um9zSGVhZGVyEhoKB2NvbW1hbmQYAiABKA1CCeL0GAV1aW50OBIMCgRheGlz",
            "GAMgASgJEiQKEWNvb3JkaW5hdGVfc3lzdGVtGAQgASgNQgni9BgFdWludDgS",
            "JAoRd29ya19vZmZzZXRfaW5kZXgYBSABKA1CCeL0GAV1aW50OBISCgp4X3Bv",
            "c2l0aW9uGAYgASgBEhIKCnlfcG9zaXRpb24YByABKAESEgoKel9wb3NpdGlv",
            "bhgIIAEoARISCgphX3Bvc2l0aW9uGAkgASgBEhIKCmJfcG9zaXRpb24YCiAB",
            "KAESEgoKY19wb3NpdGlvbhgLIAEoARIWCg5hcHByb2FjaF9zcGVlZBgMIAEo",
            "ARITCgtmaW5hbF9zcGVlZBgNIAEoARIRCgl1c2VfcHJvYmUYDiABKAgSFwoP",
            "cHJvYmVfdG9sZXJhbmNlGA8gASgBEhQKDGNoZWNrX2xpbWl0cxgQIAEoCBIZ",
            "ChFyZXF1aXJlX2NsZWFyYW5jZRgRIAEoCBIYChBjbGVhcmFuY2VfaGVpZ2h0",
            "GBIgASgBEhIKCmNvbW1hbmRfaWQYEyABKAkSDgoGc291cmNlGBQgASgJEhIK",
            "CnBhcmFtX2tleXMYFSADKAkSFAoMcGFyYW1fdmFsdWVzGBYgAygBEhYKDmNl",
            "bnRlcmluZ19tb2RlGBcgASgNOlbK8xgQemVyb19zZXRfY29tbWFuZNLzGB8v",
            "aW1vcy8ke2RldmljZV9pZH0vY21kL3plcm9fc2V02vMYBmRldmljZejzGADy",
            "8xgJc3Vic2NyaWJl+PMYAGIGcHJvdG8z"));
      // FromGeneratedCode resolves the descriptor's imports against the dependency array. The
      // property-name list must line up one-to-one, in order, with the message's fields. The four
      // nulls after the names mean no oneofs, nested enums, extensions or nested messages; the
      // outer two nulls mean no file-level enums or extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Dorrono.Options.DorronoOptionsReflection.Descriptor, global::Dorrono.GatewayRos.RosCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.ZeroSetCommand), global::Dorrono.GatewayRos.ZeroSetCommand.Parser, new[]{ "Header", "Command", "Axis", "CoordinateSystem", "WorkOffsetIndex", "XPosition", "YPosition", "ZPosition", "APosition", "BPosition", "CPosition", "ApproachSpeed", "FinalSpeed", "UseProbe", "ProbeTolerance", "CheckLimits", "RequireClearance", "ClearanceHeight", "CommandId", "Source", "ParamKeys", "ParamValues", "CenteringMode" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
