/*
 * Loads the IoT Core connection settings from ../Configs/AWSIoTCoreSetting and serves them to the
 * rest of the program. Initialize must run first. It writes a default file when none exists or the
 * file is empty, reads it, and fills any missing field with the built-in defaults. It saves the
 * file again only when something was filled, then stores the result in
 * DataStore.AWSIoTCoreSetting. The getters read that shared object and fall back to the same
 * defaults when it or a field is null, so they still return usable values if Initialize was
 * skipped or failed. The certificate and key getters also put the caller's printer name into the
 * path.
 */
using System;
using System.IO;

namespace MainCtrl
{
    /// <summary>
    /// AWSIoTCore設定制御クラス
    /// </summary>
    public static class AWSIoTCoreSettingCtrl
    {
        /// <summary>
        /// AWSIoTCore設定を初期化
        /// </summary>
        /// <returns>AWSIoTCoreSettingの初期化処理結果 成功:true 失敗:false</returns>
        public static bool Initialize()
        {
            // Every failure lands in the catch, including a null read result that makes
            // NormalizeSetting throw. DataStore.AWSIoTCoreSetting is then left as it was, and the
            // getters keep using their defaults.
            try
            {
                // AWSIoTCoreSettingを取得
                string filePath = Path.Combine("../Configs", "AWSIoTCoreSetting");
                // The file must exist before the read, so a missing or zero-length file is first
                // replaced by one holding every default value.
                EnsureConfigFileExists(filePath);
                XmlAWSIoTCoreSettingConfig setting = XmlQuery.ReadXmlAWSIoTCoreSettingConfig(filePath);
                // Writing back only when a field was filled leaves an already complete file
                // untouched. For example, a file lacking BrokerPort is saved again with 8883
                // added.
                if (NormalizeSetting(setting))
                {
                    VelmeVik.SerializeHelper.XmlSerialize(filePath, setting);
                }

                // グローバルAWSIoTCoreSetting設定を格納する
                DataStore.AWSIoTCoreSetting = setting;

                return true;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "Initialize() " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// The directory part of the path, ../Configs here, is resolved against the working
        /// directory and created first. Directory.CreateDirectory does nothing when it already
        /// exists. A file with any content is kept as it is, whatever it holds, and only an absent
        /// or empty file is overwritten with defaults.
        /// </summary>
        private static void EnsureConfigFileExists(string filePath)
        {
            string directoryPath = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrWhiteSpace(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            if (File.Exists(filePath) && new FileInfo(filePath).Length > 0)
            {
                return;
            }

            VelmeVik.SerializeHelper.XmlSerialize(filePath, CreateDefaultSetting());
        }

        private static XmlAWSIoTCoreSettingConfig CreateDefaultSetting()
        {
            return new XmlAWSIoTCoreSettingConfig()
            {
                Endpoint = Defaults.Endpoint,
                BrokerPort = Defaults.BrokerPort,
                DeviceCAName = Defaults.DeviceCAName,
                DeviceSecurityCertificate = Defaults.DeviceSecurityCertificate,
                DevicePrivateKey = Defaults.DevicePrivateKey,
                MaxReconnectAttempts = Defaults.MaxReconnectAttempts,
                ReconnectIntervalSeconds = Defaults.ReconnectIntervalSeconds,
                HealthCheckIntervalSeconds = Defaults.HealthCheckIntervalSeconds
            };
        }

        /// <summary>
        /// Replaces each null or whitespace-only string and each null number with its default, and
        /// reports whether anything changed. Numbers are only checked for presence, so a 0 or
        /// negative port, attempt count or interval is kept as read.
        /// </summary>
        private static bool NormalizeSetting(XmlAWSIoTCoreSettingConfig setting)
        {
            bool changed = false;

            if (string.IsNullOrWhiteSpace(setting.Endpoint))
            {
                setting.Endpoint = Defaults.Endpoint;
                changed = true;
            }
            if (!setting.BrokerPort.HasValue)
            {
                setting.BrokerPort = Defaults.BrokerPort;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.DeviceCAName))
            {
                setting.DeviceCAName = Defaults.DeviceCAName;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.DeviceSecurityCertificate))
            {
                setting.DeviceSecurityCertificate = Defaults.DeviceSecurityCertificate;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.DevicePrivateKey))
            {
                setting.DevicePrivateKey = Defaults.DevicePrivateKey;
                changed = true;
            }
            if (!setting.MaxReconnectAttempts.HasValue)
            {
                setting.MaxReconnectAttempts = Defaults.MaxReconnectAttempts;
                changed = true;
            }
            if (!setting.ReconnectIntervalSeconds.HasValue)
            {
                setting.ReconnectIntervalSeconds = Defaults.ReconnectIntervalSeconds;
                changed = true;
            }
            if (!setting.HealthCheckIntervalSeconds.HasValue)
            {
                setting.HealthCheckIntervalSeconds = Defaults.HealthCheckIntervalSeconds;
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// IoTCoreのエンドポイントを取得する
        /// </summary>
        /// <returns>string エンドポイント</returns>
        public static string GetEndpoint()
        {
            try
            {
                // In the development environment the development endpoint is returned and the
                // configured Endpoint is not consulted.
                if (SettingConfigurator.IsConnectDevEnv())
                {
                    // IoT Core DevのEndpointを返す
                    return Defaults.DevEndpoint.Trim();
                }

                // ?. gives null before Initialize has stored a setting, and ?? then supplies the
                // default. Trim strips surrounding whitespace, such as a line break left inside
                // the XML element.
                return (DataStore.AWSIoTCoreSetting?.Endpoint ?? Defaults.Endpoint).Trim();
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetAwsEndpoint() " + ex.Message);
                // The catch returns the production default, even when the development environment
                // was selected.
                return Defaults.Endpoint;
            }
        }
        /// <summary>
        /// IoTCoreのブローカーポートを取得する
        /// </summary>
        /// <returns>int ブローカーポート</returns>
        public static int GetAwsBrokerPort()
        {
            try
            {
                // Returns 8883 when no setting or no port is stored; 8883 is the usual port for
                // MQTT over TLS.
                return DataStore.AWSIoTCoreSetting?.BrokerPort ?? Defaults.BrokerPort;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetAwsBrokerPort() " + ex.Message);
                return Defaults.BrokerPort;
            }
        }
        /// <summary>
        /// ルートCA証明書のパスを取得する
        /// </summary>
        /// <returns>string ルートCA証明書のパス</returns>
        public static string GetAwsDeviceCAName(string printerName)
        {
            try
            {
                // The printer name is substituted after the fallback, so the default path gets it
                // too. For example, printer A1 turns the default into
                // ../Printers/A1/device_key/rootCA.pem.
                return ReplacePrinterNameIfNeeded(DataStore.AWSIoTCoreSetting?.DeviceCAName ?? Defaults.DeviceCAName, printerName);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetAwsDeviceCAName() " + ex.Message);
                // No substitution happens on this path, so the returned default still contains the
                // [printer_name] placeholder; the same holds for the certificate and key getters
                // below.
                return Defaults.DeviceCAName;
            }
        }

        /// <summary>
        /// デバイス証明書のパスを取得する
        /// </summary>
        /// <returns>string デバイス証明書のパス</returns>
        public static string GetAwsDeviceSecurityCertificate(string printerName)
        {
            try
            {
                return ReplacePrinterNameIfNeeded(DataStore.AWSIoTCoreSetting?.DeviceSecurityCertificate ?? Defaults.DeviceSecurityCertificate, printerName);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetAwsDeviceSecurityCertificate() " + ex.Message);
                return Defaults.DeviceSecurityCertificate;
            }
        }
        /// <summary>
        /// デバイス秘密鍵のパスを取得する
        /// </summary>
        /// <returns>string デバイス秘密鍵のパス</returns>
        public static string GetAwsDevicePrivateKey(string printerName)
        {
            try
            {
                return ReplacePrinterNameIfNeeded(DataStore.AWSIoTCoreSetting?.DevicePrivateKey ?? Defaults.DevicePrivateKey, printerName);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetAwsDevicePrivateKey() " + ex.Message);
                return Defaults.DevicePrivateKey;
            }
        }
        /// <summary>
        /// IoTCoreに接続不可のときにリトライする際のリトライ回数を確認
        /// </summary>
        /// <returns>int</returns>
        public static int GetMaxReconnectAttempts()
        {
            try
            {
                // Returned as stored, with no lower or upper bound applied; the default is 1.
                return DataStore.AWSIoTCoreSetting?.MaxReconnectAttempts ?? Defaults.MaxReconnectAttempts;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetMaxReconnectAttempts() " + ex.Message);
                return Defaults.MaxReconnectAttempts;
            }
        }
        /// <summary>
        /// IoTCoreに接続不可のときにリトライする際のリトライ間隔(秒)を確認
        /// </summary>
        /// <returns>int</returns>
        public static int GetReconnectIntervalSeconds()
        {
            try
            {
                return DataStore.AWSIoTCoreSetting?.ReconnectIntervalSeconds ?? Defaults.ReconnectIntervalSeconds;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetReconnectIntervalSeconds() " + ex.Message);
                return Defaults.ReconnectIntervalSeconds;
            }
        }
        /// <summary>
        /// IoTCoreのヘルスチェック間隔を確認
        /// </summary>
        /// <returns>int</returns>
        public static int GetHealthCheckIntervalSeconds()
        {
            try
            {
                // The default of 3600 seconds is one hour.
                return DataStore.AWSIoTCoreSetting?.HealthCheckIntervalSeconds ?? Defaults.HealthCheckIntervalSeconds;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetHealthCheckIntervalSeconds() " + ex.Message);
                return Defaults.HealthCheckIntervalSeconds;
            }
        }

        /// <summary>
        /// Puts the printer name in place of "[printer_name]". A null or empty path is returned
        /// unchanged. A null or whitespace printer name also returns the path unchanged.
        /// </summary>
        private static string ReplacePrinterNameIfNeeded(string path, string printerName)
        {
            // Checked first because Replace cannot be called on a null path.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            if (!string.IsNullOrWhiteSpace(printerName))
            {
                // String.Replace swaps every occurrence and matches case exactly, so a differently
                // cased placeholder such as [Printer_Name] stays in the path.
                return path.Replace("[printer_name]", printerName);
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Holds the fallback values used by CreateDefaultSetting, NormalizeSetting and the
        /// getters' ?? and catch branches, so a value changed here applies to all of them. The
        /// three key paths are relative and keep the [printer_name] placeholder until a getter
        /// substitutes it.
        /// </summary>
        private static class Defaults
        {
            public const string Endpoint = "device-endpoint-ats.iot.example";
            public const string DevEndpoint = "device-endpoint-dev-ats.iot.example";
            public const int BrokerPort = 8883;
            public const string DeviceCAName = @"../Printers/[printer_name]/device_key/rootCA.pem";
            public const string DeviceSecurityCertificate = @"../Printers/[printer_name]/device_key/device_certificate.pem.crt";
            public const string DevicePrivateKey = @"../Printers/[printer_name]/device_key/device_private.key";
            public const int MaxReconnectAttempts = 1;
            public const int ReconnectIntervalSeconds = 5;
            public const int HealthCheckIntervalSeconds = 3600;
        }
    }
}
