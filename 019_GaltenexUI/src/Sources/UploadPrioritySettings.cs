/*
 * Lists the registered printers that are either deleted or not yet set as upload priority, and
 * makes the rows the user selects upload priority. MakeUploadEnablePrinterList rebuilds the rows
 * from RegdDeviceInfo and stores each DeviceName in the row's Tag, and OnUpdate uses those names
 * to find the devices again. Deleted printers are registered again, and the others have their
 * priority updated. After that the main window is told to refresh and the dialog closes with OK.
 * The Update button is enabled only while at least one row is selected, and UpdateButtonEnabled
 * checks this after every rebuild and every selection change.
 */
using System;
using System.Windows.Forms;
using Galtenex.Data.Settings;
using MainCtrl.Printer;
using Galtenex.UI.Common;
using Galtenex.UI.Properties;

namespace Galtenex.UI.Sources
{
    public partial class UploadPrioritySettings : Form
    {
        public UploadPrioritySettings()
        {
            InitializeComponent();
            // The list is built and the empty-list message shown in the constructor, before the
            // form is displayed.
            MakeUploadEnablePrinterList();

            if (printerListView.Items.Count == 0)
            {
                MessageBox.Show(LocalizeResource.AllMachineUploadEnableAlreadyThisClient);
            }

            // アイテムが複数選択可能なようにする
            printerListView.MultiSelect = true;
            printerListView.FullRowSelect = true;
        }


        private void OnReloadPrinterClick(object sender, EventArgs e)
        {
            // Reloading rebuilds the rows from the current device registry and shows the same
            // message when none qualify.
            MakeUploadEnablePrinterList();

            if (printerListView.Items.Count == 0)
            {
                MessageBox.Show(LocalizeResource.AllMachineUploadEnableAlreadyThisClient);
            }

        }

        /// <summary>
        /// アップロード優先登録が可能なプリンター一覧を作成する。
        /// </summary>
        private void MakeUploadEnablePrinterList()
        {
            // If reading any device fails, the list is cleared, the error is logged and a message
            // is shown; the finally block still runs after that return, so the Update button
            // matches the cleared list.
            try
            {
                // Clearing first means a reload replaces the rows rather than adding to them.
                this.printerListView.Items.Clear();

                foreach (int deviceNo in RegdDeviceInfo.Instance.GetDeviceNoList())
                {
                    /// アイテム一件分
                    ListViewItem item = new ListViewItem();

                    Device m_device = RegdDeviceInfo.Instance.GetDeviceByDeviceNo(deviceNo);

                    // 削除済みプリンター、または未優先プリンターのとき
                    if (m_device.IsDeletedPrinter || m_device.IsPriorityUpload == false)
                    {
                        // Tag keeps the raw DeviceName, not the displayed text, so matching in
                        // OnUpdate does not depend on how the name is shown.
                        item.Tag = m_device.DeviceName;

                        // 名称
                        string[] modelList = m_device.DeviceName.Split('_');

                        // "AB_12" splits into "AB" and "12" and is shown as ModelNameRemoveH("AB")
                        // + "_12"; with "A_B_C", the "C" part is dropped from the display.
                        if (modelList.Length > 1)
                        {
                            string modelName = modelList[0];  //アンダースコアより前の文字列を取得
                            string _modelSerialNo= modelList[1];  //アンダースコアより後の文字列を取得

                            ///型式のHを除く
                            string removeModelName = CheckModelNameUtility.ModelNameRemoveH(modelName);
                            item.SubItems.Add(removeModelName + "_" + _modelSerialNo);
                        }
                        else
                        {
                            // A name with no underscore is shown unchanged.
                            item.SubItems.Add(m_device.DeviceName);
                        }

                        /// 型式名称
                        string m_modelFullName = CheckModelNameUtility.ModelNameRemoveH(m_device.ModelFullName);
                        // The full model name goes through the same ModelNameRemoveH step as the
                        // short name.
                        item.SubItems.Add(m_modelFullName);

                        /// シリアルNo
                        item.SubItems.Add(m_device.Serial);

                        // The item's own text is blank, so SubItems[0] is the priority column.
                        // Name, model and serial follow at 1, 2 and 3. OnUpdate matches on the
                        // stored DeviceName kept in Tag.
                        this.printerListView.Items.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                // Rows added before the failure are discarded, so no partial list is shown.
                this.printerListView.Items.Clear();
                Log.ExcepionLog(e);
                MessageBox.Show(LocalizeResource.FailedReadDeviceInfo);
                return;
            }
            finally
            {
                UpdateButtonEnabled();
            }
        }


        /// <summary>
        /// アップロード優先登録更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdate(object sender, EventArgs e)
        {
            try
            {
                // Only selected rows are processed, and the Update button is disabled when nothing
                // is selected.
                foreach (ListViewItem item in printerListView.SelectedItems)
                {
                    foreach (int deviceNo in RegdDeviceInfo.Instance.GetDeviceNoList())
                    {
                        Device m_device = RegdDeviceInfo.Instance.GetDeviceByDeviceNo(deviceNo);

                        // For each selected row, every registered device is scanned and matched by
                        // DeviceName against the name kept in the row's Tag.
                        if (m_device.DeviceName == (string)item.Tag)
                        {
                            // The device state is read again here, so a device that changed after
                            // the list was built gets the branch that fits its current state, and
                            // one that is already priority is skipped.
                            if (m_device.IsDeletedPrinter)
                            {
                                // プリンターをリストに登録し、アップロード優先にする
                                PrinterRegisterManager.GetInstance().RegisterPrinterWithPrintLock(m_device);
                            }
                            else
                            {
                                if (m_device.IsPriorityUpload == false)
                                {
                                    PrinterRegisterManager.GetInstance().UpdatePriorityUpload(m_device);
                                }
                            }
                        }
                    }
                }

            
                // The success message appears only after every selected row is processed; an
                // exception stops the loop, and the remaining rows are not processed.
                MessageBox.Show(Galtenex.UI.Properties.LocalizeResource.ChangeUploadEnableSettingsFinish);

                //ステータスをメインウインドウで更新する
                prtMainCtrl.Printer.PrinterRegisterManager.GetInstance().UpdatePrinterInfoEvent();

                // OK tells the caller that the update completed.
                this.DialogResult = DialogResult.OK;
                Close();
                return;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and a message shown, and the dialog stays open
                // for another try.
                Log.ExcepionLog(ex);
                MessageBox.Show(Galtenex.UI.Properties.LocalizeResource.FailedUploadEnableSettings);
                return;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // イベント
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// [キャンセル] ボタン クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickCancel(object sender, EventArgs e)
        {
            // Cancel closes without changing any device.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// [プリンタ情報] 選択変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChangeGridViewCurrentCell(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The event fires for each item whose selection changes, and each call reads the
            // current selection count again.
            this.UpdateButtonEnabled();
        }

        /// <summary>
        /// ボタンの状態を更新する。
        /// </summary>
        private void UpdateButtonEnabled()
        {
            // 列選択あり
            if (this.printerListView.SelectedItems.Count > 0)
            {
                // プリンタ情報登録を有効化
                this.updateButton.Enabled = true;
            }
            else
            {
                // プリンタ情報登録を無効化
                this.updateButton.Enabled = false;
            }
        }
    }
}
