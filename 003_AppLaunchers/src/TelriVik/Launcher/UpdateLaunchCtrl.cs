/*
 * Carries the settings for one update launch as settable properties: names, an update directory, a
 * launch order and three boolean flags.
 */
namespace TelriVik.Launcher
{
    public class UpdateLaunchCtrl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UpdateLaunchCtrl()
        {
            // The three flags start false explicitly, while ProductName, UpdateDir and UpdaterName
            // stay null and LaunchOrder stays 0 until a caller sets them.
            this.IsOwner = false;
            this.IsWait = false;
            this.IsSearchDir = false;
        }

        //---------------------     
        public string ProductName { get; set; }
        //---------------------     
        public bool IsWait { get; set; }
        //---------------------     
        public int LaunchOrder { get; set; }
        //---------------------     
        public string UpdateDir { get; set; }
        //---------------------     
        public bool IsSearchDir { get; set; }
        //---------------------     
        public string UpdaterName { get; set; }

        //---------------------     更新のためのランチャを起動する
        public bool IsOwner { get; set; }
    };
}
