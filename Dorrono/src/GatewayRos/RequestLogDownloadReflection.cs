/*
 * Builds the protobuf file descriptor for the log download request and response messages once,
 * when the class is first used, and exposes it through Descriptor. The static constructor decodes
 * the embedded descriptor bytes, links them to one dependency descriptor and registers both
 * generated message classes.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;

namespace Dorrono.GatewayRos
{
    public static class RequestLogDownloadReflection
    {
        /// <summary>
        /// Assigned only by the static constructor, which runs before Descriptor is first read.
        /// </summary>
        private static FileDescriptor descriptor;

        public static FileDescriptor Descriptor
        {
            get { return descriptor; }
        }

        static RequestLogDownloadReflection()
        {
            // If this Base64 text is corrupt, Convert throws and the class fails to initialize.
            byte[] descriptorData = Convert.FromBase64String(string.Concat(
                "ChpyZXF1ZXN0X2xvZ19kb3dubG9hZC5wcm90bxIQaW1vcy5nYXRld2F5X3Jv",
                "cxoSaW1vc19vcHRpb25zLnByb3RvIs8BChlSZXF1ZXN0TG9nRG93bmxvYWRS",
                "ZXF1ZXN0EhcKD2RpcmVjdG9yeV9uYW1lcxgBIAMoCRIZChFpc3N1ZV9kZXNj",
                "cmlwdGlvbhgCIAEoCTp+0vMYLy9pbW9zLyR7ZGV2aWNlX2lkfS9zZXJ2aWNl",
                "L3JlcXVlc3RfbG9nX2Rvd25sb2Fk8vMYB3JlcXVlc3Ta8xgGZGV2aWNlgvQY",
                "FHJlcXVlc3RfbG9nX2Rvd25sb2FkivQYGlJlcXVlc3RMb2dEb3dubG9hZFJl",
                "c3BvbnNlIngKGlJlcXVlc3RMb2dEb3dubG9hZFJlc3BvbnNlEg8KB3N1Y2Nl",
                "c3MYASABKAgSDwoHbWVzc2FnZRgCIAEoCRIPCgdmaWxlX2lkGAMgASgJEhEK",
                "CWZpbGVfbmFtZRgEIAEoCRIUCgxkb3dubG9hZF91cmwYBSABKAliBnByb3Rv",
                "Mw=="));

            // FromGeneratedCode resolves imported definitions against this descriptor, so it must
            // already be built.
            FileDescriptor[] dependencies = new FileDescriptor[] { Dorrono.Options.DorronoOptionsReflection.Descriptor };

            // Each name list must follow its message's field order, because it maps fields to CLR
            // properties.
            GeneratedClrTypeInfo[] messageTypes = new GeneratedClrTypeInfo[]
            {
                new GeneratedClrTypeInfo(typeof(RequestLogDownloadRequest), RequestLogDownloadRequest.Parser,
                    new[] { "DirectoryNames", "IssueDescription" }, null, null, null, null),
                new GeneratedClrTypeInfo(typeof(RequestLogDownloadResponse), RequestLogDownloadResponse.Parser,
                    new[] { "Success", "Message", "FileId", "FileName", "DownloadUrl" }, null, null, null, null)
            };

            descriptor = FileDescriptor.FromGeneratedCode(descriptorData, dependencies,
                new GeneratedClrTypeInfo(null, null, messageTypes));
        }
    }
}
