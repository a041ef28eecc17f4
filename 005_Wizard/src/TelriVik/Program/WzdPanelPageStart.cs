using System;
using System.Drawing;
using System.Windows.Forms;

using BelroRa;
using TelriVikCom.Localize;

namespace TelriVik.Program
{
    /// <summary>
    /// The wizard's start page: what the wizard does, and the button to the proxy settings.
    /// </summary>
    public class WzdPanelPageStart : UserControl, IfWzdPanelPageEvent
    {
        public static int EVENTID_CLICK_OPT_PROXY = 0;

        private AbWzdCtrl wzdCtrlInstance;

        public WzdPanelPageStart()
        {
            Label lbMessage = WzdPanelPageProgress.NewMessageLabel(PropLocalize.propLiteral.getString("PRG_StartMsg"));
            Button btnProxy = new Button
            {
                Name = "btnProxy",
                Text = PropLocalize.propLiteral.getString("PRG_btnProxy"),
                Location = new Point(40, 340),
                Size = new Size(180, 25),
            };
            btnProxy.Click += (sender, e) =>
            {
                // The start page's next step is then the proxy page (StartCtrl.postProcessing).
                ActionInfoProgram.Instance.ActionMode = ActionInfoProgram.ACTION_MODE_OPTION;
                wzdCtrlInstance.GenerateEvent(EVENTID_CLICK_OPT_PROXY, sender, e);
            };
            Size = new Size(926, 424);
            Controls.Add(lbMessage);
            Controls.Add(btnProxy);
        }

        public void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance)
        {
            wzdCtrlInstance = wzdCtlInstance;
        }
    }
}
