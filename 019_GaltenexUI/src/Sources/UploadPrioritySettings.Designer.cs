using System.Windows.Forms;

namespace Galtenex.UI.Sources
{
    partial class UploadPrioritySettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadPrioritySettings));
            this.btnReloadPrinter = new System.Windows.Forms.Button();
            this.updateButton = new System.Windows.Forms.Button();
            this.printerListView = new System.Windows.Forms.ListView();
            this.priorityColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.modelColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SerialNoColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnReloadPrinter
            // 
            resources.ApplyResources(this.btnReloadPrinter, "btnReloadPrinter");
            this.btnReloadPrinter.BackColor = System.Drawing.SystemColors.Control;
            this.btnReloadPrinter.Name = "btnReloadPrinter";
            this.btnReloadPrinter.UseVisualStyleBackColor = false;
            this.btnReloadPrinter.Click += new System.EventHandler(this.OnReloadPrinterClick);
            // 
            // updateButton
            // 
            resources.ApplyResources(this.updateButton, "btnUpdate");
            this.updateButton.BackColor = System.Drawing.SystemColors.Control;
            this.updateButton.Name = "btnUpdate";
            this.updateButton.UseVisualStyleBackColor = false;
            this.updateButton.Click += new System.EventHandler(this.OnUpdate);
            // 
            // printerListView
            // 
            resources.ApplyResources(this.printerListView, "printerListView");
            this.printerListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.priorityColumnHeader,
            this.nameColumnHeader,
            this.modelColumnHeader,
            this.SerialNoColumnHeader});
            this.printerListView.HideSelection = false;
            this.printerListView.Name = "printerListView";
            this.printerListView.UseCompatibleStateImageBehavior = false;
            this.printerListView.View = System.Windows.Forms.View.Details;
            this.printerListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnChangeGridViewCurrentCell);
            // 
            // priorityColumnHeader
            // 
            resources.ApplyResources(this.priorityColumnHeader, "priorityColumnHeader");
            // 
            // nameColumnHeader
            // 
            resources.ApplyResources(this.nameColumnHeader, "nameColumnHeader");
            // 
            // modelColumnHeader
            // 
            resources.ApplyResources(this.modelColumnHeader, "modelColumnHeader");
            // 
            // SerialNoColumnHeader
            // 
            resources.ApplyResources(this.SerialNoColumnHeader, "SerialNoColumnHeader");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.OnClickCancel);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // UploadPrioritySettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.printerListView);
            this.Controls.Add(this.updateButton);
            this.Controls.Add(this.btnReloadPrinter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadPrioritySettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private Button btnReloadPrinter;
        private Button updateButton;
        private ListView printerListView;
        private ColumnHeader priorityColumnHeader;
        private ColumnHeader nameColumnHeader;
        private ColumnHeader modelColumnHeader;
        private ColumnHeader SerialNoColumnHeader;
        private Button btnCancel;
        private Label label1;
        private Label label2;
    }
}
