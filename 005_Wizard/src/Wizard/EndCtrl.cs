using TelriVikCom.Localize;
using BelroRa;
using TelriVik.Program;

namespace Wizard
{
    /// <summary>
    /// The last page: what the wizard did (programs downloaded and where, nothing newer, or the network
    /// or service error). Its button closes the wizard.
    /// </summary>
    class EndCtrl : AbWzdCtrl
    {
        public EndCtrl()
        {
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnEnd;
            m_IsLastPanel = true;
            WzdPages.SetButtons(this, true, false, false);
            m_NextButtonName = PropLocalize.propLiteral.getString("btnFinish");
        }

        protected override bool createPanelPage()
        {
            WzdPanelPage = new WzdPanelPageProgress("", false);
            return true;
        }

        public override bool preProcessing()
        {
            ActionInfoProgram info = ActionInfoProgram.Instance;
            string message;
            if (info.DownloadInforStatus == ActionInfoProgram.DW_DATA_STATUS_ERROR)
            {
                message = PropLocalize.propLiteral.getString("PRG_EndError") + "\n" + info.ErrorMessage;
            }
            else if (info.DownloadInforStatus == ActionInfoProgram.DW_DATA_STATUS_EXIST)
            {
                message = string.Format(PropLocalize.propLiteral.getString("PRG_EndDone"), info.DownloadedFiles.Count, info.DownloadDir);
            }
            else
            {
                message = PropLocalize.propLiteral.getString("PRG_EndNone");
            }
            ((WzdPanelPageProgress)WzdPanelPage).Message = message;
            propFocusCtrlName = AbWzdCtrlManager.BUTTON_NEXT;
            return true;
        }

        public override bool postProcessing()
        {
            return true;
        }
    }
}
