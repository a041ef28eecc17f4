using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Renames the printer of a row of the printer list (the row's serial number, sub item 3): OK saves the name in the
    /// registered printers and shows it in the row (sub item 1). OK stays disabled while the name is empty.
    /// </summary>
    public class PrinterNameDialog : Form
    {
        internal readonly TextBox textBoxName;

        public PrinterNameDialog(ListViewItem item)
        {
            Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(item.SubItems[3].Text);
            DialogLayout.Setup(this, "Printer name", 420, 100);
            textBoxName = DialogLayout.AddField(this, "Printer name", 12, device.DeviceName);
            Button ok = DialogLayout.AddButtons(this, () =>
            {
                device.DeviceName = textBoxName.Text;
                RegdDeviceInfo.Instance.SaveDeviceRegisterInfo();
                item.SubItems[1].Text = textBoxName.Text;
                return true;
            });
            textBoxName.TextChanged += (s, e) => ok.Enabled = textBoxName.Text.Length > 0;
        }
    }
}
