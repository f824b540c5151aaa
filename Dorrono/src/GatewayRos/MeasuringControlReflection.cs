/*
 * Builds, in its static constructor, the protobuf file descriptor for the measuring-control
 * request and response messages, and links each message to its C# class and parser.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {

  /// <summary>Holder for reflection information generated from measuring_control.proto</summary>
  public static class MeasuringControlReflection {

    #region Descriptor
    /// <summary>File descriptor for measuring_control.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static MeasuringControlReflection() {
      // The pieces are concatenated and base64-decoded into the bytes of a serialized file
      // descriptor, so they must be joined unchanged.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdtZWFzdXJpbmdfY29udHJvbC5wcm90bxIQaW1vcy5nYXRld2F5X3JvcxoS",
            "aW1vc19vcHRpb25zLnByb3RvIrICChdNZWFzdXJpbmdDb250cm9sUmVxdWVz",
            "dBIOCgZhY3Rpb24YASABKAkSDgoGc291cmNlGAIgASgJEhIKCnBhcnRoZWln",
            "aHQYAyABKAESEQoJc2V0dXBfaWR4GAQgASgNEhsKE3Zpc2VfY2xhbXBpbmdf",
            "ZGVwdGgYBSABKAI6sgHS8xgoL2ltb3MvJHtkZXZpY2VfaWR9L2NtZC9tZWFz",
            "dXJpbmdfY29udHJvbPLzGAdyZXF1ZXN02vMYBmRldmljZYL0GBFtZWFzdXJp",
            "bmdfY29udHJvbIr0GBhNZWFzdXJpbmdDb250cm9sUmVzcG9uc2Wi9Bgdc3Ry",
            "aW5nIEFDVElPTl9TVEFSVCA9ICJzdGFydCKi9Bgbc3RyaW5nIEFDVElPTl9T",
            "VE9QID0gInN0b3AiIjwKGE1lYXN1cmluZ0NvbnRyb2xSZXNwb25zZRIPCgdz",
            "dWNjZXNzGAEgASgIEg8KB21lc3NhZ2UYAiABKAliBnByb3RvMw=="));
      // The options file descriptor is passed as a dependency, so it is built first. The
      // property-name arrays follow each message's field order: five names for the request and two
      // for the response.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Dorrono.Options.DorronoOptionsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.MeasuringControlRequest), global::Dorrono.GatewayRos.MeasuringControlRequest.Parser, new[]{ "Action", "Source", "Partheight", "SetupIdx", "ViseClampingDepth" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.MeasuringControlResponse), global::Dorrono.GatewayRos.MeasuringControlResponse.Parser, new[]{ "Success", "Message" }, null, null, null, null)
          }));
    }
    #endregion

  }
}
