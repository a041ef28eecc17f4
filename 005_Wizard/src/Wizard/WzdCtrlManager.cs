using System;
using System.Collections.Generic;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using BelroRa;

namespace Wizard
{
    //-----------------------------------------------------------------------
    // Wizard control regist
    //-----------------------------------------------------------------------
    class WzdCtrlManager : AbWzdCtrlManager
    {
        // --- Definition panel page no.
        public enum wzdPanelPage
        {
            /// <summary>
            /// Page numbers are the enum values in order, from pnStart = 0 up to pnEnd = 7, and the
            /// page controls cast them into propNextPanelPageNo. Inserting or reordering a member
            /// shifts every number after it.
            /// </summary>
            pnStart  = 0,   // start
            pnOptionProxy,  // Option - proxy
            pnOptionMethod, // Option - get method
            pnSearch,       // Search product information
            pnFileCreate,       // Create Product  List File
            pnSelect,       // Select and Show available Download Contents
            pnDownload,     // Download
            pnEnd,          // End
        }

        // --- Declare initial parameter
        private string MyName = "WzdCtrlManager";

        // +++ instance
        public WzdCtrlManager()
        {
            // +++ Do nothing
        }

        // +++ Wizard control regist
        protected override bool createWzdCtrl()
        {
            // +++ Initial
            bool retcode = false;

            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(createWzdCtrl)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //-----------------------------------------
                // Entry events corresponding to the panels.
                //-----------------------------------------
                // An instance of panel page control class and 
                // Entry event corresponding to the panel panel.
                registerWzdCtrls(new StartCtrl());

                // An instance of panel page control class and
                // Entry events corresponding to the panels.
                WzdCtrlOptionProxy      wize1 = new WzdCtrlOptionProxy(3);
                // Passes the proxy page number (1) and the start page number (0) to the proxy
                // control.
                wize1.setPageNo((int)wzdPanelPage.pnOptionProxy,
                                (int)wzdPanelPage.pnStart);
                registerWzdCtrls(wize1);

                // An instance of panel page control class and
                // Entry events corresponding to the panels.
                registerWzdCtrls(new FileCreateCtrl());

                // Eight controls are registered, the same count as the members of wzdPanelPage.
                registerWzdCtrls(new DownloadCtrl());

                registerWzdCtrls(new ListFileCtrl());

                registerWzdCtrls(new SelectCtrl());

                registerWzdCtrls(new TransferCtrl());

                registerWzdCtrls(new EndCtrl());

                // Set only when every registration finished without throwing. Any exception leaves
                // false.
                retcode = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception e)
            {
                // Any other exception is wrapped with its message and shown as an error dialog.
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
    } // end of class
} // end of namespace
