/*
 * Queries the connected embedded session for the machine's current state and turns the generated
 * response into result records. GetMachineStateAsync gets the session through the base class,
 * sends an empty GetMachineStateRequest inside ExecuteWithRequestTimeoutAsync, and passes the
 * reply to MapSnapshot and MapCenteringCapabilities. Throughout, a field is copied only when its
 * IsValid flag is set and becomes null otherwise, so callers can tell "not reported" apart from
 * false, zero or empty. 64-bit counters are returned as invariant-culture strings rather than
 * numbers.
 */
using System.Globalization;
using DORRONO.Embedded.Configuration;
using Dorrono;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class MachineStateService : EmbeddedSessionServiceBase, IMachineStateService
{
    /// <summary>
    /// No session is cached here; each call asks the state source again through
    /// GetConnectedSession, so a reconnected session is picked up on the next request.
    /// </summary>
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<MachineStateService> _logger;

    public MachineStateService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<MachineStateService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    public async Task<MachineStateQueryResult> GetMachineStateAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        // The same label goes to both the session lookup and the timeout wrapper, so both identify
        // the call the same way.
        const string operationName = "machine-state:get";

        // Checked before any session work, so an already cancelled token throws
        // OperationCanceledException without sending anything.
        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, operationName);
        // The caller's optional timeout is resolved once, and that same value is passed into
        // session.Call below.
        var requestTimeoutMs = GetRequestTimeoutMs(timeoutMs);
        // The lambda captures the session and the resolved timeout; the wrapper receives ct
        // separately, so the blocking Call itself is not handed the token.
        var response = await ExecuteWithRequestTimeoutAsync(
                operationName,
                ct,
                () => session.Call<GetMachineStateRequest, GetMachineStateResponse>(
                    new GetMachineStateRequest(),
                    requestTimeoutMs))
            .ConfigureAwait(false);

        // Snapshot needs both its validity flag and a non-null object. With the flag set but no
        // object, it is null, the same as when it is unreported.
        return new MachineStateQueryResult(
            Success: response.IsValid.Success ? response.Success : null,
            Message: response.IsValid.Message ? response.Message : null,
            Snapshot: response.IsValid.Snapshot && response.Snapshot is not null
                ? MapSnapshot(response.Snapshot)
                : null);
    }

    private static MachineStateSnapshotResult MapSnapshot(MachineStateSnapshot snapshot)
    {
        // For example, a valid State_revision of 18446744073709551615 becomes the string
        // "18446744073709551615", keeping the full ulong exactly. ActiveBlockPath is the one list:
        // flag set with a null list gives an empty array, and flag clear gives null.
        // CenteringCapabilities with its flag set can still end up null when the object is
        // missing.
        return new MachineStateSnapshotResult(
            SchemaVersion: snapshot.IsValid.Schema_version ? snapshot.Schema_version : null,
            BootId: snapshot.IsValid.Boot_id ? snapshot.Boot_id : null,
            SnapshotRevision: snapshot.IsValid.Snapshot_revision ? FormatUInt64(snapshot.Snapshot_revision) : null,
            StateRevision: snapshot.IsValid.State_revision ? FormatUInt64(snapshot.State_revision) : null,
            TransitionSeq: snapshot.IsValid.Transition_seq ? FormatUInt64(snapshot.Transition_seq) : null,
            GeneratedAtMonotonicNs: snapshot.IsValid.Generated_at_monotonic_ns ? FormatUInt64(snapshot.Generated_at_monotonic_ns) : null,
            MachineState: snapshot.IsValid.Machine_state ? snapshot.Machine_state : null,
            ProcessState: snapshot.IsValid.Process_state ? snapshot.Process_state : null,
            IdleActivity: snapshot.IsValid.Idle_activity ? snapshot.Idle_activity : null,
            PreparationActivity: snapshot.IsValid.Preparation_activity ? snapshot.Preparation_activity : null,
            OperationPhase: snapshot.IsValid.Operation_phase ? snapshot.Operation_phase : null,
            PreflightStatus: snapshot.IsValid.Preflight_status ? snapshot.Preflight_status : null,
            PreflightReportRevision: snapshot.IsValid.Preflight_report_revision ? FormatUInt64(snapshot.Preflight_report_revision) : null,
            ActiveOperationId: snapshot.IsValid.Active_operation_id ? snapshot.Active_operation_id : null,
            ActiveJobId: snapshot.IsValid.Active_job_id ? snapshot.Active_job_id : null,
            ActiveJobRevision: snapshot.IsValid.Active_job_revision ? FormatUInt64(snapshot.Active_job_revision) : null,
            MachineAvailable: snapshot.IsValid.Machine_available ? snapshot.Machine_available : null,
            PositionTrusted: snapshot.IsValid.Position_trusted ? snapshot.Position_trusted : null,
            RehomeRequired: snapshot.IsValid.Rehome_required ? snapshot.Rehome_required : null,
            HomingSelfCheckCompleted: snapshot.IsValid.Homing_self_check_completed ? snapshot.Homing_self_check_completed : null,
            StateReason: snapshot.IsValid.State_reason ? snapshot.State_reason : null,
            RequiredAction: snapshot.IsValid.Required_action ? snapshot.Required_action : null,
            ActiveBlockPath: snapshot.IsValid.Active_block_path ? snapshot.Active_block_path?.ToArray() ?? [] : null,
            ProjectionValid: snapshot.IsValid.Projection_valid ? snapshot.Projection_valid : null,
            FaultLatched: snapshot.IsValid.Fault_latched ? snapshot.Fault_latched : null,
            FaultRevision: snapshot.IsValid.Fault_revision ? FormatUInt64(snapshot.Fault_revision) : null,
            FaultCode: snapshot.IsValid.Fault_code ? snapshot.Fault_code : null,
            FaultMessage: snapshot.IsValid.Fault_message ? snapshot.Fault_message : null,
            RecoveryReady: snapshot.IsValid.Recovery_ready ? snapshot.Recovery_ready : null,
            CenteringCapabilities: snapshot.IsValid.Centering_capabilities
                ? MapCenteringCapabilities(snapshot.Centering_capabilities)
                : null,
            InteractionPrompt: snapshot.IsValid.Interaction_prompt ? snapshot.Interaction_prompt : null,
            InteractionMedia: snapshot.IsValid.Interaction_media ? snapshot.Interaction_media : null,
            InteractionConfirmText: snapshot.IsValid.Interaction_confirm_text ? snapshot.Interaction_confirm_text : null,
            InteractionCancelText: snapshot.IsValid.Interaction_cancel_text ? snapshot.Interaction_cancel_text : null,
            InteractionDecisionService: snapshot.IsValid.Interaction_decision_service ? snapshot.Interaction_decision_service : null,
            PreparationWorkOffsetEstablished: snapshot.IsValid.Preparation_work_offset_established
                ? snapshot.Preparation_work_offset_established
                : null,
            PreparationWorkOffsetSource: snapshot.IsValid.Preparation_work_offset_source ? snapshot.Preparation_work_offset_source : null,
            PreparationWorkOffsetRevision: snapshot.IsValid.Preparation_work_offset_revision ? FormatUInt64(snapshot.Preparation_work_offset_revision) : null,
            PreparationWorkOffsetOperationId: snapshot.IsValid.Preparation_work_offset_operation_id ? snapshot.Preparation_work_offset_operation_id : null);
    }

    /// <summary>
    /// Returns null for a null input, so a valid flag on an absent capabilities object yields null
    /// rather than an empty record. Otherwise each of the three masks follows the same per-field
    /// validity rule.
    /// </summary>
    private static CenteringCapabilitiesResult? MapCenteringCapabilities(CenteringCapabilities? capabilities)
    {
        if (capabilities is null)
        {
            return null;
        }

        return new CenteringCapabilitiesResult(
            AutoMask: capabilities.IsValid.Auto_mask ? capabilities.Auto_mask : null,
            SemiAutoMask: capabilities.IsValid.Semi_auto_mask ? capabilities.Semi_auto_mask : null,
            ManualMask: capabilities.IsValid.Manual_mask ? capabilities.Manual_mask : null);
    }

    /// <summary>
    /// Null stays null. InvariantCulture keeps the digits independent of the thread's current
    /// culture.
    /// </summary>
    private static string? FormatUInt64(ulong? value)
        => value?.ToString(CultureInfo.InvariantCulture);
}
