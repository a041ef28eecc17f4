/*
 * Keeps one indicator window per streaming ID for the streaming service, and every public call
 * posts its work to the WPF dispatcher so windows are created and closed on the UI thread. Showing
 * reuses an existing window or creates one whose StackIndex is the current count. Removal by hide,
 * close request or window close renumbers the remaining windows from 0 upward. Calls made when no
 * WPF Application exists are ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;

namespace TelsaTec.ViewModel
{
    /// <summary>
    /// ストリーミングインジケーターウィンドウを管理する。
    /// ウィンドウのライフサイクル（作成、表示、非表示、停止）を一元管理する。
    /// </summary>
    public class StreamingIndicatorManager : KVSManager.IStreamingIndicator
    {
        public static StreamingIndicatorManager Instance => _instance.Value;

        /// <summary>
        /// Keyed by streaming ID, with at most one window per ID.
        /// </summary>
        private readonly ConcurrentDictionary<string, TelsaTec.Pages.StreamingIndicatorWindow> _indicators = new();

        // シングルトンパターン
        private static readonly Lazy<StreamingIndicatorManager> _instance = new(() => new StreamingIndicatorManager());
        private StreamingIndicatorManager() { }

        /// <summary>
        /// ライブストリーミングインジケーターを表示する
        /// </summary>
        /// <param name="streamingId">ストリーミングID</param>
        public void ShowLiveIndicator(string streamingId)
        {
            var app = Application.Current;
            if (app == null) return;

            app.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    // 既存のインジケーターがあればライブ表示に戻して前面に出す
                    if (_indicators.TryGetValue(streamingId, out var existingIndicator))
                    {
                        existingIndicator.SetLive();
                        existingIndicator.Show();
                        existingIndicator.Activate();
                        return;
                    }

                    // 新規インジケーター作成
                    var indicator = new TelsaTec.Pages.StreamingIndicatorWindow(streamingId)
                    {
                        StackIndex = _indicators.Count // 現在の数をインデックスとして使用
                    };
                    indicator.OnCloseRequested += Indicator_OnCloseRequested;
                    // Closed can fire after HideIndicator has already removed the entry; TryRemove
                    // then does nothing and the reorder simply runs again.
                    indicator.Closed += (s, e) =>
                    {
                        _indicators.TryRemove(streamingId, out _);
                        ReorderIndicators();
                    };
                    _indicators[streamingId] = indicator;

                    indicator.Show();
                }
                catch (Exception)
                {
                    // メインウィンドウのインジケーター表示失敗は致命的ではない
                }
            });
        }

        /// <summary>
        /// インジケーターを停止表示状態にして自動クローズをスケジュールする
        /// </summary>
        /// <param name="streamingId">ストリーミングID</param>
        public void ShowStoppedAndAutoClose(string streamingId)
        {
            var app = Application.Current;
            if (app == null) return;

            app.Dispatcher.BeginInvoke(() =>
            {
                if (_indicators.TryGetValue(streamingId, out var indicator))
                {
                    // Only an existing indicator is switched; the window's own auto-close later
                    // raises Closed, whose handler removes the entry.
                    indicator.SetStoppedAndAutoClose(5);
                }
            });
        }

        /// <summary>
        /// インジケーターを非表示にする
        /// </summary>
        /// <param name="streamingId">ストリーミングID</param>
        public void HideIndicator(string streamingId)
        {
            var app = Application.Current;
            if (app == null) return;

            app.Dispatcher.BeginInvoke(() =>
            {
                // Removing before Close means the Closed handler's TryRemove finds nothing left to
                // remove.
                if (_indicators.TryRemove(streamingId, out var indicator))
                {
                    indicator.Close();
                    ReorderIndicators();
                }
            });
        }

        /// <summary>
        /// すべてのインジケーターを非表示にする
        /// </summary>
        public void HideAllIndicators()
        {
            var app = Application.Current;
            if (app == null) return;

            app.Dispatcher.BeginInvoke(() =>
            {
                // Closed handlers can remove entries while this loop enumerates;
                // ConcurrentDictionary permits that, and Clear removes whatever is left.
                foreach (var kvp in _indicators)
                {
                    kvp.Value.Close();
                }
                _indicators.Clear();
            });
        }

        /// <summary>
        /// インジケーターのスタックインデックスを再配置する
        /// </summary>
        private void ReorderIndicators()
        {
            // Example: with A, B and C at 0, 1 and 2, removing B gives A=0 and C=1 if enumeration
            // yields A first; ConcurrentDictionary does not promise insertion order.
            int index = 0;
            foreach (var kvp in _indicators)
            {
                kvp.Value.StackIndex = index++;
            }
        }

        private void Indicator_OnCloseRequested(object sender, string streamingId)
        {
            _indicators.TryRemove(streamingId, out _);
            ReorderIndicators();
        }
    }
}
