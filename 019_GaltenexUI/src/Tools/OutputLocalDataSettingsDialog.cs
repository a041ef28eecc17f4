using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// The local data output (014 OutputLocalDataSettings): whether the received data is saved to a folder, that folder,
    /// whether the received files are deleted after, and the folder the job files come in. OK saves them; the job folder
    /// is watched from the next start.
    /// </summary>
    public class OutputLocalDataSettingsDialog : Form
    {
        internal readonly CheckBox checkBoxOutputEnable = new CheckBox();
        internal readonly CheckBox checkBoxEraseEnable = new CheckBox();
        internal readonly TextBox textBoxSaveDirectory;
        internal readonly TextBox textBoxJobDirectory;

        public OutputLocalDataSettingsDialog()
        {
            OutputLocalDataSettings settings = OutputLocalDataSettings.Instance;
            DialogLayout.Setup(this, "Output local data", 520, 200);
            checkBoxOutputEnable.Checked = settings.LocalDataOutputEnable;
            DialogLayout.Add(this, checkBoxOutputEnable, 12, 12, 496, "Save the received data to a folder");
            textBoxSaveDirectory = DialogLayout.AddField(this, "Save folder", 42, settings.SaveDirectory);
            checkBoxEraseEnable.Checked = settings.LocalDataOutputEraseEnable;
            DialogLayout.Add(this, checkBoxEraseEnable, 12, 74, 496, "Delete the received files after saving them");
            textBoxJobDirectory = DialogLayout.AddField(this, "Job folder", 106, settings.JobDirectory);
            DialogLayout.AddButtons(this, () =>
            {
                settings.SetLocalDataOutputEnable(checkBoxOutputEnable.Checked);
                settings.SetSaveDirectory(textBoxSaveDirectory.Text);
                settings.SetLocalDataOutputEraseEnable(checkBoxEraseEnable.Checked);
                settings.SetJobDirectory(textBoxJobDirectory.Text);
                settings.SaveFile();
                return true;
            });
        }
    }
}
