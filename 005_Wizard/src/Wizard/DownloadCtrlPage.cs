using System.ComponentModel;

using TelriVikCom.Localize;
using TelriVik.Program;

namespace Wizard
{
    /// <summary>
    /// The search page's set-up: its page, its two workers (the waiter and the executer, which runs
    /// IFSearch) and the progress display.
    /// </summary>
    partial class DownloadCtrl
    {
        public DownloadCtrl()
        {
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSearch;
            m_IsProccesBackgroud = true;
            m_IsDisplayBackCtrl = false;
            WzdPages.SetButtons(this, false, false, false);
        }

        protected override bool createPanelPage()
        {
            WzdPanelPage = new WzdPanelPageProgress(PropLocalize.propLiteral.getString("PRG_SearchMsg"), true);
            return true;
        }

        protected override bool initPanelPage()
        {
            bkWkWaitter = new BackgroundWorker { WorkerReportsProgress = true };
            bkWkWaitter.DoWork += bkWkWaitter_DoWork;
            bkWkWaitter.ProgressChanged += bkWkWaitter_ProgressChanged;
            bkWkWaitter.RunWorkerCompleted += bkWkWaitter_RunWorkerCompleted;

            bkWkExcuter = new BackgroundWorker { WorkerReportsProgress = true };
            bkWkExcuter.DoWork += bkWkExcuter_DoWork;
            bkWkExcuter.ProgressChanged += bkWkExcuter_ProgressChanged;
            bkWkExcuter.RunWorkerCompleted += bkWkExcuter_RunWorkerCompleted;

            exer = new IFSearch();
            return true;
        }

        /// <summary>Shows the search's progress (0 to 100).</summary>
        private void SetProgress(int value)
        {
            ((WzdPanelPageProgress)WzdPanelPage).Progress = value;
        }
    }
}
