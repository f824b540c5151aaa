namespace DORRONO.Embedded.Services;

/// 对外接口专用：只暴露最近一次 reconstruction_algorithm 回包的原始 JSON。
/// 供 ReconstructionController 消费，不影响 IReconstructionService 其他实现。
public interface IRawReconstructionResultProvider
{
    /// <summary>
    /// Null until a reconstruction_algorithm reply has been received.
    /// </summary>
    string? RawResultJson { get; }
}
