namespace DORRONO.Embedded.Services;

/// <summary>
/// 按 config 路径创建会话。
/// </summary>
public interface IDorronoSessionFactory
{
    /// <summary>
    /// Each call returns a new session bound to the given SDK config path.
    /// </summary>
    IDorronoSdkSession Create(string sdkConfigPath);
}
