/*
 * A borderless progress dialog centered on screen, with a progress bar and a Cancel button. The
 * owner sets the range and the value through the Progress properties, listens to StopDownload for
 * the Cancel click, and calls EndDownload to close the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelriVik.AppWebcInfoNotify.Dialog
{
    public class FormDownProgress : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ProgressBar progressBar;

        /// <summary>
        /// Raised when Cancel is clicked, with the button as sender; nothing happens if no handler
        /// is attached.
        /// </summary>
        public event EventHandler StopDownload;
        public FormDownProgress()
        {
            InitializeComponent();
        }

        private void buttonStopDownload_Click(object sender, EventArgs e)
        {
            if (StopDownload != null)
                StopDownload(sender, e);
        }


        /// <summary>
        /// These forward to the ProgressBar, which throws ArgumentOutOfRangeException for a Value
        /// outside Minimum to Maximum.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this.progressBar.Value;
            }
            set
            {
                this.progressBar.Value = value;
            }
        }
        public int ProgressMax
        {
            get
            {
                return this.progressBar.Maximum;
            }
            set
            {
                this.progressBar.Maximum = value;
            }
        }

        public int ProgressMin
        {
            get
            {
                return this.progressBar.Minimum;
            }
            set
            {
                this.progressBar.Minimum = value;
            }
        }

        public void EndDownload()
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Because the form has no border, it has no title bar, so Cancel is the only control on
        /// it; the form shows a wait cursor and the button an arrow.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.buttonCancel.Location = new System.Drawing.Point(101, 41);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonStopDownload_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(13, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(259, 23);
            this.progressBar.TabIndex = 1;
            // 
            // FormDownProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 72);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonCancel);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormDownProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormDownload";
            this.ResumeLayout(false);
        }
    }
}
