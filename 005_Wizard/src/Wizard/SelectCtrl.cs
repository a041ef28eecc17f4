using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using BelroRa;

namespace Wizard
{
    /// <summary>
    /// Judgement between the search and the list: passed through (preProcessing false), it goes on to
    /// the list when the search found programs, else to the end.
    /// </summary>
    class SelectCtrl : AbWzdCtrl
    {
        // +++ Declare initial parameter
        private string MyName = "WzdPanelPageSelect";

        public SelectCtrl()
        {
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSelect;
            m_IsDisplayBackCtrl = false;
        }

        protected override bool createPanelPage()
        {
            WzdPanelPage = WzdPages.Blank();
            return true;
        }

        // +++ Nothing to show: the wizard goes straight on (postProcessing).
        public override bool preProcessing()
        {
            return false;
        }

        public override bool postProcessing()
        {
            MiwsException mex = new MiwsException(MyName + "(postProcessing)");
            mex.NtLogOut(1, "Start--->");
            propNextPanelPageNo = (int)(TelriVik.Program.ActionInfoProgram.Instance.DownloadInforStatus == TelriVik.Program.ActionInfoProgram.DW_DATA_STATUS_EXIST
                ? WzdCtrlManager.wzdPanelPage.pnFileCreate : WzdCtrlManager.wzdPanelPage.pnEnd);
            mex.NtLogOut(1, "End <---");
            return true;
        }
    } // End of class.
} // End of Namespace
