/*
 * Defines an immutable positional record that carries one snapshot of the machine's state, from
 * boot and revision counters through process, fault, interaction and work-offset fields, as plain
 * values with no behaviour of its own.
 */
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.Encodings.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

/// <summary>
/// Revision, sequence and monotonic-time values are held as strings, and each flag is a nullable
/// bool, so a snapshot can leave a flag without a value; record equality compares fields by value,
/// but ActiveBlockPath compares by list reference, not contents.
/// </summary>
public sealed record MachineStateSnapshotResult(
    string SchemaVersion,
    string BootId,
    string SnapshotRevision,
    string StateRevision,
    string TransitionSeq,
    string GeneratedAtMonotonicNs,
    string MachineState,
    string ProcessState,
    string IdleActivity,
    string PreparationActivity,
    string OperationPhase,
    string PreflightStatus,
    string PreflightReportRevision,
    string ActiveOperationId,
    string ActiveJobId,
    string ActiveJobRevision,
    bool? MachineAvailable,
    bool? PositionTrusted,
    bool? RehomeRequired,
    bool? HomingSelfCheckCompleted,
    string StateReason,
    string RequiredAction,
    IReadOnlyList<string> ActiveBlockPath,
    bool? ProjectionValid,
    bool? FaultLatched,
    string FaultRevision,
    string FaultCode,
    string FaultMessage,
    bool? RecoveryReady,
    CenteringCapabilitiesResult CenteringCapabilities,
    string InteractionPrompt,
    string InteractionMedia,
    string InteractionConfirmText,
    string InteractionCancelText,
    string InteractionDecisionService,
    bool? PreparationWorkOffsetEstablished,
    string PreparationWorkOffsetSource,
    string PreparationWorkOffsetRevision,
    string PreparationWorkOffsetOperationId);
