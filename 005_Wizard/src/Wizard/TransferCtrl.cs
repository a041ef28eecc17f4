using System;
using System.ComponentModel;
using System.IO;
using System.Net;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using BelroRa;
using TelriVik.Program;

namespace Wizard
{
    /// <summary>
    /// The transfer page: downloads the chosen programs into the folder where the launchers look for
    /// update packages (ActionInfoProgram.DownloadDir), then goes on to the end page.
    /// </summary>
    class TransferCtrl : AbWzdCtrl
    {
        private string MyName = "WzdPanelPageTransfer";
        private BackgroundWorker bkWkTransfer;

        public TransferCtrl()
        {
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnDownload;
            propIijiNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnEnd;
            m_IsProccesBackgroud = true;
            m_IsDisplayBackCtrl = false;
            WzdPages.SetButtons(this, false, false, false);
        }

        protected override bool createPanelPage()
        {
            WzdPanelPage = new WzdPanelPageProgress(PropLocalize.propLiteral.getString("PRG_TransferMsg"), true);
            return true;
        }

        protected override bool initPanelPage()
        {
            bkWkTransfer = new BackgroundWorker { WorkerReportsProgress = true };
            bkWkTransfer.DoWork += (sender, e) => Transfer();
            bkWkTransfer.ProgressChanged += (sender, e) => ((WzdPanelPageProgress)WzdPanelPage).Progress = e.ProgressPercentage;
            bkWkTransfer.RunWorkerCompleted += (sender, e) => InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
            return true;
        }

        public override bool preProcessing()
        {
            ((WzdPanelPageProgress)WzdPanelPage).Progress = 0;
            bkWkTransfer.RunWorkerAsync();
            return true;
        }

        public override bool postProcessing()
        {
            return true;
        }

        /// <summary>Downloads each chosen program (worker thread); a failure leaves the error status.</summary>
        private void Transfer()
        {
            ActionInfoProgram info = ActionInfoProgram.Instance;
            MiwsException mex = new MiwsException(MyName + "(Transfer)");
            info.DownloadedFiles.Clear();
            try
            {
                mex.NtLogOut(1, "Start--->");
                string dir = info.DownloadDir;
                Directory.CreateDirectory(dir);
                using (WebClient client = new WebClient { Proxy = IFSearch.GetProxy() })
                {
                    for (int i = 0; i < info.SelectedPrograms.Count; i++)
                    {
                        Uri url = new Uri(info.SelectedPrograms[i].Url);
                        string file = Path.Combine(dir, Path.GetFileName(url.LocalPath));
                        mex.NtLogOut(1, "Download " + url + " -> " + file);
                        client.DownloadFile(url, file);
                        info.DownloadedFiles.Add(file);
                        bkWkTransfer.ReportProgress((i + 1) * 100 / info.SelectedPrograms.Count);
                    }
                }
            }
            catch (Exception e)
            {
                info.DownloadInforStatus = ActionInfoProgram.DW_DATA_STATUS_ERROR;
                info.ErrorMessage = e.Message;
                mex.SetParameter(MiwsException.OUT_MODE_ERROUT, e.Message);
                mex.NtOutwithMode();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }
    }
}
