namespace MainCtrl;

/// <summary>
/// プリンターのログデータ（RunningDataDB）。
/// </summary>
public class LogDataController
{
    static readonly LogDataController _Instance = new LogDataController();

    public static LogDataController GetInstance() => _Instance;

    /// <summary>
    /// プリンターのデータを書く RunningDataDB を、無ければ作ります。
    /// </summary>
    public bool CreateDatabase( int deviceNo )
    {
        if( File.Exists( CommonConst.RunningDataDBPath ) ) { return true; }
        return DashBoardDBOperator.CreateInstance( CommonConst.RunningDataDBPath ).CreateNewDatabaseFile();
    }
}
