using System.Collections.Generic;
using System.Windows.Forms;
using prtStatusPortMgr.SearchPrinter;

namespace Galtenex.UI.Sources
{
    partial class PrinterManualAddDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterManualAddDialog));
            this.m_LabelIpAddress = new System.Windows.Forms.Label();
            this.m_LabelModelName = new System.Windows.Forms.Label();
            this.m_LabelSerialNo = new System.Windows.Forms.Label();
            this.m_TextBoxIpAddress = new System.Windows.Forms.TextBox();
            this.m_TextBoxModelName = new System.Windows.Forms.TextBox();
            this.m_TextBoxSerialNo = new System.Windows.Forms.TextBox();
            this.testBtnFind = new System.Windows.Forms.Button();
            this.testBtnPrinterAdd = new System.Windows.Forms.Button();
            this.testBtnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_LabelIpAddress
            // 
            resources.ApplyResources(this.m_LabelIpAddress, "labelIpAddress");
            this.m_LabelIpAddress.Name = "labelIpAddress";
            // 
            // m_LabelModelName
            // 
            resources.ApplyResources(this.m_LabelModelName, "labelModelName");
            this.m_LabelModelName.Name = "labelModelName";
            // 
            // m_LabelSerialNo
            // 
            resources.ApplyResources(this.m_LabelSerialNo, "labelSerialNo");
            this.m_LabelSerialNo.Name = "labelSerialNo";
            // 
            // m_TextBoxIpAddress
            // 
            resources.ApplyResources(this.m_TextBoxIpAddress, "textBoxIpAddress");
            this.m_TextBoxIpAddress.Name = "textBoxIpAddress";
            this.m_TextBoxIpAddress.TextChanged += new System.EventHandler(this.OnIpAddressValueChanged);
            this.m_TextBoxIpAddress.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnIpAddressKeyPress);
            // 
            // m_TextBoxModelName
            // 
            resources.ApplyResources(this.m_TextBoxModelName, "textBoxModelName");
            this.m_TextBoxModelName.Name = "textBoxModelName";
            this.m_TextBoxModelName.ReadOnly = true;
            this.m_TextBoxModelName.TabStop = false;
            // 
            // m_TextBoxSerialNo
            // 
            resources.ApplyResources(this.m_TextBoxSerialNo, "textBoxSerialNo");
            this.m_TextBoxSerialNo.Name = "textBoxSerialNo";
            this.m_TextBoxSerialNo.ReadOnly = true;
            this.m_TextBoxSerialNo.TabStop = false;
            // 
            // testBtnFind
            // 
            this.testBtnFind.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.testBtnFind, "buttonConfirm");
            this.testBtnFind.Name = "buttonConfirm";
            this.testBtnFind.UseVisualStyleBackColor = false;
            this.testBtnFind.Click += new System.EventHandler(this.OnFindClick);
            // 
            // testBtnPrinterAdd
            // 
            this.testBtnPrinterAdd.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.testBtnPrinterAdd, "buttonAdd");
            this.testBtnPrinterAdd.Name = "buttonAdd";
            this.testBtnPrinterAdd.UseVisualStyleBackColor = false;
            this.testBtnPrinterAdd.Click += new System.EventHandler(this.OnPrinterAddClick);
            // 
            // testBtnCancel
            // 
            this.testBtnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.testBtnCancel, "buttonCancel");
            this.testBtnCancel.Name = "buttonCancel";
            this.testBtnCancel.UseVisualStyleBackColor = false;
            this.testBtnCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // PrinterManualAddDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.Controls.Add(this.m_TextBoxSerialNo);
            this.Controls.Add(this.m_LabelSerialNo);
            this.Controls.Add(this.testBtnCancel);
            this.Controls.Add(this.testBtnPrinterAdd);
            this.Controls.Add(this.m_TextBoxModelName);
            this.Controls.Add(this.m_LabelModelName);
            this.Controls.Add(this.m_TextBoxIpAddress);
            this.Controls.Add(this.m_LabelIpAddress);
            this.Controls.Add(this.testBtnFind);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrinterManualAddDialog";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private Button testBtnFind;
        private Label m_LabelIpAddress;
        private Label m_LabelModelName;
        private Label m_LabelSerialNo;
        private TextBox m_TextBoxIpAddress;
        private TextBox m_TextBoxModelName;
        private TextBox m_TextBoxSerialNo;
        private Button testBtnPrinterAdd;
        private Button testBtnCancel;
        private List<SearchPrinter.ConnectionInfo> m_CInfoList;

        private string modelName = "";
        private string modelFullName = "";
        private string serialNo = "";
        private string IpAddress = "";
        #endregion
    }
}
