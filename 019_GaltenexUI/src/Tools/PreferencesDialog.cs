using System.Windows.Forms;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Minimal form with the members its callers use; its content comes with the dialogs' issue.
    /// </summary>
    public class PreferencesDialog : Form
    {
    }
}
