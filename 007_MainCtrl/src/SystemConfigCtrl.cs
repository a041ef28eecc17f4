/*
 * Loads SystemConfig from ../Configs into DataStore.SystemConfig and serves each setting through a
 * static getter. Initialize first writes a default file when the file is missing or empty. It then
 * fills any missing value with its Defaults entry, writes the file back only if something changed,
 * and finally makes sure ../Printers/DeviceRegisterList exists. Every getter reads
 * DataStore.SystemConfig through null-conditional access and falls back to Defaults, so getters
 * still return values when Initialize failed or never ran. A getter's own exception is logged and
 * answered with the same default.
 */
using System.Net;
using log4net.Core;
using VelmeVik;

namespace MainCtrl
{
    /// <summary>
    /// All members are static; the loaded settings live in DataStore.SystemConfig, not in this
    /// class.
    /// </summary>
    public class SystemConfigCtrl
    {
        /// <summary>
        /// SystemConfigの読み込みに失敗した際のデフォルト値
        /// </summary>
        private static class Defaults
        {
            /// <summary>
            /// These defaults feed the new file from CreateDefaultSetting, the gaps filled by
            /// NormalizeSetting, and the getters' fallbacks.
            /// </summary>
            public const string TcpClient = "127.0.0.1";
            public const int RALTENIAUpPort = 1114;
            public const int RALTENIAUpStatusPort = 23333;
            /// <summary>
            /// Same text as TcpClient; GetMDCIpAddress falls back to TcpClient rather than to this
            /// field, which gives the same address.
            /// </summary>
            public const string MDCIpAddress = "127.0.0.1";
            public const int MDCPort = 21114;
            /// <summary>
            /// Shared by the timeout, retry-count and retry-interval defaults; their units are not
            /// stated here.
            /// </summary>
            public const int ConnectTimeout = 10000;
            public const int RetryCount = 10000;
            public const int RetryInterval = 10000;
            public const int AckTimeout = 10000;
            public const int ResponseTimeout = 10000;
            public const int StatusNoResponseTimeout = 10000;
            public const int MDCResponseTimeout = 600000;
            /// <summary>
            /// Not a default. A stored MDCResponseTimeout equal to this value is treated like a
            /// missing one and replaced, so 150000 becomes 600000.
            /// </summary>
            public const int LegacyMDCResponseTimeout = 150000;
            /// <summary>
            /// A long, to match GetMaxFileSize's return type.
            /// </summary>
            public const long MaxFileSize = 1;
            public const int MaxSizeBackups = 50;
            /// <summary>
            /// Stored as the string "4", which GetLogLevel maps to Level.Info.
            /// </summary>
            public const int Level = 4;
            public const bool IsToastNotificationEnabled = false;

        }

        /// <summary>
        /// システム設定ファイルの読み込み処理
        /// </summary>
        public static bool Initialize()
        {
            // Order matters: the file must exist before it is read, gaps are filled before the
            // object is published in DataStore, and the printer list comes last. An exception at
            // any step is logged and returns false. If it occurs before publishing,
            // DataStore.SystemConfig keeps its previous value.
            try
            {
                var systemConfigPath = Path.Combine("../Configs", "SystemConfig");
                EnsureConfigFileExists(systemConfigPath);

                XmlSystemConfig setting = XmlQuery.ReadXmlSystemConfig(systemConfigPath);
                // The file is rewritten only when NormalizeSetting changed something, so a
                // complete file is left untouched.
                if (NormalizeSetting(setting))
                {
                    SerializeHelper.XmlSerialize(systemConfigPath, setting);
                }

                // Getters see the loaded values from this point on; before it they answer with
                // Defaults.
                DataStore.SystemConfig = setting;
                EnsureDeviceRegisterListExists();

                return true;
            } catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"Initialize() {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Creates the parent folder, then writes a full default configuration when the file is
        /// missing or zero bytes long. A file with any content at all is kept for reading.
        /// </summary>
        private static void EnsureConfigFileExists(string filePath)
        {
            // For ../Configs/SystemConfig this yields ../Configs; CreateDirectory does nothing
            // when the folder already exists.
            var directoryName = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrWhiteSpace(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            // Example: a zero-byte SystemConfig is overwritten with defaults, while a one-byte
            // file is kept and left to XmlQuery to read.
            if (File.Exists(filePath) && new FileInfo(filePath).Length > 0)
            {
                return;
            }

            var defaultSetting = CreateDefaultSetting();
            SerializeHelper.XmlSerialize(filePath, defaultSetting);
        }

        /// <summary>
        /// Sets every value that NormalizeSetting checks, using Defaults plus the inline log path
        /// "../Logs".
        /// </summary>
        private static XmlSystemConfig CreateDefaultSetting()
        {
            return new XmlSystemConfig
            {
                Connection = new XmlSystemConfig.ConnectionSettings
                {
                    RALTENIAUpIpAddress = Defaults.TcpClient,
                    RALTENIAUpPort = Defaults.RALTENIAUpPort,
                    RALTENIAUpStatusPort = Defaults.RALTENIAUpStatusPort,
                    MDCIpAddress = Defaults.MDCIpAddress,
                    MDCPort = Defaults.MDCPort,
                    ConnectTimeout = Defaults.ConnectTimeout
                },
                Communicate = new XmlSystemConfig.CommunicateSettings
                {
                    RetryCount = Defaults.RetryCount,
                    RetryInterval = Defaults.RetryInterval,
                    AckTimeout = Defaults.AckTimeout,
                    ResponseTimeout = Defaults.ResponseTimeout,
                    MDCResponseTimeout = Defaults.MDCResponseTimeout,
                    StatusNoResponseTimeout = Defaults.StatusNoResponseTimeout
                },
                Log = new XmlSystemConfig.LogSettings
                {
                    Path = "../Logs",
                    MaxFileSize = Defaults.MaxFileSize,
                    MaxSizeBackups = Defaults.MaxSizeBackups,
                    Level = Defaults.Level.ToString()
                },
                ToastSettings = new XmlSystemConfig.ToastConfig
                {
                    EnableToast = Defaults.IsToastNotificationEnabled
                }
            };
        }

        /// <summary>
        /// Fills gaps in place and returns whether the caller must save: true as soon as any value
        /// was replaced.
        /// </summary>
        private static bool NormalizeSetting(XmlSystemConfig setting)
        {
            var modified = false;

            // Missing sections are created first so the checks below can dereference them;
            // creating a section alone does not set modified.
            setting.Connection ??= new XmlSystemConfig.ConnectionSettings();
            setting.Communicate ??= new XmlSystemConfig.CommunicateSettings();
            setting.Log ??= new XmlSystemConfig.LogSettings();
            setting.ToastSettings ??= new XmlSystemConfig.ToastConfig();
            if (setting.Connection.RALTENIAUpIpAddress == null)
            {
                setting.Connection.RALTENIAUpIpAddress = Defaults.TcpClient;
                modified = true;
            }
            if (setting.Connection.RALTENIAUpPort == null)
            {
                setting.Connection.RALTENIAUpPort = Defaults.RALTENIAUpPort;
                modified = true;
            }
            if (setting.Connection.RALTENIAUpStatusPort == null)
            {
                setting.Connection.RALTENIAUpStatusPort = Defaults.RALTENIAUpStatusPort;
                modified = true;
            }
            if (setting.Connection.MDCIpAddress == null)
            {
                setting.Connection.MDCIpAddress = Defaults.MDCIpAddress;
                modified = true;
            }
            if (setting.Connection.MDCPort == null)
            {
                setting.Connection.MDCPort = Defaults.MDCPort;
                modified = true;
            }
            if (setting.Connection.ConnectTimeout == null)
            {
                setting.Connection.ConnectTimeout = Defaults.ConnectTimeout;
                modified = true;
            }
            if (setting.Communicate.RetryCount == null)
            {
                setting.Communicate.RetryCount = Defaults.RetryCount;
                modified = true;
            }
            if (setting.Communicate.RetryInterval == null)
            {
                setting.Communicate.RetryInterval = Defaults.RetryInterval;
                modified = true;
            }
            if (setting.Communicate.AckTimeout == null)
            {
                setting.Communicate.AckTimeout = Defaults.AckTimeout;
                modified = true;
            }
            if (setting.Communicate.ResponseTimeout == null)
            {
                setting.Communicate.ResponseTimeout = Defaults.ResponseTimeout;
                modified = true;
            }
            // Example: a file holding 150000 here gets 600000 and modified becomes true, so
            // Initialize saves it. Any other stored value is kept.
            if (setting.Communicate.MDCResponseTimeout == null ||
                setting.Communicate.MDCResponseTimeout == Defaults.LegacyMDCResponseTimeout)
            {
                setting.Communicate.MDCResponseTimeout = Defaults.MDCResponseTimeout;
                modified = true;
            }
            if (setting.Communicate.StatusNoResponseTimeout == null)
            {
                setting.Communicate.StatusNoResponseTimeout = Defaults.StatusNoResponseTimeout;
                modified = true;
            }
            // Strings count as missing when null, empty or whitespace, unlike the numeric fields,
            // which count only when null.
            if (string.IsNullOrWhiteSpace(setting.Log.Path))
            {
                setting.Log.Path = "../Logs";
                modified = true;
            }
            if (setting.Log.MaxFileSize == null)
            {
                setting.Log.MaxFileSize = Defaults.MaxFileSize;
                modified = true;
            }
            if (setting.Log.MaxSizeBackups == null)
            {
                setting.Log.MaxSizeBackups = Defaults.MaxSizeBackups;
                modified = true;
            }
            // Only emptiness is checked here; an unknown level such as "9" stays, and GetLogLevel
            // turns it into Fatal.
            if (string.IsNullOrWhiteSpace(setting.Log.Level))
            {
                setting.Log.Level = Defaults.Level.ToString();
                modified = true;
            }
            if (setting.ToastSettings.EnableToast == null)
            {
                setting.ToastSettings.EnableToast = Defaults.IsToastNotificationEnabled;
                modified = true;
            }

            return modified;
        }



        #region IPAddress

        /// <summary>
        /// Fallback folder, used only by GetDeviceRegisterListPath's catch branch.
        /// </summary>
        private static string GetDefaultDeviceRegisterListPath()
        {
            return Path.Combine("..", "Printers");
        }

        /// <summary>
        /// Same pattern as EnsureConfigFileExists: create ../Printers, then write a list with an
        /// empty Devices member when the file is absent or zero bytes.
        /// </summary>
        private static void EnsureDeviceRegisterListExists()
        {
            var filePath = GetDeviceRegisterListPath();
            var directoryName = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrWhiteSpace(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            if (File.Exists(filePath) && new FileInfo(filePath).Length > 0)
            {
                return;
            }

            // Devices is set explicitly so the written list's Devices member is not null.
            var emptyDeviceList = new XmlDeviceRegisterList
            {
                Devices = new Devices()
            };
            SerializeHelper.XmlSerialize(filePath, emptyDeviceList);
        }

        /// <summary>｢TCPクライアント｣の取得</summary>
        public static TcpClient GetRALTENIAUpIpAddress(int? pPort = null)
        {
            try
            {
                // IPAddress.Parse throws on a malformed string, which lands in the catch. pPort,
                // when given, overrides the configured port.
                return new TcpClient(
                    IPAddress.Parse(DataStore.SystemConfig?.Connection?.RALTENIAUpIpAddress ?? Defaults.TcpClient),
                    pPort ?? GetRALTENIAUpPort());
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetTcpClient() {ex.Message}");
                // The fallback uses the default address and GetRALTENIAUpPort(), whatever pPort
                // was. An exception here is not caught and reaches the caller.
                return new TcpClient(
                        IPAddress.Parse(Defaults.TcpClient),
                        GetRALTENIAUpPort());
            }
        }

        /// <summary>｢TCPポート｣の取得</summary>
        public static int GetRALTENIAUpPort()
        {
            try
            {
                // Returns the loaded port, or 1114 when the config, its Connection section or the
                // value is null.
                return DataStore.SystemConfig?.Connection?.RALTENIAUpPort ?? Defaults.RALTENIAUpPort;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetRALTENIAUpPort() {ex.Message}");
                return Defaults.RALTENIAUpPort;
            }
        }

        public static int GetRALTENIAUpStatusPort()
        {
            try
            {
                // Same null fallback chain as GetRALTENIAUpPort, ending at 23333.
                return DataStore.SystemConfig?.Connection?.RALTENIAUpStatusPort ?? Defaults.RALTENIAUpStatusPort;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetRALTENIAUpStatusPort() {ex.Message}");
                return Defaults.RALTENIAUpStatusPort;
            }
        }

        /// <summary>｢TCPクライアント｣の取得</summary>
        public static TcpClient GetMDCIpAddress(int? pPort = null)
        {
            try
            {
                // A null MDCIpAddress falls back to Defaults.TcpClient, and pPort again overrides
                // GetMDCPort().
                return new TcpClient(
                    IPAddress.Parse(DataStore.SystemConfig?.Connection?.MDCIpAddress ?? Defaults.TcpClient),
                    pPort ?? GetMDCPort());
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetMDCIpAddress() {ex.Message}");
                // Like the RALTENIAUp fallback: default address and configured port, with pPort
                // ignored.
                return new TcpClient(
                        IPAddress.Parse(Defaults.TcpClient),
                        GetMDCPort());
            }
        }

        /// <summary>｢TCPポート｣の取得</summary>
        public static int GetMDCPort()
        {
            try
            {
                return DataStore.SystemConfig?.Connection?.MDCPort ?? Defaults.MDCPort;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetMDCPort() {ex.Message}");
                return Defaults.MDCPort;
            }
        }

        /// <summary>｢接続確認タイムアウト｣の取得</summary>
        public static int GetConnectTimeout()
        {
            try
            {
                // Returned as stored; 10000 when absent.
                return DataStore.SystemConfig?.Connection?.ConnectTimeout ?? Defaults.ConnectTimeout;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetConnectTimeOut() {ex.Message}");
                return Defaults.ConnectTimeout;
            }
        }

        #endregion IPAddress

        /// <summary>｢送信リトライ上限回数｣の取得</summary>
        public static int GetRetryCount()
        {
            try
            {
                // The Communicate getters below follow this pattern, each falling back to its own
                // Defaults entry when the section or value is null.
                return DataStore.SystemConfig?.Communicate?.RetryCount ?? Defaults.RetryCount;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetRetryCount() {ex.Message}");
                return Defaults.RetryCount;
            }
        }

        /// <summary>｢送信リトライ間隔｣の取得</summary>
        public static int GetRetryInterval()
        {
            try
            {
                return DataStore.SystemConfig?.Communicate?.RetryInterval ?? Defaults.RetryInterval;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetRetryInterval() {ex.Message}");
                return Defaults.RetryInterval;
            }
        }

        /// <summary>｢ACK受信タイムアウト｣の取得</summary>
        public static int GetAckTimeout()
        {
            try
            {
                return DataStore.SystemConfig?.Communicate?.AckTimeout ?? Defaults.AckTimeout;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetAckTimeout() {ex.Message}");
                return Defaults.AckTimeout;
            }
        }

        /// <summary>｢応答タイムアウト｣の取得</summary>
        public static int GetResponseTimeout()
        {
            try
            {
                return DataStore.SystemConfig?.Communicate?.ResponseTimeout ?? Defaults.ResponseTimeout;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetResponseTimeout() {ex.Message}");
                return Defaults.ResponseTimeout;
            }
        }

        public static int GetStatusNoResponseTimeout()
        {
            try
            {
                // The status no-response timeout has its own entry and does not reuse
                // ResponseTimeout.
                return DataStore.SystemConfig?.Communicate?.StatusNoResponseTimeout ?? Defaults.StatusNoResponseTimeout;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetStatusNoResponseTimeout() {ex.Message}");
                return Defaults.StatusNoResponseTimeout;
            }
        }

        /// <summary>｢応答タイムアウト(複製)｣の取得</summary>
        public static int GetMDCResponseTimeout()
        {
            try
            {
                // After Initialize, a stored 150000 has already been replaced, so such a file
                // yields 600000 here.
                return DataStore.SystemConfig?.Communicate?.MDCResponseTimeout ?? Defaults.MDCResponseTimeout;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetMDCResponseTimeout() {ex.Message}");
                return Defaults.MDCResponseTimeout;
            }
        }

        #region ログ

        /// <summary>｢ログファイルパス｣の取得</summary>
        public static string GetPath()
        {
            try
            {
                // Only null falls back to "../Logs"; after Initialize, an empty or blank path has
                // already been replaced.
                var logPath = DataStore.SystemConfig?.Log?.Path ?? "../Logs";
                // The folder is created on every call so the returned path can be written to at
                // once. If creation throws, for example on an invalid path, the catch returns
                // "../Logs" instead.
                Directory.CreateDirectory(logPath);
                return logPath;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetLogFileFullPath() {ex.Message}");
                try
                {
                    // Creating the fallback folder is attempted, but its failure is ignored, so
                    // "../Logs" is returned even when it could not be made.
                    Directory.CreateDirectory("../Logs");
                }
                catch
                {
                    // フォールバック先の作成に失敗しても処理継続
                }
                return "../Logs";
            }
        }

        /// <summary>｢最大ファイルサイズ｣の取得</summary>
        public static long GetMaxFileSize()
        {
            try
            {
                // Returned as stored; 1 when absent.
                return DataStore.SystemConfig?.Log?.MaxFileSize ?? Defaults.MaxFileSize;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetMaxFileSize() {ex.Message}");
                return Defaults.MaxFileSize;
            }
        }

        /// <summary>｢ログローテーション世代数｣の取得</summary>
        public static int GetMaxSizeBackups()
        {
            try
            {
                return DataStore.SystemConfig?.Log?.MaxSizeBackups ?? Defaults.MaxSizeBackups;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetMaxSizeBackup() {ex.Message}");
                return Defaults.MaxSizeBackups;
            }
        }

        /// <summary>ログファイル出力レベル取得</summary>
        public static Level GetLogLevel()
        {
            try
            {
                // Higher numbers let more log output through, from Fatal at "1" to Debug at "5";
                // the default "4" selects Info.
                switch(DataStore.SystemConfig?.Log?.Level)
                {
                    case "1":
                        return Level.Fatal;

                    case "2":
                        return Level.Error;

                    case "3":
                        return Level.Warn;

                    case "4":
                        return Level.Info;

                    case "5":
                        return Level.Debug;

                    // Anything else, including null before Initialize or text such as "Info",
                    // falls to Fatal, the most restrictive choice.
                    default:
                        return Level.Fatal;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetLogLevel() {ex.Message}");
                return Level.Fatal;
            }
        }
        #endregion ログ

        #region プリンターリスト

        /// <summary>
        /// DeviceRegisterListのPathを取得
        /// </summary>
        public static string GetDeviceRegisterListPath()
        {
            try
            {
                // A fixed relative path; EnsureDeviceRegisterListExists creates its folder
                // ../Printers during Initialize.
                return "../Printers/DeviceRegisterList";
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetDeviceRegisterListPath() {ex.Message}");
                return GetDefaultDeviceRegisterListPath();
            }
        }
        #endregion プリンターリスト

        /// <summary>システム設定 Toast通知</summary>
        public static bool GetEnableToast()
        {
            try
            {
                // Toast notifications stay off unless the loaded file sets EnableToast to true.
                return DataStore.SystemConfig?.ToastSettings?.EnableToast ?? Defaults.IsToastNotificationEnabled;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"GetEnableToast() {ex.Message}");
                return Defaults.IsToastNotificationEnabled;
            }
        }
    }
}
