using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// The preferences (014 StartupPrinterSettings): whether the printer search opens at start. OK saves it.
    /// </summary>
    public class PreferencesDialog : Form
    {
        internal readonly CheckBox checkBoxStartupPrinterSearch = new CheckBox();

        public PreferencesDialog()
        {
            DialogLayout.Setup(this, "Preferences", 420, 100);
            checkBoxStartupPrinterSearch.Checked = StartupPrinterSettings.Instance.StartupPrinterSearch;
            DialogLayout.Add(this, checkBoxStartupPrinterSearch, 12, 16, 396, "Search for printers at start");
            DialogLayout.AddButtons(this, () =>
            {
                StartupPrinterSettings.Instance.StartupPrinterSearch = checkBoxStartupPrinterSearch.Checked;
                StartupPrinterSettings.Instance.SaveFile();
                return true;
            });
        }
    }
}
