/*
 * Drives a page-by-page wizard over a set of AbWzdCtrl pages. create() lets a subclass fill a
 * Hashtable of pages keyed by page number and then initializes each one, while a list of visited
 * pages works as a stack whose last entry is the current page. getDefaultPanelPage pushes page 0,
 * getNextPanelPage follows the current page's next page number and pushes that page, and
 * getBackPanelPage pops back to the nearest page that may be shown again; a progress counter
 * follows these moves. The button queries read visibility, enabled state and labels from the
 * current page. Every method except GetNowProgress and the abstract createWzdCtrl catches its own
 * exceptions, reports them through MiwsException and returns false, null or a fixed default
 * instead of throwing, so callers must check results; create() must run first, since both
 * collections are null until then.
 */
using System;
using System.Collections;
using System.Windows.Forms;

//==============================
using TelriVikCom.MiwsExcept;

namespace BelroRa
{
    /// <summary>
    /// [Class] ウィザード制御管理の抽象クラス
    /// </summary>
    public abstract class AbWzdCtrlManager
    {
        /// <summary> 
        ///     [Fld] クラス名称
        /// </summary>
        private string m_strClsName = "AbWzdCtrlManager";

        /// <summary>
        ///     [Fld] 次ボタンのコントロール名
        /// </summary>
        public const string BUTTON_NEXT = "btnNext";

        /// <summary> 
        ///     [Fld] プロパティの内部メモリ
        /// </summary>
        protected Hashtable  m_hshWzdCtrl = null;
        /// <summary>
        /// Stack of pages in the order they were shown: recordPanelPage appends,
        /// removeLastRecordPanelPage drops the last entry, and the last entry is taken as the
        /// current page. Nothing prevents the same page object from being pushed more than once.
        /// </summary>
        protected ArrayList  m_alstProcPage = null;
        /// <summary>
        /// Step counter read by GetNowProgress: getNextPanelPage normally adds one per forward move
        /// and getBackPanelPage subtracts one per entry it pops; it starts at 0 and create() does
        /// not reset it.
        /// </summary>
        protected int   m_intNowProgress    = 0;
        /// <summary>
        /// Set by getNextPanelPage to the ToString() of the page being moved to;
        /// getDefaultPanelPage and the back methods leave it unchanged.
        /// </summary>
        protected string m_strFWTitle       = null;

        /// <summary> 
        ///     [Ope] コンストラクタ
        /// </summary>
        protected AbWzdCtrlManager()
        {
        }

        /// <summary> 
        ///     [Ope] 初期化メソッド
        /// </summary>
        public virtual bool create()
        {
            bool bl = false;
            // Named after the class and method, so the Start/End log lines and any error can be
            // traced to create; every method below opens with the same pattern.
            MiwsException objExcept = new MiwsException(m_strClsName + "(create)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // Fresh collections on each call, so calling create again discards pages and
                // visited entries from before; the Clear calls that follow find nothing to remove.
                m_hshWzdCtrl = new Hashtable();
                m_hshWzdCtrl.Clear();

                m_alstProcPage = new ArrayList();
                m_alstProcPage.Clear();

                // パネルページを作成する
                if (!this.createWzdCtrl())
                {
                    // When createWzdCtrl returns false, create stops here and no page is
                    // initialized.
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Cannot create PanelPage.");

                    // Thrown into this method's own catch, which reports it through NtOutwithMode,
                    // so the error never reaches the caller; only the false result does.
                    throw objExcept;
                }

                // 各画面コントロールの初期化
                for (int i = 0; i < m_hshWzdCtrl.Count; i++)
                {
                    // Pages are looked up by the integers 0 to Count-1, so keys must run
                    // contiguously from 0. With pages registered as 0, 1 and 3, i = 2 finds no
                    // entry, initWzdCtrl reports the null dereference and returns false, and
                    // create stops there without initializing page 3.
                    if (!this.initWzdCtrl(i))
                    {
                        objExcept.SetParameter(
                                MiwsException.OUT_MODE_ERROUT,
                                "Cannot create PanelPage instance.");

                        throw objExcept;
                    }
                }
                bl = true;
            }
            catch (MiwsException objMiwsExcept)
            {
                // A MiwsException raised in the try is reported in the mode given to SetParameter,
                // here the error-output mode.
                objMiwsExcept.NtOutwithMode();
            }
            catch (Exception objExp)
            {
                // Any other exception keeps only its message and is shown in an error dialog; the
                // result stays false.
                objExcept.SetParameter(objExp.Message);
                objExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Runs on success and on failure alike, pairing each Start log entry with an End
                // entry.
                objExcept.NtLogOut(1, "End <---");
            }
            return bl;
        }

        /// <summary> 
        ///     [Met] 各WzdPanelの初期化メソッド
        /// </summary>
        protected bool initWzdCtrl(int i)
        {
            bool bl       = false;
            AbWzdCtrl awc = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(initWzdCtrl)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");
                // Lookup by key i. A missing key yields null, and the NullReferenceException on
                // the next line ends in the dialog branch, so the method returns false.
                awc = (AbWzdCtrl)m_hshWzdCtrl[i];

                // Delegates to the page's own initialization; a false from the page becomes a
                // logged error and a false result.
                if (!awc.initWzdCtrl())
                {
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Cannot create PanelPage instance.");

                    throw objExcept;
                }
                bl = true;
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
        ///     [Met] WzdPanelの派生クラスを見つけて登録するメソッド
        /// </summary>
        protected virtual bool registerWzdCtrls(AbWzdCtrl pnlObj)
        {
            bool bl = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(registerWzdCtrls)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // A null page is rejected before the table is touched.
                if (pnlObj == null)
                {
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Panel instance is null");

                    throw objExcept;
                }
                // Hashtable.Add throws ArgumentException when the page number is already a key.
                // Two pages with the same propPanelPageNo therefore make this return false, and
                // the second page is not stored. The number stored here is the key used by
                // initWzdCtrl, getDefaultPanelPage and getNextPanelPage.
                this.m_hshWzdCtrl.Add(pnlObj.propPanelPageNo, pnlObj);
                bl = true;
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
        ///     [Ope] 事前処理メソッド
        /// </summary>
        public virtual bool preProcessing()
        {
            AbWzdCtrl awc = null;
            string    msg = null;
            bool boCan    = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(preProcessing)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // Only the current page, the last stack entry, is asked. On an empty stack this is
                // null, so the call below fails into the dialog branch and the method returns
                // false.
                awc = this.getCurrentPanelPage();

                // 現パネルの事前処理を行う
                // (処理環境チェック、バックアップ処理などを行う)
                if (!awc.preProcessing())
                {
                    // The page number in the message identifies which page's check failed.
                    msg = string.Format("Error:Pre-Processing. Panel No. {0}.", awc.propPanelPageNo);
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            msg);

                    throw objExcept;
                }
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

        public virtual bool postProcessing()
        {
            AbWzdCtrl awc = null;
            string    msg = null;
            bool boCan    = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(postProcessing)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // Same flow as preProcessing, but calling the current page's postProcessing.
                awc = this.getCurrentPanelPage();

                // 現パネルの事後処理を行う
                // (基本は何もしないものとする)
                if (!awc.postProcessing())
                {
                    msg = string.Format("Error:Post-Processing. Panel No. {0}.", awc.propPanelPageNo);
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            msg);

                    throw objExcept;
                }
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
        ///     [Ope] Backで途中パネルから復活する際の処理
        /// </summary>
        public virtual bool RestorationPanelPage()
        {
            AbWzdCtrl awc = null;
            bool boCan    = false;
            string    msg = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(RestorationPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // Same flow again: only the current page is asked, and a false from the page
                // becomes a logged error and a false return.
                awc = this.getCurrentPanelPage();

                // 現パネルの復帰処理を行う
                // (基本は行わないものとする)
                if (!awc.RestorationPanelPage())
                {
                    msg = string.Format("Error:Restration. Panel No. {0}.", awc.propPanelPageNo);
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            msg);

                    throw objExcept;
                }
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
        ///     [Ope]指定したシーケンスのパネル情報を処理する。
        /// </summary>
        public virtual UserControl getDefaultPanelPage()
        {
            AbWzdCtrl awc        = null;
            UserControl panel  = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(getDefaultPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // The start page is the one registered under key 0. The stack is not cleared and
                // the progress counter is not touched, so a second call adds a second entry. If
                // key 0 is missing, null is pushed and getPanelPageInstance fails, so the method
                // returns null.
                awc = (AbWzdCtrl)this.m_hshWzdCtrl[0];

                //パネルシーケンスを保持する
                this.recordPanelPage(awc);
                
                //次のパネルを表示する
                panel = awc.getPanelPageInstance();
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
            return panel;
        }

        /// <summary>
        ///     [Ope]再表示で必要なパネル情報を取得する。
        /// </summary>
        public virtual UserControl getRedisplayPanelPage()
        {
            AbWzdCtrl awc        = null;
            UserControl panel  = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(getRedisplayPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //現パネル情報を取得する
                awc =  this.getCurrentPanelPage();

                // A current page that may not be shown again is skipped by going back, which pops
                // it and any further such pages and lowers the progress counter. Otherwise the
                // current page is shown again and the stack is left as it is.
                if (!awc.propIsDisplayBackCtrl)
                {
                    //現在のコントロールが戻る指定でない場合はさらに一つ前のパネルを表示する
                    panel = this.getBackPanelPage();
                }
                else
                {
                    panel = awc.getPanelPageInstance();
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
            return panel;
        }

        /// <summary>
        ///     [Ope]次の画面のパネルを返す
        /// </summary>
        public virtual UserControl getNextPanelPage()
        {
            AbWzdCtrl awc        = null;
            AbWzdCtrl awcNext    = null;
            UserControl panel  = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(getNextPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //現パネル情報を取得する
                awc = this.getCurrentPanelPage();

                //次のパネル情報を取得する
                awcNext = (AbWzdCtrl)this.m_hshWzdCtrl[awc.propNextPanelPageNo];
                // The Hashtable indexer returns null for an unknown key. A next page number with
                // no registered page is therefore caught here, before the counter, title or stack
                // change.
                if (awcNext == null)
                {
                    objExcept.SetParameter(
                            MiwsException.OUT_MODE_ERROUT,
                            "Not get next panel.");

                    throw objExcept;
                }

                // Worked cases on the current page's next number: an ordinary number adds 1;
                // PNLPAGE_BACK leaves the counter unchanged; PNLPAGE_INPUT_AGAIN, if not equal to
                // PNLPAGE_BACK, gets +1 here and −1 below, so the counter also ends unchanged.
                if (awc.propNextPanelPageNo != (int)(AbWzdCtrl.PNLPAGE_NO.PNLPAGE_BACK))
                {
                    this.m_intNowProgress++;
                }

                if (awc.propNextPanelPageNo == (int)(AbWzdCtrl.PNLPAGE_NO.PNLPAGE_INPUT_AGAIN))
                {
                    this.m_intNowProgress--;
                }

                this.m_strFWTitle = awcNext.ToString();

                //パネルシーケンスを保持する
                this.recordPanelPage(awcNext);
                
                //次のパネルを表示する
                panel = awcNext.getPanelPageInstance();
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
            return panel;
        }

        /// <summary>
        ///     [Ope]一つ前の画面のパネルを返す
        /// </summary>
        public virtual UserControl getBackPanelPage()
        {
            AbWzdCtrl awc       = null;
            UserControl panel = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(getBackPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //現在のパネル情報は不要のため削除する
                this.removeLastRecordPanelPage();

                // 画面遷移の減少
                this.m_intNowProgress--;

                //さらに前の画面が戻る指定がされるまで削除していく
                while (this.m_alstProcPage.Count > 1)
                {
                    // Walks down the stack until the current page has propIsDisplayBackCtrl set,
                    // popping and decrementing once for each skipped page. The loop needs more
                    // than one entry, so the first entry is never popped here. Example: stack [A,
                    // B(not shown again), C(not shown again), D] with progress 3. D is popped (2),
                    // then C and B are skipped (1, 0), leaving [A]. A is shown whatever its flag.
                    awc = this.getCurrentPanelPage();

                    if (awc.propIsDisplayBackCtrl)
                    {
                        break;
                    }

                    this.removeLastRecordPanelPage();

                    // 画面遷移の減少
                    this.m_intNowProgress--;
                }
                // If the stack held only one entry on entry, the first pop emptied it. This lookup
                // then reports an error and returns null, the method returns null after a second
                // report, and the counter has already been lowered.
                awc = this.getCurrentPanelPage();
                //次のパネルを表示する
                panel = awc.getPanelPageInstance();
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
            return panel;
        }

        /// <summary> 
        ///     [Ope] 最初の画面かどうか判断する
        /// </summary>
        public virtual bool IsFirstPanelPage()
        {
            // Before create() the list is null; the resulting exception is reported and the
            // initial true is returned.
            bool boIsFirst = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsFirstPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // An empty stack also counts as the first page. Two or more entries, such as the
                // start page plus one forward move, do not.
                if (this.m_alstProcPage.Count <= 1)
                {
                    boIsFirst = true;
                }
                else
                {
                    boIsFirst = false;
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
            return boIsFirst;
        }

        /// <summary> 
        ///     [Ope] 最後の画面かどうか判断する
        /// </summary>
        public virtual bool IsLastPanelPages()
        {
            // This initial true is what callers get when the current page cannot be read, for
            // example on an empty stack.
            bool boIsLast = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsLastPanelPages)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsLast = this.getCurrentPanelPage().propIsLastPanel;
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
            return boIsLast;
        }

        /// <summary> 
        ///     [Ope] バックグラウンドで次のパネルへ遷移するかどうか判断する
        /// </summary>
        public virtual bool IsProcBackground()
        {
            // Defaults to false when the current page cannot be read.
            bool boIsBG = false;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsProcBackground)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsBG = this.getCurrentPanelPage().IsProcBackgound();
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
            return boIsBG;
        }

        /// <summary> 
        ///     [Ope] 次ボタンの表示を行うかを返す
        /// </summary>
        public virtual bool IsNextButton()
        {
            // The six button queries from here on share one shape: they read a flag from the
            // current page and return true on failure, so a failed lookup shows and enables the
            // button.
            bool boIsNext = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsNextButton)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsNext = this.getCurrentPanelPage().propIsNextButton;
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
            return boIsNext;
        }

        /// <summary> 
        ///     [Ope] 戻るボタンの表示を行うかを返す
        /// </summary>
        public virtual bool IsBackButton()
        {
            bool boIsBack = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsBackButton)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsBack = this.getCurrentPanelPage().propIsBackButton;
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
            return boIsBack;
        }

        /// <summary> 
        ///     [Ope] 中止ボタンの表示を行うかを返す
        /// </summary>
        public virtual bool IsCancelButton()
        {
            bool boIsCance = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsCancelButton)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsCance = this.getCurrentPanelPage().propIsCancelButton;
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
            return boIsCance;
        }

        /// <summary> 
        ///     [Ope] 次ボタンを押せる状態にするか判断する
        /// </summary>
        public virtual bool IsNextButtonEnabled()
        {
            bool boIsNext = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsNextButtonEnabled)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsNext = this.getCurrentPanelPage().propIsNextButtonEnabled;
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
            return boIsNext;
        }

        /// <summary> 
        ///     [Ope] 戻るボタンを押せる状態にするか判断する
        /// </summary>
        public virtual bool IsBackButtonEnabled()
        {
            bool boIsBack = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsBackButtonEnabled)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsBack = this.getCurrentPanelPage().propIsBackButtonEnabled;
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
            return boIsBack;
        }

        /// <summary> 
        ///     [Ope] 中止ボタンを押せる状態にするか判断する
        /// </summary>
        public virtual bool IsCancelButtonEnabled()
        {
            bool boIsCance = true;
            MiwsException objExcept = new MiwsException(m_strClsName + "(IsCancelButtonEnabled)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                boIsCance = this.getCurrentPanelPage().propIsCancelButtonEnabled;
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
            return boIsCance;
        }

        /// <summary>
        ///     [Dat] 作業位置保管ロジック
        /// </summary>
        protected virtual void recordPanelPage(AbWzdCtrl displayedWzdCtrl)
        {
            // Appends with no check for null or duplicates; each getDefaultPanelPage call and each
            // getNextPanelPage call that gets past its null check adds one entry.
            MiwsException objExcept = new MiwsException(m_strClsName + "(recordPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //パネルシーケンスを保持する
                this.m_alstProcPage.Add(displayedWzdCtrl);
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
        ///     [Dat] 最後に記録したパネルを削除
        /// </summary>
        protected virtual void removeLastRecordPanelPage()
        {
            int count = 0;
            MiwsException objExcept = new MiwsException(m_strClsName + "(removeLastRecordPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                //最後に記録したパネルシーケンスを削除する
                count = this.m_alstProcPage.Count;
                // On an empty list the index is −1, so RemoveAt throws
                // ArgumentOutOfRangeException. That is reported by the dialog branch, nothing is
                // removed, and callers carry on because nothing is rethrown.
                this.m_alstProcPage.RemoveAt(count - 1);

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
        ///     [Ope] 現在のAbWzdCtrlインスタンスを取得するメソッド
        /// </summary>
        protected virtual AbWzdCtrl getCurrentPanelPage()
        {
            int count = 0;
            AbWzdCtrl curAwc = null;
            MiwsException objExcept = new MiwsException(m_strClsName + "(getCurrentPanelPage)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                // The last entry is the current page. With an empty list the index −1 throws, the
                // error dialog is shown and null is returned, which each caller here then
                // dereferences into its own error report.
                count = this.m_alstProcPage.Count;

                //現在のパネルのAbWzdCtrl情報へ戻る
                curAwc = (AbWzdCtrl)((AbWzdCtrl)this.m_alstProcPage[count - 1]);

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
            return curAwc;
        }

        /// <summary> 
        ///     [Ope] FrontParameterWindowのボタンの表示を制御するメソッド
        /// </summary>
        public virtual void changeButtonDisplay()
        {
            // Delegates to the current page's changeFormButtun. AbWzdMainFormCtrl calls this after
            // a forward move and before it reads the button flags.
            MiwsException objExcept = new MiwsException(m_strClsName + "(changeButtonDisplay)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                ((AbWzdCtrl)this.getCurrentPanelPage()).changeFormButtun();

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
        ///     [Ope] 戻るボタンの名前を取得する
        /// </summary>
        public virtual string getBackButtonName()
        {
            // An empty string is returned when the current page cannot be read; the next and
            // cancel labels below follow the same rule.
            string buttonName  = "";
            MiwsException objExcept = new MiwsException(m_strClsName + "(getBackButtonName)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                buttonName = this.getCurrentPanelPage().propNameBackButton;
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
            return buttonName;
        }

        /// <summary> 
        ///     [Ope] 次ボタンの名前を取得する
        /// </summary>
        public virtual string getNextButtonName()
        {
            string buttonName  = "";
            MiwsException objExcept = new MiwsException(m_strClsName + "(getNextButtonName)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                buttonName = this.getCurrentPanelPage().propNameNextButton;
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
            return buttonName;
        }

        /// <summary> 
        ///     [Ope] 中止ボタンの名前を取得する
        /// </summary>
        public virtual string getCancelButtonName()
        {
            string buttonName  = "";
            MiwsException objExcept = new MiwsException(m_strClsName + "(getCancelButtonName)");

            try
            {
                objExcept.NtLogOut(1, "Start--->");

                buttonName = this.getCurrentPanelPage().propNameCancelButton;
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
            return buttonName;
        }
        /// <summary>
        ///     [Prw] 進行状況を返す
        /// </summary>
        public virtual int GetNowProgress()
        {
            // A plain read with no logging or exception handling. The value is not clamped, so it
            // is net forward moves minus entries popped, and it can drop below zero.
            return this.m_intNowProgress;
        }

        /// <summary>
        /// Subclass hook called first by create(). Returning false makes create report an error and
        /// return false without initializing any page; pages registered through registerWzdCtrls
        /// during this call are the ones create then initializes.
        /// </summary>
        protected abstract bool createWzdCtrl();
    }
}
