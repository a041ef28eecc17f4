/*
 * Contains a digits-only TextBox and the wizard controller for the proxy settings page.
 * WzdCtrlOptionProxy builds a WzdPanelPageOptProxy page in createPanelPage, gives it a reference
 * to itself, and labels it from PropLocalize in initPanelPage. preProcessing copies the stored
 * proxy settings from InitData into the page. GenerateEvent records whether OK or Cancel was
 * pressed and asks the main form to advance. postProcessing writes the page values back to
 * InitData and saves them to XML only after OK; m_IsProxyOperation carries that choice between the
 * two calls.
 */
using System;
using System.Windows.Forms;


using System.Security.Principal;

using System.Windows.Forms.VisualStyles;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;

using TelriVikCom.Initialize;
using TelriVikCom.XmlParam;

namespace BelroRa
{
    public class tbxNumOnly : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Returning true marks Ctrl+V as handled, so the text box's own paste never receives it.
        /// The empty ContextMenu set in the constructor removes the menu route for pasting.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & (Keys.Control | Keys.V)) == (Keys.Control | Keys.V))
                return true;
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }
        const Keys CTRL_V = Keys.Control | Keys.V;
        /// <summary>
        /// Maximum number of characters KeyPress lets in; the constructor sets it to 9.
        /// </summary>
        int cntNum;
        public tbxNumOnly()
        {
            //空のContextMenuを作成し、コピー、貼り付けメニューを表示しないようにする
            this.ContextMenu = new ContextMenu();

            //KeyPressイベントのハンドラでTextにはいる文字を制限する
            KeyPress += new System.Windows.Forms.KeyPressEventHandler(CNumericTextBox_KeyPress);
            
            // set length
            cntNum = 9;
        }

        private void CNumericTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Characters outside '0'..'9' are rejected, except backspace. The length check below
            // can still reject a digit.
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                // BackSpaceは有効
                if (e.KeyChar != '\b')
                {
                    // OtherKey
                    e.Handled = true;
                }
            }

            // Once the box holds cntNum characters, every key except backspace is rejected. For
            // example, with 9 digits typed the tenth is dropped, while backspace still deletes.
            if (e.KeyChar != '\b')
            {
                // Length in Field
                if (Text.Length >= cntNum)
                    e.Handled = true;
            }
        }
    }  // End myclass

    /// <summary>
    /// Proxy設定Panelのユーザコントロールのインスタンスの作成と、
    /// WizardControlのページでの操作を行うインスタンス．
    /// </summary>
    public class WzdCtrlOptionProxy : AbWzdCtrl
    {
        private String    m_classname     = "WzdCtrlOptionProxy";      // class名
        /// <summary>
        /// Set by GenerateEvent: true after OK, false after Cancel, and false before any click.
        /// postProcessing saves the settings only when it is true.
        /// </summary>
        private bool m_IsProxyOperation;
        /// <summary>
        /// Passed unchanged to the WzdPanelPageOptProxy constructor. 0 equals wzCreateMode.def, the
        /// first enum member; the other members follow in declaration order as 1 to 5.
        /// </summary>
        private int m_wzCreateMode;

        public enum wzCreateMode
        {
            def,            // 特になし
            authlicense,    // ライセンス発行
            canlicense,     // ライセンス解除
            program,        // ﾌﾟﾛｸﾞﾗﾑﾀﾞｳﾝﾛｰﾄﾞ (ｵﾝﾗｲﾝ)
            profile,        // ﾌﾟﾛﾌｧｲﾙﾀﾞｳﾝﾛｰﾄﾞ (ｵﾝﾗｲﾝ)
            firmware,        // ﾌｧｰﾑｳｪｱﾀﾞｳﾝﾛｰﾄﾞ (ｵﾝﾗｲﾝ)
        }

/// <summary>
/// コンストラクタ
/// </summary>
        public WzdCtrlOptionProxy()
        {
            /////// 直前・直後のページNo（Backボタン単体のページの場合は、その番号設定、指定ページへ直接ジャンプしたい場合はそのページNO
            propIijiNextPanelPageNo = 0;
            // Both constructors set the page numbers to 0 instead of the base class's -1, hide and
            // disable all three buttons, and load localized captions. They differ only in the
            // create mode they store.
            propIijiPanelPageNo     = 0;

            m_IsProccesBackgroud = false;

            m_IsLastPanel       = false;

            // default Button Opreation
            m_IsNextButton      = false;
            m_IsBackButton      = false;
            m_IsCancelButton    = false;

            m_IsNextButtonEnable = false;
            m_IsBackButtonEnable = false;
            m_IsCancelButtonEnable = false;

            // 特になしとしておく
            m_NextButtonName      = PropLocalize.propLiteral.getString("btnNext");
            m_BackButtonName      = PropLocalize.propLiteral.getString("btnBack");
            m_CancelButtonName    = PropLocalize.propLiteral.getString("btnCancel");

            m_IsDisplayBackCtrl = false;

            m_IsProxyOperation = false;
            m_wzCreateMode = 0; // 特になし（設定のみ）
        }

        public WzdCtrlOptionProxy(int createMode)
        {
            /////// 直前・直後のページNo（Backボタン単体のページの場合は、その番号設定、指定ページへ直接ジャンプしたい場合はそのページNO
            propIijiNextPanelPageNo = 0;
            propIijiPanelPageNo     = 0;

            m_IsProccesBackgroud = false;

            m_IsLastPanel       = false;

            // default Button Opreation
            m_IsNextButton      = false;
            m_IsBackButton      = false;
            m_IsCancelButton    = false;

            m_IsNextButtonEnable = false;
            m_IsBackButtonEnable = false;
            m_IsCancelButtonEnable = false;

            // 特になしとしておく
            m_NextButtonName      = PropLocalize.propLiteral.getString("btnNext");
            m_BackButtonName      = PropLocalize.propLiteral.getString("btnBack");
            m_CancelButtonName    = PropLocalize.propLiteral.getString("btnCancel");

            m_IsDisplayBackCtrl = false;

            m_IsProxyOperation = false;
            // The parameterless constructor stores 0, while here the caller's int is stored and
            // later passed to the page as given.
            m_wzCreateMode = createMode;
        }
        
/// <summary>
/// 直前/直後のページNoを設定する。
/// </summary>
/// <param name="myselfNo">自身の画面Pageのインデックス</param>
/// <param name="next_backNo">次に表示する画面Pageのインデックス</param>
        public void setPageNo(int myselfNo, int next_backNo)
        {
            // The only way to set this page's own number, since the base propPanelPageNo property
            // has no setter. For example, setPageNo(2, 1) makes this page 2 and page 1 the next
            // page.
            propIijiNextPanelPageNo = next_backNo;
            propIijiPanelPageNo     = myselfNo;
        }

/// <summary>
/// Proxy設定画面処理のユーザコントロールの
/// インスタンスを作成する。
/// </summary>
        protected override bool createPanelPage()
        {
bool ret = false;
WzdPanelPageOptProxy  ioOptProxy = null;
MiwsException cls_mie  = new MiwsException(m_classname + "(createPanelPage)");
            try
            {
             cls_mie.NtLogOut(1, "Start--->");

                // The create mode goes to the page's constructor, and setWzdCtrlInstance hands the
                // page a reference to this controller.
                WzdPanelPage  = new WzdPanelPageOptProxy(m_wzCreateMode);
                ioOptProxy = (WzdPanelPageOptProxy)WzdPanelPage;
                ioOptProxy.setWzdCtrlInstance(this);

                // Reached only when construction and the cast succeed. On any exception ret stays
                // false, and initWzdCtrl then skips initPanelPage.
                ret = true;
             }
            catch (MiwsException xcpt){xcpt.NtOutwithMode(); }
            catch(Exception xcpt){
               cls_mie.SetParameter(xcpt.Message);
               cls_mie.NtErrOutWithDialog();
            }
            finally{ cls_mie.NtLogOut(1, "End <---");}
                return ret;
        }

/// <summary>
/// インスタンス化したProxy設定画面処理の
/// ユーザコントロールのイニシャル処理。
/// </summary>
        protected override bool initPanelPage()
        {
            bool ret = false;
            WzdPanelPageOptProxy  ioOptProxy = null;
            MiwsException cls_mie  = new MiwsException(m_classname + "(initPanelPage)");
            try
            {
             cls_mie.NtLogOut(1, "Start--->");

                // Depends on createPanelPage having run. With WzdPanelPage null the cast gives
                // null, the first localize call throws NullReferenceException, and the general
                // catch shows a dialog and returns false.
                ioOptProxy = (WzdPanelPageOptProxy)WzdPanelPage;
 
                // Proxyサーバ設定画面の表示文字列を設定
                ioOptProxy.localizeGrpProxyServer (PropLocalize.propLiteral.getString("grpProxyServer"));
                ioOptProxy.localizeRbtnUse        (PropLocalize.propLiteral.getString("rbtnUse"));
                ioOptProxy.localizeRbtnUnUse      (PropLocalize.propLiteral.getString("rbtnUnUse"));
                ioOptProxy.localizeLbAddress      (PropLocalize.propLiteral.getString("laAddress"));
                ioOptProxy.localizeLbPortNo       (PropLocalize.propLiteral.getString("lbPortNo"));
                ioOptProxy.localizeCbxAccount     (PropLocalize.propLiteral.getString("cbxAccount"));
                ioOptProxy.localizeLbUserName     (PropLocalize.propLiteral.getString("lbUserName"));
                ioOptProxy.localizeLbPasswd       (PropLocalize.propLiteral.getString("lbPasswd"));
                ioOptProxy.localizeBtnOK          (PropLocalize.propLiteral.getString("btnOK"));
                ioOptProxy.localizeBtnCancel      (PropLocalize.propLiteral.getString("btnCancel"));

                ret = true;
             }
            catch (MiwsException xcpt){xcpt.NtOutwithMode(); }
            catch(Exception xcpt){
               cls_mie.SetParameter(xcpt.Message);
               cls_mie.NtErrOutWithDialog();
            }
            finally{ cls_mie.NtLogOut(1, "End <---");}
            return ret;
        }

/// <summary>
/// パネル表示前に毎回Call、初期表示前の準備処理
/// （本メソッドのInstanceは，Formに１つのみしかない）
/// </summary>
        public override bool preProcessing()
        {
bool ret = false;
WzdPanelPageOptProxy ioOptProxy     = null;
            MiwsException cls_mie  = new MiwsException(m_classname + "(preProcessing)");
            try
            {
             cls_mie.NtLogOut(1, "Start--->");

                ioOptProxy = (WzdPanelPageOptProxy)WzdPanelPage;

                // Loads the saved proxy settings into the page each time this runs, so the page
                // shows the stored values and not edits left from a visit that ended with Cancel.
                ioOptProxy.ProxyUse     = InitData.Instance.ParamProxyInstance.propUse;
                ioOptProxy.AccountUse   = InitData.Instance.ParamProxyInstance.propAccount;
                ioOptProxy.IpAddress    = InitData.Instance.ParamProxyInstance.propAddress;
                ioOptProxy.PortNumber   = InitData.Instance.ParamProxyInstance.propPortNumber;
                ioOptProxy.UserName     = InitData.Instance.ParamProxyInstance.propUser;
                ioOptProxy.Password     = InitData.Instance.ParamProxyInstance.propPassword;

                ret = true;
             }
            catch (MiwsException xcpt){xcpt.NtOutwithMode(); }
            catch(Exception xcpt){
               cls_mie.SetParameter(xcpt.Message);
               cls_mie.NtErrOutWithDialog();
            }
            finally{ cls_mie.NtLogOut(1, "End <---");}

            // 戻り値
            //   ret == true        ==> 　操作続行
            //  ret == false 　　 ==> 　アプリ・パネル終了
                return ret;
        }

/// <summary>
/// パネル表示後に毎回Call
/// （本メソッドのInstanceは，Formに１つのみしかない）
/// </summary>
        public override bool postProcessing()
        {
bool ret = false;
WzdPanelPageOptProxy ioOptProxy = null;
AbXmlParam io_XmlParam = null;

MiwsException cls_mie  = new MiwsException(m_classname + "(postProcessing)");
            try
            {
             cls_mie.NtLogOut(1, "Start--->");

                // OKボタン押下の場合の処理、キャンセルの場合は、処理なして戻る。 
                // キャンセル処理は、前画面に戻る（前画面Instanceは存在し、どこにも行き場がない状態）。
                if (m_IsProxyOperation == true)
                {
                    ioOptProxy = (WzdPanelPageOptProxy)WzdPanelPage;

                    // Copies the page values back in the same field order preProcessing reads
                    // them, then saves the whole proxy parameter object.
                    InitData.Instance.ParamProxyInstance.propUse       = ioOptProxy.ProxyUse;
                    InitData.Instance.ParamProxyInstance.propAccount   = ioOptProxy.AccountUse;
                    InitData.Instance.ParamProxyInstance.propAddress   = ioOptProxy.IpAddress;
                    InitData.Instance.ParamProxyInstance.propPortNumber= ioOptProxy.PortNumber;
                    InitData.Instance.ParamProxyInstance.propUser      = ioOptProxy.UserName;
                    InitData.Instance.ParamProxyInstance.propPassword  = ioOptProxy.Password;

                    io_XmlParam = InitData.Instance.ParamProxyInstance;
                    // ParamProxyInstance is passed as its AbXmlParam base type, after all six
                    // values have been written into it.
                    InitData.Instance.XmlParmIOInstance.SaveXmlParam(io_XmlParam, true);
                }

                ret = true;
             }
            catch (MiwsException xcpt){xcpt.NtOutwithMode(); }
            catch(Exception xcpt){
               cls_mie.SetParameter(xcpt.Message);
               cls_mie.NtErrOutWithDialog();
            }
            finally{ cls_mie.NtLogOut(1, "End <---");}
                return ret;
        }

/// <summary>
/// インスタンス対象クラスのイベントが呼び出された時，
/// インスタンス対象クラスのイベント処理が実施終了後に呼び出される。
/// eventID は，あらかじめ決めたInstance対象コントロールのイベントID
/// に設定されている。
/// </summary>
        public override void GenerateEvent(
                        int              eventID,
                        object           sender,
                        System.EventArgs e)
        {
        MiwsException cls_mie  = new MiwsException(m_classname + "(GenerateEvent)");
            try
            {
             cls_mie.NtLogOut(1, "Start--->");

                // ボタンイベントの呼出を考える
                if(eventID == WzdPanelPageOptProxy.EVENTID_CLICK_BTN_OK) // OKイベント発生
                {
                    m_IsProxyOperation  = true;
                    // Both buttons set the flag first and then advance through the main form, and
                    // postProcessing uses the flag to tell OK from Cancel. WzdMainFormInterrupt
                    // must already be assigned; otherwise the call throws and the general catch
                    // shows a dialog.
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
                else if (eventID == WzdPanelPageOptProxy.EVENTID_CLICK_BTN_CANCEL) // CANCELイベント発生
                {
                    // Cancel overrides an earlier OK for the next postProcessing. Event IDs other
                    // than these two change nothing.
                    m_IsProxyOperation  = false;
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
            }
            catch (MiwsException xcpt){xcpt.NtOutwithMode(); }
            catch(Exception xcpt){
               cls_mie.SetParameter(xcpt.Message);
               cls_mie.NtErrOutWithDialog();
            }
            finally{ cls_mie.NtLogOut(1, "End <---");}
        }
    }  // End of class WzdCtrlOptProxy

} // End of namespace
