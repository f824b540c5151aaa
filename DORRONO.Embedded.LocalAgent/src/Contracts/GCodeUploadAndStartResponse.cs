/*
 * Carries a G-code upload's status, file name, remote path and start flag.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record GCodeUploadAndStartResponse(string Status, string FileName, string RemotePath, bool Started);
