/*
 * A WinForms user control for proxy server settings: a use or no-use radio pair, an address, a
 * numeric-only port box, and an optional account with user name and password. The constructors add
 * the port box to the group at runtime, and the createMode constructor picks a layout. OK checks
 * that the required fields are non-empty when the proxy is on, then forwards the click to the
 * wizard controller; Cancel forwards the click directly. setWzdCtrlInstance must be called before
 * either button is clicked. The checked-changed handlers keep each field's Enabled state in step
 * with the radio pair and the account check box, and the host reads or writes field values through
 * the properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TelriVikCom;
using TelriVikCom.Localize;
using TelriVikCom.MiwsExcept;

namespace BelroRa
{
  //
  // PageSetワンポイントダイアログの「プロキシサーバ設定」 
  //
  public partial class WzdPanelPageOptProxy : UserControl, IfWzdPanelPageEvent 
  {
      #region member define
      /// <summary>
      /// Prefix for the MiwsException context text, giving for example
      /// "WzdPanelPageOptProxy(btnOK_Click)" in the log.
      /// </summary>
      private string  thisClassName = "WzdPanelPageOptProxy";            // for error trace
      /// <summary>
      /// Null until setWzdCtrlInstance runs; both button handlers call GenerateEvent on it.
      /// </summary>
      private AbWzdCtrl wzdCtrlInstance;
      /// <summary>
      /// Created here rather than in InitializeComponent, so each constructor places it and adds it
      /// to grpProxyServer itself.
      /// </summary>
      private tbxNumOnly tbxPortNumberEx =  new tbxNumOnly();
      #endregion
      // event number
      public static int
              EVENTID_CLICK_BTN_OK        = 0,
              EVENTID_CLICK_BTN_CANCEL    = 1;
      
      #region constructor

      /// <summary>
      /// Keeps the designer's group position (97,39) but ends with the control sized 926x424
      /// instead of the designer's 797x508.
      /// </summary>
      public WzdPanelPageOptProxy()
      {
          InitializeComponent();

          // Layout stays suspended while the port box is added, so the group lays out once when it
          // is resumed at the end.
          this.grpProxyServer.SuspendLayout();
          this.SuspendLayout();
          // 
          // tbxPortNumber
          // 
          tbxPortNumberEx.ImeMode = System.Windows.Forms.ImeMode.Disable;
          // At x 195, the box lines up with the address box above it and sits beside the "Port
          // Number" label (y 155).
          tbxPortNumberEx.Location = new System.Drawing.Point(195, 152);
          tbxPortNumberEx.Name = "tbxPortNumber";
          tbxPortNumberEx.Size = new System.Drawing.Size(64, 19);
          tbxPortNumberEx.TabIndex = 10;
          this.grpProxyServer.Controls.Add(this.tbxPortNumberEx);
          // The final tab index of 3 puts the port box between the address box (2) and the account
          // check box (4).
          this.tbxPortNumberEx.TabIndex = 3;

          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Size = new System.Drawing.Size(926, 424);
          this.grpProxyServer.ResumeLayout(false);
          this.grpProxyServer.PerformLayout();
          this.ResumeLayout(false);
      }

      
      
      /// <summary>
      /// createMode values 1 to 4 choose a layout helper; any other value keeps the designer's
      /// group position.
      /// </summary>
      public WzdPanelPageOptProxy(int createMode)
      {
          InitializeComponent();

          this.grpProxyServer.SuspendLayout();
          this.SuspendLayout();
          // 
          // tbxPortNumber
          // 
          tbxPortNumberEx.ImeMode = System.Windows.Forms.ImeMode.Disable;
          tbxPortNumberEx.Location = new System.Drawing.Point(195, 152);
          tbxPortNumberEx.Name = "tbxPortNumber";
          tbxPortNumberEx.Size = new System.Drawing.Size(64, 19);
          tbxPortNumberEx.TabIndex = 10;
          this.grpProxyServer.Controls.Add(this.tbxPortNumberEx);

          // Modes 1 and 2 move the group to (18,14), and modes 3 and 4 move it to (151,39).
          if (createMode == 1)
          {
              set_panelPageOptionProxy();
          }
          else if (createMode == 2)
          {
              set_panelPageProxy();
          }
          else if (createMode == 3)
          {
              set_panelPagePageSetProxy();
          }
          else if (createMode == 4)
          {
              set_panelPageAcctpropProxy();
          }

          this.tbxPortNumberEx.TabIndex = 3;

          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Size = new System.Drawing.Size(926, 424);
          this.grpProxyServer.ResumeLayout(false);
          this.grpProxyServer.PerformLayout();
          this.ResumeLayout(false);

      }

      #endregion // constructor
      #region public methods

      /// <summary>
      /// The localize methods let the host replace the designer's English texts after construction,
      /// one control per method.
      /// </summary>
      public void localizeGrpProxyServer(string textStr)
      {
          this.grpProxyServer.Text = textStr;
      }

      public void localizeRbtnUse(string textStr)
      {
          this.rbtnUse.Text = textStr;
      }

      public void localizeRbtnUnUse(string textStr)
      {
          this.rbtnUnUse.Text = textStr;
      }

      public void localizeLbAddress(string textStr)
      {
          this.lbAddress.Text = textStr;
      }
       
      public void localizeLbPortNo(string textStr)
      {
          this.lbPortNo.Text = textStr;
      }
       
      public void localizeCbxAccount(string textStr)
      {
          this.cbxAccount.Text = textStr;
      }
       
      public void localizeLbUserName(string textStr)
      {
          this.lbUserName.Text = textStr;
      }
       
      public void localizeLbPasswd(string textStr)
      {
          this.lbPasswd.Text = textStr;
      }
       
      public void localizeBtnOK(string textStr)
      {
          this.btnOK.Text = textStr;
      }
       
      public void localizeBtnCancel(string textStr)
      {
          this.btnCancel.Text = textStr;
      }

      /// <summary>
      /// Implements IfWzdPanelPageEvent; the stored controller receives the OK and Cancel events.
      /// </summary>
      public void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance)
      {
          this.wzdCtrlInstance = wzdCtlInstance;
      }

      #endregion

      // パネルコントロールの作成
      #region panel control methods（使用しているバージョンのみ開発してください）

      #region method : set_panelPageOptionProxy
      // 位置、サイズ、色を指定する。
      private void set_panelPageOptionProxy()
      {
          // Puts the group close to the top-left corner for this embedding.
          this.grpProxyServer.Location = new System.Drawing.Point(18, 14);
        
          this.BackColor = System.Drawing.SystemColors.Control;

          this.Size = new System.Drawing.Size(700, 360);
      }
      #endregion // method : set_panelPageOptionProxy
       
      #region method : set_panelPageProxy
      // 位置、サイズ、色を指定する。
      private void set_panelPageProxy()
      {
          this.grpProxyServer.Location = new System.Drawing.Point(18, 14);

          this.BackColor = System.Drawing.SystemColors.Control;

          this.Size = new System.Drawing.Size(650, 360);
      }
      #endregion // method : set_panelPageProxy
       
      #region method : set_panelPagePageSetProxy
      // 位置、サイズ、色を指定する。
      private void set_panelPagePageSetProxy()
      {
          // Positions the group at (151,39), the same as mode 4.
          this.grpProxyServer.Location = new System.Drawing.Point(151, 39);

          this.BackColor = System.Drawing.SystemColors.Control;

          this.Size = new System.Drawing.Size(926, 424);
      }
      #endregion // method : set_panelPagePageSetProxy
       
      #region method : set_panelPageAcctpropProxy
      // 位置、サイズ、色を指定する。
      private void set_panelPageAcctpropProxy()
      {
          this.grpProxyServer.Location = new System.Drawing.Point(151, 39);

          this.BackColor = System.Drawing.SystemColors.Control;

          this.Size = new System.Drawing.Size(926, 424);
      }
      #endregion // method : set_panelPageAcctpropProxy
       
      #endregion // panel control methods
      
      #region event method on handler
      /// <summary>
      /// Validation runs only when the proxy is in use: the address and port must be non-empty
      /// after trimming, and the user name must be too if the account box is checked. The password
      /// is never checked. For example, an address of "  " trims to "", so isSetPropStr returns
      /// false. The prepared exception is then thrown and shown, and no event is generated.
      /// </summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
          string lString = null;
          // One object serves as the start/end logger, carries the validation message, and reports
          // unexpected errors.
          MiwsException ltMiwsException= new MiwsException (thisClassName + "(btnOK_Click)");

          try
          {
              ltMiwsException.NtLogOut(CmLogger.EM_LOGLV.LEVEL_1, "Start--->");

              if (rbtnUse.Checked == true)
              {
                  // Check proxy setting or not
                  //-------------------------------------
                  // address
                  //-------------------------------------
                  lString = tbxAddress.Text.Trim();
                  if (!isSetPropStr(lString, ref ltMiwsException))
                  {
                      throw ltMiwsException;
                  }

                  //-------------------------------------
                  // port number
                  //-------------------------------------
                  lString = tbxPortNumberEx.Text.Trim();
                  if (!isSetPropStr(lString, ref ltMiwsException))
                  {
                      throw ltMiwsException;
                  }

                  // account
                  if (cbxAccount.Checked == true)
                  {
                      //-------------------------------------
                      // user name
                      //-------------------------------------
                      lString = tbxUserName.Text.Trim();
                      if (!isSetPropStr(lString, ref ltMiwsException))
                      {
                          throw ltMiwsException;
                      }
                  }
              }

              // Reached only when every applicable check passed; the original sender and arguments
              // are passed through.
              wzdCtrlInstance.GenerateEvent(EVENTID_CLICK_BTN_OK, sender, e);
          }
          catch (MiwsException exp)
          {
              // Validation failures land here and are output according to the mode isSetPropStr
              // set.
              exp.NtOutwithMode();
          }
          catch (Exception exp)
          {
              // Any other exception, including one thrown by the controller, is shown as an error
              // dialog with its message.
              ltMiwsException.SetParameter(exp.Message);
              ltMiwsException.NtErrOutWithDialog();
          }
          finally
          {
             // Runs on every path, so each Start entry in the log has a matching End.
             ltMiwsException.NtLogOut(CmLogger.EM_LOGLV.LEVEL_1, "End <---");
          }
      }

      /// <summary>
      /// Returns true for any non-empty string, so callers trim first to reject whitespace-only
      /// input. On null or "" it loads the exception with the error-dialog mode and the localized
      /// "ECOM:002" message but does not throw; the caller decides that.
      /// </summary>
      private Boolean isSetPropStr(string text, ref MiwsException miwsException)
      {
          Boolean lRetBool = false;
          // Check null
          if ((text == null) || (text == ""))
          {
              miwsException.SetParameter(MiwsException.OUT_MODE_ERRDIALG, PropLocalize.propMessage.getString("ECOM:002"));
          }
          else
          {
              lRetBool = true;
          }

          return lRetBool;
      }

      /// <summary>
      /// Forwards without any validation.
      /// </summary>
      private void btnCancel_Click(object sender, EventArgs e)
      {
          wzdCtrlInstance.GenerateEvent(EVENTID_CLICK_BTN_CANCEL, sender, e);
      }
      #endregion

      #region Public Property
      //---------------------------
      // Proxy use
      //---------------------------
      public Boolean ProxyUse
      {
          set
          {
              // Both radios are set explicitly so that either value leaves exactly one of them
              // checked.
              this.rbtnUse.Checked = value;
              this.rbtnUnUse.Checked = !value;
          }
          get
          {
              // Reads only rbtnUse, so it returns false when neither radio is checked.
              return this.rbtnUse.Checked;
          }
      }

      //---------------------------
      // Account use
      //---------------------------
      public Boolean AccountUse
      {
          set
          {
              this.cbxAccount.Checked = value;
          }

          get
          {
              return this.cbxAccount.Checked;
          }
      }
      //---------------------------
      // IP address
      //---------------------------
      public String IpAddress
      {
          set
          {
              this.tbxAddress.Text = value;
          }
          get
          {
              return this.tbxAddress.Text;
          }
      }
      //---------------------------
      // Port number
      //---------------------------
      public int PortNumber
      {
          set
          {
              // For example, 8080 is written as "8080".
              this.tbxPortNumberEx.Text = value.ToString();
          }

          get
          {
              // Text such as "8080" gives 8080. Empty text throws FormatException, and digits
              // beyond the int range throw OverflowException.
              return Convert.ToInt32(this.tbxPortNumberEx.Text);
          }
      }
      //---------------------------
      // User name
      //---------------------------
      public String UserName
      {
          set
          {
              this.tbxUserName.Text = value;
          }
          get
          {
              return this.tbxUserName.Text;
          }
      }
      //---------------------------
      // Password
      //---------------------------
      public String Password
      {
          set
          {
              // The box masks input with '*' on screen only; the getter returns the typed text.
              this.tbxPassword.Text = value;
          }
          get
          {
              return this.tbxPassword.Text;
          }
      }

      #endregion // Public Property
      #region Check box use account

      /// <summary>
      /// Wired to rbtnUse and always passes true; the rbtnUnUse handler passes false when the
      /// selection moves there.
      /// </summary>
      private void rbtnPageDirect_CheckedChanged(object sender, EventArgs e)
      {
          rbtnUseCheck(true);
      }

      private void rbtnUnUse_CheckedChanged(object sender, EventArgs e)
      {
          rbtnUseCheck(false);
      }


      /// <summary>
      /// Handler for cbxAccount: refreshes only the user name and password fields, using the
      /// current radio state.
      /// </summary>
      private void rbtnUseCheck(object sender, EventArgs e)
      {
          rbtnControlUse( rbtnUse.Checked) ;
      }
      /// <summary>
      /// Sets the address, port and account controls from the argument. The account fields are then
      /// recomputed from rbtnUse.Checked rather than from the argument.
      /// </summary>
      private void rbtnUseCheck(bool blInValue)
      {
          cbxAccount.Enabled = blInValue;
          lbAddress.Enabled = blInValue;
          tbxAddress.Enabled = blInValue;
          lbPortNo.Enabled = blInValue;
          tbxPortNumberEx.Enabled = blInValue;
          cbxAccount.Enabled = blInValue;

          rbtnControlUse(rbtnUse.Checked); 
      }

      /// <summary>
      /// The account fields are enabled only when the proxy is used and the account box is checked.
      /// For example, use=true with account=false disables all four.
      /// </summary>
      private void rbtnControlUse(bool blInValue)
      {
          bool lBlTmp;

          if (blInValue == true)
          {
              lBlTmp = cbxAccount.Checked; 
          }
          else 
          {
              lBlTmp = false;
          }
          tbxUserName.Enabled = lBlTmp;
          tbxPassword.Enabled = lBlTmp;

          lbUserName.Enabled = lBlTmp;
          lbPasswd.Enabled = lBlTmp;

      }
      #endregion // Check box use account

  }
}
