using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelroRa;
using Stubs;
using TelriVik.Program;
using TelriVikCom.Initialize;
using TelriVikCom.XmlParam;
using TelriVikCom.XmlParam.MiwsProxy;
using Xunit;

namespace Tests.Net48
{
    /// <summary>
    /// The program-update wizard (005) as its main form runs it, against the web service stand-in (stubs/Miws).
    /// </summary>
    [Collection("TelriVikCom start data")]
    public class WizardTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));
        private readonly MiwsServer server;
        private readonly object previousMainForm;
        private static readonly FieldInfo mainFormField = typeof(InstanceMainForm).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);

        public WizardTests()
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "miws-data.xml");
            server = new MiwsServer(HubServerTests.FreePort(), data);
            TelriVik.Program.Properties.Settings.Default["AppWebcProgram_miws_miws"] = server.Url;
            SetProduct("7.0.0");
            InitData.Instance.GaltenexProductsPath = Path.Combine(dir, "GaltenexProducts");
            InitData.Instance.ArgRegRLP = "RIP7";
            InitData.Instance.LogOutInstance = new TestAppInitialize();
            InitData.Instance.ParamProxyInstance = new XmlParamProxy();
            InitData.Instance.XmlParmIOInstance = new XmlParamIO(Path.Combine(dir, "settings"));
            ActionInfoProgram.Instance.ClientPath = Path.Combine(dir, "client");
            // The pages reach the main form through InstanceMainForm, which keeps the first form set.
            previousMainForm = mainFormField.GetValue(null);
            mainFormField.SetValue(null, null);
        }

        public void Dispose()
        {
            mainFormField.SetValue(null, previousMainForm);
            server.Dispose();
            Directory.Delete(dir, true);
        }

        private void SetProduct(string version)
        {
            string product = Path.Combine(dir, "GaltenexProducts", "RIP7");
            Directory.CreateDirectory(product);
            File.WriteAllText(Path.Combine(product, "ProductCode"), "RIP7\n");
            File.WriteAllText(Path.Combine(product, "Version"), version + "\n");
        }

        private static Control Page(Form form)
        {
            Control panel = form.Controls.Find("pnlMain", true)[0];
            return panel.Controls.Count == 0 ? null : panel.Controls[0];
        }

        private static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        /// <summary>Lets the wizard work until it shows a page of type T (and its Next button says next).</summary>
        private static T WaitFor<T>(Form form, string next = null) where T : Control
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end
                && !(Page(form) is T && (next == null || form.Controls.Find("btnNext", true)[0].Text == next));)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return Assert.IsType<T>(Page(form));
        }

        private static string EndMessage(Form form)
        {
            return WaitFor<WzdPanelPageProgress>(form, "Finish").Message;
        }

        [Fact]
        public void Wizard_FindsTheNewerPrograms_GoesBackAndOn_AndDownloadsThemWhereTheLaunchersLook()
        {
            using (WzdMainForm form = new WzdMainForm())
            {
                form.Show();
                WaitFor<WzdPanelPageStart>(form);
                Click(form, "btnNext");
                DataGridView grid = (DataGridView)WaitFor<WzdPanelPageListFile>(form).Controls.Find("MiwsDataGrid1", true)[0];
                Assert.Equal(new[] { "7.0.5", "7.1.0" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));

                Click(form, "btnBack");
                WaitFor<WzdPanelPageStart>(form);
                Click(form, "btnNext");
                grid = (DataGridView)WaitFor<WzdPanelPageListFile>(form).Controls.Find("MiwsDataGrid1", true)[0];
                grid.Sort(grid.Columns[1], System.ComponentModel.ListSortDirection.Descending);
                grid.Rows[1].Cells[0].Value = false;
                Click(form, "btnNext");
                Assert.Contains("1 program(s)", EndMessage(form));

                string package = Path.Combine(dir, "client", "Download", "Program", "RIP7", "RIP7_7.1.0.rlarp");
                Assert.Equal(new[] { package }, Directory.GetFiles(Path.GetDirectoryName(package)));
                using (ZipArchive zip = ZipFile.OpenRead(package))
                {
                    Assert.Equal("Update.txt", zip.Entries.Single().FullName);
                }
                Click(form, "btnNext");
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void Wizard_EndsWithNothingNewer_WhenTheProgramIsUpToDate()
        {
            SetProduct("7.1.0");
            using (WzdMainForm form = new WzdMainForm())
            {
                form.Show();
                Click(form, "btnNext");
                Assert.Contains("No newer program", EndMessage(form));
                Assert.False(Directory.Exists(Path.Combine(dir, "client", "Download")));
            }
        }

        [Fact]
        public void Wizard_EndsOnTheServiceError_WhenTheServiceDoesNotAnswer()
        {
            server.Dispose();
            using (WzdMainForm form = new WzdMainForm())
            {
                form.Show();
                Click(form, "btnNext");
                Assert.Contains("could not be reached", EndMessage(form));
            }
        }

        [Fact]
        public void Wizard_ListPage_NeedsAProgramChosen()
        {
            using (WzdMainForm form = new WzdMainForm())
            {
                form.Show();
                Click(form, "btnNext");
                DataGridView grid = (DataGridView)WaitFor<WzdPanelPageListFile>(form).Controls.Find("MiwsDataGrid1", true)[0];
                grid.Rows[0].Cells[0].Value = false;
                grid.Rows[1].Cells[0].Value = false;
                Assert.Equal(new[] { "Warning" }, Dialogs.Run(() => Click(form, "btnNext")));
                WaitFor<WzdPanelPageListFile>(form);
                Click(form, "btnCancel");
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void Wizard_ProxyButton_OpensTheProxyPage_WhoseOKChecksSavesAndReturnsToTheStart()
        {
            using (WzdMainForm form = new WzdMainForm())
            {
                form.Show();
                Click(form, "btnProxy");
                WzdPanelPageOptProxy proxy = WaitFor<WzdPanelPageOptProxy>(form);
                proxy.ProxyUse = true;
                proxy.IpAddress = "";
                Assert.Equal(new[] { "Error" }, Dialogs.Run(() => Click(form, "btnOK")));
                WaitFor<WzdPanelPageOptProxy>(form);

                proxy.IpAddress = "proxy.example";
                proxy.PortNumber = 8080;
                Click(form, "btnOK");
                WaitFor<WzdPanelPageStart>(form);
                Assert.Equal("proxy.example", new XmlParamIO(Path.Combine(dir, "settings")).LoadXmlParam<XmlParamProxy>().propAddress);
            }
        }
    }
}
