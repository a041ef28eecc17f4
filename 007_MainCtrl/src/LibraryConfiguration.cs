/*
 * Process-wide settings singleton whose three flags select the cloud environment that
 * ApiRequestCreatorFactory builds requests for.
 */
namespace MainCtrl;

/// <summary>
/// ライブラリの構成情報を保持するクラスです。
/// </summary>
public class LibraryConfiguration
{
    static LibraryConfiguration _Instance = new LibraryConfiguration();

    /// <summary>
    /// LibraryConfigurationクラスのインスタンスを取得します。
    /// </summary>
    public static LibraryConfiguration GetInstance()
    {
        return _Instance;
    }

    private LibraryConfiguration()
    {
    }

    public bool IsConnectDevEnv { get; private set; }
    public bool IsConnectPrdTest { get; private set; }
    public bool IsConnectNewFeature { get; private set; }

    /// <summary>
    /// ライブラリの構成情報を初期化します。
    /// </summary>
    /// <param name="isDev">開発用環境を使用するならtrue、そうでないならfalseを指定する</param>
    /// <param name="isPrdTest">本番TEST環境を使用するならtrue、そうでないならfalseを指定する</param>
    public void Initialize( bool isDev = false, bool isPrdTest = false, bool isNewFeature = false )
    {
        // Each call overwrites all three flags, and parameters left out reset to false. When
        // several flags are true, the factory prefers development, then production test.
        IsConnectDevEnv = isDev;
        IsConnectPrdTest = isPrdTest;
        IsConnectNewFeature = isNewFeature;
    }
}
