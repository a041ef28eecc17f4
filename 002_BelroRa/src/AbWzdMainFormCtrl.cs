/*
 * Connects a WinForms form, a host Panel and next, back and cancel buttons to an AbWzdCtrlManager
 * and keeps them in step with it. All the properties must be set before create(), which builds the
 * manager's pages, puts the start page into the panel and configures the buttons.
 * setNextPanelPage, setBackPanelPage and setRedisplayPanelPage each get a page from the manager
 * and replace the panel's content with it. They then re-read every button's visibility, enabled
 * state and label through setButtonDisplay. As in the manager, the control methods report their
 * own exceptions through MiwsException and never rethrow, and the bool ones return false on
 * failure.
 */
using System;
using System.Windows.Forms;

//=================================
using TelriVikCom;
using TelriVikCom.MiwsExcept;

namespace BelroRa
{
    /// <summary>
    /// [Class] インストール用Main画面制御の抽象クラス
    /// </summary>
    public abstract class AbWzdMainFormCtrl
    {
        /// <summary> 
        ///     [Fld] クラス名称
        /// </summary>
        private string m_strClsName = "AbWzdMainFormCtrl";

        /// <summary> 
        ///     [Fld] プロパティの内部メモリー
        /// </summary>
        protected Form             m_frmContaint  = null;           // プロパティ値格納場所
        /// <summary>
        /// Host whose child controls are replaced by each newly shown page.
        /// </summary>
        protected Panel            m_pnlInstall   = null;
        protected Button           m_btnNext      = null;
        protected Button           m_btnBack      = null;
        protected Button           m_btnCancel    = null;
        /// <summary>
        /// Source of every page and of all button state; navigation goes through it, so it must be
        /// set through propWzdCtrlManager before create().
        /// </summary>
        protected AbWzdCtrlManager m_objWzdMgr    = null;

        /// <summary> 
        ///     [Ope] コンストラクタ
        /// </summary>
        public AbWzdMainFormCtrl()
        { }

        #region インストール画面遷移プロパティ
        /// <summary>
        ///     [Ope]     遷移メソッド
        /// </summary>
        public AbWzdCtrlManager propWzdCtrlManager
        {
            get
            {
                return this.m_objWzdMgr;
            }
            set
            {
                this.m_objWzdMgr = value;
            }
        }

        /// <summary>
        ///     [Ope]     コンテナフォームプロパティ
        /// </summary>
        public Form propForm
        {
            get
            {
                return this.m_frmContaint;
            }
            set
            {
                this.m_frmContaint = value;
            }
        }

        /// <summary>
        ///     [Ope]     コンテナプロパティ格納場所
        /// </summary>
        public Panel propPanel
        {
            get
            {
                return this.m_pnlInstall;
            }
            set
            {
                this.m_pnlInstall = value;
            }
        }

        /// <summary>
        ///     [Ope]     コンテナ中止ボタンプロパティ
        /// </summary>
        public Button propCancelButton
        {
            get
            {
                return this.m_btnCancel;
            }
            set
            {
                this.m_btnCancel = value;
            }
        }

        /// <summary>
        ///     [Ope]     コンテナ次ボタンプロパティ
        /// </summary>
        public Button propNextButton
        {
            get
            {
                return this.m_btnNext;
            }
            set
            {
                this.m_btnNext = value;
            }
        }
        /// <summary>
        ///     [Ope]     コンテナ戻るボタンプロパティ
        /// </summary>
        public Button propBackButton
        {
            get
            {
                return this.m_btnBack;
            }
            set
            {
                this.m_btnBack = value;
            }
        }
        #endregion

        #region 制御メソッドGroup
        /// <summary>
        ///      [Met] 画面作成メソッド
        /// </summary>
        public virtual void create()
        {
            MiwsException objExcept = new MiwsException(m_strClsName + "(create)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //パネルを作成する
                if (!this.propWzdCtrlManager.create())
                {
                    // A failed manager build stops here, before any page or button is touched;
                    // create returns nothing, so the failure shows only through the report.
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Can not create panels");

                    throw objExcept;
                }

                //最初に表示する画面を選択する
                UserControl panel = this.propWzdCtrlManager.getDefaultPanelPage();

                //上ウィザードパネルをフォームコンテナへ登録する
                this.propPanel.Controls.Clear();
                // Clearing first leaves the start page as the panel's only child control.
                this.propPanel.Controls.Add(panel);

                //ボタン
                this.setButtonDisplay();
            }
            catch (MiwsException objMiwsExcept)
            {
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                objExcept.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        ///      [Met] 戻り次のパネルページ処理メソッド
        /// </summary>
        public virtual bool setBackPanelPage()
        {
            UserControl panel = null;
            bool boCan        = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(setBackPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //戻ろうとする画面の表示を取得する
                panel = this.m_objWzdMgr.getBackPanelPage();

                // getBackPanelPage returns null when it fails, so a failed back move leaves the
                // panel content and buttons as they were and returns false.
                if (panel == null)
                {
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Error: Cannot get back panel infomation.");

                    throw objExcept;
                }

                //上ウィザードパネルをフォームコンテナへ登録する
                this.propPanel.Controls.Clear();
                this.propPanel.Controls.Add(panel);

                // ボタンの表示設定を行う。
                this.setButtonDisplay();
                boCan = true;
            }
            catch (MiwsException objMiwsExcept)
            {
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                objExcept.NtLogOut(1, "End <---");
            }
            return boCan;
        }

        /// <summary>
        ///      [Met] 次ページ処理メソッド
        /// </summary>
        public virtual bool setNextPanelPage()
        {
            UserControl panel = null;
            bool boCan        = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(setNextPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // 終了ダイアログを表示する
                if(this.IsFinish())
                {
                    // Moving on from a page whose propIsLastPanel is set closes the form instead
                    // of navigating. False is returned here as on failure, so the result alone
                    // does not tell closing from failure.
                    boCan = false;
                    this.propForm.Close();
                }
                else
                {
                    //次に表示する画面を取得する
                    panel = this.m_objWzdMgr.getNextPanelPage();

                    // A null from the manager means no next page could be obtained; the panel and
                    // buttons stay as they were.
                    if (panel == null)
                    {
                        objExcept.SetParameter(
                                MiwsException.OUT_MODE_ERROUT,
                                "Error: Cannot get next panel infomation.");

                        throw objExcept;
                    }

                    //上ウィザードパネルをフォームコンテナへ登録する
                    this.propPanel.Controls.Clear();
                    this.propPanel.Controls.Add(panel);

                    // ボタンの表示設定を行う。
                    this.m_objWzdMgr.changeButtonDisplay();
                    // changeButtonDisplay runs first, so any button settings the new page changes
                    // are what setButtonDisplay then reads; only the forward path makes this call.
                    this.setButtonDisplay();
                    boCan = true;
                }
            }
            catch (MiwsException objMiwsExcept)
            {
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                objExcept.NtLogOut(1, "End <---");
            }
            return boCan;
        }

        /// <summary>
        ///      [Ope] 戻り後の再表示処理メソッド
        /// </summary>
        public virtual bool setRedisplayPanelPage()
        {
            UserControl panel = null;
            bool boCan        = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(setRedisplayPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // Either shows the current page again or, when that page may not be shown again,
                // goes back. In both cases the result replaces the panel content.
                panel = this.m_objWzdMgr.getRedisplayPanelPage();

                if (panel == null)
                {
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Error: Cannot get next panel infomation.");

                    throw objExcept;
                }

                //上ウィザードパネルをフォームコンテナへ登録する
                this.propPanel.Controls.Clear();
                this.propPanel.Controls.Add(panel);

                this.setButtonDisplay();
                boCan = true;
            }
            catch (MiwsException objMiwsExcept)
            {
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                objExcept.NtLogOut(1, "End <---");
            }
            return boCan;
        }
        #endregion

        #region 内部制御メソッドGroup

        /// <summary>
        ///      [Met] インストール終了チェックメソッド
        /// </summary>
        protected virtual bool IsFinish()
        {
            bool bl = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsFinish)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // The manager's IsLastPanelPages returns true when it cannot read the current
                // page, so such a failure also makes setNextPanelPage close the form.
                if (this.m_objWzdMgr.IsLastPanelPages())
                {
                    bl = true;
                }
            }
            catch (MiwsException objMiwsExcept)
            {
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                objExcept.NtLogOut(1, "End <---");
            }
            return bl;
        }

        /// <summary>
        /// [Met] ボタンの表示処理メソッド
        /// </summary>
        public void setButtonDisplay()
        {
            MiwsException objExcept = new MiwsException(m_strClsName + "(setButtonDisplay)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // Visibility, enabled state and label are read for each button on every call. A
                // failed manager query yields its default: true for the flags and an empty string
                // for the labels. A null button property throws, skips the remaining assignments
                // and is reported in the dialog branch.
                this.propBackButton.Visible    = this.propWzdCtrlManager.IsBackButton();
                this.propNextButton.Visible    = this.propWzdCtrlManager.IsNextButton();
                this.propCancelButton.Visible  = this.propWzdCtrlManager.IsCancelButton();

                this.propBackButton.Enabled    = this.propWzdCtrlManager.IsBackButtonEnabled();
                this.propNextButton.Enabled    = this.propWzdCtrlManager.IsNextButtonEnabled();
                this.propCancelButton.Enabled  = this.propWzdCtrlManager.IsCancelButtonEnabled();

                this.propBackButton.Text       = this.propWzdCtrlManager.getBackButtonName();
                this.propNextButton.Text       = this.propWzdCtrlManager.getNextButtonName();
                this.propCancelButton.Text     = this.propWzdCtrlManager.getCancelButtonName();
            }
            catch (MiwsException objMiwsExcept)
            {
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                objExcept.NtLogOut(1, "End <---");
            }
        }
        #endregion
    }
}
