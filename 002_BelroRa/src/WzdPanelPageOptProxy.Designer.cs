namespace BelroRa
{
  partial class WzdPanelPageOptProxy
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

      #region Component Designer generated code

      private void InitializeComponent()
      {
          this.btnOK = new System.Windows.Forms.Button();
          this.btnCancel = new System.Windows.Forms.Button();
          this.grpProxyServer = new System.Windows.Forms.GroupBox();
          this.lbPortNo = new System.Windows.Forms.Label();
          this.lbAddress = new System.Windows.Forms.Label();
          this.tbxAddress = new System.Windows.Forms.TextBox();
          this.tbxPassword = new System.Windows.Forms.TextBox();
          this.lbPasswd = new System.Windows.Forms.Label();
          this.tbxUserName = new System.Windows.Forms.TextBox();
          this.lbUserName = new System.Windows.Forms.Label();
          this.rbtnUnUse = new System.Windows.Forms.RadioButton();
          this.rbtnUse = new System.Windows.Forms.RadioButton();
          this.cbxAccount = new System.Windows.Forms.CheckBox();
          this.grpProxyServer.SuspendLayout();
          this.SuspendLayout();
          // 
          // btnOK
          // 
          this.btnOK.Location = new System.Drawing.Point(300, 287);
          this.btnOK.Name = "btnOK";
          this.btnOK.Size = new System.Drawing.Size(110, 25);
          this.btnOK.TabIndex = 7;
          this.btnOK.Text = "OK";
          this.btnOK.UseVisualStyleBackColor = true;
          this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
          // 
          // btnCancel
          // 
          this.btnCancel.Location = new System.Drawing.Point(440, 287);
          this.btnCancel.Name = "btnCancel";
          this.btnCancel.Size = new System.Drawing.Size(110, 25);
          this.btnCancel.TabIndex = 8;
          this.btnCancel.Text = "Cancel";
          this.btnCancel.UseVisualStyleBackColor = true;
          this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
          // 
          // grpProxyServer
          // 
          this.grpProxyServer.Controls.Add(this.lbPortNo);
          this.grpProxyServer.Controls.Add(this.lbAddress);
          this.grpProxyServer.Controls.Add(this.tbxAddress);
          this.grpProxyServer.Controls.Add(this.tbxPassword);
          this.grpProxyServer.Controls.Add(this.lbPasswd);
          this.grpProxyServer.Controls.Add(this.tbxUserName);
          this.grpProxyServer.Controls.Add(this.lbUserName);
          this.grpProxyServer.Controls.Add(this.rbtnUnUse);
          this.grpProxyServer.Controls.Add(this.rbtnUse);
          this.grpProxyServer.Controls.Add(this.cbxAccount);
          this.grpProxyServer.Controls.Add(this.btnOK);
          this.grpProxyServer.Controls.Add(this.btnCancel);
          this.grpProxyServer.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
          this.grpProxyServer.Location = new System.Drawing.Point(97, 39);
          this.grpProxyServer.Name = "grpProxyServer";
          this.grpProxyServer.Size = new System.Drawing.Size(580, 328);
          this.grpProxyServer.TabIndex = 2;
          this.grpProxyServer.TabStop = false;
          this.grpProxyServer.Text = "Proxy server setting";
          // 
          // lbPortNo
          // 
          this.lbPortNo.AutoSize = true;
          this.lbPortNo.Location = new System.Drawing.Point(89, 155);
          this.lbPortNo.Name = "lbPortNo";
          this.lbPortNo.Size = new System.Drawing.Size(82, 14);
          this.lbPortNo.TabIndex = 12;
          this.lbPortNo.Text = "Port Number";
          // 
          // lbAddress
          // 
          this.lbAddress.AutoSize = true;
          this.lbAddress.Location = new System.Drawing.Point(88, 118);
          this.lbAddress.Name = "lbAddress";
          this.lbAddress.Size = new System.Drawing.Size(54, 14);
          this.lbAddress.TabIndex = 11;
          this.lbAddress.Text = "Address";
          // 
          // tbxAddress
          // 
          this.tbxAddress.Location = new System.Drawing.Point(195, 115);
          this.tbxAddress.Name = "tbxAddress";
          this.tbxAddress.Size = new System.Drawing.Size(217, 21);
          this.tbxAddress.TabIndex = 2;
          // 
          // tbxPassword
          // 
          this.tbxPassword.Location = new System.Drawing.Point(195, 248);
          this.tbxPassword.Name = "tbxPassword";
          this.tbxPassword.PasswordChar = '*';
          this.tbxPassword.Size = new System.Drawing.Size(217, 21);
          this.tbxPassword.TabIndex = 6;
          // 
          // lbPasswd
          // 
          this.lbPasswd.AutoSize = true;
          this.lbPasswd.Location = new System.Drawing.Point(88, 251);
          this.lbPasswd.Name = "lbPasswd";
          this.lbPasswd.Size = new System.Drawing.Size(61, 14);
          this.lbPasswd.TabIndex = 7;
          this.lbPasswd.Text = "password";
          // 
          // tbxUserName
          // 
          this.tbxUserName.Location = new System.Drawing.Point(195, 217);
          this.tbxUserName.Name = "tbxUserName";
          this.tbxUserName.Size = new System.Drawing.Size(217, 21);
          this.tbxUserName.TabIndex = 5;
          // 
          // lbUserName
          // 
          this.lbUserName.AutoSize = true;
          this.lbUserName.Location = new System.Drawing.Point(88, 220);
          this.lbUserName.Name = "lbUserName";
          this.lbUserName.Size = new System.Drawing.Size(71, 14);
          this.lbUserName.TabIndex = 5;
          this.lbUserName.Text = "User Name";
          // 
          // rbtnUnUse
          // 
          this.rbtnUnUse.AutoSize = true;
          this.rbtnUnUse.Location = new System.Drawing.Point(47, 45);
          this.rbtnUnUse.Name = "rbtnUnUse";
          this.rbtnUnUse.Size = new System.Drawing.Size(142, 18);
          this.rbtnUnUse.TabIndex = 0;
          this.rbtnUnUse.TabStop = true;
          this.rbtnUnUse.Text = "Proxy server un use";
          this.rbtnUnUse.UseVisualStyleBackColor = true;
          this.rbtnUnUse.CheckedChanged += new System.EventHandler(this.rbtnUnUse_CheckedChanged);
          // 
          // rbtnUse
          // 
          this.rbtnUse.AutoSize = true;
          this.rbtnUse.Location = new System.Drawing.Point(47, 80);
          this.rbtnUse.Name = "rbtnUse";
          this.rbtnUse.Size = new System.Drawing.Size(124, 18);
          this.rbtnUse.TabIndex = 1;
          this.rbtnUse.TabStop = true;
          this.rbtnUse.Text = "Proxy server use";
          this.rbtnUse.UseVisualStyleBackColor = true;
          this.rbtnUse.CheckedChanged += new System.EventHandler(this.rbtnPageDirect_CheckedChanged);
          // 
          // cbxAccount
          // 
          this.cbxAccount.AutoSize = true;
          this.cbxAccount.Location = new System.Drawing.Point(49, 190);
          this.cbxAccount.Name = "cbxAccount";
          this.cbxAccount.Size = new System.Drawing.Size(101, 18);
          this.cbxAccount.TabIndex = 4;
          this.cbxAccount.Text = "Use Account";
          this.cbxAccount.UseVisualStyleBackColor = true;
          this.cbxAccount.CheckedChanged += new System.EventHandler(this.rbtnUseCheck);
          // 
          // WzdPanelPageOptProxy
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.BackColor = System.Drawing.SystemColors.Control;
          this.Controls.Add(this.grpProxyServer);
          this.Name = "WzdPanelPageOptProxy";
          this.Size = new System.Drawing.Size(797, 508);
          this.grpProxyServer.ResumeLayout(false);
          this.grpProxyServer.PerformLayout();
          this.ResumeLayout(false);
      }

      #endregion

      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.GroupBox grpProxyServer;
      private System.Windows.Forms.TextBox tbxUserName;
      private System.Windows.Forms.Label lbUserName;
      private System.Windows.Forms.RadioButton rbtnUnUse;
      private System.Windows.Forms.RadioButton rbtnUse;
      private System.Windows.Forms.CheckBox cbxAccount;
      private System.Windows.Forms.TextBox tbxPassword;
      private System.Windows.Forms.Label lbPasswd;
      private System.Windows.Forms.Label lbPortNo;
      private System.Windows.Forms.Label lbAddress;
      private System.Windows.Forms.TextBox tbxAddress;
  }
}
