/*
 * Registers the /api/machine route group, made of GET routes that return the latest status and
 * telemetry snapshots from injected sources, plus one POST that sets the cooling percent and one
 * PUT that renames the device. The write routes check their input in the handler. They then hand
 * the service call to DataEndpointResults.ExecuteQueuedAsync together with MachineCommandQueue.
 * The request's TimeoutMs goes both to the service and, when positive, to the queue as a TimeSpan.
 * The status route can re-check the current snapshot on request and rewrite its MachineStateQuery
 * with a validity flag and reason, rather than rejecting the call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class MachineEndpoints
{
    /// <summary>
    /// Returns the same builder it was given, so registration calls can be chained.
    /// </summary>
    public static IEndpointRouteBuilder MapMachineEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var machine = endpoints.MapGroup("/api/machine");

        machine.MapGet("/status", (
                [FromQuery] bool? refresh,
                [FromQuery] uint? timeoutMs,
                ICurrentMachineStatusSource machineStatus) =>
            {
                // Both branches answer 200. With refresh absent or false the snapshot is returned
                // as stored; with true a copy is returned whose MachineStateQuery carries IsValid
                // and a message, so a stale or missing state is reported in the body, not as an
                // error status.
                return refresh.GetValueOrDefault()
                    ? Results.Ok(ValidateMachineStatusSnapshot(machineStatus.CurrentMachineStatus, timeoutMs))
                    : Results.Ok(machineStatus.CurrentMachineStatus);
            })
            .Produces<CurrentMachineStatus>();

        machine.MapGet("/plan-task-status", (IDeviceTelemetrySnapshotSource telemetry) =>
        {
            return Results.Ok(telemetry.CurrentPlanTaskStatus);
        });

        machine.MapGet("/spindle-feedback", (IDeviceTelemetrySnapshotSource telemetry) =>
        {
            return Results.Ok(telemetry.CurrentSpindleFeedback);
        });

        machine.MapGet("/movement-feedback", (IDeviceTelemetrySnapshotSource telemetry) =>
        {
            return Results.Ok(telemetry.CurrentMovementFeedback);
        });

        machine.MapGet("/cooling-status", (IDeviceTelemetrySnapshotSource telemetry) =>
        {
            return Results.Ok(telemetry.CurrentCoolingStatus);
        });

        machine.MapGet("/peripheral-status", (IDeviceTelemetrySnapshotSource telemetry) =>
        {
            return Results.Ok(telemetry.CurrentPeripheralStatus);
        });

        machine.MapPost("/cooling/percent", async (
            CoolingControlRequest request,
            ICoolingControlService coolingControl,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // The checks run in this order and the first failure decides the reply, so a request
            // with neither cooling type nor percent only gets the cooling type error.
            if (!TryParseCoolingType(request.CoolingType, out var coolingType))
            {
                return Results.BadRequest(new { error = "coolingType must be 'air' or 'liquid'." });
            }

            if (request.Percent is null)
            {
                return Results.BadRequest(new { error = "percent is required." });
            }

            // Both bounds are inclusive: 0 and 100 pass, while -1 and 101 are rejected.
            if (request.Percent is < 0 or > 100)
            {
                return Results.BadRequest(new { error = "percent must be between 0 and 100." });
            }

            // Percent.Value is read inside the queued lambda, and the null check above guarantees
            // it has a value.
            return await DataEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "machine.cooling.percent",
                    token => coolingControl.SetPercentAsync(coolingType, request.Percent.Value, request.TimeoutMs, token),
                    result => Results.Ok(CoolingControlResponse.FromResult(result)),
                    ct,
                    ToQueueTimeout(request.TimeoutMs))
                .ConfigureAwait(false);
        });

        machine.MapPut("/device-name", async (
            DeviceNameUpdateRequest request,
            IDeviceInfoService deviceInfo,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
        {
            // The handler does no check on DeviceName before queuing, unlike the cooling route.
            return await DataEndpointResults.ExecuteQueuedAsync(
                    logger,
                    queue,
                    "machine.device-name.set",
                    token => deviceInfo.SetDeviceNameAsync(request.DeviceName, request.TimeoutMs, token),
                    result => Results.Ok(DeviceNameUpdateResponse.FromResult(result)),
                    ct,
                    ToQueueTimeout(request.TimeoutMs))
                .ConfigureAwait(false);
        });

        machine.MapGet("/accessory-readiness", (IDeviceTelemetrySnapshotSource telemetry) =>
        {
            return Results.Ok(telemetry.CurrentAccessoryReadiness);
        });

        return endpoints;
    }

    /// <summary>
    /// Matching ignores case and surrounding whitespace, and the numeric codes count as well as the
    /// names: " AIR " gives Air, "2" gives Liquid, and "3" or "" gives false.
    /// </summary>
    private static bool TryParseCoolingType(string? value, out CoolingControlType coolingType)
    {
        // The out parameter must be assigned on every path, including the early false return.
        coolingType = default;
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        switch (value.Trim().ToLowerInvariant())
        {
            case "air":
            case "1":
                coolingType = CoolingControlType.Air;
                return true;
            case "liquid":
            case "2":
                coolingType = CoolingControlType.Liquid;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A null or zero timeout both yield null, so 0 is treated the same as an absent value. For
    /// example, 1500 becomes 1.5 seconds.
    /// </summary>
    private static TimeSpan? ToQueueTimeout(uint? timeoutMs)
        => timeoutMs is > 0
            ? TimeSpan.FromMilliseconds(timeoutMs.Value)
            : null;

    /// <summary>
    /// Builds a record copy with a with-expression, so the stored status is not modified and only
    /// MachineStateQuery differs in the result.
    /// </summary>
    private static CurrentMachineStatus ValidateMachineStatusSnapshot(CurrentMachineStatus current, uint? timeoutMs)
    {
        var now = DateTimeOffset.UtcNow;
        var machineStateQuery = current.MachineStateQuery;
        var snapshot = machineStateQuery?.Snapshot;
        // The time falls back from the query's ReceivedAtUtc to the status's ReceivedAtUtc and
        // then to now. The validator rejects a null status time before its age check, so the
        // fallback to now never produces a falsely fresh result.
        var receivedAtUtc = machineStateQuery?.ReceivedAtUtc ?? current.ReceivedAtUtc ?? now;
        var isValid = TryValidateMachineStatusSnapshot(current, snapshot, receivedAtUtc, timeoutMs, now, out var message);

        return current with
        {
            MachineStateQuery = new MachineStateQuerySnapshot(
                isValid,
                message,
                "machine_status_topic",
                receivedAtUtc,
                snapshot)
        };
    }

    private static bool TryValidateMachineStatusSnapshot(
        CurrentMachineStatus current,
        MachineStateSnapshotResult? snapshot,
        DateTimeOffset receivedAtUtc,
        uint? timeoutMs,
        DateTimeOffset now,
        out string? message)
    {
        // The checks run from the broadest condition to the most specific, and the first failing
        // one supplies the message.
        if (!current.IsConnected)
        {
            message = "MachineStatus subscription is not connected.";
            return false;
        }

        if (current.ReceivedAtUtc is null)
        {
            message = "MachineStatus has not been received yet.";
            return false;
        }

        if (snapshot is null)
        {
            message = "MachineStatus machine_state_snapshot is not available.";
            return false;
        }

        if (string.IsNullOrWhiteSpace(snapshot.MachineState))
        {
            message = "MachineStatus machine_state_snapshot.machine_state is not available.";
            return false;
        }

        // The age check applies only when timeoutMs is positive. With 500, a snapshot received 800
        // ms ago fails. One exactly 500 ms old passes, because the comparison is strict.
        if (timeoutMs is > 0 && now - receivedAtUtc > TimeSpan.FromMilliseconds(timeoutMs.Value))
        {
            message = "MachineStatus machine_state_snapshot is older than timeoutMs.";
            return false;
        }

        message = null;
        return true;
    }
}
