/*
 * Holds the file name, task name and remote path of an uploaded task package.
 */
namespace DORRONO.Embedded.Services;

public sealed record TaskPackageUploadResult(
    string FileName,
    string TaskName,
    string RemotePath);
