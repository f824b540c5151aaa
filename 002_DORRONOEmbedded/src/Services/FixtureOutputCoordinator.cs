using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

public enum FixtureEnsureState
{
    READY,
    MISSING,
    FAILED,
    UPLOADING,

    // The local agent's names for the same wire values; a SKU whose synchronization is queued is
    // reported as uploading.
    Missing = MISSING,
    ProvisioningFailed = FAILED,
    Queued = UPLOADING
}

/// <summary>
/// Each member names the device step at which a fixture operation failed.
/// </summary>
public enum FixtureDeviceOperationErrorCode
{
    LIST_FAILED,
    TICKET_FAILED,
    UPLOAD_FAILED,
    NOTIFY_FAILED
}
