using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;
using Galtenex.UI.Sources;
using prtStatusPortMgr.SearchPrinter;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Adds printers: the printers on the network that support the dashboard and are not registered yet are listed
    /// (search at opening and on Search; By IP address adds one through <see cref="PrinterManualAddDialog"/>). Add puts the
    /// checked ones into the caller's list, as many as the register still takes (AppSetting.MaxRegisteredPrinters);
    /// Cancel leaves it empty.
    /// </summary>
    public class PrinterAddDialog : Form
    {
        internal readonly ListView listViewFound = new ListView { View = View.Details, CheckBoxes = true, FullRowSelect = true, Height = 180 };
        private readonly List<SearchPrinter.ConnectionInfo> _found = new List<SearchPrinter.ConnectionInfo>();

        public PrinterAddDialog(List<SearchPrinter.ConnectionInfo> connectionList)
        {
            DialogLayout.Setup(this, "Add printers", 520, 260);
            listViewFound.Columns.Add("Model", 200);
            listViewFound.Columns.Add("Serial No.", 140);
            listViewFound.Columns.Add("IP address", 130);
            DialogLayout.Add(this, listViewFound, 12, 12, 496);
            var search = DialogLayout.Add(this, new Button { Height = 28 }, 12, 220, 96, "Search");
            search.Click += (s, e) => Search();
            var manual = DialogLayout.Add(this, new Button { Height = 28 }, 114, 220, 110, "By IP address...");
            manual.Click += (s, e) =>
            {
                new PrinterManualAddDialog(_found).ShowDialog(this);
                ShowFound();
            };
            DialogLayout.AddButtons(this, () =>
            {
                var chosen = listViewFound.CheckedItems.Cast<ListViewItem>().Select(item => (SearchPrinter.ConnectionInfo)item.Tag).ToList();
                if (RegdDeviceInfo.Instance.GetDeviceCount() + chosen.Count > AppSetting.Instance.MaxRegisteredPrinters)
                {
                    MessageBox.Show(this, "No more than " + AppSetting.Instance.MaxRegisteredPrinters + " printers can be registered.", Text);
                    return false;
                }
                connectionList.AddRange(chosen);
                return true;
            }, "Add");
            Shown += (s, e) => Search();
        }

        /// <summary>
        /// Asks the network (the broadcast address) for its printers and keeps those that support the dashboard.
        /// </summary>
        private void Search()
        {
            Cursor = Cursors.WaitCursor;
            var answered = new List<SearchPrinter.ConnectionInfo>();
            new SearchPrinter().Search(System.Net.IPAddress.Broadcast.ToString(), answered);
            PrinterManualAddDialog.CheckSupportDashBoard(ref answered);
            _found.RemoveAll(found => answered.Any(a => a.serialNo == found.serialNo));
            _found.AddRange(answered);
            ShowFound();
            Cursor = Cursors.Default;
        }

        private void ShowFound()
        {
            listViewFound.Items.Clear();
            foreach (SearchPrinter.ConnectionInfo info in _found.Where(i => !RegdDeviceInfo.Instance.IsExistModel(i.modelName, i.serialNo)).GroupBy(i => i.serialNo).Select(g => g.Last()))
            {
                listViewFound.Items.Add(new ListViewItem(new[] { info.modelFullName, info.serialNo, info.ipAddress }) { Tag = info });
            }
        }
    }
}
