using System.Diagnostics;
using System.IO.Pipes;
using System.Text;

namespace MainCtrl;

/// <summary>
/// RALTENIA Up と外部アプリ（TelsaTec）の連携: 起動と名前付きパイプ（<see cref="CommonConst.NamedPipeName"/>）での通知。
/// </summary>
public static class ExternalAppManager
{
    const string _ProcessName = "TelsaTec";

    /// <summary>
    /// 外部アプリが起動していなければ起動します。
    /// </summary>
    public static bool StartExternalApp( string appPath, string arguments )
    {
        try
        {
            if( IsRunning() ) { return true; }
            if( !File.Exists( appPath ) )
            {
                SystemLogger.Info( LogEventType.COMM, "External app not found: " + appPath );
                return false;
            }
            Process.Start( new ProcessStartInfo( appPath, arguments ) { WorkingDirectory = Path.GetDirectoryName( appPath ) } );
            return true;
        }
        catch( Exception ex )
        {
            SystemLogger.Info( LogEventType.COMM, ex.ToString() );
            return false;
        }
    }

    public static bool IsRunning()
    {
        return Process.GetProcessesByName( _ProcessName ).Length > 0;
    }

    /// <summary>
    /// パイプに1行送り、"COMPLETED" の応答を待ちます。
    /// </summary>
    public static bool SendExternalAppNotification( string pipeName, string message, int timeoutMs )
    {
        try
        {
            using var client = new NamedPipeClientStream( ".", pipeName, PipeDirection.InOut );
            client.Connect( timeoutMs );
            using var reader = new StreamReader( client, Encoding.UTF8, false, 1024, true );
            using var writer = new StreamWriter( client, Encoding.UTF8, 1024, true ) { NewLine = "\n", AutoFlush = true };
            writer.WriteLine( message );
            return reader.ReadLine() == CommonConst.CompletedMessage;
        }
        catch( Exception ex )
        {
            SystemLogger.Info( LogEventType.COMM, ex.ToString() );
            return false;
        }
    }

    /// <summary>
    /// データ送信先のプリンターが変わったことを外部アプリに通知します（起動中のときだけ）。
    /// </summary>
    public static void NotifyPriorityPrinterChanged()
    {
        if( IsRunning() )
        {
            SendExternalAppNotification( CommonConst.NamedPipeName, CommonConst.PriorityPrinterChangedMessage, 3000 );
        }
    }
}
