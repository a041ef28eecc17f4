using System.Linq;
using System.Windows.Forms;
using Galtenex.Data.AppLinkage;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.AppLinkage
{
    /// <summary>
    /// The applications whose data RALTENIA Up takes in (014 AppDataReceiveSettings.EnabledApplicationCodes). OK shows the
    /// checked ones in <see cref="AppLinkageConfirmDialog"/>; confirmed, they are saved.
    /// </summary>
    public class AppLinkageListDialog : Form
    {
        internal readonly CheckedListBox listApps = new CheckedListBox { CheckOnClick = true, Height = 150 };

        public AppLinkageListDialog()
        {
            AppDataReceiveSettings settings = AppDataReceiveSettings.Instance;
            DialogLayout.Setup(this, "App linkage", 360, 230);
            foreach (LinkageAppDefinition app in LinkageAppDefinitions.All)
            {
                listApps.Items.Add(app.GetApplicationName(), settings.IsApplicationEnabled(app.ApplicationCode));
            }
            DialogLayout.Add(this, listApps, 12, 12, 336);
            DialogLayout.AddButtons(this, () =>
            {
                var enabled = LinkageAppDefinitions.All.Where((app, i) => listApps.GetItemChecked(i)).ToList();
                if (new AppLinkageConfirmDialog(enabled).ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                foreach (LinkageAppDefinition app in LinkageAppDefinitions.All)
                {
                    settings.SetApplicationEnabled(app.ApplicationCode, enabled.Contains(app));
                }
                settings.SaveFile();
                return true;
            });
        }
    }
}
