/*
 * Describes an uploaded mock task package: where it is stored, its hash, and its estimated run
 * size.
 */
namespace DORRONO.Embedded.Mocks.Runtime;

internal sealed record MockTaskPackage(
    string TaskId,
    string TaskName,
    string OriginalFilename,
    string PackageRoot,
    string StoredPath,
    string Sha256,
    DateTimeOffset UploadedAtUtc,
    double EstimatedSeconds,
    int SetupCount,
    int TotalGCodeLines);
