using System.Diagnostics;

namespace MainCtrl.Toast;

/// <summary>
/// 更新確認モジュール（ランチャー AppNotifyExe、プログラムのフォルダ）の呼び出し。
/// </summary>
public static class UpdateConfirmUtility
{
    /// <summary>
    /// 更新確認モジュールを起動して終了を待ちます。起動できなければ false。
    /// </summary>
    public static bool CallUpdateConfirmerForm( out int exitCode )
    {
        exitCode = -1;
        string path = Path.Combine( PathDefine.ProgramRoot, "AppNotifyExe.exe" );
        try
        {
            if( !File.Exists( path ) ) { return false; }
            using var process = Process.Start( path );
            process.WaitForExit();
            exitCode = process.ExitCode;
            return true;
        }
        catch( Exception ex )
        {
            SystemLogger.Info( LogEventType.COMM, ex.ToString() );
            return false;
        }
    }
}
