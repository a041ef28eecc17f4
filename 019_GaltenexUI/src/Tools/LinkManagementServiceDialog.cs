using System.Diagnostics;
using System.Windows.Forms;
using Galtenex.UI.Common;
using MainCtrl;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Linkage with the management service: the service's page is opened to link the organisation; Check closes the
    /// dialog with OK once the organisation is linked (RemotePrintLockManager), else it says why not.
    /// </summary>
    public class LinkManagementServiceDialog : Form
    {
        internal readonly Label labelStatus;

        public LinkManagementServiceDialog(bool showMessage)
        {
            DialogLayout.Setup(this, "Link with the management service", 420, 150);
            var link = DialogLayout.Add(this, new LinkLabel { AutoSize = true }, 12, 16, 396, "Open the management service to link your organisation");
            link.LinkClicked += (s, e) => Process.Start(WebAccessUtility.GetSignInPageUrl());
            labelStatus = DialogLayout.Add(this, new Label { Height = 40 }, 12, 46, 396, "");
            DialogLayout.AddButtons(this, () =>
            {
                if (RemotePrintLockManager.GetInsntance().GetLinkageOrganizationStatus(showMessage, out string message))
                {
                    return true;
                }
                labelStatus.Text = "The organisation is not linked yet. " + message;
                return false;
            }, "Check");
        }
    }
}
