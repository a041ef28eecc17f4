/*
 * Wraps the WinForms DataGridView as a list of read-only text columns with whole-row, single
 * selection, plus an optional leading check-box column and an optional link column. The
 * constructor only stores the size; SetupDataGridView applies size and location, creates and
 * titles the columns, makes them read-only and attaches the sort and click handlers.
 * SetupOnOfColumn inserts the check column at index 0, and SetupLinkColumn appends a column named
 * Link1. A click on a Link1 cell is passed as a row index to the events object given to
 * SetupDataGridView. AddData appends rows and right-aligns short value arrays.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;

using TelriVikCom.MiwsExcept;

namespace BelroRa.DataGridView
{
    public class MiwsDataGridView : System.Windows.Forms.DataGridView
    {
        private int width;
        private int height;

        IfMiwsDataGridViewEvents  m_ifMiwsDataGridViewEvents;
        Point      m_Point = new Point();

        /// <summary>
        /// Width and height take effect only when SetupDataGridView sizes the control. The location
        /// defaults to (10, 50).
        /// </summary>
        public MiwsDataGridView(int pr_width, int pr_height)
        {
            width = pr_width;
            height = pr_height;
            m_Point.X = 10;
            m_Point.Y = 50;
        }
        // 以下の関数を作成
        // プロパティ：表示する位置を取得/設定
        public System.Drawing.Point PointLocation
        {
            // Point is a struct, so the grid keeps its own copy. Setting it moves the control only
            // on the next SetupDataGridView call.
            get { return m_Point; }
            set { m_Point = value; }
        }
        // 部品の設定
        public void SetupDataGridView(IfMiwsDataGridViewEvents obj, int pr_columCount, String[] pr_titleHeader)
        {
            // このオブジェクトでボタンイベントを捕まえるため。
            m_ifMiwsDataGridViewEvents = obj;  
            
            this.Rows.Clear();
            this.TabIndex = 0;
            this.Name = "MiwsDataGrid1";

            this.RowsDefaultCellStyle.BackColor = Color.White;
            this.ColumnCount = pr_columCount;

            //DataGridView1のサイズを調整し、場所も決定する
            this.Location = m_Point;
            this.Size = new System.Drawing.Size(this.width, this.height);

            //データグリッドビューの列幅を自動調整する
            this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            //データグリッドビューの行の高さを自動調整する
            this.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
               
            //DataGridViewから列ヘッダーの高さを変更できなくする
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            //行ヘッダーを表示しない
            this.RowHeadersVisible = false;

            this.ColumnHeadersDefaultCellStyle.BackColor = Color.Navy;
            this.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            this.ColumnHeadersDefaultCellStyle.Font = new Font(this.Font, FontStyle.Bold);
            this.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Sunken;         //列ヘッダーの境界線のスタイルを設定する

            // Titles name the columns from 0 upward. pr_titleHeader may not be longer than
            // pr_columCount, or Columns[i] throws. With fewer titles, the remaining columns keep
            // their names.
            for (int i = 0; i < pr_titleHeader.Length; i++)
            {
                this.Columns[i].Name = pr_titleHeader[i];
            }

            //// 縦縞模様の背景色
            this.AlternatingRowsDefaultCellStyle.BackColor = Color.GreenYellow;

            //-----------------------------------------------------
            //列や行の編集に関する設定
            //-----------------------------------------------------
            //複数の行を選択できないようにする
            this.MultiSelect = false;
            // 行を選択できる
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            //ユーザーが行を追加することを許可しない
            this.AllowUserToAddRows = false;
            //ユーザーが行を削除することを許可しない
            this.AllowUserToDeleteRows = false;
            ////単一行、もしくは単一セルの対し選択したときユーザーが編集できるか
            this.ReadOnly = false;
            // セルの縦区切りレイアウトを変更できるか
            this.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            // ユーザーが列の順番を変更することを許可する設定もあるらしい
            this.AllowUserToOrderColumns = true;
            // ユーザーが列の幅を変更することを許可する設定もあるらしい
            this.AllowUserToResizeColumns = true;

            // Covers only the columns that exist now. A column added later by SetupOnOfColumn
            // keeps its default ReadOnly setting, and because the grid itself is not read-only its
            // check boxes stay editable.
            for (int i = 0; i < this.ColumnCount; i++)
            {
                this.Columns[i].ReadOnly = true;
                this.Columns[i].DisplayIndex = i;
            }
            //SortCompareイベントハンドラを追加する
            this.SortCompare += new DataGridViewSortCompareEventHandler(DataGridView1_SortCompare);
            // Link clicks reach m_ifMiwsDataGridViewEvents only after this handler is attached
            // here.
            this.CellContentClick += new DataGridViewCellEventHandler(DataGridView1_CellContentClick);  // セルのコンテンツのクリックに反応する

        }

        private void DataGridView1_SortCompare(
            object sender,
            DataGridViewSortCompareEventArgs e)
        {
            // Column 0 is the check column when SetupOnOfColumn was used. A cell holding any
            // value, true or false alike, compares as "1" and a null cell as "0".
            if (e.Column.Index == 0)
            {
                string str1 = "0";   // On=1, 
                string str2 = "0";

                if (e.CellValue1 != null) { str1 = "1"; }
                if (e.CellValue2 != null) { str2 = "1"; } 
                e.SortResult = String.Compare(str1, str2);
            }
            else
            {
                // ?. turns a null cell into a null string, which String.Compare orders before any
                // text.
                e.SortResult = String.Compare(e.CellValue1?.ToString(), e.CellValue2?.ToString());
            }
        }

        // 選択すると、このイベント、ＸＸのイベントリンクが運転挙動

        private void DataGridView1_CellContentClick(
           object sender,
           DataGridViewCellEventArgs e)
        {
            System.Windows.Forms.DataGridView dgrView = (System.Windows.Forms.DataGridView)sender;
            // Only the column that SetupLinkColumn named Link1 reacts. The header cell arrives
            // with RowIndex -1 and is filtered out below.
            if (dgrView.Columns[e.ColumnIndex].Name == "Link1")
            { 
                // Linkクリック
                if (e.RowIndex >= 0)  // ヘッダーではない
                   m_ifMiwsDataGridViewEvents.doLinkClickEvent(e.RowIndex);
            }
        }

        // リンク列を追加する
        public void SetupLinkColumn(String HeaderTitle, String linkword, Color LinkColor)
        {
            //リンク列を作る
            DataGridViewLinkColumn col = new DataGridViewLinkColumn();
            col.HeaderText = HeaderTitle;
            col.Name = "Link1";
            // Added before its link settings: Mono's link column needs its grid for them.
            //列をDataGridViewに加える
            Columns.Add(col);
            // UseColumnTextForLinkValue makes every cell show linkword instead of its own value,
            // so rows need no data in this column.
            col.Text = linkword;
            col.LinkColor = LinkColor;
            col.UseColumnTextForLinkValue = true;
            //リンクのスタイル
            col.LinkBehavior = LinkBehavior.HoverUnderline;
            //訪問過去の色を変えるか
            col.TrackVisitedState = true;
        }

        // カラムの左に、On/Offのチェックボックスを作る。
        // チェックを逆にしたいときは、初期チェックを逆にして、判定ロジックをかえてね。
        public void SetupOnOfColumn(String HeaderTitle)
        {
            // カラム作成
            DataGridViewCheckBoxColumn call = new DataGridViewCheckBoxColumn();
            call.HeaderText = HeaderTitle + "  ";
            // Inserting at index 0 shifts the other columns right. SortCompare and
            // SetOnOffValueAll rely on the check column being at that index.
            call.Name = "check1";
            call.FlatStyle = FlatStyle.Standard;
            call.ThreeState = false;  //trueにすると null状態　あかは、ｶﾞ　例外発生
            call.CellTemplate = new DataGridViewCheckBoxCell();
            call.CellTemplate.Style.BackColor = Color.Beige;
            call.SortMode = DataGridViewColumnSortMode.Automatic;

            // カラムを挿入
            Columns.Insert(0, call);
        }

        public void SetOnOffValueAll(Boolean onoff)
        {
            for (int i = 0; i < this.RowCount; i++)
            {
                // Writes index 0 of each row, which is the check column only after
                // SetupOnOfColumn. RowCount includes no blank new row, because AllowUserToAddRows
                // is false.
                Rows[i].Cells[0].Value = onoff;
            }
        }

        public void AddData(String[] rowValue)
        {
        // Read before adding. With no placeholder row, the row added below gets index rowCnt.
        int rowCnt = this.RowCount;
        int valueCnt = rowValue.Length;
        int columStartPoint;

        // Number of leading columns left empty. rowValue must not be longer than ColumnCount: a
        // negative value here sends the fill loop to a column index below 0, which throws.
        int cntEx = ColumnCount - valueCnt;
            // diff ColumCount and value.array[] 
            // 
            if (valueCnt == ColumnCount)
            {
                this.Rows.Add(rowValue);  
            }
            else
            { 
            // Add Row
            Rows.Add(1);
            columStartPoint = cntEx;

            // The values fill the last columns; example: 5 columns, 3 values gives cntEx 2, so i
            // runs 2 to 4 and writes all three values into columns 2 to 4.
            for (int i = columStartPoint, j = 0; i < ColumnCount; i++, j++)
            {
                Rows[rowCnt].Cells[i].Value = rowValue[j];
            }
            }
        }
    }
}  // end of namespace  BelroRa.DataGridView
