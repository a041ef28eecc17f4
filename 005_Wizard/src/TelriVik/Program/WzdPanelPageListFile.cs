using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using BelroRa;
using BelroRa.DataGridView;
using TelriVikCom.Localize;

namespace TelriVik.Program
{
    /// <summary>
    /// The list page: the newer programs found, each with a check box (download it) and a link to its
    /// information page.
    /// </summary>
    public class WzdPanelPageListFile : UserControl, IfMiwsDataGridViewEvents
    {
        private readonly MiwsDataGridView grid = new MiwsDataGridView(840, 260);

        public WzdPanelPageListFile()
        {
            grid.PointLocation = new Point(40, 130);
            grid.SetupDataGridView(this, 4, new[] { PropLocalize.propLiteral.getString("PRG_ColVersion"),
                PropLocalize.propLiteral.getString("PRG_ColTitle"), PropLocalize.propLiteral.getString("PRG_ColSize"),
                PropLocalize.propLiteral.getString("PRG_ColRequire") });
            grid.Columns[1].Width = 400;
            grid.SetupOnOfColumn(PropLocalize.propLiteral.getString("PRG_ColDownload"));
            grid.SetupLinkColumn(PropLocalize.propLiteral.getString("PRG_ColInfo"), PropLocalize.propLiteral.getString("PRG_LinkInfo"), Color.Blue);
            Size = new Size(926, 424);
            Controls.Add(WzdPanelPageProgress.NewMessageLabel(PropLocalize.propLiteral.getString("PRG_ListMsg")));
            Controls.Add(grid);
        }

        /// <summary>Shows the programs, all chosen; each row keeps its program, so a sort by a column keeps them together.</summary>
        public void SetPrograms(List<DownloadProgram> list)
        {
            grid.Rows.Clear();
            foreach (DownloadProgram p in list)
            {
                grid.AddData(new[] { p.Version, p.Title, p.Size, p.RequireVersion, p.InfoUrl });
                grid.Rows[grid.RowCount - 1].Tag = p;
            }
            grid.SetOnOffValueAll(true);
        }

        /// <summary>The programs whose check box is on.</summary>
        public List<DownloadProgram> GetSelectedPrograms()
        {
            grid.EndEdit();
            List<DownloadProgram> selected = new List<DownloadProgram>();
            for (int i = 0; i < grid.RowCount; i++)
            {
                if (true.Equals(grid.Rows[i].Cells[0].Value))
                {
                    selected.Add((DownloadProgram)grid.Rows[i].Tag);
                }
            }
            return selected;
        }

        public void doLinkClickEvent(int index)
        {
            Process.Start(((DownloadProgram)grid.Rows[index].Tag).InfoUrl);
        }
    }
}
