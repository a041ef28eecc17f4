using Galtenex.Data.Settings;
using System.Windows.Forms;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Minimal form with the members its callers use; its content comes with the dialogs' issue.
    /// </summary>
    public class DeviceSettingsDialog : Form
    {
        public static DeviceSettingsDialog GetInstance(Device device, DeviceInfoSettings settings)
        {
            return new DeviceSettingsDialog();
        }
    }
}
