using System.Drawing;
using System.Windows.Forms;

namespace Galtenex.UI.Common
{
    /// <summary>
    /// An error or a warning: its text is LocalizeResource's ErrorWarningMessage_&lt;code&gt;, followed by the code.
    /// </summary>
    public class ErrorWarningDialog : Form
    {
        public enum ErrorWarningType
        {
            Error,
            Warning,
        }

        public ErrorWarningDialog(ErrorWarningType type, int code)
        {
            DialogLayout.Setup(this, type == ErrorWarningType.Error ? "Error" : "Warning", 400, 120);
            Icon icon = type == ErrorWarningType.Error ? SystemIcons.Error : SystemIcons.Warning;
            DialogLayout.Add(this, new PictureBox { Image = icon.ToBitmap(), Height = 32 }, 12, 16, 32);
            string message = Properties.LocalizeResource.ResourceManager.GetString("ErrorWarningMessage_" + code);
            DialogLayout.Add(this, new Label { Height = 50 }, 56, 16, 332, message + " (" + code + ")");
            DialogLayout.AddButtons(this, () => true, "OK", null);
        }
    }
}
