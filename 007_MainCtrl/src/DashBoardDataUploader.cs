namespace MainCtrl;

/// <summary>
/// 送信待ちのダッシュボードデータ。
/// </summary>
public class DashBoardDataUploader
{
    static readonly DashBoardDataUploader _Instance = new DashBoardDataUploader();

    public static DashBoardDataUploader GetInstance() => _Instance;

    /// <summary>
    /// 送信待ちフォルダにファイルが残っているか。
    /// </summary>
    public bool IsExistsUnuploadedData()
    {
        foreach( string dir in new[] { PathDefine.StatusData, PathDefine.PeriodicData, PathDefine.JobData, PathDefine.CutJobData } )
        {
            if( Directory.Exists( dir ) && Directory.EnumerateFiles( dir ).Any() ) { return true; }
        }
        return false;
    }
}
