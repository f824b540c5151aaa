/*
 * Enumerations for fixture readiness and for the kinds of fixture device operation failure.
 */
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

public enum FixtureEnsureState
{
    READY,
    MISSING,
    FAILED,
    UPLOADING
}

public enum FixtureDeviceOperationErrorCode
{
    LIST_FAILED,
    TICKET_FAILED,
    UPLOAD_FAILED,
    NOTIFY_FAILED
}
