/*
 * Hands each session a lease from AttachSession; every request method checks that lease, and
 * DetachSession returns it. Phases are not moved by the timer alone: Advance runs at the start of
 * each command and each publication pass and closes, in order, every phase end the clock has
 * passed, so progress, setup, position and temperature are computed from timestamps rather than
 * stored counters. Scheduler commands, machining confirmation, renaming and peripheral actions
 * change the state and set due flags, which CollectDuePublications turns, together with elapsed
 * intervals, into queued messages. Reconstructions are kept per setup; task packages and tool
 * slots live in the package store and the tool magazine.
 */
using System.Globalization;
using System.Text.Json;
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Services;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using GeneratedDeviceInfo = Dorrono.Generated.DeviceInfo;

namespace DORRONO.Embedded.Mocks.Runtime;

/// <summary>
/// The simulated machine behind MockDorronoSdkSession: it answers the session's requests from its
/// own state and publishes telemetry, task progress and point clouds on its topic bus, driven by a
/// TimeProvider timer. All state is guarded by _gate; messages are built under it, queued, and
/// delivered in order after it is released, so a subscriber may call back in.
/// </summary>
internal sealed class MockMachineRuntime : IDisposable
{
    private const string PointCloudTopicName = "tsdf_point_cloud";
    private const string Source = "mock";
    /// <summary>
    /// One hundred percent in units of a ten-thousandth of a percent: PeripheralState.Percent
    /// divides by 10 000, so 1_000_000 reads as 100 and 555_000 as 55.5.
    /// </summary>
    private const int FullPercentX10000 = 1_000_000;
    private const double SpindleSpeedRpm = 12_000;
    private const double FeedRateMmPerMin = 1_200;
    private const ulong StorageTotalBytes = 8UL * 1024 * 1024 * 1024;
    private static readonly TimeSpan DefaultTickInterval = TimeSpan.FromMilliseconds(500);
    /// <summary>
    /// The shared timer never ticks faster than this, whatever the scenario's intervals;
    /// DefaultTickInterval applies when every interval is zero or negative.
    /// </summary>
    private static readonly TimeSpan MinimumTickInterval = TimeSpan.FromMilliseconds(20);

    private readonly MockOptions _options;
    private readonly MockScenarioOptions _scenario;
    private readonly MockCapabilityOptions _capabilities;
    private readonly TimeProvider _timeProvider;
    private readonly ILogger<MockMachineRuntime> _logger;
    private readonly EmbeddedDeviceInfo _deviceInfo;
    private readonly MockTopicBus _bus = new();
    private readonly MockTaskPackageStore _store;
    private readonly MockToolMagazine _magazine = new();
    private readonly object _gate = new();
    /// <summary>
    /// Deliveries built under _gate and run later by DrainOutbox, in enqueue order, after the lock
    /// is released.
    /// </summary>
    private readonly Queue<Action> _outbox = new();
    /// <summary>
    /// Ids handed out by AttachSession; EnsureLease checks them on each request, and while the set
    /// is empty no topic messages are built.
    /// </summary>
    private readonly HashSet<Guid> _leases = [];
    /// <summary>
    /// One record per setup id; a new reconstruction of a setup replaces its entry, so only the
    /// latest run's result is kept.
    /// </summary>
    private readonly Dictionary<uint, MockReconstructionRecord> _reconstructions = [];
    private readonly Dictionary<string, PeripheralState> _peripherals = new(StringComparer.Ordinal);
    /// <summary>
    /// Fixed for this runtime's lifetime and sent as Boot_id in every snapshot; ResetState leaves
    /// it unchanged.
    /// </summary>
    private readonly string _bootId = Guid.NewGuid().ToString("N");
    /// <summary>
    /// _startTimestamp is the base of Generated_at_monotonic_ns; _startedAtUtc is the base of the
    /// standby time in device_info.
    /// </summary>
    private readonly long _startTimestamp;
    private readonly DateTimeOffset _startedAtUtc;
    /// <summary>
    /// The timer period, kept so IsIntervalDue can allow half of it as slack.
    /// </summary>
    private readonly TimeSpan _tick;
    private readonly ITimer _timer;

    private MachinePhase _phase = MachinePhase.Idle;
    private DateTimeOffset _phaseStartedAt;
    private DateTimeOffset _phaseEndsAt;
    private bool _initialized;
    private string _deviceName;

    private MockTaskPackage? _task;
    private string _taskCommandId = string.Empty;
    private int _startSetupIndex = 1;
    /// <summary>
    /// Machining time run before the latest resume; with _machiningResumedAt it gives progress at
    /// any instant. Example: 20 s before a pause, resumed at t and read at t + 10 s gives 30 s.
    /// </summary>
    private TimeSpan _machiningElapsed;
    /// <summary>
    /// Non-null only while machining time is counting; Pause, Stop and completion set it to null
    /// after folding the running span into _machiningElapsed.
    /// </summary>
    private DateTimeOffset? _machiningResumedAt;
    private bool _workOffsetEstablished;

    /// <summary>
    /// Setup of the latest reconstruction; it stays set after that run ends, so
    /// reconstruction_status keeps reporting the finished or cancelled record until ResetState
    /// clears it.
    /// </summary>
    private uint? _reconstructionSetup;
    /// <summary>
    /// The final point cloud of a completed reconstruction, published once by the next
    /// CollectDuePublications and then cleared.
    /// </summary>
    private byte[]? _pendingPointCloud;
    /// <summary>
    /// The cooler last switched by ExecutePeripheralAction; cooling_status and the cooling fields
    /// of peripheral_status report this device.
    /// </summary>
    private string _coolingDeviceId = CoolingControlService.AirCoolingDeviceId;

    /// <summary>
    /// Raised by each SetPhase and sent as both State_revision and Transition_seq.
    /// </summary>
    private ulong _stateRevision;
    /// <summary>
    /// Raised on every BuildSnapshot, including the one inside each machine_status message, so no
    /// two snapshots share a revision even when the state is unchanged.
    /// </summary>
    private ulong _snapshotRevision;
    private ulong _workOffsetRevision;
    /// <summary>
    /// Raised on each accepted start_task_plan and sent as Preflight_report_revision and
    /// Active_job_revision.
    /// </summary>
    private ulong _executionEpoch;
    private ulong _machiningCount;
    private double _machiningSeconds;

    /// <summary>
    /// The last publication times start at MinValue, so the first interval check after startup is
    /// always due.
    /// </summary>
    private DateTimeOffset _lastTelemetryAt = DateTimeOffset.MinValue;
    private DateTimeOffset _lastPeripheralAt = DateTimeOffset.MinValue;
    private DateTimeOffset _lastPointCloudAt = DateTimeOffset.MinValue;
    /// <summary>
    /// Due flags force a topic out on the next publication pass regardless of its interval;
    /// CollectDuePublications clears each one as it builds that topic.
    /// </summary>
    private bool _telemetryDue;
    private bool _peripheralDue;
    private bool _deviceInfoDue;
    private bool _disposed;
    /// <summary>
    /// 1 while a thread runs DrainOutbox, 0 otherwise; changed only through Interlocked and
    /// Volatile.
    /// </summary>
    private int _draining;

    public MockMachineRuntime(MockOptions options, TimeProvider timeProvider, ILogger<MockMachineRuntime> logger)
    {
        _options = options;
        _scenario = options.Scenario;
        _capabilities = options.Capabilities;
        _timeProvider = timeProvider;
        _logger = logger;
        _deviceInfo = MockDorronoSdkSession.CreateDeviceInfo(options.Device);
        _deviceName = _deviceInfo.Model;
        _store = new MockTaskPackageStore(_deviceInfo.DeviceId, _scenario, timeProvider);
        _startTimestamp = timeProvider.GetTimestamp();
        _startedAtUtc = timeProvider.GetUtcNow();
        _phaseStartedAt = _startedAtUtc;
        _phaseEndsAt = _startedAtUtc;
        // The message builders index _peripherals directly and would throw on a missing key, so
        // the three devices must exist before any publication can run.
        ResetPeripherals();

        // One timer drives every periodic topic; it ticks at the shortest configured interval and
        // each topic then checks its own interval.
        var tick = new[] { _scenario.TelemetryIntervalMs, _scenario.PeripheralStatusIntervalMs, _scenario.PointCloudIntervalMs }
            .Where(interval => interval > 0)
            .Select(interval => TimeSpan.FromMilliseconds(interval))
            .DefaultIfEmpty(DefaultTickInterval)
            .Min();
        // Example: intervals of 200, 1000 and 0 ms give a 200 ms tick; a 5 ms interval gives a
        // tick raised to the 20 ms floor; all zero gives the 500 ms default.
        if (tick < MinimumTickInterval)
        {
            tick = MinimumTickInterval;
        }

        _tick = tick;
        // The runtime is passed as timer state so the static callback captures nothing; the first
        // tick comes one period after construction.
        _timer = timeProvider.CreateTimer(static state => ((MockMachineRuntime)state!).OnTick(), this, tick, tick);
    }

    private enum MachinePhase
    {
        Initializing,
        Idle,
        Preparing,
        Machining,
        Paused,
        Completed,
        Reconstructing
    }

    /// <summary>
    /// Preparing and Paused count as a machining operation, so they block new starts as Machining
    /// does; Initializing and Completed count as none, so a start is accepted during initialization
    /// and a completed machine takes the next task at once.
    /// </summary>
    private MockActiveOperation ActiveOperation => _phase switch
    {
        MachinePhase.Preparing or MachinePhase.Machining or MachinePhase.Paused => MockActiveOperation.Machining,
        MachinePhase.Reconstructing => MockActiveOperation.Reconstruction,
        _ => MockActiveOperation.None
    };

    /// <summary>
    /// Negative settings become 0, and a zero duration ends the phase on the next Advance.
    /// </summary>
    private TimeSpan InitializationDuration => TimeSpan.FromMilliseconds(Math.Max(0, _scenario.InitializationDurationMs));

    /// <summary>
    /// At least 1 ms, so the division in MachiningFraction never divides by zero; a zero or
    /// negative setting makes machining finish almost as soon as it begins.
    /// </summary>
    private TimeSpan MachiningDuration => TimeSpan.FromMilliseconds(Math.Max(1, _scenario.MachiningDurationMs));

    /// <summary>
    /// A zero duration completes the reconstruction on the next Advance, and PhaseFraction reads
    /// such a phase as complete.
    /// </summary>
    private TimeSpan ReconstructionDuration => TimeSpan.FromMilliseconds(Math.Max(0, _scenario.ReconstructionDurationMs));

    /// <summary>
    /// The started task's setup count when there is one, else the scenario's, and never below 1.
    /// </summary>
    private uint SetupTotal => (uint)Math.Max(1, _task?.SetupCount ?? _scenario.SetupCount);

    /// <summary>
    /// Online follows the session's started flag; with includeEnabledState it is also cleared
    /// when the options this runtime was built from have the mock device switched off.
    /// </summary>
    public EmbeddedDeviceInfo CreateEmbeddedDeviceInfoSnapshot(bool started = true, bool includeEnabledState = false)
    {
        lock (_gate)
        {
            // Example: a started session on an undisposed runtime whose options switch the device
            // off is reported online unless includeEnabledState is true.
            var online = started && !_disposed && (!includeEnabledState || _options.IsDeviceEnabled);
            return _deviceInfo with { DeviceName = _deviceName, Online = online };
        }
    }

    /// <summary>
    /// The first lease after none runs the initialization phase when the machine was never
    /// initialized or Scenario.InitializeOnReconnect is set, unless an operation is still running.
    /// </summary>
    public Guid AttachSession()
    {
        var leaseId = Guid.NewGuid();
        lock (_gate)
        {
            // Attaching to a disposed runtime throws rather than handing out a lease.
            ObjectDisposedException.ThrowIf(_disposed, this);
            var now = _timeProvider.GetUtcNow();
            // Advance runs before the idle check, so a phase whose end has passed since the last
            // pass is closed first.
            Advance(now);
            // Only the first lease on an idle machine may start initialization; a second session,
            // or one that attaches during a task, a reconstruction or a completed task, leaves the
            // phase alone.
            if (_leases.Count == 0 &&
                _phase == MachinePhase.Idle &&
                (!_initialized || _scenario.InitializeOnReconnect))
            {
                SetPhase(MachinePhase.Initializing, now, now + InitializationDuration, "Initializing");
            }

            _leases.Add(leaseId);
            // A new session gets every periodic topic and device_info on the next pass rather than
            // waiting for their intervals.
            _telemetryDue = _peripheralDue = _deviceInfoDue = true;
        }

        // Runs after the lock is released, so a subscriber reacting to the first messages can call
        // back into the runtime.
        PublishPending();
        return leaseId;
    }

    /// <summary>
    /// A running task or reconstruction keeps running after the last lease is gone, as on a real
    /// machine, unless Scenario.ResetOnDisconnect clears everything.
    /// </summary>
    public void DetachSession(Guid leaseId)
    {
        lock (_gate)
        {
            // An unknown or already removed lease, a remaining lease, or ResetOnDisconnect
            // switched off each leave the state untouched.
            if (!_leases.Remove(leaseId) || _leases.Count > 0 || !_scenario.ResetOnDisconnect)
            {
                return;
            }

            // Runs under _gate; with no lease left nothing is published, so the reset state goes
            // out when the next session attaches and sets every due flag.
            ResetState(_timeProvider.GetUtcNow());
        }
    }

    public GetToolInfoResponse GetToolInfo(Guid leaseId, GetToolInfoRequest request)
    {
        EnsureLease(leaseId);
        // The refusal carries no success flag: like an invalid id, it arrives as an {"error":
        // message} JSON object inside Info.
        if (!_options.IsToolInfoEnabled)
        {
            return new GetToolInfoResponse { Info = ErrorJson("Tool info is not supported by this mock device.") };
        }

        if (!request.IsValid.Id || request.Id is not { } id)
        {
            return new GetToolInfoResponse { Info = ErrorJson("Tool slot id is required.") };
        }

        // An id past the magazine is answered with a business error rather than as an empty slot.
        if (id >= MockToolMagazine.MaximumSlotCount)
        {
            return new GetToolInfoResponse { Info = ErrorJson($"Tool slot must be between 0 and {MockToolMagazine.MaximumSlotCount - 1}.") };
        }

        // An empty slot answers an empty info string, which the services read as "missing".
        return new GetToolInfoResponse { Info = _magazine.Get((int)id) ?? string.Empty };
    }

    public SetToolInfoResponse SetToolInfo(Guid leaseId, SetToolInfoRequest request)
    {
        EnsureLease(leaseId);
        if (!_options.IsToolInfoEnabled)
        {
            return new SetToolInfoResponse { Success = false, Message = "Tool info is not supported by this mock device." };
        }

        if (!request.IsValid.Id || request.Id is not { } id || !request.IsValid.Info)
        {
            return new SetToolInfoResponse { Success = false, Message = "Tool slot id and info are required." };
        }

        try
        {
            // Ids past the magazine are passed as MaximumSlotCount rather than cast, so the value
            // always fits an int; an ArgumentException or JsonException from Set becomes the
            // failure message.
            _magazine.Set(id >= MockToolMagazine.MaximumSlotCount ? MockToolMagazine.MaximumSlotCount : (int)id, request.Info);
        }
        catch (Exception ex) when (ex is ArgumentException or JsonException)
        {
            return new SetToolInfoResponse { Success = false, Message = ex.Message };
        }

        return new SetToolInfoResponse { Success = true, Message = $"Tool slot {id} updated." };
    }

    public InvokeSchedulerCommandResponse InvokeScheduler(Guid leaseId, InvokeSchedulerCommandRequest request)
    {
        EnsureLease(leaseId);
        // A missing or invalid name becomes empty and is rejected as an unknown command below;
        // surrounding spaces are trimmed before matching.
        var commandName = request.IsValid.Command_name ? request.Command_name?.Trim() ?? string.Empty : string.Empty;
        // Without a caller id a fresh "mock-" id is made, so every response and log line carries
        // one.
        var commandId = request.IsValid.Command_id && !string.IsNullOrWhiteSpace(request.Command_id)
            ? request.Command_id
            : $"mock-{Guid.NewGuid():N}";
        // Parsed outside the lock; root refers into this document, which stays alive until the
        // method returns, after the command has read it.
        using var payload = ParsePayload(request.IsValid.Payload_json ? request.Payload_json : null);
        var root = payload?.RootElement;

        CommandOutcome outcome;
        string resultJson;
        lock (_gate)
        {
            var now = _timeProvider.GetUtcNow();
            // Phase ends that have passed are applied first, so a command sees the current phase;
            // a pause sent after machining has already run out is rejected because the machine is
            // Completed.
            Advance(now);
            outcome = commandName switch
            {
                "start_task_plan" => StartTaskPlan(now, root, commandId),
                "pause" => Pause(now),
                "resume" => Resume(now),
                "stop" => Stop(now),
                "exit_preparation" => ExitPreparation(now),
                "start_reconstruction" => StartReconstruction(now, root, commandId),
                _ => CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_UNIMPLEMENTED, $"Unknown scheduler command '{commandName}'.")
            };
            // Built after the command inside the same lock, so the result shows the state the
            // command produced.
            resultJson = JsonSerializer.Serialize(new Dictionary<string, object?>
            {
                ["machine_state"] = MachineStateName,
                ["operational_state"] = OperationalStateCode,
                ["task_name"] = _task?.TaskName ?? string.Empty
            });
        }

        _logger.LogInformation(
            "Mock scheduler command {CommandName} ({CommandId}): accepted={Accepted} status={Status} {Message}",
            commandName,
            commandId,
            outcome.Accepted,
            outcome.Status,
            outcome.Message);
        // Unless another thread is already draining, subscribers receive the telemetry for this
        // change before the response returns.
        PublishPending();
        return new InvokeSchedulerCommandResponse
        {
            Accepted = outcome.Accepted,
            Status = outcome.Status,
            Message = outcome.Message,
            Result = resultJson,
            Handler_path = $"mock/scheduler/{commandName}",
            Command_id = commandId
        };
    }

    public GetMachineStateResponse GetMachineState(Guid leaseId)
    {
        EnsureLease(leaseId);
        // Runs before the lock, so phase changes reach subscribers before the snapshot is handed
        // back.
        PublishPending();
        lock (_gate)
        {
            return new GetMachineStateResponse
            {
                Success = true,
                Message = "ok",
                Snapshot = BuildSnapshot(_timeProvider.GetUtcNow())
            };
        }
    }

    /// <summary>
    /// Only a finished reconstruction answers Success with its result JSON; otherwise the message
    /// says why there is no result yet, which ReconstructionService reports as retryable.
    /// </summary>
    public SyncReconstructionResultResponse GetReconstructionResult(Guid leaseId, SyncReconstructionResultRequest request)
    {
        EnsureLease(leaseId);
        if (!_options.IsReconstructionEnabled)
        {
            return new SyncReconstructionResultResponse { Success = false, Message = "Reconstruction is not supported by this mock device." };
        }

        PublishPending();
        // Setup 0 is the default for a missing index; reconstructions start only at setup 1, so
        // that index always answers that none has been started.
        var setupIndex = request.IsValid.Setup_idx ? request.Setup_idx ?? 0 : 0;
        lock (_gate)
        {
            if (!_reconstructions.TryGetValue(setupIndex, out var record))
            {
                return new SyncReconstructionResultResponse
                {
                    Success = false,
                    Message = $"No reconstruction has been started for setup {setupIndex}."
                };
            }

            // A cancelled run falls to the last arm and answers its stored error; progress is
            // formatted with the invariant culture and no decimals, for example 42%.
            return record.State switch
            {
                MockReconstructionState.Ready when record.Artifact is not null => new SyncReconstructionResultResponse
                {
                    Success = true,
                    Message = record.Artifact.ResultJson
                },
                MockReconstructionState.Pending or MockReconstructionState.Running => new SyncReconstructionResultResponse
                {
                    Success = false,
                    Message = string.Create(
                        CultureInfo.InvariantCulture,
                        $"Reconstruction for setup {setupIndex} is still running ({ReconstructionProgress(_timeProvider.GetUtcNow()):0}%).")
                },
                _ => new SyncReconstructionResultResponse
                {
                    Success = false,
                    Message = string.IsNullOrWhiteSpace(record.Error)
                        ? $"Reconstruction for setup {setupIndex} ended without a result."
                        : record.Error
                }
            };
        }
    }

    public RequestFileTransferResponse CreateTaskUploadTicket(Guid leaseId, RequestFileTransferRequest request)
    {
        EnsureLease(leaseId);
        if (!_capabilities.TaskPackage)
        {
            return new RequestFileTransferResponse { Success = false, Message = "Task packages are not supported by this mock device." };
        }

        return _store.CreateTicket(request);
    }

    public FileTransferResult UploadTaskPackage(Guid leaseId, FileTransferTicket ticket, string localPath)
    {
        EnsureLease(leaseId);
        if (!_capabilities.TaskPackage)
        {
            throw new NotSupportedException("Task packages are not supported by this mock device.");
        }

        // The upload runs outside _gate, so a slow copy does not hold up publication; only the due
        // flag is set under the lock.
        var result = _store.Upload(ticket, localPath);
        lock (_gate)
        {
            // Storage use is part of device_info.
            _deviceInfoDue = true;
        }

        PublishPending();
        return result;
    }

    /// <summary>
    /// The current plan is the task last started, else the package uploaded last.
    /// </summary>
    public GetCurrentTaskPlanInfoResponse GetCurrentTaskPlanInfo(Guid leaseId)
    {
        EnsureLease(leaseId);
        PublishPending();
        MockTaskPackage? package;
        lock (_gate)
        {
            package = _capabilities.TaskPackage ? _task ?? _store.List().LastOrDefault() : null;
        }

        // Example: a package with 3 setups gives Setup_names "Setup 1" to "Setup 3"; without a
        // package the scenario's count is used, at least 1.
        var setupTotal = (uint)Math.Max(1, package?.SetupCount ?? _scenario.SetupCount);
        return new GetCurrentTaskPlanInfoResponse
        {
            Success = package is not null,
            Message = package is not null
                ? "ok"
                : _capabilities.TaskPackage
                    ? "No task package has been uploaded."
                    : "Task packages are not supported by this mock device.",
            Task_name = package?.TaskName ?? string.Empty,
            Package_root = package?.PackageRoot ?? string.Empty,
            Preview_image_path = string.Empty,
            Est_seconds_total = package?.EstimatedSeconds ?? 0,
            Tool_check_available = true,
            Tool_check_passed = true,
            Tool_checks = [],
            Accessory_check_available = true,
            Accessory_check_passed = true,
            File_cooling_mode = 0,
            File_dust_collection_required = false,
            Machine_dust_collection_available = false,
            Machine_air_cooling_available = true,
            Machine_liquid_cooling_available = true,
            Missing_accessory_ids = [],
            Precheck_issue_flags = 0,
            Machine_tools = [],
            Process_type = [],
            Stock_type = [],
            Machining_speed = [],
            Setup_names = Enumerable.Range(1, (int)setupTotal).Select(index => $"Setup {index}").ToList(),
            Start_setup_index = 1,
            Setup_total = setupTotal
        };
    }

    public ListTaskPackagesResponse ListTaskPackages(Guid leaseId)
    {
        EnsureLease(leaseId);
        if (!_capabilities.TaskPackage)
        {
            return new ListTaskPackagesResponse
            {
                Success = false,
                Message = "Task packages are not supported by this mock device.",
                Task_package_root = MockTaskPackageStore.TaskPackageRoot,
                Tasks = []
            };
        }

        PublishPending();
        string? taskInUse;
        lock (_gate)
        {
            // A package is marked in use only while a task is preparing, running or paused; names
            // match ignoring case, and a null name matches none.
            taskInUse = ActiveOperation == MockActiveOperation.Machining ? _task?.TaskName : null;
        }

        return new ListTaskPackagesResponse
        {
            Success = true,
            Message = "ok",
            Task_package_root = MockTaskPackageStore.TaskPackageRoot,
            Tasks = _store.List().Select(package => new TaskPackageSummary
            {
                Task_id = package.TaskId,
                Task_name = package.TaskName,
                Package_root = package.PackageRoot,
                Preview_image_path = string.Empty,
                Est_seconds_total = package.EstimatedSeconds,
                Setup_preview_image_paths = [],
                In_use = string.Equals(package.TaskName, taskInUse, StringComparison.OrdinalIgnoreCase)
            }).ToList()
        };
    }

    /// <summary>
    /// Only a task in its preparation phase waits for this: a confirmation starts machining at
    /// once, a refusal leaves preparation.
    /// </summary>
    public ConfirmMachiningStartResponse ConfirmMachiningStart(Guid leaseId, ConfirmMachiningStartRequest request)
    {
        EnsureLease(leaseId);
        // An absent or invalid confirmed field counts as a refusal.
        var confirmed = request.IsValid.Confirmed && request.Confirmed == true;
        bool success;
        string message;
        lock (_gate)
        {
            var now = _timeProvider.GetUtcNow();
            Advance(now);
            // Both a confirmation and a refusal succeed while preparing; any other phase answers
            // INVALID_STATE and changes nothing.
            success = _phase == MachinePhase.Preparing;
            if (!success)
            {
                message = "No task is waiting for machining start confirmation.";
            }
            else if (confirmed)
            {
                BeginMachining(now);
                message = $"Machining of '{_task?.TaskName}' started.";
            }
            else
            {
                SetPhase(MachinePhase.Idle, now, now, "Machining start declined");
                message = "Machining start declined; preparation exited.";
            }
        }

        PublishPending();
        return new ConfirmMachiningStartResponse
        {
            Success = success,
            Message = message,
            Result_code = success ? (uint)dorrono_status_t.DORRONO_STATUS_OK : (uint)dorrono_status_t.DORRONO_STATUS_INVALID_STATE,
            Mismatch_tool_numbers = [],
            Missing_accessory_ids = [],
            Precheck_issue_flags = 0
        };
    }

    public DeviceInfoResponse HandleDeviceInfo(Guid leaseId, DeviceInfoRequest request)
    {
        EnsureLease(leaseId);
        // A missing operation is treated as a query.
        var operation = request.IsValid.Operation ? request.Operation ?? DeviceInfoOperationCodes.Query : DeviceInfoOperationCodes.Query;
        bool success;
        string message;
        GeneratedDeviceInfo info;
        lock (_gate)
        {
            if (operation == DeviceInfoOperationCodes.Query)
            {
                (success, message) = (true, "ok");
            }
            else if (operation != DeviceInfoOperationCodes.Update)
            {
                (success, message) = (false, $"Unknown device info operation {operation}.");
            }
            else
            {
                var name = request.IsValid.Device_name ? request.Device_name?.Trim() : null;
                // The trimmed name must be 1 to 64 characters; a rejected update keeps the old
                // name, and the returned info still shows it.
                if (string.IsNullOrEmpty(name) || name.Length > 64)
                {
                    (success, message) = (false, "Device name must be 1 to 64 characters.");
                }
                else
                {
                    _deviceName = name;
                    _deviceInfoDue = true;
                    (success, message) = (true, "Device name updated.");
                }
            }

            // Built after any update, so the response already carries the new name.
            info = BuildDeviceInfo(_timeProvider.GetUtcNow());
        }

        PublishPending();
        return new DeviceInfoResponse { Success = success, Message = message, Info = info };
    }

    /// <summary>
    /// The main light and the two coolers take "on", "off" and "set_percent" with
    /// {"percent_x10000":n}; the result is the device's status list after the action.
    /// </summary>
    public ExecutePeripheralActionResponse ExecutePeripheralAction(Guid leaseId, ExecutePeripheralActionRequest request)
    {
        EnsureLease(leaseId);
        // A missing device id becomes empty, which matches no device and is answered as unknown.
        var deviceId = request.IsValid.Device_id ? request.Device_id ?? string.Empty : string.Empty;
        var actionId = request.IsValid.Action_id ? request.Action_id ?? string.Empty : string.Empty;
        var argsJson = request.IsValid.Args_json ? request.Args_json : null;
        string? error = null;
        string resultJson = "[]";
        lock (_gate)
        {
            if (!_peripherals.TryGetValue(deviceId, out var state))
            {
                error = $"Unknown peripheral device '{deviceId}'.";
            }
            else
            {
                switch (actionId)
                {
                    case "on":
                        state.Enabled = true;
                        // Switching on keeps a previous level, so off then on restores it; a
                        // device left at 0 comes back at full strength.
                        state.PercentX10000 = state.PercentX10000 > 0 ? state.PercentX10000 : FullPercentX10000;
                        break;
                    case "off":
                        state.Enabled = false;
                        break;
                    // The guarded case runs only when the arguments parse; otherwise the plain
                    // set_percent case below reports the error. Setting 0 also switches the device
                    // off.
                    case "set_percent" when TryReadPercentX10000(argsJson, out var percentX10000):
                        state.PercentX10000 = percentX10000;
                        state.Enabled = percentX10000 > 0;
                        break;
                    case "set_percent":
                        error = $"set_percent needs percent_x10000 between 0 and {FullPercentX10000}.";
                        break;
                    default:
                        error = $"Unknown action '{actionId}' for peripheral '{deviceId}'.";
                        break;
                }

                if (error is null)
                {
                    // Any successful action on a device other than the main light, off included,
                    // makes that cooler the one cooling_status reports.
                    if (deviceId != MainLightService.DefaultDeviceId)
                    {
                        _coolingDeviceId = deviceId;
                    }

                    _peripheralDue = _telemetryDue = true;
                }

                // Also sent on a failed action for a known device, showing its unchanged state; an
                // unknown device answers "[]".
                resultJson = SerializeStatuses(state, null);
            }
        }

        PublishPending();
        return new ExecutePeripheralActionResponse
        {
            Success = error is null,
            Message = error ?? "ok",
            Result_json = resultJson
        };
    }

    /// <summary>
    /// Answers [{"status_id":…,"value":…}] for the requested ids (all when none are named);
    /// unknown ids are left out.
    /// </summary>
    public GetPeripheralValuesResponse GetPeripheralValues(Guid leaseId, GetPeripheralValuesRequest request)
    {
        EnsureLease(leaseId);
        var deviceId = request.IsValid.Device_id ? request.Device_id ?? string.Empty : string.Empty;
        // Null or an empty list selects every status; see SerializeStatuses.
        var statusIds = request.IsValid.Status_ids ? request.Status_ids : null;
        lock (_gate)
        {
            if (!_peripherals.TryGetValue(deviceId, out var state))
            {
                return new GetPeripheralValuesResponse
                {
                    Success = false,
                    Message = $"Unknown peripheral device '{deviceId}'.",
                    Statuses_json = "[]"
                };
            }

            return new GetPeripheralValuesResponse
            {
                Success = true,
                Message = "ok",
                Statuses_json = SerializeStatuses(state, statusIds)
            };
        }
    }

    /// <summary>
    /// The latest payload of each topic is replayed to a new raw subscriber, as a retained topic
    /// would be.
    /// </summary>
    public IDisposable SubscribeRaw(
        Guid leaseId,
        string messageName,
        dorrono_topic_route_scope_t routeScope,
        Action<string, byte[]> callback)
    {
        EnsureLease(leaseId);
        return _bus.SubscribeRaw(messageName, routeScope, callback, replayLatest: true);
    }

    public IDisposable Subscribe<TMessage>(Guid leaseId, Action<TMessage> callback)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        EnsureLease(leaseId);
        return _bus.Subscribe(callback);
    }

    public void Dispose()
    {
        lock (_gate)
        {
            // A second Dispose returns here, so the timer and bus are disposed once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _leases.Clear();
        }

        // Disposed outside _gate; a tick that enters PublishPending afterwards returns at the
        // _disposed check.
        _timer.Dispose();
        _bus.Dispose();
    }

    private void EnsureLease(Guid leaseId)
    {
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            // Throws InvalidOperationException for a lease never attached or already detached;
            // after Dispose the disposed check throws first.
            if (!_leases.Contains(leaseId))
            {
                throw new InvalidOperationException("Mock device session lease is not attached.");
            }
        }
    }

    private void OnTick()
    {
        try
        {
            PublishPending();
        }
        catch (Exception ex)
        {
            // A timer callback must not throw; the next tick tries again.
            _logger.LogWarning(ex, "Mock machine runtime tick failed.");
        }
    }

    /// <summary>
    /// Moves the machine to the present and publishes every topic that a change or its interval
    /// makes due.
    /// </summary>
    private void PublishPending()
    {
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }

            var now = _timeProvider.GetUtcNow();
            Advance(now);
            foreach (var publish in CollectDuePublications(now))
            {
                // Queued under the lock, so messages from concurrent passes keep the order in
                // which their state was read.
                _outbox.Enqueue(publish);
            }
        }

        // Runs without the lock; if another thread is draining, this call returns at once and that
        // thread delivers these messages.
        DrainOutbox();
    }

    /// <summary>
    /// One thread at a time delivers the outbox in order, holding no lock while a subscriber runs;
    /// a thread that finds another draining leaves its messages to it, so a subscriber that calls
    /// back in, or waits on a thread that does, never deadlocks.
    /// </summary>
    private void DrainOutbox()
    {
        // Example: thread A finds the queue empty and is about to clear the flag when B enqueues
        // and fails this exchange; A's check after the release sees B's message and loops to take
        // the flag again.
        while (Interlocked.CompareExchange(ref _draining, 1, 0) == 0)
        {
            try
            {
                while (true)
                {
                    Action? publish;
                    lock (_gate)
                    {
                        if (!_outbox.TryDequeue(out publish))
                        {
                            break;
                        }
                    }

                    // If a subscriber throws, finally still clears the flag and the exception
                    // leaves this method; the rest of the queue waits for the next pass, such as
                    // the next tick.
                    publish();
                }
            }
            finally
            {
                Volatile.Write(ref _draining, 0);
            }

            // A message queued between the last dequeue and the release is picked up here.
            lock (_gate)
            {
                if (_outbox.Count == 0)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Must run under _gate: it reads and clears the due flags and builds messages from the shared
    /// state.
    /// </summary>
    private List<Action> CollectDuePublications(DateTimeOffset now)
    {
        var publications = new List<Action>();
        // Nothing is built while no session is attached; the flags stay set until one attaches.
        if (_leases.Count == 0)
        {
            return publications;
        }

        // Example with a 100 ms tick: a 1000 ms interval is due once 950 ms have passed, so a tick
        // arriving at 990 ms still publishes instead of waiting until 1100 ms.
        if (_telemetryDue || IsIntervalDue(now, _lastTelemetryAt, _scenario.TelemetryIntervalMs))
        {
            _telemetryDue = false;
            // The time of this pass, not the interval boundary, becomes the new base, so a late
            // tick shifts the following ones.
            _lastTelemetryAt = now;
            var machineStatus = BuildMachineStatus(now);
            var taskStatus = BuildCurrentTaskStatus(now);
            var spindle = BuildSpindleFeedback(now);
            var movement = BuildMovementFeedback(now);
            var cooling = BuildCoolingStatus(now);
            var accessories = BuildAccessoryReadiness(now);
            // The closures carry messages built now, under the lock, so delivery later sends the
            // state as it was when collected.
            publications.Add(() => PublishTopic(machineStatus));
            publications.Add(() => PublishTopic(taskStatus));
            publications.Add(() => PublishTopic(spindle));
            publications.Add(() => PublishTopic(movement));
            publications.Add(() => PublishTopic(cooling));
            publications.Add(() => PublishTopic(accessories));
            // Null until a reconstruction has started, and again after a reset.
            if (BuildReconstructionStatus(now) is { } reconstructionStatus)
            {
                publications.Add(() => PublishTopic(reconstructionStatus));
            }
        }

        if (_peripheralDue || IsIntervalDue(now, _lastPeripheralAt, _scenario.PeripheralStatusIntervalMs))
        {
            _peripheralDue = false;
            _lastPeripheralAt = now;
            var peripheralStatus = BuildPeripheralStatus(now);
            publications.Add(() => PublishTopic(peripheralStatus));
        }

        // device_info has no interval; it goes out only when attaching, an upload or a rename sets
        // its flag.
        if (_deviceInfoDue)
        {
            _deviceInfoDue = false;
            var deviceInfo = BuildDeviceInfo(now);
            publications.Add(() => PublishTopic(deviceInfo));
        }

        // The completed cloud goes out once; by then the phase has left Reconstructing, so
        // interval clouds stop with it.
        if (_pendingPointCloud is { } finalCloud)
        {
            _pendingPointCloud = null;
            publications.Add(() => _bus.PublishRaw(PointCloudTopicName, finalCloud, replayable: true));
        }
        else if (_phase == MachinePhase.Reconstructing &&
                 _capabilities.PointCloud &&
                 IsIntervalDue(now, _lastPointCloudAt, _scenario.PointCloudIntervalMs))
        {
            _lastPointCloudAt = now;
            var cloud = MockPointCloudFactory.CreatePayload(ReconstructionProgress(now));
            publications.Add(() => _bus.PublishRaw(PointCloudTopicName, cloud, replayable: true));
        }

        return publications;
    }

    /// <summary>
    /// Half a tick of slack keeps a timer that fires a little early from skipping a whole period.
    /// </summary>
    private bool IsIntervalDue(DateTimeOffset now, DateTimeOffset last, int intervalMs)
        => intervalMs > 0 && now - last >= TimeSpan.FromMilliseconds(intervalMs) - _tick / 2;

    /// <summary>
    /// Raw subscribers get the message's own payload bytes (JSON for these topics), typed
    /// subscribers the object.
    /// </summary>
    private void PublishTopic<TMessage>(TMessage message)
        where TMessage : class, IDorronoTopicMessage<TMessage>
    {
        // The raw payload goes out before the typed object, so raw subscribers of a topic receive
        // it first.
        _bus.PublishRaw(TMessage.DorronoMessageName, message.ToDorronoPayloadBytes(), replayable: true);
        _bus.Publish(message);
    }

    /// <summary>
    /// Runs every phase end that lies in the past; each next phase starts when the previous one
    /// was due, so a large clock step still passes through every phase.
    /// </summary>
    private void Advance(DateTimeOffset now)
    {
        while (true)
        {
            switch (_phase)
            {
                // Example: with a zero initialization duration the phase ends when it starts, so
                // the next Advance, already the one in PublishPending after AttachSession, makes
                // the machine Idle and initialized.
                case MachinePhase.Initializing when now >= _phaseEndsAt:
                    _initialized = true;
                    SetPhase(MachinePhase.Idle, _phaseEndsAt, _phaseEndsAt, "Ready");
                    continue;
                // Preparation that is not confirmed or exited in time starts machining by itself
                // when its duration ends.
                case MachinePhase.Preparing when now >= _phaseEndsAt:
                    BeginMachining(_phaseEndsAt);
                    continue;
                // Example: 60 s of machining with 20 s done before a pause, resumed at t = 100 s
                // and read at t = 200 s: 20 + 100 ≥ 60, so the task completed at 100 + 40 = 140 s,
                // and the phase and usage totals use that time, not now.
                case MachinePhase.Machining when _machiningResumedAt is { } resumedAt &&
                                                  _machiningElapsed + (now - resumedAt) >= MachiningDuration:
                    var completedAt = resumedAt + (MachiningDuration - _machiningElapsed);
                    _machiningElapsed = MachiningDuration;
                    _machiningResumedAt = null;
                    _machiningCount++;
                    _machiningSeconds += MachiningDuration.TotalSeconds;
                    SetPhase(MachinePhase.Completed, completedAt, completedAt, $"Task '{_task?.TaskName}' completed");
                    continue;
                // Completion is stamped with the phase end rather than now, as in the other cases.
                case MachinePhase.Reconstructing when now >= _phaseEndsAt:
                    CompleteReconstruction(_phaseEndsAt);
                    SetPhase(MachinePhase.Idle, _phaseEndsAt, _phaseEndsAt, "Reconstruction completed");
                    continue;
            }

            // No case matched: the phase has no timed end or its end is still ahead.
            return;
        }
    }

    private void SetPhase(MachinePhase phase, DateTimeOffset startedAt, DateTimeOffset endsAt, string reason)
    {
        _logger.LogDebug("Mock machine {From} -> {To}: {Reason}", _phase, phase, reason);
        _phase = phase;
        _phaseStartedAt = startedAt;
        _phaseEndsAt = endsAt;
        // Every change raises the state revision and forces telemetry on the next pass; several
        // changes within one Advance still yield a single telemetry publication showing the last
        // phase.
        _stateRevision++;
        _telemetryDue = true;
    }

    private CommandOutcome StartTaskPlan(DateTimeOffset now, JsonElement? payload, string commandId)
    {
        if (!_capabilities.Machining)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_UNIMPLEMENTED, "Machining is not supported by this mock device.");
        }

        if (ActiveOperation != MockActiveOperation.None)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_INVALID_STATE, $"Machine is busy ({MachineStateName}).");
        }

        // Without a task name the package uploaded last is started.
        var taskName = ReadString(payload, "task_name", "taskName");
        var package = string.IsNullOrWhiteSpace(taskName) ? _store.List().LastOrDefault() : _store.Find(taskName);
        if (package is null)
        {
            return CommandOutcome.Reject(
                dorrono_status_t.DORRONO_STATUS_NOT_FOUND,
                string.IsNullOrWhiteSpace(taskName) ? "No task package has been uploaded." : $"Task package '{taskName}' was not found.");
        }

        // _task is set before the clamp below, so SetupTotal already uses this package's setup
        // count. Example: 4 setups and start_setup_index 9 gives 4; 0 gives 1.
        _task = package;
        // Serves as the active operation id while the task runs and as the work offset's operation
        // id.
        _taskCommandId = commandId;
        _startSetupIndex = (int)Math.Clamp(ReadUInt32(payload, "start_setup_index", "startSetupIndex") ?? 1, 1, SetupTotal);
        // Machining progress and the work offset start over and the execution epoch moves on, so
        // reports of the previous run are not mixed into this one.
        _machiningElapsed = TimeSpan.Zero;
        _machiningResumedAt = null;
        _workOffsetEstablished = false;
        _executionEpoch++;
        // The preparation includes homing, so it stands in for an initialization still running.
        _initialized = true;
        SetPhase(MachinePhase.Preparing, now, now + InitializationDuration, $"Preparing task '{package.TaskName}'");
        return CommandOutcome.Accept($"Task '{package.TaskName}' accepted; preparing.");
    }

    private void BeginMachining(DateTimeOffset at)
    {
        _machiningElapsed = TimeSpan.Zero;
        // Time counts from here, whether machining follows preparation's end or a confirmation;
        // the work offset counts as established from now on, with a new revision.
        _machiningResumedAt = at;
        _workOffsetEstablished = true;
        _workOffsetRevision++;
        SetPhase(MachinePhase.Machining, at, at + MachiningDuration, $"Machining task '{_task?.TaskName}'");
    }

    private CommandOutcome Pause(DateTimeOffset now)
    {
        if (_phase != MachinePhase.Machining || _machiningResumedAt is not { } resumedAt)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_INVALID_STATE, $"Nothing to pause ({MachineStateName}).");
        }

        // The running span is folded into _machiningElapsed, so progress freezes at its paused
        // value. Example: 15 s of a 60 s task reads 25%.
        _machiningElapsed += now - resumedAt;
        _machiningResumedAt = null;
        SetPhase(MachinePhase.Paused, now, now, "Paused");
        return CommandOutcome.Accept("Machining paused.");
    }

    private CommandOutcome Resume(DateTimeOffset now)
    {
        if (_phase != MachinePhase.Paused)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_INVALID_STATE, $"Nothing to resume ({MachineStateName}).");
        }

        // The phase end is set to now plus the remaining time; Advance itself measures completion
        // from _machiningElapsed and this resume time.
        _machiningResumedAt = now;
        SetPhase(MachinePhase.Machining, now, now + (MachiningDuration - _machiningElapsed), "Resumed");
        return CommandOutcome.Accept("Machining resumed.");
    }

    /// <summary>
    /// Stop ends whatever runs, a task or a reconstruction; on an idle machine it is a harmless
    /// no-op, as an operator's stop button is.
    /// </summary>
    private CommandOutcome Stop(DateTimeOffset now)
    {
        switch (ActiveOperation)
        {
            case MockActiveOperation.Machining:
                // Preparing and Paused have no running span; only a running task folds its time
                // in, and the task stays in _task, so later status still names it with its partial
                // progress.
                if (_machiningResumedAt is { } resumedAt)
                {
                    _machiningElapsed += now - resumedAt;
                    _machiningResumedAt = null;
                }

                SetPhase(MachinePhase.Idle, now, now, $"Task '{_task?.TaskName}' stopped");
                return CommandOutcome.Accept("Task stopped.");
            case MockActiveOperation.Reconstruction:
                // The record is kept as Cancelled with an error text, which
                // GetReconstructionResult and reconstruction_status then report.
                if (_reconstructionSetup is { } setup && _reconstructions.TryGetValue(setup, out var record))
                {
                    _reconstructions[setup] = record with
                    {
                        State = MockReconstructionState.Cancelled,
                        CompletedAtUtc = now,
                        Error = $"Reconstruction for setup {setup} was cancelled."
                    };
                }

                SetPhase(MachinePhase.Idle, now, now, "Reconstruction stopped");
                return CommandOutcome.Accept("Reconstruction stopped.");
            default:
                // Stop also acknowledges a completed task by returning the machine to Idle.
                if (_phase == MachinePhase.Completed)
                {
                    SetPhase(MachinePhase.Idle, now, now, "Idle");
                }

                return CommandOutcome.Accept("Machine is idle.");
        }
    }

    private CommandOutcome ExitPreparation(DateTimeOffset now)
    {
        if (_phase != MachinePhase.Preparing)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_INVALID_STATE, $"Machine is not preparing ({MachineStateName}).");
        }

        SetPhase(MachinePhase.Idle, now, now, "Preparation exited");
        return CommandOutcome.Accept("Preparation exited.");
    }

    /// <summary>
    /// Setups are numbered 1..Scenario.SetupCount (setup_id, default 1); a new run replaces the
    /// setup's previous result with a later generation.
    /// </summary>
    private CommandOutcome StartReconstruction(DateTimeOffset now, JsonElement? payload, string commandId)
    {
        if (!_options.IsReconstructionEnabled)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_UNIMPLEMENTED, "Reconstruction is not supported by this mock device.");
        }

        if (ActiveOperation != MockActiveOperation.None)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_INVALID_STATE, $"Machine is busy ({MachineStateName}).");
        }

        // The first present and readable of setup_id, setup_idx and setupId wins; none gives 1.
        // The range comes from SetupTotal, so once a task has been started it is that package's
        // setup count.
        var setupId = ReadUInt32(payload, "setup_id", "setup_idx", "setupId") ?? 1;
        if (setupId < 1 || setupId > SetupTotal)
        {
            return CommandOutcome.Reject(dorrono_status_t.DORRONO_STATUS_INVALID_ARGUMENT, $"setup_id must be between 1 and {SetupTotal}.");
        }

        // Example: a second run of setup 2 gets generation 2 and replaces the first run's record
        // and result.
        var generation = _reconstructions.TryGetValue(setupId, out var previous) ? previous.Generation + 1 : 1;
        _reconstructions[setupId] = new MockReconstructionRecord(
            setupId,
            ReadUInt32(payload, "setup_reconstruction_id") ?? 1,
            generation,
            commandId,
            MockReconstructionState.Running,
            now,
            null,
            null,
            string.Empty);
        _reconstructionSetup = setupId;
        // Reset so the first pass in the Reconstructing phase can publish a progress cloud without
        // waiting an interval.
        _lastPointCloudAt = DateTimeOffset.MinValue;
        // Reconstruction also marks the machine initialized, as task preparation does.
        _initialized = true;
        SetPhase(MachinePhase.Reconstructing, now, now + ReconstructionDuration, $"Reconstructing setup {setupId}");
        return CommandOutcome.Accept($"Reconstruction of setup {setupId} started.");
    }

    private void CompleteReconstruction(DateTimeOffset completedAt)
    {
        if (_reconstructionSetup is not { } setup || !_reconstructions.TryGetValue(setup, out var record))
        {
            return;
        }

        // Without the PointCloud capability the cloud is empty: the result JSON then has no points
        // and no final cloud is queued.
        var cloud = _capabilities.PointCloud ? MockPointCloudFactory.CreatePayload(100) : [];
        var artifact = new MockReconstructionArtifact(
            setup,
            record.ReconstructionId,
            record.Generation,
            cloud,
            CreateReconstructionResultJson(setup, cloud),
            completedAt);
        _reconstructions[setup] = record with
        {
            State = MockReconstructionState.Ready,
            CompletedAtUtc = completedAt,
            Artifact = artifact
        };
        _pendingPointCloud = cloud.Length > 0 ? cloud : null;
    }

    /// <summary>
    /// The result has the device's sync_reconstruction_result shape: one stock the size of the
    /// mock point cloud's block (metres), carrying that cloud as "points" with base64 data.
    /// </summary>
    private static string CreateReconstructionResultJson(uint setup, byte[] cloudPayload)
    {
        // Both poses in the result share this one translation and identity rotation.
        var pose = new Dictionary<string, object?>
        {
            ["translation"] = new Dictionary<string, object?> { ["x"] = 0.15, ["y"] = 0.1, ["z"] = 0.03 },
            ["rotation"] = new Dictionary<string, object?> { ["x"] = 0.0, ["y"] = 0.0, ["z"] = 0.0, ["w"] = 1.0 }
        };
        var stock = new Dictionary<string, object?>
        {
            ["id"] = 1,
            ["model_id"] = $"mock-stock-{setup}",
            ["geom_type"] = 4,
            ["geom_size"] = new[] { 0.1, 0.1, 0.03 },
            ["sku_code"] = string.Empty,
            ["fixture_ids"] = Array.Empty<uint>(),
            ["stock_corner_detected"] = true,
            ["completeness"] = 100,
            ["trans_worktable_stock"] = pose,
            ["trans_worktable_cam_program"] = pose
        };
        if (cloudPayload.Length > 0)
        {
            // The payload from MockPointCloudFactory is parsed back as a PointCloud2 message so
            // its fields can be copied into JSON, with the point bytes in base64.
            var cloud = Dorrono.GatewayRos.PointCloud2.Parser.ParseFrom(cloudPayload);
            stock["points"] = new Dictionary<string, object?>
            {
                ["header"] = new Dictionary<string, object?> { ["frame_id"] = cloud.Header?.FrameId ?? string.Empty },
                ["width"] = cloud.Width,
                ["height"] = cloud.Height,
                ["point_step"] = cloud.PointStep,
                ["row_step"] = cloud.RowStep,
                ["is_bigendian"] = cloud.IsBigendian,
                ["is_dense"] = cloud.IsDense,
                ["fields"] = cloud.Fields.Select(field => new Dictionary<string, object?>
                {
                    ["name"] = field.Name,
                    ["offset"] = field.Offset,
                    ["datatype"] = field.Datatype,
                    ["count"] = field.Count
                }).ToArray(),
                ["data"] = Convert.ToBase64String(cloud.Data.ToByteArray())
            };
        }

        // Dictionary keys are written as given, so the snake case names here reach the client
        // unchanged.
        return JsonSerializer.Serialize(new Dictionary<string, object?>
        {
            ["ret"] = 0,
            ["setup_idx"] = setup,
            ["stock_model_id"] = $"mock-stock-{setup}",
            ["stocks"] = new[] { stock },
            ["fixtures"] = Array.Empty<object>()
        });
    }

    private void ResetState(DateTimeOffset now)
    {
        _logger.LogInformation("Mock machine state reset after the last session detached.");
        // The machining counters, revisions and boot id are not reset, so usage statistics and
        // revision numbers keep rising across a reset.
        _reconstructions.Clear();
        _reconstructionSetup = null;
        _pendingPointCloud = null;
        _task = null;
        _taskCommandId = string.Empty;
        _machiningElapsed = TimeSpan.Zero;
        _machiningResumedAt = null;
        _workOffsetEstablished = false;
        _initialized = false;
        // The device name returns to the model name, the same default the constructor sets.
        _deviceName = _deviceInfo.Model;
        ResetPeripherals();
        SetPhase(MachinePhase.Idle, now, now, "Reset");
        // The store and magazine are reset after the phase change; an exception from the magazine
        // reset is logged and the rest of the reset stands.
        _store.Reset();
        try
        {
            _magazine.Reset();
        }
        catch (Exception ex)
        {
            // The slots stay as they were when the tool library cannot be read again.
            _logger.LogWarning(ex, "Mock tool library could not be reloaded.");
        }
    }

    private void ResetPeripherals()
    {
        // The main light starts on at full strength, both coolers off at 0, and air cooling is the
        // one reported.
        _peripherals[MainLightService.DefaultDeviceId] = new PeripheralState { Enabled = true, PercentX10000 = FullPercentX10000 };
        _peripherals[CoolingControlService.AirCoolingDeviceId] = new PeripheralState();
        _peripherals[CoolingControlService.LiquidCoolingDeviceId] = new PeripheralState();
        _coolingDeviceId = CoolingControlService.AirCoolingDeviceId;
    }

    private string MachineStateName => _phase switch
    {
        MachinePhase.Initializing => "initializing",
        MachinePhase.Preparing => "preparing",
        MachinePhase.Machining => "running",
        MachinePhase.Paused => "paused",
        MachinePhase.Completed => "completed",
        MachinePhase.Reconstructing => "reconstruction",
        _ => "idle"
    };

    /// <summary>
    /// The machine_status codes that the agent maps: 0 idle, 1 running, 2 paused, 5 completed, 8
    /// reconstruction.
    /// </summary>
    private uint OperationalStateCode => _phase switch
    {
        MachinePhase.Preparing or MachinePhase.Machining => 1,
        MachinePhase.Paused => 2,
        MachinePhase.Completed => 5,
        MachinePhase.Reconstructing => 8,
        _ => 0
    };

    private string StateReason => _phase switch
    {
        MachinePhase.Initializing => "Homing and self check",
        MachinePhase.Preparing => $"Preparing task '{_task?.TaskName}'",
        MachinePhase.Machining => $"Machining task '{_task?.TaskName}'",
        MachinePhase.Paused => $"Task '{_task?.TaskName}' paused",
        MachinePhase.Completed => $"Task '{_task?.TaskName}' completed",
        MachinePhase.Reconstructing => $"Reconstructing setup {_reconstructionSetup}",
        _ => "Ready"
    };

    /// <summary>
    /// Only an idle or completed machine may start machining, as machine_status reports.
    /// </summary>
    private bool MachineAvailable => _phase is MachinePhase.Idle or MachinePhase.Completed;

    private double MachiningFraction(DateTimeOffset now)
    {
        // Includes the running span while machining is counting; the clamp keeps the fraction
        // within 0 to 1 even if now passes the end before Advance runs, as in GetMachineState's
        // snapshot.
        var elapsed = _machiningElapsed + (_machiningResumedAt is { } resumedAt ? now - resumedAt : TimeSpan.Zero);
        return Math.Clamp(elapsed / MachiningDuration, 0, 1);
    }

    /// <summary>
    /// A phase with no length reads as complete. Example: a 4 s phase read 1 s after it started
    /// gives 0.25.
    /// </summary>
    private double PhaseFraction(DateTimeOffset now)
        => _phaseEndsAt <= _phaseStartedAt ? 1 : Math.Clamp((now - _phaseStartedAt) / (_phaseEndsAt - _phaseStartedAt), 0, 1);

    private double ReconstructionProgress(DateTimeOffset now)
    {
        if (_reconstructionSetup is not { } setup || !_reconstructions.TryGetValue(setup, out var record))
        {
            return 0;
        }

        // A cancelled record, or a running one outside the Reconstructing phase, reports 0.
        return record.State switch
        {
            MockReconstructionState.Ready => 100,
            MockReconstructionState.Running when _phase == MachinePhase.Reconstructing => 100 * PhaseFraction(now),
            _ => 0
        };
    }

    /// <summary>
    /// Setups from start_setup_index to the last share the machining time equally.
    /// </summary>
    private (uint SetupIndex, uint Offset, uint Span) CurrentSetup(double fraction)
    {
        // Example: 4 setups starting at setup 2 give a span of 3; fraction 0.5 gives offset 1,
        // setup 3; fraction 1 gives 3, capped to offset 2, setup 4.
        var span = (uint)Math.Max(1, (int)SetupTotal - _startSetupIndex + 1);
        var offset = Math.Min(span - 1, (uint)(fraction * span));
        return ((uint)_startSetupIndex + offset, offset, span);
    }

    private MachineStateSnapshot BuildSnapshot(DateTimeOffset now)
    {
        // The setup is derived from machining progress, so Active_block_path names the setup a
        // running task has reached.
        _snapshotRevision++;
        var (setupIndex, _, _) = CurrentSetup(MachiningFraction(now));
        return new MachineStateSnapshot
        {
            Schema_version = "1",
            Boot_id = _bootId,
            Snapshot_revision = _snapshotRevision,
            State_revision = _stateRevision,
            Transition_seq = _stateRevision,
            Generated_at_monotonic_ns = (ulong)_timeProvider.GetElapsedTime(_startTimestamp).Ticks * 100,
            Machine_state = MachineStateName,
            Process_state = ActiveOperation switch
            {
                MockActiveOperation.Machining => "machining",
                MockActiveOperation.Reconstruction => "reconstruction",
                _ => "none"
            },
            Idle_activity = _phase == MachinePhase.Initializing ? "homing" : "none",
            Preparation_activity = _phase == MachinePhase.Preparing ? "setup" : "none",
            Operation_phase = _phase switch
            {
                MachinePhase.Initializing => "homing",
                MachinePhase.Preparing => "preparation",
                MachinePhase.Machining => "machining",
                MachinePhase.Paused => "paused",
                MachinePhase.Completed => "done",
                MachinePhase.Reconstructing => "scanning",
                _ => "none"
            },
            Preflight_status = "passed",
            Preflight_report_revision = _executionEpoch,
            Active_operation_id = ActiveOperation switch
            {
                MockActiveOperation.Machining => _taskCommandId,
                MockActiveOperation.Reconstruction when _reconstructionSetup is { } setup && _reconstructions.TryGetValue(setup, out var record) => record.CommandId,
                _ => string.Empty
            },
            Active_job_id = _task?.TaskId ?? string.Empty,
            Active_job_revision = _executionEpoch,
            Machine_available = MachineAvailable,
            Position_trusted = _initialized,
            Rehome_required = false,
            Homing_self_check_completed = _initialized,
            State_reason = StateReason,
            Required_action = "none",
            Active_block_path = ActiveOperation == MockActiveOperation.Machining ? ["main", $"setup_{setupIndex}"] : [],
            Projection_valid = true,
            Fault_latched = false,
            Fault_revision = 0,
            Fault_code = string.Empty,
            Fault_message = string.Empty,
            Recovery_ready = true,
            Interaction_prompt = string.Empty,
            Interaction_media = string.Empty,
            Interaction_confirm_text = string.Empty,
            Interaction_cancel_text = string.Empty,
            Interaction_decision_service = string.Empty,
            Preparation_work_offset_established = _workOffsetEstablished,
            Preparation_work_offset_source = _workOffsetEstablished ? Source : string.Empty,
            Preparation_work_offset_revision = _workOffsetRevision,
            Centering_capabilities = new CenteringCapabilities { Auto_mask = 0, Semi_auto_mask = 0, Manual_mask = 0 },
            Preparation_work_offset_operation_id = _workOffsetEstablished ? _taskCommandId : string.Empty
        };
    }

    private MachineStatus BuildMachineStatus(DateTimeOffset now)
    {
        var fraction = MachiningFraction(now);
        var busy = ActiveOperation == MockActiveOperation.Machining;
        // Example: a running machine reports start not allowed with key "machine_running"; a
        // completed one allows a new start if machining is enabled.
        var startAllowed = MachineAvailable && _capabilities.Machining;
        return new MachineStatus
        {
            Header = CreateHeader("machine", now),
            Operational_state = OperationalStateCode,
            Total_lines = _task?.TotalGCodeLines ?? 0,
            Program_name = _task?.TaskName ?? string.Empty,
            Progress_percentage = _task is null ? 0f : (float)(100 * fraction),
            Status_messages = [StateReason],
            Current_tool = busy ? 1u : 0u,
            Machine_state_snapshot = BuildSnapshot(now),
            Machining_start_allowed = startAllowed,
            Machining_start_block_reason = startAllowed ? 0u : 1u,
            Machining_start_block_reason_key = startAllowed ? string.Empty : $"machine_{MachineStateName}"
        };
    }

    private CurrentTaskStatus BuildCurrentTaskStatus(DateTimeOffset now)
    {
        var fraction = MachiningFraction(now);
        // Operation_index and Operation_total count setups within this run from start_setup_index,
        // not absolute setup numbers.
        var (setupIndex, offset, span) = CurrentSetup(fraction);
        var estimate = _task?.EstimatedSeconds ?? 0;
        var totalLines = _task?.TotalGCodeLines ?? 0;
        var preparing = _phase == MachinePhase.Preparing;
        // Preparation progress is the phase fraction while preparing, 1 once machining has begun
        // and established the work offset, and 0 before then or after a reset.
        var preparationFraction = preparing ? PhaseFraction(now) : _workOffsetEstablished ? 1 : 0;
        return new CurrentTaskStatus
        {
            Task_name = _task?.TaskName ?? string.Empty,
            Operation_name = _task is null ? [] : [$"Setup {setupIndex}"],
            Est_time = estimate,
            Passed_time = estimate * fraction,
            Now_gcode_line = (int)Math.Round(totalLines * fraction),
            Total_line = totalLines,
            Operation_index = offset,
            Operation_total = _task is null ? 0u : span,
            // Setup here is the preparation before machining: step 0 is the request, step 1 the
            // preparation itself.
            Setup_progress_percent = 100 * preparationFraction,
            Setup_remaining_time_sec = preparing ? (_phaseEndsAt - now).TotalSeconds : 0,
            Setup_index = preparing ? 1u : 0u,
            Setup_total = _task is null ? 0u : 2u,
            Setup_operation_index = 0,
            Setup_operation_total = preparing ? 1u : 0u,
            Pic = string.Empty,
            Task_est_seconds_total = estimate
        };
    }

    private SpindleFeedback BuildSpindleFeedback(DateTimeOffset now)
    {
        // The angle turns minutes at 12 000 rpm into degrees: 1 ms is 0.2 revolution, so 72°;
        // temperature rises from 25 to 40 with machining progress.
        var spinning = _phase == MachinePhase.Machining;
        return new SpindleFeedback
        {
            Header = CreateHeader("spindle", now),
            Actual_speed_rpm = spinning ? SpindleSpeedRpm : 0,
            Actual_current = spinning ? 1.2 : 0,
            Target_speed_rpm = spinning ? SpindleSpeedRpm : 0,
            Target_current = spinning ? 1.2 : 0,
            Angle = spinning ? (now - _phaseStartedAt).TotalMinutes * SpindleSpeedRpm * 360 % 360 : 0,
            Temperature = 25 + 15 * MachiningFraction(now),
            Mode = spinning ? 1u : 0u,
            Debug = []
        };
    }

    /// <summary>
    /// While machining the tool circles the 100 mm block at a falling depth; otherwise it rests at
    /// the origin.
    /// </summary>
    private MovementFeedback BuildMovementFeedback(DateTimeOffset now)
    {
        var fraction = MachiningFraction(now);
        var moving = _phase == MachinePhase.Machining;
        // Eight laps over the whole task: fraction 0.125 completes one circle and puts the tool at
        // x = 40, y = 0 mm. The velocity vector is the circle's tangent at the feed rate.
        var angle = 2 * Math.PI * 8 * fraction;
        var x = ActiveOperation == MockActiveOperation.Machining ? 40 * Math.Cos(angle) : 0;
        var y = ActiveOperation == MockActiveOperation.Machining ? 40 * Math.Sin(angle) : 0;
        var z = ActiveOperation == MockActiveOperation.Machining ? -5 * fraction : 0;
        var lines = (uint)Math.Round((_task?.TotalGCodeLines ?? 0) * fraction);
        // Every axis reports homed once initialization, a task start or a reconstruction start has
        // set _initialized.
        var homed = _initialized ? 1u : 0u;
        return new MovementFeedback
        {
            Header = CreateHeader("machine", now),
            Feed_axis_x = x,
            Feed_axis_y = y,
            Feed_axis_z = z,
            Feed_axis_a = 0,
            Spindle_velocity = moving ? (int)SpindleSpeedRpm : 0,
            Finished_packet_index = lines,
            Completed_gcode_line = lines,
            Completed_line_number = (int)lines,
            Executing_gcode_line = moving ? lines + 1 : lines,
            Executing_line_number = (int)(moving ? lines + 1 : lines),
            Homing_status_x = homed,
            Homing_status_y = homed,
            Homing_status_z = homed,
            Homing_status_a = homed,
            Feed_axis_velocity_x = moving ? -FeedRateMmPerMin * Math.Sin(angle) : 0,
            Feed_axis_velocity_y = moving ? FeedRateMmPerMin * Math.Cos(angle) : 0,
            Feed_axis_velocity_z = 0,
            Actual_feed_rate = moving ? FeedRateMmPerMin : 0,
            Actual_feed_rate_valid = true
        };
    }

    /// <summary>
    /// The cooler last switched, as the CoolingControlType numbers (1 air, 2 liquid).
    /// </summary>
    private uint CoolingType => _coolingDeviceId == CoolingControlService.LiquidCoolingDeviceId ? (uint)CoolingControlType.Liquid : (uint)CoolingControlType.Air;

    /// <summary>
    /// Reports the cooler last switched.
    /// </summary>
    private CoolingStatus BuildCoolingStatus(DateTimeOffset now)
    {
        // Only the cooler last switched is read; the other cooler's state appears in
        // peripheral_status alone.
        var state = _peripherals[_coolingDeviceId];
        return new CoolingStatus
        {
            Header = CreateHeader("cooling", now),
            Cooling_type = CoolingType,
            State = state.Enabled ? 1u : 0u,
            Working = state.Enabled,
            Ready = true,
            Status_message = state.Enabled ? "on" : "off",
            Source = Source,
            Strength_percent_x10000 = (uint)state.PercentX10000
        };
    }

    private PeripheralStatus BuildPeripheralStatus(DateTimeOffset now)
    {
        var light = _peripherals[MainLightService.DefaultDeviceId];
        var air = _peripherals[CoolingControlService.AirCoolingDeviceId];
        var liquid = _peripherals[CoolingControlService.LiquidCoolingDeviceId];
        var cooling = _peripherals[_coolingDeviceId];
        return new PeripheralStatus
        {
            Header = CreateHeader("peripherals", now),
            Main_light_available = true,
            Main_light_enabled = light.Enabled,
            Main_light_level = light.Percent,
            Air_cooling_available = true,
            Air_cooling_enabled = air.Enabled,
            Air_cooling_level = air.Percent,
            Liquid_cooling_available = true,
            Liquid_cooling_enabled = liquid.Enabled,
            Liquid_cooling_level = liquid.Percent,
            Cooling_type = CoolingType,
            Cooling_state = cooling.Enabled ? 1u : 0u,
            Cooling_level = cooling.Percent
        };
    }

    private AccessoryReadiness BuildAccessoryReadiness(DateTimeOffset now)
    {
        return new AccessoryReadiness
        {
            Header = CreateHeader("accessories", now),
            Overall_state = 1,
            Ready = true,
            Matched = true,
            Accessories =
            [
                new AccessoryStatus
                {
                    Accessory_id = "probe",
                    Display_name = "Probe",
                    Required = false,
                    Installed = true,
                    Connected = true,
                    Matched = true,
                    Ready = true,
                    Status_message = "ready"
                }
            ],
            Status_message = "All accessories are ready.",
            Source = Source
        };
    }

    private ReconstructionStatus? BuildReconstructionStatus(DateTimeOffset now)
    {
        if (_reconstructionSetup is not { } setup || !_reconstructions.TryGetValue(setup, out var record))
        {
            return null;
        }

        // State is the record's enum value as a number; Result_code is 0 for a running or ready
        // run and 1 otherwise, as for a cancelled one.
        return new ReconstructionStatus
        {
            Header = CreateHeader("reconstruction", now),
            State = (uint)record.State,
            Stage = record.State == MockReconstructionState.Running ? 1u : 0u,
            Progress_percentage = (float)ReconstructionProgress(now),
            Setup_id = setup,
            Source = Source,
            Result_code = record.State is MockReconstructionState.Ready or MockReconstructionState.Running ? 0ul : 1ul,
            Message = record.State switch
            {
                MockReconstructionState.Ready => "Reconstruction completed.",
                MockReconstructionState.Running => "Reconstruction running.",
                _ => record.Error
            },
            Operation_id = record.CommandId
        };
    }

    private GeneratedDeviceInfo BuildDeviceInfo(DateTimeOffset now)
    {
        // Storage use is the summed size on disk of the stored packages; a package whose file is
        // gone counts nothing.
        var storageUsed = _store.List()
            .Select(package => new FileInfo(package.StoredPath))
            .Where(file => file.Exists)
            .Sum(file => file.Length);
        return new GeneratedDeviceInfo
        {
            Device_name = _deviceName,
            Model = _deviceInfo.Model,
            Serial_number = _deviceInfo.SerialNumber,
            Mac_address = "02:00:00:00:00:01",
            Storage_used_bytes = (ulong)storageUsed,
            Storage_total_bytes = StorageTotalBytes,
            X_max_travel_mm = 200,
            Y_max_travel_mm = 200,
            Z_max_travel_mm = 100,
            Usage_stats = new DeviceUsageStats
            {
                Total_machining_time_seconds = (ulong)_machiningSeconds,
                Machining_count = _machiningCount,
                Standby_time_seconds = (ulong)Math.Max(0, (now - _startedAtUtc).TotalSeconds - _machiningSeconds)
            }
        };
    }

    private static RosHeader CreateHeader(string frameId, DateTimeOffset now)
    {
        // Header times are Unix time: whole seconds, plus the leftover 100 ns ticks scaled to
        // nanoseconds. Example: a remainder of 2 500 000 ticks gives 250 000 000 ns.
        var unixTicks = now.UtcTicks - DateTimeOffset.UnixEpoch.UtcTicks;
        return new RosHeader
        {
            Frame_id = frameId,
            Stamp = new RosTime
            {
                Sec = (int)(unixTicks / TimeSpan.TicksPerSecond),
                Nanosec = (uint)(unixTicks % TimeSpan.TicksPerSecond * 100)
            }
        };
    }

    private static string SerializeStatuses(PeripheralState state, IReadOnlyCollection<string>? statusIds)
    {
        // percent is whole percent by integer division, for example 1_000_000 gives 100;
        // percent_x10000 carries the exact value.
        var all = new (string Id, object? Value)[]
        {
            ("online", true),
            ("enabled", state.Enabled),
            ("percent", state.PercentX10000 / 10_000),
            ("percent_x10000", state.PercentX10000),
            ("action_state", "idle")
        };
        // A null or empty statusIds list returns all five statuses; unknown ids match nothing and
        // are simply absent.
        return JsonSerializer.Serialize(all
            .Where(status => statusIds is null || statusIds.Count == 0 || statusIds.Contains(status.Id))
            .Select(status => new Dictionary<string, object?> { ["status_id"] = status.Id, ["value"] = status.Value }));
    }

    private static bool TryReadPercentX10000(string? argsJson, out int percentX10000)
    {
        percentX10000 = 0;
        if (string.IsNullOrWhiteSpace(argsJson))
        {
            return false;
        }

        using var args = ParsePayload(argsJson);
        // Accepts only a JSON number that fits an int and lies between 0 and 1_000_000; a string
        // such as "500000", a fraction or 1_500_000 fails.
        return args is not null &&
               args.RootElement.TryGetProperty("percent_x10000", out var value) &&
               value.ValueKind == JsonValueKind.Number &&
               value.TryGetInt32(out percentX10000) &&
               percentX10000 is >= 0 and <= FullPercentX10000;
    }

    private static string ErrorJson(string message)
        => JsonSerializer.Serialize(new Dictionary<string, string> { ["error"] = message });

    /// <summary>
    /// Null for a blank or non-object payload, so every command also works with "{}".
    /// </summary>
    private static JsonDocument? ParsePayload(string? json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }

        // Malformed JSON is caught and also gives null, so a command with a broken payload runs
        // with its defaults.
        try
        {
            var document = JsonDocument.Parse(json);
            if (document.RootElement.ValueKind == JsonValueKind.Object)
            {
                return document;
            }

            document.Dispose();
        }
        catch (JsonException)
        {
        }

        return null;
    }

    private static string? ReadString(JsonElement? payload, params string[] names)
    {
        foreach (var name in names)
        {
            // Names are tried in order; a non-string or blank value is skipped so the next name
            // can supply the text.
            if (payload is { } root && root.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String)
            {
                var text = value.GetString()?.Trim();
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }

        return null;
    }

    private static uint? ReadUInt32(JsonElement? payload, params string[] names)
    {
        foreach (var name in names)
        {
            // A present but unreadable value, such as -1, 2.5 or "abc", is skipped like a missing
            // one, so the next name or the caller's default applies.
            if (payload is not { } root || !root.TryGetProperty(name, out var value))
            {
                continue;
            }

            if (value.ValueKind == JsonValueKind.Number && value.TryGetUInt32(out var number))
            {
                return number;
            }

            // Numeric strings are accepted too, read with the invariant culture: "3" gives 3.
            if (value.ValueKind == JsonValueKind.String &&
                uint.TryParse(value.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
        }

        return null;
    }

    /// <summary>
    /// A mutable class held by reference in _peripherals, so ExecutePeripheralAction changes the
    /// stored device state in place.
    /// </summary>
    private sealed class PeripheralState
    {
        public bool Enabled { get; set; }

        public int PercentX10000 { get; set; }

        /// <summary>
        /// The level as a percent with fractions, used for the peripheral_status levels.
        /// </summary>
        public double Percent => PercentX10000 / 10_000.0;
    }

    /// <summary>
    /// Status carries the numeric dorrono_status_t code the scheduler response returns; Accept
    /// always uses DORRONO_STATUS_OK.
    /// </summary>
    private readonly record struct CommandOutcome(bool Accepted, uint Status, string Message)
    {
        public static CommandOutcome Accept(string message) => new(true, (uint)dorrono_status_t.DORRONO_STATUS_OK, message);

        public static CommandOutcome Reject(dorrono_status_t status, string message) => new(false, (uint)status, message);
    }
}
