/*
 * Serves the agent's identity and run-time health as JSON: GetInfo reads the configured name and
 * version, and GetRuntimeHealth returns whatever RuntimeHealthService reports.
 */
using DORRONO.Embedded.Services;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class AgentEndpoints
{
    public static IResult GetInfo(
        IOptions<AgentOptions> options,
        IRuntimeMockOptionsAccessor mockOptions)
    {
        AgentOptions agentOptions = options.Value;
        // The third positional argument is a literal true on every call, whatever the options
        // hold.
        return TypedResults.Ok(new AgentInfoResponse(agentOptions.Name, agentOptions.Version, true)
        {
            // The run-time switch, so a "mock enable|disable" over the control pipe shows here too.
            MockDeviceEnabled = mockOptions.IsDeviceEnabled,
        });
    }

    public static IResult GetRuntimeHealth(RuntimeHealthService runtimeHealthService)
    {
        return TypedResults.Ok(runtimeHealthService.GetHealth());
    }
}
