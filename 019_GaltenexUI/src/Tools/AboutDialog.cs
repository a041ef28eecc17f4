using System.Reflection;
using System.Windows.Forms;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// The program's name and version.
    /// </summary>
    public class AboutDialog : Form
    {
        public AboutDialog()
        {
            DialogLayout.Setup(this, "About RALTENIA Up", 320, 110);
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            DialogLayout.Add(this, new Label { AutoSize = true }, 12, 16, 296, "RALTENIA Up\r\nVersion " + program.GetName().Version);
            DialogLayout.AddButtons(this, () => true, "OK", null);
        }
    }
}
