using System.Windows.Forms;

namespace Galtenex.UI.Common
{
    /// <summary>
    /// Minimal form with the members its callers use; its content comes with the dialogs' issue.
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
        }
    }
}
