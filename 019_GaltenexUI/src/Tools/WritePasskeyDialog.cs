using System.Windows.Forms;
using Galtenex.UI.Common;
using MainCtrl;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Writes the passkeys of the subscription printers to the printers now (RemotePrintLockManager).
    /// </summary>
    public class WritePasskeyDialog : Form
    {
        public WritePasskeyDialog()
        {
            DialogLayout.Setup(this, "Write passkey", 420, 110);
            DialogLayout.Add(this, new Label { Height = 40 }, 12, 12, 396,
                "Write the passkeys of the subscription printers to the printers now.");
            DialogLayout.AddButtons(this, () =>
            {
                RemotePrintLockManager.GetInsntance().WritePasskeyImmediate();
                return true;
            }, "Write");
        }
    }
}
