/*
 * Registers the HTTP routes under /api/program. There are two reads: one returns the current
 * program status, and the other pairs the last audited program command with the latest machine
 * status. There are also four command routes: start, pause, resume and stop. Each command route
 * binds a ProgramCommandRequest body and passes CommandEndpointResults.ExecuteQueuedAsync the
 * MachineCommandQueue and a command name. It also passes a delegate that sends the request's GCode
 * to the matching IProgramService method.
 */
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class ProgramEndpoints
{
    public static IEndpointRouteBuilder MapProgramEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var group = endpoints.MapGroup("/api/program");

        group.MapGet("/current", (ICurrentProgramStatusSource currentProgram)
            => Results.Ok(currentProgram.Current));

        group.MapGet("/last-command", (
            IProgramCommandAudit audit,
            ICurrentMachineStatusSource currentMachineStatus) =>
        {
            // The status snapshot is read once, so the program name, machine state and receive
            // time all come from the same object instead of from separate reads.
            var status = currentMachineStatus.CurrentMachineStatus;
            return Results.Ok(new ProgramCommandDiagnosticsResponse(
                audit.Last,
                status.ProgramName,
                status.MachineState,
                status.ReceivedAtUtc));
        });

        // The delegate uses the token that ExecuteQueuedAsync hands it, not the request's ct. The
        // helper therefore controls which cancellation applies once the command runs from the
        // queue.
        group.MapPost("/start", async (
            ProgramCommandRequest request,
            IProgramService programService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
            await CommandEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "program.start",
                token => programService.StartAsync(request.GCode, token),
                ct).ConfigureAwait(false));

        group.MapPost("/pause", async (
            ProgramCommandRequest request,
            IProgramService programService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
            await CommandEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "program.pause",
                token => programService.PauseAsync(request.GCode, token),
                ct).ConfigureAwait(false));

        group.MapPost("/resume", async (
            ProgramCommandRequest request,
            IProgramService programService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
            await CommandEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "program.resume",
                token => programService.ResumeAsync(request.GCode, token),
                ct).ConfigureAwait(false));

        group.MapPost("/stop", async (
            ProgramCommandRequest request,
            IProgramService programService,
            MachineCommandQueue queue,
            ILogger<CommandEndpointLogCategory> logger,
            CancellationToken ct) =>
            await CommandEndpointResults.ExecuteQueuedAsync(
                logger,
                queue,
                "program.stop",
                token => programService.StopAsync(request.GCode, token),
                ct).ConfigureAwait(false));

        // The builder that was passed in is returned so that further route mappings can be
        // chained.
        return endpoints;
    }
}
