using System.Drawing;
using System.Windows.Forms;

namespace Galtenex.UI.AppLinkage
{
    partial class AppLinkageConfirmDialog
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label m_lblHeader;
        private System.Windows.Forms.Panel m_panelAppList;
        private System.Windows.Forms.Label m_lblBody;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;

        /// <summary>
        /// デザイナのサポートに必要なメソッド。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppLinkageConfirmDialog));
            this.m_lblHeader = new System.Windows.Forms.Label();
            this.m_panelAppList = new System.Windows.Forms.Panel();
            this.m_lblBody = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // m_lblHeader
            //
            resources.ApplyResources(this.m_lblHeader, "lblHeader");
            this.m_lblHeader.Name = "lblHeader";
            //
            // m_panelAppList
            //
            resources.ApplyResources(this.m_panelAppList, "panelAppList");
            this.m_panelAppList.AutoScroll = true;
            this.m_panelAppList.BackColor = SystemColors.ControlLight;
            this.m_panelAppList.BorderStyle = BorderStyle.FixedSingle;
            this.m_panelAppList.Name = "panelAppList";
            //
            // m_lblBody
            //
            resources.ApplyResources(this.m_lblBody, "lblBody");
            this.m_lblBody.Name = "lblBody";
            //
            // m_btnOK
            //
            this.m_btnOK.BackColor = SystemColors.Control;
            resources.ApplyResources(this.m_btnOK, "btnOK");
            this.m_btnOK.Name = "btnOK";
            this.m_btnOK.UseVisualStyleBackColor = false;
            this.m_btnOK.Click += new System.EventHandler(this.OnOkClick);
            //
            // m_btnCancel
            //
            this.m_btnCancel.BackColor = SystemColors.Control;
            resources.ApplyResources(this.m_btnCancel, "btnCancel");
            this.m_btnCancel.Name = "btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.Click += new System.EventHandler(this.OnCancelClick);
            //
            // AppLinkageConfirmDialog
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_lblBody);
            this.Controls.Add(this.m_panelAppList);
            this.Controls.Add(this.m_lblHeader);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppLinkageConfirmDialog";
            this.ResumeLayout(false);
        }
    }
}
