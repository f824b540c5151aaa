#pragma warning disable 1591, 0612, 3021, 8981

#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {

  /// <summary>Holder for reflection information generated from device_info.proto</summary>
  public static class DeviceInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for device_info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static DeviceInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFkZXZpY2VfaW5mby5wcm90bxIQaW1vcy5nYXRld2F5X3JvcxoSaW1vc19v",
            "cHRpb25zLnByb3RvInwKEERldmljZVVzYWdlU3RhdHMSJAocdG90YWxfbWFj",
            "aGluaW5nX3RpbWVfc2Vjb25kcxgBIAEoBBIXCg9tYWNoaW5pbmdfY291bnQY",
            "AiABKAQSHAoUc3RhbmRieV90aW1lX3NlY29uZHMYAyABKAQ6C5L0GAdtZXNz",
            "YWdlIq0FCgpEZXZpY2VJbmZvEhMKC2RldmljZV9uYW1lGAEgASgJEg0KBW1v",
            "ZGVsGAIgASgJEhUKDXNlcmlhbF9udW1iZXIYAyABKAkSEwoLbWFjX2FkZHJl",
            "c3MYBCABKAkSGgoSc3RvcmFnZV91c2VkX2J5dGVzGAUgASgEEhsKE3N0b3Jh",
            "Z2VfdG90YWxfYnl0ZXMYBiABKAQSFwoPeF9tYXhfdHJhdmVsX21tGAcgASgB",
            "EhcKD3lfbWF4X3RyYXZlbF9tbRgIIAEoARIXCg96X21heF90cmF2ZWxfbW0Y",
            "CSABKAESNwoLdXNhZ2Vfc3RhdHMYCiABKAsyIi5pbW9zLmdhdGV3YXlfcm9z",
            "LkRldmljZVVzYWdlU3RhdHM6kQPK8xgLZGV2aWNlX2luZm/S8xgkL2ltb3Mv",
            "JHtkZXZpY2VfaWR9L3N0YXRlL2RldmljZV9pbmZv2vMYBmRldmljZejzGADy",
            "8xgHcHVibGlzaPjzGACy9Rhp6K6i6ZiF6K6+5aSH5Z+656GA5L+h5oGv5a6M",
            "5pW05b+r54Wn77yb5a2X5q615p2l5rqQ5pqC5LiN5Y+v55So5pe25a+55bqU",
            "5a2X5q615Li66Zu25YC85oiW56m65a2X56ym5Liy44CCuvUYXgpcc2Vzc2lv",
            "bi5zdWJzY3JpYmVfZGV2aWNlX2luZm8obGFtYmRhIGluZm86IHByaW50KGlu",
            "Zm8uZGV2aWNlX25hbWUsIGluZm8uc3RvcmFnZV91c2VkX2J5dGVzKSm69Rhq",
            "EmhzZXNzaW9uLlN1YnNjcmliZURldmljZUluZm8oaW5mbyA9PiBDb25zb2xl",
            "LldyaXRlTGluZSgkIntpbmZvLkRldmljZV9uYW1lfSB7aW5mby5TdG9yYWdl",
            "X3VzZWRfYnl0ZXN9IikpOyKUBQoRRGV2aWNlSW5mb1JlcXVlc3QSHAoJb3Bl",
            "cmF0aW9uGAEgASgNQgni9BgFdWludDgSEwoLZGV2aWNlX25hbWUYAiABKAk6",
            "ywTS8xgrL2ltb3MvJHtkZXZpY2VfaWR9L3NlcnZpY2UvZGV2aWNlX2luZm8v",
            "aW5mb/LzGAdyZXF1ZXN02vMYBmRldmljZYL0GAtkZXZpY2VfaW5mb4r0GBJE",
            "ZXZpY2VJbmZvUmVzcG9uc2Wy9Rhdb3BlcmF0aW9uPTAg5p+l6K+i5a6M5pW0",
            "6K6+5aSH5L+h5oGv77ybb3BlcmF0aW9uPTEg5L+u5pS5IGRldmljZV9uYW1l",
            "77yM5YW25LuW5a2X5q615b+955Wl44CCuvUYhQEKggFyZXNwb25zZSA9IHNl",
            "c3Npb24uY2FsbF9kZXZpY2VfaW5mbyhEZXZpY2VJbmZvUmVxdWVzdChvcGVy",
            "YXRpb249MCkpOyBwcmludChyZXNwb25zZS5pbmZvLmRldmljZV9uYW1lLCBy",
            "ZXNwb25zZS5pbmZvLnNlcmlhbF9udW1iZXIpuvUYswESsAF2YXIgcmVzcG9u",
            "c2UgPSBEZXZpY2VJbmZvUmVxdWVzdFNlcnZpY2UuQ2FsbChzZXNzaW9uLCBu",
            "ZXcgRGV2aWNlSW5mb1JlcXVlc3QgeyBPcGVyYXRpb24gPSAwIH0pOyBDb25z",
            "b2xlLldyaXRlTGluZSgkIntyZXNwb25zZS5JbmZvLkRldmljZV9uYW1lfSB7",
            "cmVzcG9uc2UuSW5mby5TZXJpYWxfbnVtYmVyfSIpO6j0GACi9BgZdWludDgg",
            "T1BFUkFUSU9OX1FVRVJZID0gMKL0GBp1aW50OCBPUEVSQVRJT05fVVBEQVRF",
            "ID0gMSJiChJEZXZpY2VJbmZvUmVzcG9uc2USDwoHc3VjY2VzcxgBIAEoCBIP",
            "CgdtZXNzYWdlGAIgASgJEioKBGluZm8YAyABKAsyHC5pbW9zLmdhdGV3YXlf",
            "cm9zLkRldmljZUluZm9iBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Dorrono.Options.DorronoOptionsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.DeviceUsageStats), global::Dorrono.GatewayRos.DeviceUsageStats.Parser, new[]{ "TotalMachiningTimeSeconds", "MachiningCount", "StandbyTimeSeconds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.DeviceInfo), global::Dorrono.GatewayRos.DeviceInfo.Parser, new[]{ "DeviceName", "Model", "SerialNumber", "MacAddress", "StorageUsedBytes", "StorageTotalBytes", "XMaxTravelMm", "YMaxTravelMm", "ZMaxTravelMm", "UsageStats" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.DeviceInfoRequest), global::Dorrono.GatewayRos.DeviceInfoRequest.Parser, new[]{ "Operation", "DeviceName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.DeviceInfoResponse), global::Dorrono.GatewayRos.DeviceInfoResponse.Parser, new[]{ "Success", "Message", "Info" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
