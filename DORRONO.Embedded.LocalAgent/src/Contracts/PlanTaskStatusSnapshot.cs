namespace DORRONO.Embedded.LocalAgent.Contracts;

/// <summary>
/// Runtime task status sent from the embedded edge device to Cloud Agent.
/// This represents the real edge-device task being executed, independent from
/// the next/preview task in machine status.
/// </summary>
public sealed record PlanTaskStatusSnapshot(
    string? TaskName,
    IReadOnlyList<string> OperationNames,
    double? EstTime,
    double? PassedTime,
    double? RemainingTime,
    int? NowGCodeLine,
    int? TotalLine,
    uint? OperationIndex,
    uint? OperationTotal,
    string? Pic,
    DateTimeOffset? ReceivedAtUtc,
    bool IsConnected,
    string? Source,

	// Setup is an optional machine-side process that can happen after the user starts
	// the machining task and before actual machining begins. It reports a separate
	// completion percentage in OperationSummaryData instead of EstPec.
	//
	// Percentage: Setup_Pec
	// Setup progress percent.
	// Range: 0.0 ~ 100.0, where 100.0 means setup completed.
	// This is separate from the machining task EstPec. It is only used while setup
	// is in progress, between user-start and the start of actual machining.
	// Estimated time: Setup_Est_Time
	// Estimated remaining setup/prep time in seconds for the setup process.
	// 0 means either setup is complete or setup is not being processed.
	// This estimate does not enter more than one hour until setup starts.
	// Counter: Setup_Index
	// Setup sequence index. 0 means setup state/request, 1 means actual setup operation.
	// Counter: Setup_Total
	// Total setup sequence count. Example: 2 means operation request state (0)
	// and actual operation (1). If setup is disabled, this becomes 0.
	// Counter: Setup_OP_Index
	// 0-based setup operation step index, for example 0, 1, 2. This belongs to the
	// setup process, not the machining task operation counter.
	// Counter: Setup_OP_Total
	// Total setup operation count, for example 3 means Setup_OP_Index can be
	// 0, 1, or 2.	
	double? SetupProgressPercent = null,
	double? SetupRemainingTimeSec = null,
	uint? SetupIndex = null,
	uint? SetupTotal = null,
	uint? SetupOperationIndex = null,
	uint? SetupOperationTotal = null,
	double? TaskEstSecondsTotal = null
)
{
    /// <summary>
    /// Shared default snapshot with no running task: IsConnected is false and the optional setup
    /// and total-estimate fields keep their null defaults. OperationNames is an empty array rather
    /// than null, so callers can enumerate it without a null check. Source is still set to
    /// "CurrentTaskStatus", so this value is distinguishable from a snapshot with no source.
    /// Because the record is immutable, one instance can be reused; derive changes with "with"
    /// rather than building new defaults.
    /// </summary>
    public static PlanTaskStatusSnapshot Empty { get; } = new(
        TaskName: null,
        OperationNames: Array.Empty<string>(),
        EstTime: null,
        PassedTime: null,
        RemainingTime: null,
        NowGCodeLine: null,
        TotalLine: null,
        OperationIndex: null,
        OperationTotal: null,
        Pic: null,
        ReceivedAtUtc: null,
        IsConnected: false,
        Source: "CurrentTaskStatus"
    );
}
