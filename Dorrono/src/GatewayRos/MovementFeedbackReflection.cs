/*
 * Builds and publishes the protobuf file descriptor for the MovementFeedback message so that
 * reflection-based protobuf code can map wire fields to C# properties. A static constructor
 * decodes an embedded serialized descriptor and links it to the descriptors of the two files it
 * imports. It then registers the MovementFeedback type with its parser and property names. Callers
 * only read Descriptor, and the runtime runs the static constructor before the first such read, so
 * no explicit setup call is needed.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {

  /// <summary>
  /// Static holder with no instance state; its only job is to build the descriptor once and hand it
  /// out.
  /// </summary>
  public static class MovementFeedbackReflection {

    #region Descriptor
    /// <summary>File descriptor for movement_feedback.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never observes an unset field, because the static constructor has finished before any
      // member of this class can be used.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once in the static constructor and not changed afterwards. If construction throws,
    /// every later access to this class raises TypeInitializationException instead of returning
    /// null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once per application domain and serializes concurrent first
    /// accesses. Other threads therefore cannot see a half-built descriptor.
    /// </summary>
    static MovementFeedbackReflection() {
      // The literal pieces are joined in order and base64-decoded into the serialized descriptor
      // bytes; the split only keeps source lines short. Editing, reordering or dropping any piece
      // corrupts the bytes. FromBase64String throws FormatException on malformed input, and if the
      // text still decodes, descriptor parsing or later field lookups go wrong.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Chdtb3ZlbWVudF9mZWVkYmFjay5wcm90bxIQaW1vcy5nYXRld2F5X3JvcxoS",
            "aW1vc19vcHRpb25zLnByb3RvGhByb3NfY29tbW9uLnByb3RvIoEWChBNb3Zl",
            "bWVudEZlZWRiYWNrEisKBmhlYWRlchgBIAEoCzIbLmltb3MuZ2F0ZXdheV9y",
            "b3MuUm9zSGVhZGVyEhMKC2ZlZWRfYXhpc194GAIgASgBEhMKC2ZlZWRfYXhp",
            "c195GAMgASgBEhMKC2ZlZWRfYXhpc196GAQgASgBEhMKC2ZlZWRfYXhpc19h",
            "GAUgASgBEhkKEWZlZWRfYXhpc19wdWxzZV94GAYgASgFEhkKEWZlZWRfYXhp",
            "c19wdWxzZV95GAcgASgFEhkKEWZlZWRfYXhpc19wdWxzZV96GAggASgFEhkK",
            "EWZlZWRfYXhpc19wdWxzZV9hGAkgASgFEhgKEHNwaW5kbGVfdmVsb2NpdHkY",
            "CiABKAUSIQoObWN1X3F1ZXVlX2ZyZWUYCyABKAVCCeL0GAVpbnQxNhIiCg9t",
            "Y3VfcXVldWVfdG90YWwYDCABKAVCCeL0GAVpbnQxNhIdChVmaW5pc2hlZF9w",
            "YWNrZXRfaW5kZXgYDSABKA0SHAoUY29tcGxldGVkX2djb2RlX2xpbmUYDiAB",
            "KA0SHQoVY29tcGxldGVkX2xpbmVfbnVtYmVyGA8gASgFEhwKFGV4ZWN1dGlu",
            "Z19nY29kZV9saW5lGBAgASgNEh0KFWV4ZWN1dGluZ19saW5lX251bWJlchgR",
            "IAEoBRIiCg9ob21pbmdfc3RhdHVzX3gYEiABKA1CCeL0GAV1aW50OBIiCg9o",
            "b21pbmdfc3RhdHVzX3kYEyABKA1CCeL0GAV1aW50OBIiCg9ob21pbmdfc3Rh",
            "dHVzX3oYFCABKA1CCeL0GAV1aW50OBIiCg9ob21pbmdfc3RhdHVzX2EYFSAB",
            "KA1CCeL0GAV1aW50OBIfCgxwcm9iZV9zdGF0dXMYFiABKA1CCeL0GAV1aW50",
            "OBIdCgpwcm9iZV90eXBlGBcgASgNQgni9BgFdWludDgSJAoRcHJvYmVfdG9v",
            "bF9udW1iZXIYGCABKA1CCeL0GAV1aW50OBIYChBwcm9iZV9wb3NpdGlvbl94",
            "GBkgASgBEhgKEHByb2JlX3Bvc2l0aW9uX3kYGiABKAESGAoQcHJvYmVfcG9z",
            "aXRpb25fehgbIAEoARIYChBwcm9iZV9wb3NpdGlvbl9hGBwgASgBEh8KDGN1",
            "cnJlbnRfdG9vbBgdIAEoDUIJ4vQYBXVpbnQ4EhsKE2N1cnJlbnRfdG9vbF9s",
            "ZW5ndGgYHiABKAESKgoXY29udHJvbGxlcl9zdGF0dXNfbGV2ZWwYHyABKA1C",
            "CeL0GAV1aW50OBIeChZjb250cm9sbGVyX3N0YXR1c19jb2RlGCEgASgFEiEK",
            "GWNvbnRyb2xsZXJfc3RhdHVzX21lc3NhZ2UYIiABKAkSIwoQdG9vbF9jaGFu",
            "Z2VfbW9kZRgjIAEoDUIJ4vQYBXVpbnQ4EiQKEXRvb2xfY2hhbmdlX3BoYXNl",
            "GCQgASgNQgni9BgFdWludDgSJwoUdG9vbF9jaGFuZ2Vfb2xkX3Rvb2wYJSAB",
            "KA1CCeL0GAV1aW50OBIqChd0b29sX2NoYW5nZV90YXJnZXRfdG9vbBgmIAEo",
            "DUIJ4vQYBXVpbnQ4EiQKEWhhbmR3aGVlbF9heGlzX2lkGCcgASgNQgni9BgF",
            "dWludDgSJwoUaGFuZHdoZWVsX3pvb21fdmFsdWUYKCABKA1CCeL0GAV1aW50",
            "OBIcChRmZWVkX2F4aXNfdmVsb2NpdHlfeBgpIAEoARIcChRmZWVkX2F4aXNf",
            "dmVsb2NpdHlfeRgqIAEoARIcChRmZWVkX2F4aXNfdmVsb2NpdHlfehgrIAEo",
            "ARIYChBhY3R1YWxfZmVlZF9yYXRlGCwgASgBEh4KFmFjdHVhbF9mZWVkX3Jh",
            "dGVfdmFsaWQYLSABKAgSGwoTdmVsb2NpdHlfc2FtcGxlX3NlcRguIAEoDRId",
            "ChVlbWVyZ2VuY3lfc3RvcF9hY3RpdmUYLyABKAgSFwoPZXhlY3V0aW9uX2Vw",
            "b2NoGDAgASgEEiEKGWNvbXBsZXRlZF9nbG9iYWxfYmxvY2tfaWQYMSABKA0S",
            "IgoacmF3X3Byb2JlX3Bvc2l0aW9uX3B1bHNlX3gYMiABKAUSIgoacmF3X3By",
            "b2JlX3Bvc2l0aW9uX3B1bHNlX3kYMyABKAUSIgoacmF3X3Byb2JlX3Bvc2l0",
            "aW9uX3B1bHNlX3oYNCABKAUSIgoacmF3X3Byb2JlX3Bvc2l0aW9uX3B1bHNl",
            "X2EYNSABKAU67wjK8xgRbW92ZW1lbnRfZmVlZGJhY2vS8xgqL2ltb3MvJHtk",
            "ZXZpY2VfaWR9L3N0YXRlL21vdmVtZW50X2ZlZWRiYWNr2vMYBmRldmljZejz",
            "GADy8xgHcHVibGlzaPjzGACi9BgfdWludDggVE9PTF9DSEFOR0VfTU9ERV9O",
            "T05FID0gMKL0GB91aW50OCBUT09MX0NIQU5HRV9NT0RFX0xPQUQgPSAxovQY",
            "I3VpbnQ4IFRPT0xfQ0hBTkdFX01PREVfRVhDSEFOR0UgPSAyovQYIXVpbnQ4",
            "IFRPT0xfQ0hBTkdFX01PREVfUkVUVVJOID0gM6L0GCB1aW50OCBUT09MX0NI",
            "QU5HRV9QSEFTRV9OT05FID0gMKL0GCF1aW50OCBUT09MX0NIQU5HRV9QSEFT",
            "RV9TVEFSVCA9IDGi9BgndWludDggVE9PTF9DSEFOR0VfUEhBU0VfTU9WRV9T",
            "QUZFX1ogPSAyovQYKHVpbnQ4IFRPT0xfQ0hBTkdFX1BIQVNFX1NQSU5ETEVf",
            "U1RPUCA9IDOi9BgodWludDggVE9PTF9DSEFOR0VfUEhBU0VfTU9WRV9UT19E",
            "T09SID0gNKL0GCV1aW50OCBUT09MX0NIQU5HRV9QSEFTRV9ET09SX09QRU4g",
            "PSA1ovQYLHVpbnQ4IFRPT0xfQ0hBTkdFX1BIQVNFX01PVkVfVE9fT0xEX1RP",
            "T0wgPSA2ovQYK3VpbnQ4IFRPT0xfQ0hBTkdFX1BIQVNFX1JFVFVSTl9PTERf",
            "VE9PTCA9IDei9BgrdWludDggVE9PTF9DSEFOR0VfUEhBU0VfU1BJTkRMRV9S",
            "RUxFQVNFID0gOKL0GCp1aW50OCBUT09MX0NIQU5HRV9QSEFTRV9QUk9CRV9D",
            "T0lMX09GRiA9IDmi9BgtdWludDggVE9PTF9DSEFOR0VfUEhBU0VfUkVUUkFD",
            "VF9PTERfVE9PTCA9IDEwovQYLXVpbnQ4IFRPT0xfQ0hBTkdFX1BIQVNFX01P",
            "VkVfVE9fTkVXX1RPT0wgPSAxMaL0GCp1aW50OCBUT09MX0NIQU5HRV9QSEFT",
            "RV9QUk9CRV9DT0lMX09OID0gMTKi9BgqdWludDggVE9PTF9DSEFOR0VfUEhB",
            "U0VfUElDS19ORVdfVE9PTCA9IDEzovQYKnVpbnQ4IFRPT0xfQ0hBTkdFX1BI",
            "QVNFX1NQSU5ETEVfQ0xBTVAgPSAxNKL0GC11aW50OCBUT09MX0NIQU5HRV9Q",
            "SEFTRV9SRVRSQUNUX05FV19UT09MID0gMTWi9BgudWludDggVE9PTF9DSEFO",
            "R0VfUEhBU0VfVE9PTF9MRU5HVEhfUFJPQkUgPSAxNqL0GCd1aW50OCBUT09M",
            "X0NIQU5HRV9QSEFTRV9ET09SX0NMT1NFID0gMTei9BgqdWludDggVE9PTF9D",
            "SEFOR0VfUEhBU0VfU1BJTkRMRV9TVEFSVCA9IDE4ovQYIHVpbnQ4IFRPT0xf",
            "Q0hBTkdFX1BIQVNFX0VORCA9IDE5YgZwcm90bzM="));
      // The dependency array must name the files the serialized descriptor imports. Reading their
      // Descriptor properties here forces those classes to initialize first. In the outer type
      // info, the two nulls mean this file declares no top-level enums or extensions. For
      // MovementFeedback, the property names are paired with the message's fields by position, so
      // they must stay in the same order as the fields in the descriptor; a shifted name would
      // bind reflection and JSON handling to the wrong property. The four trailing nulls declare
      // no oneofs, nested enums, extensions or nested message types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Dorrono.Options.DorronoOptionsReflection.Descriptor, global::Dorrono.GatewayRos.RosCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dorrono.GatewayRos.MovementFeedback), global::Dorrono.GatewayRos.MovementFeedback.Parser, new[]{ "Header", "FeedAxisX", "FeedAxisY", "FeedAxisZ", "FeedAxisA", "FeedAxisPulseX", "FeedAxisPulseY", "FeedAxisPulseZ", "FeedAxisPulseA", "SpindleVelocity", "McuQueueFree", "McuQueueTotal", "FinishedPacketIndex", "CompletedGcodeLine", "CompletedLineNumber", "ExecutingGcodeLine", "ExecutingLineNumber", "HomingStatusX", "HomingStatusY", "HomingStatusZ", "HomingStatusA", "ProbeStatus", "ProbeType", "ProbeToolNumber", "ProbePositionX", "ProbePositionY", "ProbePositionZ", "ProbePositionA", "CurrentTool", "CurrentToolLength", "ControllerStatusLevel", "ControllerStatusCode", "ControllerStatusMessage", "ToolChangeMode", "ToolChangePhase", "ToolChangeOldTool", "ToolChangeTargetTool", "HandwheelAxisId", "HandwheelZoomValue", "FeedAxisVelocityX", "FeedAxisVelocityY", "FeedAxisVelocityZ", "ActualFeedRate", "ActualFeedRateValid", "VelocitySampleSeq", "EmergencyStopActive", "ExecutionEpoch", "CompletedGlobalBlockId", "RawProbePositionPulseX", "RawProbePositionPulseY", "RawProbePositionPulseZ", "RawProbePositionPulseA" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
