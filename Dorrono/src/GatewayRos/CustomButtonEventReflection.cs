/*
 * Builds the schema descriptor for custom_button_event.proto once and registers the
 * CustomButtonEvent message with its parser and property names. The static constructor decodes the
 * embedded descriptor bytes and links them to the two descriptors they depend on. It stores the
 * result in the field that the public Descriptor property returns.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {
  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class CustomButtonEventReflection {

    #region Descriptor
    /// <summary>File descriptor for custom_button_event.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached descriptor, which is built once by the static constructor.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once before the class is first used; reading the dependency descriptors in the array
    /// below makes their classes initialise first.
    /// </summary>
    static CustomButtonEventReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChljdXN0b21fYnV0dG9uX2V2ZW50LnByb3RvEhBpbW9zLmdhdGV3YXlfcm9z",
            "GhJpbW9zX29wdGlvbnMucHJvdG8aEHJvc19jb21tb24ucHJvdG8i7QMKEUN1",
            "c3RvbUJ1dHRvbkV2ZW50EisKBmhlYWRlchgBIAEoCzIbLmltb3MuZ2F0ZXdh",
            "eV9yb3MuUm9zSGVhZGVyEhEKCWJ1dHRvbl9pZBgCIAEoCRITCgtidXR0b25f",
            "bmFtZRgDIAEoCRIdCgpldmVudF90eXBlGAQgASgNQgni9BgFdWludDgSEwoL",
            "ZHVyYXRpb25fbXMYBSABKAQSFAoMYnV0dG9uX3ZhbHVlGAYgASgJEhQKDGJ1",
            "dHRvbl9ncm91cBgHIAEoCRIUCgx4X2Nvb3JkaW5hdGUYCCABKAISFAoMeV9j",
            "b29yZGluYXRlGAkgASgCEhIKCnNlc3Npb25faWQYCiABKAkSEgoKcGFyYW1f",
            "a2V5cxgLIAMoCRIUCgxwYXJhbV92YWx1ZXMYDCADKAkSFgoOYnV0dG9uX2Vu",
            "YWJsZWQYDSABKAgSFwoPc2VxdWVuY2VfbnVtYmVyGA4gASgNEhIKCmNvbW1h",
            "bmRfaWQYDyABKAkSDgoGc291cmNlGBAgASgJOmTK8xgTY3VzdG9tX2J1dHRv",
            "bl9ldmVudNLzGCovaW1vcy8ke2RldmljZV9pZH0vY21kL2N1c3RvbV9idXR0",
            "b25fZXZlbnTa8xgGZGV2aWNl6PMYAPLzGAlzdWJzY3JpYmX48xgAYgZwcm90",
            "bzM="));
      // The property names are matched to the message's fields by position, so their order must
      // follow the field order in the decoded schema.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Dorrono.Options.DorronoOptionsReflection.Descriptor, global::Dorrono.GatewayRos.RosCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.CustomButtonEvent), global::Dorrono.GatewayRos.CustomButtonEvent.Parser, new[]{ "Header", "ButtonId", "ButtonName", "EventType", "DurationMs", "ButtonValue", "ButtonGroup", "XCoordinate", "YCoordinate", "SessionId", "ParamKeys", "ParamValues", "ButtonEnabled", "SequenceNumber", "CommandId", "Source" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #endregion

}

#endregion Designer generated code
