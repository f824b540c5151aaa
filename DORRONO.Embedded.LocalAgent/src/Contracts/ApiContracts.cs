/*
 * Carries the data shapes of the local agent's API: runtime health, session status, task package
 * upload results and a machining task start request. Session status is built from a diagnostics
 * connection snapshot, with its state values turned into text.
 */
using DORRONO.Embedded.Diagnostics;
using System.Text.Json;

namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record RuntimeHealthResponse(
    string Os,
    string Architecture,
    bool AgentAvailable,
    bool ManagedSdkAssemblyLoaded,
    bool NativeLibraryFound,
    string NativeLibraryPath,
    bool DeviceCommunicationAvailable,
    string Message);

public sealed record SessionStatusResponse(
    string Provider,
    bool IsConnected,
    string DeviceId,
    string DeviceName,
    string DeviceIpv4Addr,
    string SdkConfigPath,
    string LastError,
    int ReconnectCount,
    string LifecycleState,
    string SessionState,
    string ActiveLink)
{
    /// <summary>
    /// Copies each snapshot field across one to one, but lifecycle, session and link states go
    /// through ToString, so the response holds only strings, flags and a count.
    /// </summary>
    public static SessionStatusResponse FromSnapshot(EmbeddedConnectionSnapshot snapshot) =>
        new(
            Provider: snapshot.Provider,
            IsConnected: snapshot.IsConnected,
            DeviceId: snapshot.DeviceId,
            DeviceName: snapshot.DeviceName,
            DeviceIpv4Addr: snapshot.DeviceIpv4Addr,
            SdkConfigPath: snapshot.SdkConfigPath,
            LastError: snapshot.LastError,
            ReconnectCount: snapshot.ReconnectCount,
            LifecycleState: snapshot.LifecycleState.ToString(),
            SessionState: snapshot.SessionState.ToString(),
            ActiveLink: snapshot.ActiveLink.ToString());
}

public sealed record TaskPackageUploadResponse(
    string Status,
    string FileName,
    string TaskName,
    string RemotePath);

/// <summary>
/// Every member is nullable, so a request may leave any field out; Payload keeps arbitrary JSON as
/// an unparsed JsonElement.
/// </summary>
public sealed record MachiningTaskStartRequest(
    string? TaskName,
    uint? StartSetupIndex,
    string? Source,
    JsonElement? Payload,
    string? CommandId,
    uint? TimeoutMs);
