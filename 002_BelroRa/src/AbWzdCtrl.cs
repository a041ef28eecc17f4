/*
 * Provides the shared base for wizard page controllers and a static holder for the main form's
 * interrupt interface. A derived controller implements createPanelPage to build its UserControl
 * page. initWzdCtrl runs createPanelPage and then initPanelPage. The main form reads the page
 * through getPanelPageInstance and reads the button, caption, focus and page-number properties,
 * which derived constructors set through the protected fields. Pages call back into the main form
 * through InstanceMainForm.WzdMainFormInterrupt, which must be assigned before any page event uses
 * it.
 */
using System;

using System.Windows.Forms;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;

namespace BelroRa
{
public abstract class AbWzdCtrl
  {
    /// <summary>
    /// Prefix for the MiwsException log context. Because it is private, base methods such as
    /// initWzdCtrl log under this name even when a derived class declares its own m_classname.
    /// </summary>
    private  String    m_classname     = "AbWzdCtrl";      // class名

    /// <summary>
    /// Both page numbers stay -1 until a derived class assigns them. Outside code can set only the
    /// next page number; the page's own number is read-only through propPanelPageNo.
    /// </summary>
    protected int      propIijiNextPanelPageNo = -1;
    protected int      propIijiPanelPageNo     = -1;

    /// <summary>
    /// Page numbers with a meaning for the progress count (AbWzdCtrlManager.getNextPanelPage):
    /// going to PNLPAGE_BACK is a step back, going to PNLPAGE_INPUT_AGAIN an input made again.
    /// </summary>
    public enum PNLPAGE_NO
    {
        PNLPAGE_BACK,
        PNLPAGE_INPUT_AGAIN,
    }

    #region  メンバー変数
    /// <summary>
    /// Assigned by the derived createPanelPage, so getPanelPageInstance returns null until
    /// initWzdCtrl has run.
    /// </summary>
    protected UserControl      WzdPanelPage;          // WizardCtrlに乗せる、PageのユーザコントロールEXの新規作成インスタンス
    protected bool     m_IsProccesBackgroud;          // WzdPage1に表示する処理があるが，ボタンを押下しないデ進行不可になることを禁止する設計のため。
                                                     // 画面を表示するとともに次へ押下不可。次へ押下可となった時点で表示Mesを かき消して次へ戻る。                                                     
    protected bool     m_IsLastPanel       = false;  // 最終Panelまでたどり着いた。Cancelへの表示に変更する。

    /// <summary>
    /// Visibility, enabled state and caption of the three wizard buttons, exposed unchanged through
    /// the properties below. By default all three are visible but disabled, with empty captions.
    /// </summary>
    protected bool     m_IsNextButton      = true;
    protected bool     m_IsBackButton      = true;
    protected bool     m_IsCancelButton    = true;
    protected bool     m_IsNextButtonEnable = false;
    protected bool     m_IsBackButtonEnable = false;
    protected bool     m_IsCancelButtonEnable = false;
    protected String   m_NextButtonName     = "";
    protected String   m_BackButtonName     = "";
    protected String   m_CancelButtonName   = "";
    protected bool     m_IsDisplayBackCtrl  = true;
    protected String   m_FocusCtrlName      = "";

    #endregion  メンバー変数

    // Pageのユーザコントロールのインスタンスの作成のみ．
    protected abstract bool createPanelPage();

    // パネル表示後に毎回Call
    public abstract bool postProcessing();

    #region public メソッド

    // 初期化 wzdCtrlInterrupt.initWzdMainForm()でCall
    public virtual bool initWzdCtrl()
        {
// Stays false on every exception path, because both catch blocks only report the error and the
// assignment from initPanelPage is skipped when anything throws.
bool ret=false;
MiwsException cls_mie  = new MiwsException(m_classname + "(initWzdCtrl)");
            try
            {
             cls_mie.NtLogOut(1, "Start--->");

                // initPanelPage runs only once the page instance exists. A false from
                // createPanelPage skips it, and the method returns false.
                if (createPanelPage())          // Pageのユーザコントロールのインスタンスの作成
                {
                    ret = initPanelPage();      // Pageで使用するコントロールの初期化
                }
                else
                {
                    ret=false;
                }
             }
            catch (MiwsException xcpt){xcpt.NtOutwithMode(); }
            catch(Exception xcpt){
               // Any other exception has its message attached to cls_mie and is shown in an error
               // dialog. Nothing is rethrown.
               cls_mie.SetParameter(xcpt.Message);
               cls_mie.NtErrOutWithDialog();
            }
            finally{ cls_mie.NtLogOut(1, "End <---");}
                return ret;
        }


    // インスタンス対象クラスのイベントが呼び出された時，インスタンス対象クラスのイベント処理が実施終了後に呼び出される。
    public virtual void GenerateEvent(int eventID, object sender, System.EventArgs e)
    {
    }
    // このPageに必要な初期設定を行う。
    protected virtual bool initPanelPage()
        {
            return true;
        }

    public virtual UserControl getPanelPageInstance() { return WzdPanelPage; }
    /// <summary>
    /// These defaults do nothing and report success, so a derived page overrides them only when it
    /// has work to do at that point.
    /// </summary>
    public virtual bool preProcessing()     { return true; }
    public virtual bool RestorationPanelPage() { return true; }
    

    // Panel間を移動したタイミングで呼び出される。
    public virtual void changeFormButtun() { }
    #endregion public メソッド

    #region public  メソッド
    public bool IsProcBackgound()
    { return m_IsProccesBackgroud; }
    #endregion  public メソッド

    #region プロパティーメソッドホルダー
    // private を解除，this参照不要なprivateで呼び出しにくいものを参照してもいい感じに。
    public int propNextPanelPageNo
    {
        get { return propIijiNextPanelPageNo; }
        set { propIijiNextPanelPageNo = value; }
    }
    /// <summary>
    /// There is no setter, so only derived code writing propIijiPanelPageNo changes this value.
    /// </summary>
    public int propPanelPageNo
    {
        get { return propIijiPanelPageNo; }
    }

    public bool propIsLastPanel
    {
        get { return m_IsLastPanel; }
    }

    public bool propIsNextButton
    {
        get { return m_IsNextButton; }
        set { m_IsNextButton = value; }
    }
    public bool propIsBackButton
    {
        get { return m_IsBackButton; }
        set { m_IsBackButton = value; }
    }
    public bool propIsCancelButton
    {
        get { return m_IsCancelButton; }
        set { m_IsCancelButton = value; }
    }
    public bool propIsNextButtonEnabled
    {
        get { return m_IsNextButtonEnable; }
        set { m_IsNextButtonEnable = value; }
    }
    public bool propIsBackButtonEnabled
    {
        get { return m_IsBackButtonEnable; }
        set { m_IsBackButtonEnable = value; }
    }
    public bool propIsCancelButtonEnabled
    {
        get { return m_IsCancelButtonEnable; }
        set { m_IsCancelButtonEnable = value; }
    }
    public string propNameNextButton
    {
        get { return m_NextButtonName; }
        set { m_NextButtonName = value; }
    }
    public string propNameBackButton
    {
        get { return m_BackButtonName; }
        set { m_BackButtonName = value; }
    }
    public string propNameCancelButton
    {
        get { return m_CancelButtonName; }
        set { m_CancelButtonName = value; }
    }
    public bool propIsDisplayBackCtrl
    {
        get { return m_IsDisplayBackCtrl; }
        set { m_IsDisplayBackCtrl = value; }
    }
    /// <summary>
    /// Name of the main form's control to focus when the page is shown (e.g. AbWzdCtrlManager.BUTTON_NEXT).
    /// </summary>
    public string propFocusCtrlName
    {
        get { return m_FocusCtrlName; }
        set { m_FocusCtrlName = value; }
    }
    #endregion プロパティーメソッドホルダー

   }

/// <summary>
/// WzdMainFormからキャスト利用できるクラス。
/// インスタンスデータを取得できる。
/// </summary>

public sealed class InstanceMainForm
{
    /// <summary>
    /// Once m_instance is non-null, the outer null check skips every later assignment, including
    /// null, and the getter keeps returning the first interface stored. volatile lets a getter on
    /// another thread see the value written under the lock.
    /// </summary>
    private static volatile   IfWzdMainFormInterrupt m_instance = null;
    private static object syncRoot = new Object();

    //   IfWzdMainFormInterruptインターフェース
    public static IfWzdMainFormInterrupt WzdMainFormInterrupt
    {
        set
        {
            if (m_instance == null)
            {
                lock (syncRoot)
                {
                    {
                        m_instance = value;
                    }
                }
            }
        }
        get
        {
            return m_instance;
        }
    }
}
}
