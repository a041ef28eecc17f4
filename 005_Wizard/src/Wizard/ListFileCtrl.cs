using System;
using System.Collections.Generic;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using BelroRa;
using TelriVik.Program;

namespace Wizard
{
    /// <summary>
    /// The list page: shows the newer programs the search found; Next downloads the chosen ones.
    /// </summary>
    class ListFileCtrl : AbWzdCtrl
    {
        private string MyName = "WzdPanelPageListFile";

        public ListFileCtrl()
        {
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnFileCreate;
            propIijiNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnDownload;
            WzdPages.SetButtons(this, true, true, true);
        }

        protected override bool createPanelPage()
        {
            WzdPanelPage = new WzdPanelPageListFile();
            return true;
        }

        public override bool preProcessing()
        {
            ((WzdPanelPageListFile)WzdPanelPage).SetPrograms(ActionInfoProgram.Instance.Programs);
            propFocusCtrlName = AbWzdCtrlManager.BUTTON_NEXT;
            return true;
        }

        // +++ At least one program must be chosen.
        public override bool postProcessing()
        {
            bool retcode = false;
            MiwsException mex = new MiwsException(MyName + "(postProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");
                List<DownloadProgram> selected = ((WzdPanelPageListFile)WzdPanelPage).GetSelectedPrograms();
                if (selected.Count == 0)
                {
                    mex.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("ECOM:002"));
                    throw mex;
                }
                ActionInfoProgram.Instance.SelectedPrograms.Clear();
                ActionInfoProgram.Instance.SelectedPrograms.AddRange(selected);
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
    }
}
