using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BelroRa;
using BelroRa.DataGridView;
using TelriVikCom.Initialize;
using TelriVikCom.XmlParam;
using TelriVikCom.XmlParam.MiwsProxy;
using Xunit;

namespace Tests.Net48
{
    [Collection("TelriVikCom start data")]
    public class BelroRaTests
    {
        /// <summary>The wizard's main form as the pages see it: counts the Next events.</summary>
        private class MainFormInterrupt : IfWzdMainFormInterrupt
        {
            public int NextEvents;
            public void doNextEvent() { NextEvents++; }
            public void doBackEvent() { }
            public void UpdateMainWindow() { }
        }

        private static readonly MainFormInterrupt mainForm = new MainFormInterrupt();

        static BelroRaTests()
        {
            InstanceMainForm.WzdMainFormInterrupt = mainForm;
        }

        [Fact]
        public void ProxyPage_NeedsAddressAndPort_WhenTheProxyIsUsed_AndSavesOnOK()
        {
            string dir = Path.Combine(Path.GetTempPath(), "belrora-" + Guid.NewGuid().ToString("N"));
            InitData.Instance.LogOutInstance = new TestAppInitialize();
            InitData.Instance.ParamProxyInstance = new XmlParamProxy();
            InitData.Instance.XmlParmIOInstance = new XmlParamIO(dir);

            var ctrl = new WzdCtrlOptionProxy(3);
            Assert.True(ctrl.initWzdCtrl());
            Assert.True(ctrl.preProcessing());
            var page = (WzdPanelPageOptProxy)ctrl.getPanelPageInstance();
            using (var form = new Form())
            {
                form.Controls.Add(page);
                form.Show();
                var ok = (Button)page.Controls.Find("btnOK", true)[0];
                var port = page.Controls.Find("tbxPortNumber", true)[0];
                int before = mainForm.NextEvents;

                page.ProxyUse = true;
                page.IpAddress = "proxy.example";
                port.Text = "";
                Assert.Equal(new[] { "Error" }, Dialogs.Run(() => ok.PerformClick()));
                Assert.Equal(before, mainForm.NextEvents);

                page.IpAddress = " ";
                port.Text = "8080";
                Assert.Equal(new[] { "Error" }, Dialogs.Run(() => ok.PerformClick()));
                Assert.Equal(before, mainForm.NextEvents);

                page.IpAddress = "proxy.example";
                Assert.Empty(Dialogs.Run(() => ok.PerformClick()));
                Assert.Equal(before + 1, mainForm.NextEvents);
                Assert.True(ctrl.postProcessing());
            }
            XmlParamProxy saved = new XmlParamIO(dir).LoadXmlParam<XmlParamProxy>();
            Assert.True(saved.propUse);
            Assert.Equal("proxy.example", saved.propAddress);
            Assert.Equal(8080, saved.propPortNumber);
        }

        [Fact]
        public void MiwsDataGridView_PutsFewerValuesIntoTheLastColumns()
        {
            var grid = new MiwsDataGridView(300, 100);
            grid.SetupDataGridView(null, 5, new[] { "A", "B", "C", "D", "E" });
            grid.AddData(new[] { "x", "y", "z" });
            var row = grid.Rows[0];
            Assert.Equal(new object[] { null, null, "x", "y", "z" },
                new[] { row.Cells[0].Value, row.Cells[1].Value, row.Cells[2].Value, row.Cells[3].Value, row.Cells[4].Value });

            // A sort compares the empty cell as the grid raises it on Windows (Mono's sort does not raise SortCompare).
            var compare = new DataGridViewSortCompareEventArgs(grid.Columns[1], null, "b", 0, 1);
            typeof(DataGridView).GetMethod("OnSortCompare", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(grid, new object[] { compare });
            Assert.True(compare.SortResult < 0);
        }
    }
}
