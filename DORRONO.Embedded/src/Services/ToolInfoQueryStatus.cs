/*
 * Outcome of a tool-info query: success or a business error.
 */
namespace DORRONO.Embedded.Services;

public enum ToolInfoQueryStatus
{
    Success,
    BusinessError
}
