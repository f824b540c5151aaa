/*
 * Builds, on first use, the file descriptor that the OTA message classes return from their
 * Descriptor properties. The static constructor decodes a Base64 string into serialised descriptor
 * bytes and passes them to FileDescriptor.FromGeneratedCode. Along with the bytes go the
 * descriptor they depend on from DorronoOptionsReflection, and a table that binds six message
 * classes to their parsers and property names. Each message class reads its own entry from
 * MessageTypes by index, so that table's order has to line up with the indexes the classes use.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Dorrono.GatewayRos {

  /// <summary>Holder for reflection information generated from ota_specified_upgrade.proto</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static class OtaSpecifiedUpgradeReflection {

    #region Descriptor
    /// <summary>File descriptor for ota_specified_upgrade.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor. That constructor runs before any static
      // member is reached, so callers never see the field before it is assigned.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only inside the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first access to Descriptor. Each message class's Descriptor getter
    /// goes through here, so touching any of them triggers this setup.
    /// </summary>
    static OtaSpecifiedUpgradeReflection() {
      // The fragments are joined and decoded into one byte array. Any edit must keep the string
      // valid Base64, or FromBase64String throws a FormatException and type initialisation fails.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChtvdGFfc3BlY2lmaWVkX3VwZ3JhZGUucHJvdG8SEGltb3MuZ2F0ZXdheV9y",
            "b3MaEmltb3Nfb3B0aW9ucy5wcm90byLJAQobT3RhQ2hlY2tDbG91ZFZlcnNp",
            "b25SZXF1ZXN0EhAKCGFwcF90eXBlGAEgASgJEg8KB3ZlcnNpb24YAiABKAk6",
            "hgHS8xgyL2ltb3MvJHtkZXZpY2VfaWR9L3NlcnZpY2Uvb3RhX2NoZWNrX2Ns",
            "b3VkX3ZlcnNpb27y8xgHcmVxdWVzdNrzGAZkZXZpY2WC9BgXb3RhX2NoZWNr",
            "X2Nsb3VkX3ZlcnNpb26K9BgcT3RhQ2hlY2tDbG91ZFZlcnNpb25SZXNwb25z",
            "ZSKMAwocT3RhQ2hlY2tDbG91ZFZlcnNpb25SZXNwb25zZRIPCgdzdWNjZXNz",
            "GAEgASgIEhkKBnJlc3VsdBgCIAEoDUIJ4vQYBXVpbnQ4Eg8KB21lc3NhZ2UY",
            "AyABKAkSEAoIYXBwX3R5cGUYBCABKAkSDwoHdmVyc2lvbhgFIAEoCRITCgtk",
            "ZXNjcmlwdGlvbhgGIAEoCRISCgpzaXplX2J5dGVzGAcgASgEEg4KBnNoYTI1",
            "NhgIIAEoCRIQCghpc19mb3JjZRgJIAEoCBIXCg9yZXF1aXJlX2NvbmZpcm0Y",
            "CiABKAg6pwGo9BgAovQYFnVpbnQ4IFJFU1VMVF9GT1VORCA9IDCi9BgadWlu",
            "dDggUkVTVUxUX05PVF9GT1VORCA9IDGi9BghdWludDggUkVTVUxUX1dJRklf",
            "VU5BVkFJTEFCTEUgPSAyovQYIXVpbnQ4IFJFU1VMVF9JREVOVElUWV9NSVNT",
            "SU5HID0gM6L0GB11aW50OCBSRVNVTFRfUVVFUllfRkFJTEVEID0gNCKAAgof",
            "T3RhU3RhcnRTcGVjaWZpZWRWZXJzaW9uUmVxdWVzdBIQCghhcHBfdHlwZRgB",
            "IAEoCRIPCgd2ZXJzaW9uGAIgASgJEg4KBmpvYl9pZBgDIAEoCRIVCg1hdXRv",
            "X2Rvd25sb2FkGAQgASgIOpIB0vMYNi9pbW9zLyR7ZGV2aWNlX2lkfS9zZXJ2",
            "aWNlL290YV9zdGFydF9zcGVjaWZpZWRfdmVyc2lvbvLzGAdyZXF1ZXN02vMY",
            "BmRldmljZYL0GBtvdGFfc3RhcnRfc3BlY2lmaWVkX3ZlcnNpb26K9BggT3Rh",
            "U3RhcnRTcGVjaWZpZWRWZXJzaW9uUmVzcG9uc2Ui7wEKIE90YVN0YXJ0U3Bl",
            "Y2lmaWVkVmVyc2lvblJlc3BvbnNlEhAKCGFjY2VwdGVkGAEgASgIEhkKBnN0",
            "YXR1cxgCIAEoDUIJ4vQYBXVpbnQ4Eg4KBmpvYl9pZBgDIAEoCRIPCgdtZXNz",
            "YWdlGAQgASgJOn2o9BgAovQYGXVpbnQ4IFNUQVRVU19BQ0NFUFRFRCA9IDCi",
            "9BghdWludDggU1RBVFVTX0lOVkFMSURfQVJHVU1FTlQgPSAxovQYGXVpbnQ4",
            "IFNUQVRVU19SRUpFQ1RFRCA9IDKi9BgWdWludDggU1RBVFVTX0VSUk9SID0g",
            "MyKyAQoaT3RhR2V0VXBncmFkZVJlc3VsdFJlcXVlc3QSDgoGam9iX2lkGAEg",
            "ASgJOoMB0vMYMS9pbW9zLyR7ZGV2aWNlX2lkfS9zZXJ2aWNlL290YV9nZXRf",
            "dXBncmFkZV9yZXN1bHTy8xgHcmVxdWVzdNrzGAZkZXZpY2WC9BgWb3RhX2dl",
            "dF91cGdyYWRlX3Jlc3VsdIr0GBtPdGFHZXRVcGdyYWRlUmVzdWx0UmVzcG9u",
            "c2UiwQIKG090YUdldFVwZ3JhZGVSZXN1bHRSZXNwb25zZRIQCghmaW5pc2hl",
            "ZBgBIAEoCBIZCgZyZXN1bHQYAiABKA1CCeL0GAV1aW50OBIOCgZqb2JfaWQY",
            "AyABKAkSDQoFcGhhc2UYBCABKAkSGwoIcHJvZ3Jlc3MYBSABKA1CCeL0GAV1",
            "aW50OBIPCgdtZXNzYWdlGAYgASgJEhMKC2RldGFpbF9qc29uGAcgASgJOpIB",
            "qPQYAKL0GBh1aW50OCBSRVNVTFRfUlVOTklORyA9IDCi9BgadWludDggUkVT",
            "VUxUX1NVQ0NFRURFRCA9IDGi9BgXdWludDggUkVTVUxUX0ZBSUxFRCA9IDKi",
            "9BgZdWludDggUkVTVUxUX0NBTkNFTEVEID0gM6L0GBh1aW50OCBSRVNVTFRf",
            "VU5LTk9XTiA9IDRiBnByb3RvMw=="));
      // The dependency array supplies the options descriptor that the bytes refer to. Each
      // GeneratedClrTypeInfo gives a class, its parser and its property names in field-number
      // order. The first two entries are the request and response types whose Descriptor getters
      // use indexes 0 and 1, so the entries must not be reordered.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Dorrono.Options.DorronoOptionsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.OtaCheckCloudVersionRequest), global::Dorrono.GatewayRos.OtaCheckCloudVersionRequest.Parser, new[]{ "AppType", "Version" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.OtaCheckCloudVersionResponse), global::Dorrono.GatewayRos.OtaCheckCloudVersionResponse.Parser, new[]{ "Success", "Result", "Message", "AppType", "Version", "Description", "SizeBytes", "Sha256", "IsForce", "RequireConfirm" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.OtaStartSpecifiedVersionRequest), global::Dorrono.GatewayRos.OtaStartSpecifiedVersionRequest.Parser, new[]{ "AppType", "Version", "JobId", "AutoDownload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.OtaStartSpecifiedVersionResponse), global::Dorrono.GatewayRos.OtaStartSpecifiedVersionResponse.Parser, new[]{ "Accepted", "Status", "JobId", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.OtaGetUpgradeResultRequest), global::Dorrono.GatewayRos.OtaGetUpgradeResultRequest.Parser, new[]{ "JobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.OtaGetUpgradeResultResponse), global::Dorrono.GatewayRos.OtaGetUpgradeResultResponse.Parser, new[]{ "Finished", "Result", "JobId", "Phase", "Progress", "Message", "DetailJson" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
