/*
 * Provides static events for other code to subscribe to, plus two helpers. One helper logs the
 * current culture, UI culture and region; the other raises OnRequestShowUserInterface. Both catch
 * and log any exception instead of throwing.
 */
namespace MainCtrl
{
    public class SystemCtrl
    {
        public delegate void EventHandler(EventArgs e);
        public delegate void IsVisibleOverlayEventHandler(bool isVisible);

        /// <summary>
        /// Events start with an empty handler, so raising them with no subscribers calls a no-op
        /// instead of throwing NullReferenceException.
        /// </summary>
        public static event EventHandler DoContentsRefresh = (e) => { };
        public static event IsVisibleOverlayEventHandler OnChangeOverlayVisibility = (isVisible) => { };

        public static event EventHandler OnRequestShowUserInterface = ((e) => { });

        public static void LogOutEnvironmentInfo()
        {
            // RegionInfo is built before anything is logged. If ci.Name yields no region, its
            // exception skips every Info line and only the error is logged.
            try
            {
                //カルチャー情報を取得
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
                //UIカルチャー情報を取得
                System.Globalization.CultureInfo uici = System.Globalization.CultureInfo.CurrentUICulture;
                //リージョン情報を取得
                System.Globalization.RegionInfo ri =
                    new System.Globalization.RegionInfo(ci.Name);

                //カルチャー情報の表示
                SystemLogger.Info(LogEventType.COMM, "Culture Name: " + ci.Name);
                SystemLogger.Info(LogEventType.COMM,
                    "Culture Display Name: " + ci.DisplayName);

                //UIカルチャー情報の表示
                SystemLogger.Info(LogEventType.COMM,
                    "UI Culture Name: " + uici.Name);
                SystemLogger.Info(LogEventType.COMM,
                    "UI Culture Display Name: " + uici.DisplayName);

                //リージョン情報の表示
                SystemLogger.Info(LogEventType.COMM,
                    "Region Name: " + ri.Name);
                SystemLogger.Info(LogEventType.COMM,
                    "Region Display Name: " + ri.DisplayName);
            }
            catch(Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"LogOutEnvironmentInfo() {ex.Message}");
            }
        }

        /// <summary>
        /// Show UI メッセージを送信
        /// </summary>
        public static void RequestShowUserInterface()
        {

            try
            {
                // Handlers run in subscription order. If one throws, the later ones are skipped
                // and the exception is logged here rather than reaching the caller.
                OnRequestShowUserInterface((new EventArgs()));
            }
            catch(Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, $"RequestShowUserInterface() {ex.Message}");
            }
        }
    }
}
