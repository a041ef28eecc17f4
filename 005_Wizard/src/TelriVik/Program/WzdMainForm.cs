using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using BelroRa;

namespace TelriVik.Program
{
    public partial class WzdMainForm : Form
        ,IfWzdMainForm          // Main form
        ,IfWzdMainFormInterrupt // Interrupt
    {
        //--------------------------------------
        // Attribute
        //--------------------------------------
        // +++ Main form control
        private AbWzdMainFormCtrl propMainFormCtrl = null;

        // +++ Wizard contorol manager
        private AbWzdCtrlManager propWzdCtrlManager = null;
        
        // +++ Constructor
        public WzdMainForm()
        {
            // +++ Initialize
            InitializeComponent();

            // The IfWzdMainForm methods are implemented explicitly, so they are reached through
            // this interface reference. Both controls must be created before
            // setInstance2WzdMainFormCtrl copies them, which does nothing while propMainFormCtrl
            // is null.
            IfWzdMainForm mainForm = this;

            // +++ Create main form control.
            mainForm.CreateWzdMainFormCtrl();

            // +++ Create wizard control manager.
            mainForm.CreateWzdCtrlManager();

            // +++ Set up instance.
            mainForm.setInstance2WzdMainFormCtrl();
            // Publishes this form so page controls, including the background worker handlers, can
            // call doNextEvent.
            mainForm.setInstanceMainFormInterrupt();

            //--------------------------------------------
            // Add Control Inital Region Here
            //--------------------------------------------
            // +++ Main form button title.
            this.Text = PropLocalize.propLiteral.getString("PRG_FormCaption");
            lbFormMsg1.Text = PropLocalize.propLiteral.getString("PRG_FormMsg1");
            
            // In latest-download mode an install message is shown. Otherwise the message is built
            // from the product's short name and major version.
            if (InitData.Instance.ModeMiws == TelriVikCom.ComConst.AbComConst.MODE_PROGRAMDL_LATEST)
            {
                lbFormMsg2.Text = PropLocalize.propLiteral.getString("PRG_FormMsg_Install");
            }
            else
            {
                string shortName = PropLocalize.propLiteral.getString("RLPShortName");
                string majorVersion = PropLocalize.propLiteral.getString("RLPMajorVersion");
                // PRG_FormMsg2 gets the short name as argument 0 and the major version as argument
                // 1.
                lbFormMsg2.Text = string.Format(PropLocalize.propLiteral.getString("PRG_FormMsg2"), shortName, majorVersion);
            }

            //--------------------------------------------
            // Add Control End Region
            //--------------------------------------------
            // +++ Proerty setting
            propMainFormCtrl.create();
            // The first page is shown without a Next step, so its preProcessing runs here.
            propWzdCtrlManager.preProcessing();

        }

        /// <summary>
        /// Draw a frame around the main panel.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void WzdMainForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // An 18 px pen straddles each panel edge by 9 px. With pnlMain at x = 12, the left
            // line covers x = 3 to 21. Round caps fill in the corners.
            using (Pen pen = new Pen(SystemColors.ControlDarkDark, 18f))
            {
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;

                Size size = pnlMain.ClientSize;
                Point topLeft = pnlMain.Location;
                Point bottomLeft = new Point(topLeft.X, topLeft.Y + size.Height);
                Point topRight = new Point(topLeft.X + size.Width, topLeft.Y);
                Point bottomRight = new Point(topLeft.X + size.Width, topLeft.Y + size.Height);

                g.DrawLine(pen, topLeft, bottomLeft);
                g.DrawLine(pen, bottomLeft, bottomRight);
                g.DrawLine(pen, bottomRight, topRight);
                g.DrawLine(pen, topRight, topLeft);
            }
        }

        /// <summary>
        /// Set the no close box flag.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // Read when the window handle is created. Changing the style later has no effect
                // until the handle is recreated.
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x200;    // 0x200 disables the close box.
                return cp;
            }
        }

        #region Implementatione IfWzdMainForm

        /// <summary>
        /// Create main form Wzd control
        /// </summary>
        void IfWzdMainForm.CreateWzdMainFormCtrl()
        {
            propMainFormCtrl = new Wizard.MainFormCtrl();
        }

        /// <summary>
        /// Create wizard control manager
        /// </summary>
        void IfWzdMainForm.CreateWzdCtrlManager()
        {
            propWzdCtrlManager = new Wizard.WzdCtrlManager();
        }

        /// <summary>
        /// Set instance to main form control.
        /// </summary>
        void IfWzdMainForm.setInstance2WzdMainFormCtrl()
        {
            if (propMainFormCtrl != null)
            {
                propMainFormCtrl.propForm = this;
                propMainFormCtrl.propPanel = pnlMain;
                propMainFormCtrl.propBackButton = btnBack;
                propMainFormCtrl.propNextButton = btnNext;
                propMainFormCtrl.propCancelButton = btnCancel;
                propMainFormCtrl.propWzdCtrlManager = propWzdCtrlManager;
            }
        }

        /// <summary>
        /// Set instance to interrupt class.
        /// </summary>
        void IfWzdMainForm.setInstanceMainFormInterrupt()
        {
            InstanceMainForm.WzdMainFormInterrupt = this;
        }
        #endregion

        #region Implementatione IfWzdMainFormInterrupt

        //-----------------------------------------------------------
        // Interrputメソッド for WzdCtrl
        //-----------------------------------------------------------
        // Update Wizard main form
        void IfWzdMainFormInterrupt.doNextEvent()
        {
            // Post processing
            // If already no movement, return false.
            // If already no movement, Wzd panel page cannot change.
            if (!propWzdCtrlManager.postProcessing())
            {
                // +++ Display panel page need "setRedisplayPanelPage"
                propMainFormCtrl.setRedisplayPanelPage();
                // When the current page's postProcessing fails, the same page is redrawn and the
                // wizard does not move.
                return;
            }

            // If the new page's preProcessing returns false, doNextEvent is called again to move
            // past it. Each skipped page adds one nested call.
            if (propMainFormCtrl.setNextPanelPage() == true)
            {
                // Move to next panel page.
                if (!propWzdCtrlManager.preProcessing())
                {
                    // if there is no press next button
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
                btnNext.Focus();
            }
        }

        // Update Wizard main form
        void IfWzdMainFormInterrupt.doBackEvent()
        {
            // Back on the first page, or a failed restore, closes the whole form.
            if (!propMainFormCtrl.setBackPanelPage())
            {
                this.Close();
                return;
            }

            // restore previous display
            if (!propWzdCtrlManager.RestorationPanelPage())
            {
                this.Close();
            }
            btnNext.Focus();
        }

        /// <summary>
        /// Update Wizard main form
        /// </summary>
        void IfWzdMainFormInterrupt.UpdateMainWindow()
        {
            // Refreshes the Back, Next and Cancel button state.
            propMainFormCtrl.setButtonDisplay();
        }
        #endregion

        #region events

        /// <summary>
        /// Clicked back botton
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            ((IfWzdMainFormInterrupt)this).doBackEvent();
        }

        /// <summary>
        /// Clicked next botton
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            ((IfWzdMainFormInterrupt)this).doNextEvent();
        }

        /// <summary>
        /// Clicked cancel botton
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // +++ Close window
            this.Close();
        }

        #endregion

        public void SetProgressInfoToTitle(string prog)
        {
        }
    }
}
