/*
 * Base class for the view models. It adds property-change notification from BindableBase and can
 * connect two static SystemCtrl events, content refresh and overlay visibility, to virtual
 * handlers that derived classes override. The constructor subscribes only when its flag is true,
 * and Dispose reads the same stored flag to unsubscribe. Because a static event holds a reference
 * to each subscribed instance, a view model built with the flag set stays reachable until Dispose
 * runs. The static semaphores and timestamps below belong to the type, so every instance shares
 * one copy.
 */
using MainCtrl;
using System;
using System.Net.Http;
using System.Threading;
using System.Text.Json;
using System.Windows;

namespace TelsaTec.ViewModels
{
    /// <summary>
    /// 基本的ViewModel中クラス。
    /// ※定義している内容は、ほぼすべてのViewModelクラスに必要と思われる機能（イベント操作など）
    /// </summary>
    public class BaseViewModel : BindableBase, IDisposable
    {
        #region 変数系
        /// <summary>破棄済みフラグ(Dispose)</summary>
        private bool _disposed;

        /// <summary>ViewModel内でイベント登録を行うか？の有無</summary>
        private readonly bool _isSubscribeEvent;
        #endregion

        #region コンストラクタ系
        /// <summary>
        /// ViewModelのコンストラクタ
        /// -コンテンツリフレッシュのイベントを登録
        /// </summary>
        /// <param name="pIsSubscribeEvent">SystemCtrlでイベントを操作するか？</param>
        public BaseViewModel(bool pIsSubscribeEvent = true)
        {
            // Stored so that Dispose removes exactly the handlers this constructor added, and
            // nothing when the view model was built with false.
            this._isSubscribeEvent = pIsSubscribeEvent;

            try
            {
                //SystemCtrlのでイベント操作（停止する処理もあるので、必須な・できるViewModelのみ利用可能）
                if (pIsSubscribeEvent)
                {
                    // These are static events, so the handlers stay attached after the view closes
                    // unless Dispose removes them.
                    SystemCtrl.DoContentsRefresh += ContentsRefresh;
                    SystemCtrl.OnChangeOverlayVisibility += ChangeOverlayVisibility;
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged and not rethrown, so construction still succeeds,
                // possibly without the handlers attached.
                SystemLogger.Error(LogEventType.APP_LOG_AREA, "BaseViewModel()" + ex.Message);
            }
        }
        #endregion

        #region イベント処理系
        /// <summary>
        /// Viewで利用している情報を破棄するイベント処理
        /// </summary>
        public virtual void Dispose()
        {
            // すでに破棄済みなら処理しない
            if (_disposed)
            {
                // A second Dispose call stops here, so the handlers are not detached again and a
                // derived override calling base stays harmless.
                return;
            }

            //SystemCtrlのでイベント操作（停止する処理もあるので、必須な・できるViewModelのみ利用可能）
            if (this._isSubscribeEvent)
            {
                SystemCtrl.DoContentsRefresh -= ContentsRefresh;
                SystemCtrl.OnChangeOverlayVisibility -= ChangeOverlayVisibility;
            }

            // Set only after the handlers are removed, so an exception while unsubscribing leaves
            // the object open to another Dispose attempt.
            _disposed = true;
            // Tells the garbage collector that no finalizer needs to run for this object once it
            // has been disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// コンテンツリフレッシュのイベント処理
        /// </summary>
        /// <param name="e">引数情報</param>
        protected virtual void ContentsRefresh(EventArgs e)
        {
            // Default does nothing; derived view models override this to reload their data when
            // SystemCtrl raises a content refresh.
            return;
        }

        /// <summary>
        /// 稼働サービス状態変更のイベント処理
        /// </summary>
        /// <param name="e">引数情報</param>
        protected virtual void ServiceDispChange(EventArgs e)
        {
        }

        /// <summary>
        /// サインイン状態変更のイベント処理
        /// </summary>
        /// <param name="e">引数情報</param>
        protected virtual void UpdateSignInStatus(EventArgs e)
        {
        }

        /// <summary>
        /// オーバーレイ表示切り替えイベント処理
        /// </summary>
        /// <param name="isVisible">表示するか</param>
        protected virtual void ChangeOverlayVisibility(bool isVisible)
        {
        }
        #endregion

        #region マシンリスト系

        /// <summary>マシンリスト生成排他セマフォ</summary>
        private static readonly SemaphoreSlim semaphoreSlimGenerateMachineList = new SemaphoreSlim(1, 1);
        /// <summary>マシンリストキャッシュ最終取得タイムスタンプ</summary>
        private static DateTime _cacheMachineListTimestamp = DateTime.MinValue;

        #endregion

        // サインイン開始のバーチャルスキャンに渡すアプリ情報取を先行実行した際の結果キャッシュ用
        /// <summary>
        /// アプリ情報取得API排他セマフォ
        /// </summary>
        private static readonly SemaphoreSlim semaphoreSlimGetAppInfo = new SemaphoreSlim(1, 1);

        /// <summary>
        /// アプリ情報取得API最終取得の機器構成
        /// </summary>
        private static (string MachineConfig, int CountryCode) _cachedLastGetAppInfoMachineConfig = (string.Empty, 0);

        /// <summary>
        /// アプリ情報取得API最終取得タイムスタンプ
        /// </summary>
        private static DateTime _cacheGetAppInfoTimestamp = DateTime.MinValue;
    }
}
