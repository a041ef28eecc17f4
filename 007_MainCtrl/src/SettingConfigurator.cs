/*
 * Picks the cloud environment from flag files in ../Configs and hands the three flags to
 * LibraryConfiguration. The IsConnect methods only read that singleton back, so they reflect the
 * choice once InitializeConnectionToCloud has run.
 */
using VelmeVik;

namespace MainCtrl
{
    /// <summary>
    /// 設定ファイルに基づいて接続先を設定するコンフィグレータ
    /// </summary>
    public class SettingConfigurator
    {
        private const string DevEnvFile = "dev.txt"; // 開発環境に接続するフラグファイル
        private const string PrdTestFile = "prd-test.txt"; // 本番テスト環境に接続するフラグファイル
        private const string NewFeatureFile = "new-feature.txt"; // 新機能検証用環境に接続するフラグファイル

        /// <summary>
        /// 設定ファイル参照し接続先を設定
        /// </summary>
        public static void InitializeConnectionToCloud()
        {
            // Only a file's existence counts, not its contents, and ../Configs is resolved against
            // the current working directory.
            bool isDevEnv = File.Exists(Path.Combine("../Configs", DevEnvFile));
            bool isPrdTest = File.Exists(Path.Combine("../Configs", PrdTestFile));
            bool isNewFeature = File.Exists(Path.Combine("../Configs", NewFeatureFile));

            LibraryConfiguration.GetInstance().Initialize(isDevEnv, isPrdTest, isNewFeature);
            // The log names the first flag found in the order Dev, PrdTest, NewFeature, or Prd
            // when none exists.
            SystemLogger.Info(LogEventType.COMM, $"Connect Env:{(isDevEnv ? "Dev" : isPrdTest ? "PrdTest" : isNewFeature ? "NewFeature" : "Prd")}");
        }

        /// <summary>
        /// 開発環境に接続しているかどうかを判定
        /// </summary>
        public static bool IsConnectDevEnv()
        {
            return LibraryConfiguration.GetInstance().IsConnectDevEnv;
        }

        /// <summary>
        /// 本番テストに接続しているかどうかを判定
        /// </summary>
        public static bool IsConnectPrdTest()
        {
            return LibraryConfiguration.GetInstance().IsConnectPrdTest;
        }

        /// <summary>
        /// 新機能検証用環境に接続しているかどうかを判定
        /// </summary>
        public static bool IsConnectNewFeature()
        {
            return LibraryConfiguration.GetInstance().IsConnectNewFeature;
        }
    }
}
