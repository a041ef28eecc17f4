/*
 * Lets the user type an IP address, look up the printer at that address, and append it to a list
 * owned by the caller. OnFindClick runs SearchPrinter, filters the results through
 * CheckSupportDashBoard and caches the first hit in the modelName, modelFullName, serialNo and
 * IpAddress fields. OnPrinterAddClick builds a new ConnectionInfo from those cached fields and
 * adds it to the caller's list, so the caller sees the addition through the list. The Find button
 * is enabled only while the IP box holds text, and Add only after a search succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using prtStatusPortMgr.SearchPrinter;
using Galtenex.UI.Common;
using Galtenex.UI;

namespace Galtenex.UI.Sources
{
    public partial class PrinterManualAddDialog : Form
    {
        public PrinterManualAddDialog(List<SearchPrinter.ConnectionInfo> mCInfoList)
        {
            this.InitializeComponent();
            // The list reference is stored, not copied, so OnPrinterAddClick changes the caller's
            // list.
            this.m_CInfoList = mCInfoList;
            this.testBtnPrinterAdd.Enabled = false;
            this.testBtnFind.Enabled = false;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The dark title bar is requested once the handle exists; any nonzero return triggers
            // the retry, whose result is ignored.
            base.OnHandleCreated(e);
            // タイトルバーをダークモードにする（属性 19 が失敗した場合は 20 で再試行）
            if (NativeFunctions.DwmSetWindowAttribute(this.Handle, 19, new int[] { 1 }, 4) != 0)
            {
                NativeFunctions.DwmSetWindowAttribute(this.Handle, 20, new int[] { 1 }, 4);
            }
        }

        private void OnIpAddressValueChanged(object sender, EventArgs e)
        {
            // Any non-empty text enables Find, and no address format is checked here.
            if (this.m_TextBoxIpAddress.Text.Length > 0)
            {
                this.testBtnFind.Enabled = true;
            }
            else
            {
                this.testBtnFind.Enabled = false;
            }
        }

        private void OnFindClick(object sender, EventArgs e)
        {
            try
            {
                var searchPrinter = new SearchPrinter();
                // A new list on each click keeps results from an earlier search out of this one.
                List<SearchPrinter.ConnectionInfo> mCInfoList = new List<SearchPrinter.ConnectionInfo>();
                (searchPrinter).Search(this.m_TextBoxIpAddress.Text, mCInfoList);

                // Unsupported entries are removed in place, and supported entries get
                // modelFullName rewritten.
                CheckSupportDashBoard(ref mCInfoList);

                if (mCInfoList.Count != 0)
                {
                    // When several printers are found, only the first one is kept.
                    this.modelName = mCInfoList[0].modelName;
                    this.modelFullName = mCInfoList[0].modelFullName;
                    this.serialNo = mCInfoList[0].serialNo;
                    this.IpAddress = mCInfoList[0].ipAddress;

                    this.m_TextBoxModelName.Text = this.modelName;
                    this.m_TextBoxSerialNo.Text = this.serialNo;
                    // The typed address is replaced with the address the search reports, which
                    // raises TextChanged again and keeps Find enabled.
                    this.m_TextBoxIpAddress.Text = this.IpAddress;
                    this.testBtnPrinterAdd.Enabled = true;
                }
                else
                {
                    // The cached fields keep their earlier values here, but Add is disabled, so
                    // they cannot be added.
                    this.m_TextBoxModelName.Text = "";
                    this.m_TextBoxSerialNo.Text = "";
                    this.testBtnPrinterAdd.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // A failure in the search or in the support check ends in the same cleared state
                // as finding nothing.
                this.m_TextBoxModelName.Text = "";
                this.m_TextBoxSerialNo.Text = "";
                this.testBtnPrinterAdd.Enabled = false;
            }
        }

        private void OnPrinterAddClick(object sender, EventArgs e)
        {
            try
            {
                SearchPrinter.ConnectionInfo printerConnInfo = new SearchPrinter.ConnectionInfo();

                printerConnInfo.modelName = modelName;
                printerConnInfo.modelFullName = modelFullName;
                printerConnInfo.serialNo = serialNo;
                printerConnInfo.ipAddress = IpAddress;

                // DialogResult is not set before Close, so the caller learns of the addition only
                // from the list.
                m_CInfoList.Add(printerConnInfo);
                this.Close();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and this dialog stays open.
                Log.ExcepionLog(ex);
                ErrorWarningDialog errorDialog = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
                errorDialog.ShowDialog();
            }
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Only keystrokes are filtered; text set by code, as in OnFindClick, is not.
        /// </summary>
        private void OnIpAddressKeyPress(object sender, KeyPressEventArgs e)
        {
            // 0-9とバックスペース、ピリオドは入力を許可する。
            if (('0' <= e.KeyChar && e.KeyChar <= '9') || e.KeyChar == '\b' || e.KeyChar == '.')
            {
                e.Handled = false;
            }
            else
            {
                // 他の文字は拒否する。
                e.Handled = true;
            }
        }

        /// <summary>
        /// Starts one thread-pool task per printer and blocks until all of them finish, then
        /// removes every printer that failed the check. For example, if one of three entries fails,
        /// the list is left with two.
        /// </summary>
        internal static void CheckSupportDashBoard(ref List<SearchPrinter.ConnectionInfo> cInfos)
        {
            // The list of printers to remove is shared by all the tasks through this anonymous
            // object.
            var sw = new
            {
                unsupportedCInfoList = new List<SearchPrinter.ConnectionInfo>()
            };
            var checkSupportTask = new List<System.Threading.Tasks.Task<bool>>();

            foreach (var cInfo in cInfos)
            {
                Log.InfoLog("Checking support for DashBoard: " + cInfo.modelName + " (" + cInfo.serialNo + ") at " + cInfo.ipAddress);
                checkSupportTask.Add(System.Threading.Tasks.Task.Run(() =>
                {
                    byte[] otherPrtInf = null;
                    // A printer is kept only if IsSupportDashBoard returns true, its out data is
                    // not null, and TakeModelName succeeds; in that case the entry's modelFullName
                    // is replaced.
                    if (prtMainCtrl.SearchModelFunctions.GetInstance().IsSupportDashBoard(System.Net.IPAddress.Parse(cInfo.ipAddress), out otherPrtInf)
                        && otherPrtInf != null
                        && prtMainCtrl.Printer.PrinterRegisterManager.GetInstance().TakeModelName(otherPrtInf, out string m_modelFullName))
                    {
                        cInfo.modelFullName = m_modelFullName;
                        return true;
                    }

                    // If any of the three conditions fails, the entry is queued for removal rather
                    // than removed here, because cInfos is still being read by the loop.
                    Log.InfoLog("Printer " + cInfo.modelName + " (" + cInfo.serialNo + ") is not supported by DashBoard.");
                    sw.unsupportedCInfoList.Add(cInfo);
                    return false;
                }
                ));
            }

            // This blocks the calling thread; an exception thrown in a task, such as
            // IPAddress.Parse rejecting the address, is raised again from Wait.
            System.Threading.Tasks.Task.WhenAll(checkSupportTask).Wait();

            // サポート外のプリンターを削除
            foreach (var unsupportedCInfo in sw.unsupportedCInfoList)
            {
                // Removal happens only after every task has finished, so the list is not changed
                // while tasks still run.
                cInfos.Remove(unsupportedCInfo);
            }

            return;
        }
    }
}
