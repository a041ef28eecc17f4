/*
 * A wizard step with a blank page that, when left with Next, always routes to the file-create
 * page.
 */
using System;

using TelriVikCom.MiwsExcept;
using BelroRa;

namespace Wizard
{
    class FileCreateCtrl : AbWzdCtrl
    {
        // +++ Fix Value.
        private string MyName;

        public FileCreateCtrl()
        {
            // This control takes the pnOptionMethod page number, and m_IsDisplayBackCtrl is set
            // false for it.
            propIijiPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnOptionMethod;
            m_IsDisplayBackCtrl = false;
        }

        protected override bool createPanelPage()
        {
            // The page has no content of its own.
            WzdPanelPage = WzdPages.Blank();
            return true;
        }

        // +++ Intruct is checked by wizard judgement.
        public override bool postProcessing()
        {
            // +++ Initial
            bool retcode = false;

            // +++ Declare initial
            MiwsException mex = new MiwsException(MyName + "(postProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                // +++ Go to the file create panel.
                propNextPanelPageNo = (int)WzdCtrlManager.wzdPanelPage.pnFileCreate;

                // True lets the main form move to pnFileCreate; the target never depends on any
                // state.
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
    } // End of class
} // End of namespace
