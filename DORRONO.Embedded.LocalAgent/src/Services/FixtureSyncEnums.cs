namespace DORRONO.Embedded.LocalAgent.Services;

/// <summary>
/// Success, SuccessfulWithFailures and Failed are terminal; FixtureSyncStateStore.Complete is the
/// only way into them.
/// </summary>
public enum FixtureSyncState
{
    Queued,
    Running,
    Success,
    SuccessfulWithFailures,
    Failed
}

/// <summary>
/// Steps of one operation in the order the worker takes them; the error stage strings use the same
/// names in snake case.
/// </summary>
public enum FixtureSyncPhase
{
    Queued,
    CheckingDevice,
    AwaitingPackage,
    SendingPackage,
    Notifying,
    Completed
}

/// <summary>
/// A SingleSku operation carries its SKU; a Full operation carries none.
/// </summary>
public enum FixtureSyncScope
{
    Full,
    SingleSku
}

/// <summary>
/// Automatic operations come from the device's ensure-SKU request, manual ones from the HTTP route.
/// </summary>
public enum FixtureSyncTrigger
{
    Automatic,
    Manual
}

/// <summary>
/// The worker takes High before Normal, so a device that is waiting for its SKU goes first.
/// </summary>
public enum FixtureSyncPriority
{
    Normal,
    High
}

public enum FixtureSyncAdmissionOutcome
{
    Started,
    Rebased,
    Deduplicated,
    QueueFull
}
