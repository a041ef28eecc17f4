/*
 * Runs the product search on a wizard page in the background while the progress display keeps
 * moving. preProcessing starts a waiting worker; it checks the network, starts a second worker
 * that calls exer.Execute on ActionInfoProgram.Instance, and reports a rising count every 100 ms
 * until the executor's completion clears m_RunningFlag. The waiter's completion handler then calls
 * doNextEvent on the main form, whose call to postProcessing here picks the select page if the
 * search left download data, else the end page. m_Cnt and m_RunningFlag are shared by both workers
 * and their handlers.
 */
using System;

using System.ComponentModel;
using System.Threading;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.Network.WinNetworkCtrl;
using BelroRa;
using TelriVik.Program;

namespace Wizard
{
    partial class DownloadCtrl : AbWzdCtrl
    {
        /// <summary>
        /// Prefix for log lines and exception source names throughout this class.
        /// </summary>
        private string MyName = "WzdPanelPageSearch";

        // +++ Declare thread
        private BackgroundWorker bkWkWaitter = null;
        /// <summary>
        /// Runs the search itself; the waiting worker starts it only after the network check
        /// passes.
        /// </summary>
        private BackgroundWorker bkWkExcuter = null;

        // +++ Declare executer
        private TelriVik.Program.IFSearch exer = null;

        // +++ Declare proccess
        private int m_Cnt = 0;

        // ++ Control flag
        private bool m_RunningFlag;

        // +++ Wizard control reload display.
        public override bool preProcessing()
        {
            // +++ Initial
            bool retcode = false;

            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(preProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Background worker execute
                //--------------------------------------------
                bkWkWaitter.RunWorkerAsync();

                // True lets doNextEvent in the main form keep this page on screen; false, for
                // example when RunWorkerAsync throws because the worker is still busy, makes the
                // main form advance past this page at once.
                retcode = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception e)
            {
                mex.SetParameter(e.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }

            return retcode;
        }

        // +++ Wizard control go next panel panel.
        public override bool postProcessing()
        {
            // +++ Initial
            bool retcode = false;

            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(postProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");
                //--------------------------------------------------------
                // Download data exist:[select] / otherwise:[end]
                //--------------------------------------------------------
                if (ActionInfoProgram.Instance.DownloadInforStatus == ActionInfoProgram.DW_DATA_STATUS_EXIST)
                {
                    // Example: after a search that set DownloadInforStatus to DW_DATA_STATUS_EXIST
                    // the next page is pnSelect; an error or any other status leads to pnEnd.
                    propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSelect;
                }
                else
                {
                    propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnEnd;
                }

                // Returning true lets the main form move to the page chosen above; false would
                // make it redisplay this page instead.
                retcode = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception e)
            {
                mex.SetParameter(e.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }

            // +++ return
            return retcode;
        }

        #region 「Background worker」

        /// <summary>
        /// Background worker Wait process.
        /// </summary>
        /// <param name="sender">object that threw the event</param>
        /// <param name="e">DoWorkEvent Argument</param>
        private void bkWkWaitter_DoWork(object sender, DoWorkEventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(bkWkWaitter_DoWork)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Check network.
                //--------------------------------------------
                // +++ Check the exist the network.
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    // Without a network the warning is shown through NtOutwithMode below,
                    // m_RunningFlag is not set and the executor never starts, so this worker ends
                    // at once without a search.
                    mex.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    throw mex;
                }

                // +++ Process set up
                // ++ Running flag
                m_RunningFlag = true;
                // ++ Counter let it be zero.
                m_Cnt = 0;

                //--------------------------------------------
                // Executer
                //--------------------------------------------
                bkWkExcuter.RunWorkerAsync();

                //--------------------------------------------
                // Proccess monitoring phase
                //--------------------------------------------
                while (m_RunningFlag)
                {
                    // The count climbs by one per pass and stops at 90, about 9 seconds in, then
                    // holds there while the search runs; nothing is reported for 90 through 99.
                    // Once the executor's completion sets m_Cnt to 100, each pass reports 100
                    // until the flag drops.
                    if (m_Cnt < 90)
                    {
                        m_Cnt++;
                        // ReportProgress needs WorkerReportsProgress enabled on this worker; the
                        // value reaches bkWkWaitter_ProgressChanged on the UI thread that called
                        // RunWorkerAsync in preProcessing.
                        bkWkWaitter.ReportProgress(m_Cnt);
                    }
                    else if (m_Cnt == 100)
                    {
                        // +++ Report Process.
                        bkWkWaitter.ReportProgress(m_Cnt);
                    }

                    // +++ Process pending window messages.
                    System.Windows.Forms.Application.DoEvents();

                    // +++ Let it break from the main task only for 100ms.
                    Thread.Sleep(100);
                } // +++ End of while
            }
            catch (MiwsException ex)
            {
                // Shows the network warning, or any other MiwsException, in the mode it was built
                // with.
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }

        //<summary>
        // Background worker Wait Received progerss report.
        //</summary>
        // <param name="sender">object that threw the event</param>
        // <param name="e">ProgressChangedEvent Argument</param>
        private void bkWkWaitter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(bkWkWaitter_ProgressChanged)");
            try
            {
                // Hands the count, 1 to 90 and then 100, to the page's progress display.
                SetProgress(e.ProgressPercentage);
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
        }

        /// <summary>
        /// Background worker Wait Received complete event.
        /// </summary>
        /// <param name="sender">object that threw the event</param>
        /// <param name="e">RunWorkerCompletedEvent Argument</param>
        void bkWkWaitter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(bkWkWaitter_RunWorkerCompleted)");
            try
            {
                // Runs after the monitoring loop ends, or at once when the network check failed;
                // doNextEvent takes the same path as pressing Next, so this control's
                // postProcessing picks the following page.
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Go next panel 
                //--------------------------------------------
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// Background worker process
        /// </summary>
        /// <param name="sender">object that threw the event</param>
        /// <param name="e">DoWorkEvent Argument</param>
        private void bkWkExcuter_DoWork(object sender, DoWorkEventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(bkWkExcuter_DoWork)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Execute search.
                //--------------------------------------------
                if (exer != null)
                {
                    // A null executor skips the search, so this worker completes at once and the
                    // count jumps to 100. Exceptions from Execute are shown here rather than
                    // passed on, so completion still follows, and the outcome is read later from
                    // DownloadInforStatus.
                    exer.Execute(ActionInfoProgram.Instance);
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// Background worker process
        /// </summary>
        /// <param name="sender">object that threw the event</param>
        /// <param name="e">ProgressChangedEvent Argument</param>
        void bkWkExcuter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(bkWkExcuter_ProgressChanged)");
        }

        /// <summary>
        /// Background worker process completioned.
        /// </summary>
        /// <param name="sender">object that threw the event</param>
        /// <param name="e">RunWorkerCompletedEvent Argument</param>
        void bkWkExcuter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(bkWkExcuter_RunWorkerCompleted)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Excute en.
                //--------------------------------------------
                m_Cnt = 100;
                // Keeps m_RunningFlag true for one more second after m_Cnt becomes 100, so the
                // waiting loop reports 100 on roughly ten passes before it ends.
                Thread.Sleep(1000);
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
                // Cleared in finally so the waiting loop ends even if logging or the sleep throws;
                // without it the waiting worker would keep looping.
                m_RunningFlag = false;
            }
        }

        #endregion 「Background worker」

    } // End of class
} // End of namespace
