using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galtenex.Common;
using Galtenex.Data.Settings;
using Galtenex.UI.AppLinkage;
using Galtenex.UI.Sources;
using Galtenex.UI.Tools;
using Xunit;
using ConnectionInfo = prtStatusPortMgr.SearchPrinter.SearchPrinter.ConnectionInfo;

namespace Tests.Net48
{
    /// <summary>
    /// RALTENIA Up's dialogs (019), shown modally as the window shows them: OK saves what they edit, Cancel nothing.
    /// </summary>
    [Collection("PathDefine folders")]
    public class RalteniaUpDialogTests
    {
        public RalteniaUpDialogTests()
        {
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Path.GetTempPath(), "printers-tests"));
            Environment.SetEnvironmentVariable("LAN_PRINTERS_FILE", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/LanPrinters/printers.json")));
            if (Directory.Exists(PathDefine.Printers))
                Directory.Delete(PathDefine.Printers, true);
            if (Directory.Exists(PathDefine.Configs))
                Directory.Delete(PathDefine.Configs, true);
            Directory.CreateDirectory(PathDefine.Configs);
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            AppSetting.CreateInstance();
            CloudSettings.CreateInstance();
            StartupPrinterSettings.CreateInstance();
            OutputLocalDataSettings.CreateInstance();
        }

        /// <summary>Shows the dialog modally on an STA thread; once shown, act drives it. Answers its DialogResult.</summary>
        private static DialogResult Run<T>(Func<T> create, Action<T> act) where T : Form
        {
            DialogResult result = DialogResult.None;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (T dialog = create())
                    {
                        dialog.Shown += (s, e) =>
                        {
                            try { act(dialog); }
                            catch (Exception ex) { failure = ex; }
                            if (dialog.Visible) dialog.Close();
                        };
                        result = dialog.ShowDialog();
                    }
                }
                catch (Exception ex) { failure = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            if (failure != null)
                throw new Exception("in the dialog", failure);
            return result;
        }

        private static void Ok(Form dialog) => ((Button)dialog.AcceptButton).PerformClick();

        private static void Cancel(Form dialog) => ((Button)dialog.CancelButton).PerformClick();

        private static Device AddSim100()
        {
            var device = new Device { Model = "SIM-100", ModelFullName = "SIM-100 Simulated Printer", Serial = "SIM10001", Address = "127.0.0.2" };
            RegdDeviceInfo.Instance.AddDevice(ref device);
            RegdDeviceInfo.Instance.SaveDeviceRegisterInfo();
            RegdDeviceInfo.Instance.SaveDeviceSetting();
            return device;
        }

        [Fact]
        public void CloudPreferencesAndOutputLocalDataSaveOnOkOnly()
        {
            Assert.Equal(DialogResult.Cancel, Run(() => new CloudSettingsDialog(true), d => { d.comboBoxRegion.SelectedIndex = 1; Cancel(d); }));
            Assert.Equal(DialogResult.Cancel, Run(() => new PreferencesDialog(), d => { d.checkBoxStartupPrinterSearch.Checked = false; Cancel(d); }));
            Assert.Equal(DialogResult.Cancel, Run(() => new OutputLocalDataSettingsDialog(), d => { d.textBoxSaveDirectory.Text = "/tmp/out"; Cancel(d); }));
            Assert.Equal(-1, CloudSettings.CreateInstance().Region);
            Assert.True(StartupPrinterSettings.CreateInstance().StartupPrinterSearch);
            Assert.Equal("", OutputLocalDataSettings.CreateInstance().SaveDirectory);

            Assert.Equal(DialogResult.OK, Run(() => new CloudSettingsDialog(true), d => { d.comboBoxRegion.SelectedIndex = 1; d.checkBoxUploadEnable.Checked = true; Ok(d); }));
            Assert.Equal(DialogResult.OK, Run(() => new PreferencesDialog(), d => { d.checkBoxStartupPrinterSearch.Checked = false; Ok(d); }));
            Assert.Equal(DialogResult.OK, Run(() => new OutputLocalDataSettingsDialog(), d => { d.checkBoxOutputEnable.Checked = true; d.textBoxSaveDirectory.Text = "/tmp/out"; Ok(d); }));
            Assert.Equal(BacketsEnum.China, CloudSettings.CreateInstance().GetRegion());
            Assert.True(CloudSettings.Instance.UploadEnable);
            Assert.False(StartupPrinterSettings.CreateInstance().StartupPrinterSearch);
            Assert.True(OutputLocalDataSettings.CreateInstance().LocalDataOutputEnable);
            Assert.Equal("/tmp/out", OutputLocalDataSettings.Instance.SaveDirectory);
        }

        [Fact]
        public void DeviceSettingsSaveValidTimesOnly()
        {
            Device device = AddSim100();
            var settings = new DeviceInfoSettings(RegdDeviceInfo.Instance.GetSettings()[device.DeviceNo]);
            Assert.Equal(DialogResult.Cancel, Run(() => DeviceSettingsDialog.GetInstance(device, settings), d =>
            {
                d.textBoxBackupTime.Text = "2:3";
                Assert.False(d.AcceptButton is Button ok && ok.Enabled);
                Cancel(d);
            }));
            Assert.Equal(DialogResult.OK, Run(() => DeviceSettingsDialog.GetInstance(device, settings), d => { d.textBoxBackupTime.Text = "02:30"; Ok(d); }));
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            Assert.Equal("02:30", RegdDeviceInfo.Instance.GetSettings()[device.DeviceNo].BackupTime);
        }

        [Fact]
        public void PrinterNameRenamesTheRegisteredPrinterAndItsRow()
        {
            AddSim100();
            var row = new ListViewItem(new[] { "", "SIM-100_SIM10001", "SIM-100", "SIM10001" });
            Assert.Equal(DialogResult.OK, Run(() => new PrinterNameDialog(row), d =>
            {
                d.textBoxName.Text = "";
                Assert.False(((Button)d.AcceptButton).Enabled);
                d.textBoxName.Text = "Front desk";
                Ok(d);
            }));
            Assert.Equal("Front desk", row.SubItems[1].Text);
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            Assert.Equal("Front desk", RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001").DeviceName);
        }

        [Fact]
        public void UploadPriorityTurnsOnForTheSelectedPrinterWhoseModelEndsInH()
        {
            var device = new Device { Model = "SIM-100H", ModelFullName = "SIM-100H Simulated Printer", Serial = "SIM10001", Address = "127.0.0.2" };
            RegdDeviceInfo.Instance.AddDevice(ref device);
            RegdDeviceInfo.Instance.SaveDeviceRegisterInfo();
            Assert.Equal(DialogResult.OK, Run(() => new UploadPrioritySettings(), d =>
            {
                // The row shows the name without the model's H.
                ListViewItem row = RalteniaUpTests.Field<ListView>(d, "printerListView").Items.Cast<ListViewItem>().Single();
                Assert.Equal("SIM-100_SIM10001", row.SubItems[1].Text);
                row.Selected = true;
                using (RalteniaUpTests.AnswerMessageBoxes(d, "OK"))
                    RalteniaUpTests.Field<Button>(d, "updateButton").PerformClick();
            }));
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            Assert.True(RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001").IsPriorityUpload);
        }

        [Fact]
        public void PrinterAddListsTheUnregisteredPrintersAndHandsOnTheCheckedOnes()
        {
            AddSim100();
            var added = new List<ConnectionInfo>();
            Assert.Equal(DialogResult.Cancel, Run(() => new PrinterAddDialog(added), d =>
            {
                Application.DoEvents();
                d.listViewFound.Items[0].Checked = true;
                Cancel(d);
            }));
            Assert.Empty(added);
            Assert.Equal(DialogResult.OK, Run(() => new PrinterAddDialog(added), d =>
            {
                Application.DoEvents();
                Assert.Equal("SIM20001", d.listViewFound.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
                d.listViewFound.Items[0].Checked = true;
                Ok(d);
            }));
            Assert.Equal("SIM-200 Simulated Printer", added.Single().modelFullName);
        }

        [Fact]
        public void ManualAddFindsOnlyAtAGivenWellFormedAddress()
        {
            var found = new List<ConnectionInfo>();
            Run(() => new PrinterManualAddDialog(found), d =>
            {
                var find = (Button)d.Controls["buttonConfirm"];
                var add = (Button)d.Controls["buttonAdd"];
                Assert.False(find.Enabled);
                d.Controls["textBoxIpAddress"].Text = "999.0.0.3";
                find.PerformClick();
                Assert.False(add.Enabled);
                d.Controls["textBoxIpAddress"].Text = "127.0.0.3";
                find.PerformClick();
                add.PerformClick();
            });
            Assert.Equal("SIM20001", found.Single().serialNo);
        }

        /// <summary>Runs act with the code pointed at a started CloudApi stand-in; signs out and stops it after.</summary>
        internal static void AtTheCloud(Action act)
        {
            int port = HubServerTests.FreePort();
            string api = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/CloudApi/bin/Debug/CloudApi.dll"));
            using (Process cloud = Process.Start(new ProcessStartInfo("dotnet", api + " " + port) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    cloud.StandardOutput.ReadLine();
                    Environment.SetEnvironmentVariable("MAINCTRL_API_URL", "http://127.0.0.1:" + port);
                    act();
                }
                finally
                {
                    MainCtrl.CloudAuthenticationManager.GetInstance().SignOut(false);
                    Environment.SetEnvironmentVariable("MAINCTRL_API_URL", null);
                    cloud.Kill();
                }
            }
        }

        [Fact]
        public void SignInNeedsAPasswordAndSignsInAtTheCloud()
        {
            AtTheCloud(() =>
            {
                CloudSettings.Instance.ConsentFormAgreed = true;
                Assert.Equal(DialogResult.OK, Run(() => new SignInDialog(), d =>
                {
                    d.textBoxMailAddress.Text = "user@example.com";
                    Assert.False(d.buttonSignIn.Enabled);
                    d.textBoxPassword.Text = "pw";
                    Ok(d);
                }));
                Assert.True(MainCtrl.CloudAuthenticationManager.GetInstance().IsAuthenticated());
                Assert.True(CloudSettings.CreateInstance().UploadEnable);
            });
        }

        [Fact]
        public void AppLinkageSavesTheCheckedApplicationsOnlyWhenConfirmed()
        {
            AppDataReceiveSettings.CreateInstance();
            DialogResult confirm = DialogResult.Cancel;
            Action<AppLinkageListDialog> uncheckAndOk = d =>
            {
                // The confirmation opens modally from OK; a timer on this thread answers it.
                var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (s, e) =>
                {
                    foreach (var dialog in Application.OpenForms.OfType<AppLinkageConfirmDialog>().ToList())
                        (confirm == DialogResult.OK ? (IButtonControl)dialog.Controls["btnOK"] : dialog.CancelButton).PerformClick();
                };
                answer.Start();
                d.listApps.SetItemChecked(0, false);
                Ok(d);
                answer.Stop();
            };
            Assert.Equal(DialogResult.Cancel, Run(() => new AppLinkageListDialog(), d => { uncheckAndOk(d); Assert.True(d.Visible); Cancel(d); }));
            Assert.True(AppDataReceiveSettings.CreateInstance().IsApplicationEnabled("3101"));

            confirm = DialogResult.OK;
            Assert.Equal(DialogResult.OK, Run(() => new AppLinkageListDialog(), uncheckAndOk));
            Assert.False(AppDataReceiveSettings.CreateInstance().IsApplicationEnabled("3101"));
        }
    }
}
