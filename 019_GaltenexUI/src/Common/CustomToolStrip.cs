using System.Windows.Forms;

namespace Galtenex.UI.Common
{
    /// <summary>
    /// The main window's menu bar.
    /// </summary>
    public class CustomToolStrip : MenuStrip
    {
    }
}
