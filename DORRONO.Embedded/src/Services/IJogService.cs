/*
 * Sends one jog move on a named axis with a step size and feed rate.
 */
namespace DORRONO.Embedded.Services;

public interface IJogService
{
    Task SendAsync(string axis, double stepSize, double feedRate, CancellationToken ct = default);
}
