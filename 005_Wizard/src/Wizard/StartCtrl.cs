/*
 * Drives the wizard's start page: each time it is shown it resets ActionInfoProgram to network-get
 * mode. On Next it routes to the search page, to the proxy option page, or straight to the end
 * page when no network is found. Going back to it restores the same mode, and a click event from
 * its page can request the proxy page.
 */
using System;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using BelroRa;
using TelriVik.Program;

namespace Wizard
{
    class StartCtrl : AbWzdCtrl
    {
        // +++ Declare initial parameter
        private string MyName = "WzdCtrlStart";

        public StartCtrl()
        {
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnStart;
            propIijiNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSearch;
            WzdPages.SetButtons(this, true, false, true);
        }

        protected override bool createPanelPage()
        {
            // The page receives this control through setWzdCtrlInstance; GenerateEvent below
            // handles its proxy-option event id.
            TelriVik.Program.WzdPanelPageStart page = new TelriVik.Program.WzdPanelPageStart();
            page.setWzdCtrlInstance(this);
            WzdPanelPage = page;
            return true;
        }

        // +++ Wizard control reload display.
        public override bool preProcessing()
        {
            // +++ Initial
            bool retcode = false;

            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(preProcessing)");
            try
            {
                // Resetting ActionMode on every display drops an option mode chosen earlier, so
                // postProcessing starts from network-get unless the mode changes while the page is
                // shown.
                mex.NtLogOut(1, "Start--->");

                //--------------------------------
                // Set Action mode
                //--------------------------------
                ActionInfoProgram.Instance.ActionMode = ActionInfoProgram.ACTION_MODE_NW_GET;

                //--------------------------------------------------------
                // When going back from the other panels, set the status.
                //--------------------------------------------------------
                propFocusCtrlName = AbWzdCtrlManager.BUTTON_NEXT;

                // True keeps the page on screen in doNextEvent; the main form's constructor also
                // calls the manager's preProcessing once at start-up.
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

                //--------------------------------------------
                // Add Processing
                //--------------------------------------------
                if (ActionInfoProgram.Instance.ActionMode == ActionInfoProgram.ACTION_MODE_NW_GET)
                {
                    // With no network the search is skipped and the wizard goes straight to the
                    // end page, with DownloadInforStatus already set to error by
                    // _checkLocalLicense.
                    if (!_checkLocalLicense())
                    {
                        propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnEnd;
                    }
                    else
                    {
                        propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSearch;
                    }
                }
                else if (ActionInfoProgram.Instance.ActionMode == ActionInfoProgram.ACTION_MODE_OPTION)
                {
                    // Option mode leads to the proxy settings page.
                    propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnOptionProxy;
                }
                else
                {
                    // Any other mode falls back to the search page.
                    propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSearch;
                }
                // True even when the network check failed, so the main form moves on instead of
                // redisplaying the start page.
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

        /// <summary>
        /// Check of the network
        /// </summary>
        /// <returns>Result</returns>
        private bool _checkLocalLicense()
        {
            // +++ Declare initial
            bool retcode = false;
            MiwsException mex = new MiwsException(MyName + "(_checkLocalLicense)"); 
            try
            {
                mex.NtLogOut(1, "Start--->");

                // Returns true only when WinNetworkCtrl reports a network; otherwise it marks the
                // download status as error, shows the WCOM:003 warning through NtOutwithMode and
                // returns false. An unexpected exception also yields false.
                if (!TelriVikCom.Network.WinNetworkCtrl.WinNetworkCtrl.IsNetworkAvailable())
                {
                    ActionInfoProgram.Instance.DownloadInforStatus = ActionInfoProgram.DW_DATA_STATUS_ERROR;
                    mex.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    throw mex;
                }
                retcode = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch(Exception e)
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

        /// <summary>
        /// Callback of previous screen.
        /// Display recovery.
        /// </summary>
        public override bool RestorationPanelPage()
        {
            // +++ Initial
            bool retcode = false;

            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(RestorationPanelPage)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Add Processing
                //--------------------------------------------
                // +++ Action mode
                ActionInfoProgram.Instance.ActionMode = ActionInfoProgram.ACTION_MODE_NW_GET;

                // Next page is pnSearch again; doBackEvent closes the whole form when this method
                // returns false, which happens only if an exception is caught here.
                propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnSearch;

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
 
        /// <summary>
        /// Reacts only to the start page's proxy-option event id; other ids do nothing beyond
        /// logging.
        /// </summary>
        public override void GenerateEvent(int eventID, object sender, EventArgs e)
        {
            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(GenerateEvent)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //--------------------------------------------
                // Add transition conditions here
                //--------------------------------------------
                // +++ Proxy setting(Add condition).
                if (eventID == TelriVik.Program.WzdPanelPageStart.EVENTID_CLICK_OPT_PROXY)
                {
                    // Sets the next page, then takes the same path as the Next button: doNextEvent
                    // calls postProcessing before changing the page, and that method sets
                    // propNextPanelPageNo from ActionMode.
                    propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnOptionProxy;
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception exception)
            {
                mex.SetParameter(exception.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }
    } // End of class.
} // End of Namespace
