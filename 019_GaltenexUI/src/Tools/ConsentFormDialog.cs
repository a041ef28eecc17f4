using System.Windows.Forms;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// The terms of the cloud service. When agreement is needed, Agree closes it with OK and Disagree with Cancel (the
    /// caller saves the consent); otherwise it only shows the terms.
    /// </summary>
    public class ConsentFormDialog : Form
    {
        public ConsentFormDialog(bool needAgreement)
        {
            DialogLayout.Setup(this, "Terms of service", 480, 260);
            var terms = DialogLayout.Add(this, new TextBox { Multiline = true, ReadOnly = true, Height = 190, ScrollBars = ScrollBars.Vertical }, 12, 12, 456,
                "RALTENIA Up uploads the data of the registered printers (status, print jobs, errors and the data of linked "
                + "applications) to the cloud service of the signed-in account, where the account's organisation can see it.\r\n\r\n"
                + "The data is kept by the cloud service for the period of the service's terms. Signing out stops the upload.");
            terms.TabStop = false;
            if (needAgreement)
            {
                DialogLayout.AddButtons(this, () => true, "Agree", "Disagree");
            }
            else
            {
                DialogLayout.AddButtons(this, () => true, "Close", null);
            }
        }
    }
}
