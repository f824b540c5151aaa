namespace DORRONO.Embedded.Services;

/// <summary>
/// GCode 资产的托管边界：列表读、上传写、内容读。
/// 路径约束写进契约，实现层各自保证（SDK 不做 traversal 净化）。
/// </summary>
public interface IGCodeService
{
    /// <summary>枚举 GCode 文件名列表。</summary>
    Task<IReadOnlyList<string>> GetListAsync(CancellationToken ct = default);

    /// <summary>传入文件名 + 已打开的读流，托管层桥接到设备 write callback。</summary>
    Task<GCodeUploadResult> UploadAsync(string filename, Stream content, CancellationToken ct = default);

    /// <summary>读 GCode 文本内容。</summary>
    Task<string> GetContentAsync(string filename, CancellationToken ct = default);
}
