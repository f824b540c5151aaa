using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.LocalAgent.Configuration;
using DORRONO.Embedded.LocalAgent.Contracts;
using DORRONO.Embedded.LocalAgent.Services;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.LocalAgent.Endpoints;

public static class AgentEndpoints
{
    public static IResult GetInfo(
        IOptions<AgentOptions> options,
        IOptions<MockOptions> mockOptions)
    {
        // The third constructor argument is always true here, so any response from this endpoint
        // carries it set.
        AgentOptions agentOptions = options.Value;
        return TypedResults.Ok(new AgentInfoResponse(agentOptions.Name, agentOptions.Version, true)
        {
            MockDeviceEnabled = mockOptions.Value.IsDeviceEnabled,
        });
    }

    public static IResult GetRuntimeHealth(RuntimeHealthService runtimeHealthService)
    {
        return TypedResults.Ok(runtimeHealthService.GetHealth());
    }
}
