/*
 * Request body carrying G-code text for a program command.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record ProgramCommandRequest(string GCode);
