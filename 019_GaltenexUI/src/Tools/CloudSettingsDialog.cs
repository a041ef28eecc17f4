using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// The cloud settings (014 CloudSettings): the region of the cloud service and whether the printers' data is uploaded.
    /// OK saves them.
    /// </summary>
    public class CloudSettingsDialog : Form
    {
        internal readonly ComboBox comboBoxRegion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly CheckBox checkBoxUploadEnable = new CheckBox();

        public CloudSettingsDialog(bool fromMenu)
        {
            DialogLayout.Setup(this, "Cloud settings", 420, 140);
            DialogLayout.Add(this, new Label { AutoSize = true }, 12, 19, 130, "Region");
            // The items' order is CloudSettings.Region: 0 global, 1 China; no selection is -1, no region chosen.
            comboBoxRegion.Items.AddRange(new object[] { "Global", "China" });
            comboBoxRegion.SelectedIndex = CloudSettings.Instance.Region <= 1 ? CloudSettings.Instance.Region : -1;
            DialogLayout.Add(this, comboBoxRegion, 150, 16, 258);
            checkBoxUploadEnable.Checked = CloudSettings.Instance.UploadEnable;
            DialogLayout.Add(this, checkBoxUploadEnable, 12, 52, 396, "Upload the printers' data to the cloud");
            DialogLayout.AddButtons(this, Save);
        }

        private bool Save()
        {
            CloudSettings.Instance.Region = comboBoxRegion.SelectedIndex;
            CloudSettings.Instance.UploadEnable = checkBoxUploadEnable.Checked;
            CloudSettings.Instance.SaveFile();
            return true;
        }
    }
}
