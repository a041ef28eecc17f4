/*
 * Shows a fixed-size dialog that lists linkage apps, one row each with an icon and a name, in a
 * scrolling panel, and lets the user answer OK or Cancel through DialogResult. The constructor
 * builds the designer controls and then calls BindEnabledApps, which fills the header and body
 * text from localized resources and stacks one CreateAppRow panel per app. The Esc key reaches
 * OnCancelClick because the designer sets the cancel button as the form's CancelButton.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galtenex.Data.AppLinkage;

namespace Galtenex.UI.AppLinkage
{
    /// <summary>
    /// 連携先アプリの確認ダイアログ。
    /// 連携先アプリの名称・アイコンを列挙し、OK またはキャンセルを選択させる。
    /// </summary>
    public partial class AppLinkageConfirmDialog : Form
    {
        // 行のレイアウト定数
        private const int RowHeight = 32;
        /// <summary>
        /// With RowHeight 32 and IconSize 24, CreateAppRow places the icon at y = (32 - 24) / 2 = 4
        /// and starts the name label at x = 24 + 12 = 36.
        /// </summary>
        private const int IconSize = 24;

        /// <summary>
        /// InitializeComponent must run first, because BindEnabledApps writes to controls it
        /// creates; enabledApps may be null.
        /// </summary>
        public AppLinkageConfirmDialog(IEnumerable<LinkageAppDefinition> enabledApps)
        {
            InitializeComponent();
            BindEnabledApps(enabledApps);
        }

        /// <summary>
        /// DwmSetWindowAttribute needs a real window handle, so the call waits for handle creation;
        /// any nonzero return is treated as failure, and the result of the retry is ignored.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            // タイトルバーをダークモードにする（属性 19 が失敗した場合は 20 で再試行）
            if (NativeFunctions.DwmSetWindowAttribute(this.Handle, 19, new int[] { 1 }, 4) != 0)
            {
                NativeFunctions.DwmSetWindowAttribute(this.Handle, 20, new int[] { 1 }, 4);
            }
        }

        /// <summary>
        /// 表示対象の連携先アプリ一覧と、固定文言をバインドする。
        /// </summary>
        /// <param name="enabledApps">起動チェックボックスがONの連携先アプリ一覧。</param>
        private void BindEnabledApps(IEnumerable<LinkageAppDefinition> enabledApps)
        {
            // 固定文言
            m_lblHeader.Text = Properties.LocalizeResource.ResourceManager.GetString("AppLinkage_ConfirmHeader") ?? "";
            // A missing resource string gives an empty label rather than null.
            m_lblBody.Text = Properties.LocalizeResource.ResourceManager.GetString("AppLinkage_ConfirmBody") ?? "";

            // Clearing first means that binding again replaces the rows instead of stacking new
            // ones below the old.
            m_panelAppList.Controls.Clear();

            // y is the top of the next row, so the third app is placed at y = 64.
            var y = 0;
            // A null list is treated as empty, which leaves only the fixed text and an empty
            // panel.
            foreach (var app in enabledApps ?? System.Linq.Enumerable.Empty<LinkageAppDefinition>())
            {
                m_panelAppList.Controls.Add(CreateAppRow(app, y));
                y += RowHeight;
            }
        }

        /// <summary>
        /// 連携先アプリ1件分の行（アイコン + アプリ名称）を生成する。
        /// 行の高さは <see cref="RowHeight"/> で固定し、アイコンは縦方向にセンタリングする。
        /// </summary>
        /// <param name="app">連携先アプリ定義。</param>
        /// <param name="y">行のY座標。</param>
        /// <returns>生成した行パネル。</returns>
        private Panel CreateAppRow(LinkageAppDefinition app, int y)
        {
            // The row takes its width from the panel's client area at creation, and the right
            // anchor stretches it if the panel is resized; rows below the panel's height are
            // reached through AutoScroll.
            var row = new Panel
            {
                Location = new Point(0, y),
                Size = new Size(m_panelAppList.ClientSize.Width, RowHeight),
                BackColor = SystemColors.Window,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
            };

            // アイコン
            var picture = new PictureBox
            {
                Location = new Point(6, (RowHeight - IconSize) / 2),
                Size = new Size(IconSize, IconSize),
                SizeMode = PictureBoxSizeMode.Zoom,
            };
            // An empty path or a file that does not exist leaves the picture blank, and any
            // exception from GetIconPath or from loading the image is swallowed.
            try
            {
                var iconPath = app.GetIconPath();
                if (!string.IsNullOrEmpty(iconPath) && System.IO.File.Exists(iconPath))
                {
                    picture.Image = Image.FromFile(iconPath);
                }
            }
            catch
            {
                // アイコン取得に失敗しても行自体は表示する
            }
            row.Controls.Add(picture);

            // アプリ名称（行の高さ内で縦方向にセンタリング）
            var label = new Label
            {
                Text = app.GetApplicationName(),
                Location = new Point(IconSize + 12, 0),
                Size = new Size(row.Width - IconSize - 16, RowHeight),
                TextAlign = ContentAlignment.MiddleLeft,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Font = new Font(this.Font.FontFamily, 9.5f),
            };
            // The label runs from x = 36 to row.Width - 4, so a 300-pixel row gives a label 260
            // pixels wide.
            row.Controls.Add(label);

            return row;
        }

        private void OnOkClick(object sender, System.EventArgs e)
        {
            // The caller of ShowDialog reads OK from DialogResult.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// リソースのクリーンアップ。
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合は true。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it is not null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
