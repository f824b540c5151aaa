/*
 * Carries a G-code upload's status, file name and remote path.
 */
namespace DORRONO.Embedded.LocalAgent.Contracts;

public sealed record GCodeUploadResponse(string Status, string FileName, string RemotePath);
