namespace TelriVik.AppWebcInfoNotify.Properties
{
    /// <summary>
    /// The notifier's settings: the web service's address, read from the application settings of
    /// AppWebcNotify.exe.config (app.config), so it can be changed without rebuilding.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.SpecialSetting(System.Configuration.SpecialSetting.WebServiceUrl)]
        [System.Configuration.DefaultSettingValue("http://127.0.0.1:8093/miws.asmx")]
        public string AppWebcNotify_miws_miws
        {
            get { return (string)this["AppWebcNotify_miws_miws"]; }
        }
    }
}
