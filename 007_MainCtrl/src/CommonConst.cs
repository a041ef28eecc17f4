using System.IO;

namespace MainCtrl
{
    public class CommonConst
    {
        // software name
        public const string SoftwareName = "unitTelsaTec";

        public const string CongfigPath = @"../Configs";
        public const string LogsPath = @"../Logs";
        public const string SystemConfigFile = "SystemConfig";
        public const string CameraSettingFile = "CameraSetting";
        public const string AWSIoTCoreSettingFile = "AWSIoTCoreSetting";
        public const string DeviceRegisterListFile = @"../Printers/DeviceRegisterList";
        public const string UploadingAppLogs = @"../Temp/UploadingAppLogs/";
        public const string LogsTmp = @"../Temp/LogsTmp/";
        public static readonly string RALTENIAUpPath = PathDefine.GetWorkDirectoryPath();
        public static readonly string TelsaTecPath = Path.Combine(PathDefine.GetGaltenexDirectoryPath(), "TelsaTec");
        public static readonly string RunningDataDBPath = Path.Combine(RALTENIAUpPath, "RunningDataDB.db");
        public const double BaseWindowHeight = 300;
        public const double BaseWindowWidth = 600;
        
        // RALTENIAExternalUnit log file names
        public const string MG2LogFile = "RALTENIAMgCommand";
        public const string MQTTLogFile = "RALTENIACloudCommand";
        public const string SystemLogFile = "RALTENIAExternalUnit";
        public const string PerformanceMonitorLogFile = "RALTENIAPerformanceMonitor";

        // PLSAControl への指示用コマンドタイプ
        public const string CmdTypeRequest = "FC";

        //PLSAControlへのコマンド種類
        public const string CmdActionStatusInit = "ACT_status_init";
        public const string CmdActionNotifyAuthStatus = "ACT_notify_auth_status";
        public const string CmdStatusMachine = "STS_machine";
        public const string CmdNotifyAuthStatus = "STS_notify_auth_status";
        public const string CmdInfDeviceRegisterList = "INF_machine_list";
        public const string CmdStatusUserInterface = "STS_user_interface";
        public const string CmdActCleaning = "ACTCLN";
        public const string CmdActOperation = "ACTOPR";

        public const string CmdUndefined = "NOTCMD";

        //BA02レスポンスヘッダ
        public const string CmdHeadResNormal            = "N"; //通常ステータス受信
        public const string CmdHeadResComplete          = "C"; //完了（ENQの連続だった場合）
        public const string CmdHeadResMidstream         = "M"; //続きあり

        //BA02レスポンスParameter
        public const string CmdParaResSuccess   = "S"; //成功
        public const string CmdParaResBusy      = "B"; //処理中
        public const string CmdParaResWait      = "W"; //待ち時間中
        public const string CmdParaResError     = "E"; //エラー

        // Storage Streaming エラー通知 エラーコード
        // 製品固有エラー
        public const string StreamingUnexpectedError   = "S411";
        public const string StreamingPrinterNotFound   = "S412";
        public const string CameraNotIntegration       = "S413";
        public const string CameraVideoUnavailable     = "S414";
        public const string AnotherPrinterStreaming    = "S415";
        public const string CommunicationError         = "S416";
        public const string StreamingFailed            = "S417";
        public const string SignalingConnectionFailed  = "S418";
        public const string IceConnectionFailed        = "S419";
        public const string FirstFrameNotSent          = "S420";
        public const string StreamingStopFailed        = "S421";

        // プリンター側共通エラー
        public const string RemoteUnexpectedError      = "D411";
        public const string RemoteUndefinedError       = "D412";
        public const string RemoteTimeout              = "D413";
        public const string RemoteInvalidParam         = "D414";
        public const string RemoteCommandNotFound      = "D415";

        // AWS Region
        public const string AWSRegion = "ap-northeast-1";

        // KVS Master/Viewer Role
        public const string KVSChannelRoleMaster = "MASTER";
        public const string KVSChannelRoleViewer = "VIEWER";

        public const string SignalingMessageOffer = "SDP_OFFER";
        public const string SignalingMessageAnswer = "SDP_ANSWER";
        public const string SignalingMessageCandidate = "ICE_CANDIDATE";

        // 定数 サブスクライブファイル生成用 get param
        public const string QueryNameOrganizationId = "OrganizationId";
        public const string QueryNameSerialNumber = "serial_number";
        public const string QueryNamePrinterModel = "PrinterModel";
        public const string QueryNamePrinterName = "PrinterName";

        // 定数 AWSIoTCoreコマンド送信用 ：デバイスコード
        public const string QueryNameDeviceCode = "DeviceCode";

        // 定数 AWSIoTCore media file upload用
        public const string QueryNameControlType = "controlType";
        public const string QueryNameResult = "result";
        public const string QueryNameOperationId = "operationId";

        // 定数 MQTT通信
        public const string SubscribeTopic = "action/{0}/{1}/realtime_control";
        public const string ResponseTopic = "response/{0}/{1}/realtime_control";
        public const string VideoStartRequest = "VIDEO_START_REQUEST";
        public const string VideoStartResponse = "VIDEO_START_RESPONSE";
        public const string VideoStopRequest = "VIDEO_STOP_REQUEST";
        public const string VideoStopResponse = "VIDEO_STOP_RESPONSE";
        public const string ControlRequest = "CONTROL_REQUEST";
        public const string ControlResponse = "CONTROL_RESPONSE";
        public const string ControlTypeCleaning = "Cleaning";
        public const string ControlTypePause = "Pause";
        public const string ControlTypeRestart = "Restart";
        public const string ControlTypeCancel = "Cancel";

        //Mode
        public const string CleaningModeNormal = "Normal";

        // 起動中プロセスの識別情報
        public const string NamedPipeName = "PLSAPipe";
        public const string ActivateWindowMessage = "ACTIVATE_WINDOW";
        public const string PriorityPrinterChangedMessage = "PRIORITY_PRINTER_CHANGED";
        public const string ShutdownMessage = "SHUTDOWN";
        public const string CompletedMessage = "COMPLETED";
        public const string UnknownRequestMessage = "ERROR:UNKNOWN_REQUEST";
        public const string ProcessingFailedMessage = "ERROR:PROCESSING_FAILED";

        // Image / Movie file name
        public const string ImageExtension = ".jpg";
        public const string MovieExtension = ".mp4";

        // Application Log name
        public const string LogExtension = ".log";

        // プリンタ状態定義
        public const string Ready = "1";           // 印刷待機：経過時間非表示
        public const string Printing = "2";        // 印刷中：経過時間表示
        public const string Cutting = "3";         // カット中：経過時間表示
        public const string Maintenance = "4";     // メンテナンス中：経過時間非表示
        public const string Error = "5";           // エラー状態：経過時間非表示

        // エラーメッセージ（MG2.0 ログ出力用 外部プロセスで利用する前提で定義しています）
        // エラー区分：00（設計上定義必要）
        public const string D001 = "予期せぬエラーが発生しました";                                 // エラー区分：4000
        public const string D002 = "通信に失敗しました";                                              // エラー区分：4001
        public const string D003 = "通信中にタイムアウトが発生しました";                  // エラー区分：4002
        public const string D004 = "コマンド送信に失敗しました";                                  // エラー区分：4003
        public const string D005 = "コマンド受信に失敗しました";                                  // エラー区分：4004
        public const string D006 = "一部データの受信に失敗しました";                           // エラー区分：4005
        public const string D007 = "NAKを受信しました";                                                // エラー区分：4300
        public const string D008 = "ACK/NAKを受信中にタイムアウトが発生しました";   // エラー区分：4301
        public const string D009 = "コマンド送信中にタイムアウトが発生しました";      // エラー区分：4302
        public const string D010 = "コマンド受信中にタイムアウトが発生しました（未受信）"; // エラー区分：4303
        public const string D011 = "未定義のコマンドを受信しました";                               // エラー区分：4304
        public const string D012 = "コマンド受信中にタイムアウトが発生しました（一部受信）"; // エラー区分：4305

    }
}
