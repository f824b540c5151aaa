/*
 * Names the device communication provider to use, with the embedded SDK as the default.
 */
namespace DORRONO.Embedded.Configuration;

public sealed class DeviceCommunicationOptions
{
    public string Provider { get; init; } = "EmbeddedSdk";
}
