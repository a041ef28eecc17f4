/*
 * Shows live frames from a shared CameraSession as a WPF image. Start begins capture only when the
 * session is not already capturing, then subscribes OnFrameAvailable once. Stop and
 * StopSubscription detach that handler and clear the flags, but they do not end the session's
 * capture. Each frame arrives off the UI thread, is cloned, and is turned into a frozen
 * BitmapSource on the dispatcher. The _previewUpdatePending flag lets only one such update wait in
 * the queue, so frames that arrive meanwhile are dropped instead of piling up.
 */
using MainCtrl;
using MainCtrl.Streaming;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TelsaTec.ViewModels
{
    public class CameraPreviewWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap allocates; the handle is not released by
        /// .NET on its own.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private readonly CameraSession _session;
        private readonly string _deviceName;
        private ImageSource _previewImage;

        private bool _isSubscribed;
        private bool _isStarted;
        private bool _isLoading;
        private long _receivedFrames; // 受信フレーム数（デバッグ用）

        public string DeviceName => _deviceName;
        public ImageSource PreviewImage
        {
            get => _previewImage;
            private set => SetProperty(ref _previewImage, value);
        }
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// A new RelayCommand is built on every read of the property. StopCommand runs
        /// StopSubscription directly.
        /// </summary>
        public ICommand StartCommand => new RelayCommand(Start);
        public ICommand StopCommand => new RelayCommand(StopSubscription);
        /// <summary>
        /// Defaults to a no-op; it is settable so the window can supply its own close action.
        /// </summary>
        public ICommand CloseCommand { get; set; } = new RelayCommand(() => { });
        /// <summary>
        /// 0 means no UI update is queued and 1 means one is queued. It is read and written with
        /// Interlocked because both the capture thread and the UI thread change it.
        /// </summary>
        private int _previewUpdatePending = 0;
        /// <summary>
        /// Passes false to the base class, so this view model never attaches to the SystemCtrl
        /// events.
        /// </summary>
        public CameraPreviewWindowViewModel(CameraSession session, string deviceName, string printerName)
            : base(false)
        {
            // The session is required; deviceName and printerName are only used for display and
            // logging, and may be null.
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _deviceName = deviceName;
            _printerName = printerName;
        }
        /// <summary>印刷装置名</summary>
        private readonly string _printerName;
        public string PrinterName => _printerName;

        /// <summary>
        /// フレーム購読を開始
        /// </summary>
        public void Start()
        {
            try
            {
                IsLoading = true;
                // Set before subscribing so that the first frame delivered is not discarded by the
                // check in OnFrameAvailable.
                _isStarted = true;
                _receivedFrames = 0; // リセット
                // The session may already be capturing, for example when Output started it before
                // opening this window, so capture is started only when it is not running.
                if (!_session.IsCapturing)
                {
                    _session.StartCapture(CameraSettingCtrl.GetWidthResolution(), CameraSettingCtrl.GetLengthResolution(), CameraSettingCtrl.GetFrameRate());
                    SystemLogger.Info(
                        LogEventType.APP_LOG_AREA,$"Started capture device='{_deviceName}'");
                }

                // Prevents a second subscription; with two, every frame would run OnFrameAvailable
                // twice.
                if (!_isSubscribed)
                {
                    _session.FrameAvailable += OnFrameAvailable;
                    _isSubscribed = true;
                    SystemLogger.Info(LogEventType.APP_LOG_AREA,
                        $"Subscribed to frames device='{_deviceName}'");
                }
            }
            catch (Exception ex)
            {
                // Clears the loading indicator so the window does not stay in its loading state
                // after the error message.
                IsLoading = false;
                MessageBox.Show("プレビュー開始に失敗しました: " + ex.Message, "エラー");
                SystemLogger.Error(LogEventType.APP_LOG_AREA,
                    $"Start failed device='{_deviceName}' {ex.Message}");
            }
        }

        /// <summary>
        /// 前回ログ出力時刻を保持。前回ログから 10 秒以上経過していれば debug ログを出力します。
        /// </summary>
        private DateTime _lastLog = DateTime.UtcNow;

        /// <summary>
        /// フレーム購読を停止
        /// </summary>
        public void StopAsync()
        {
            // Both stop methods end in StopSubscription, which clears _isStarted itself.
            StopSubscription();
        }

        /// <summary>
        /// フレーム購読を停止
        /// </summary>
        public void Stop()
        {
            _isStarted = false;
            StopSubscription();
        }

        /// <summary>
        /// フレーム購読を停止
        /// </summary>
        private void StopSubscription()
        {
            _isStarted = false;
            IsLoading = false;
            // Resets the queued-update flag so frames are accepted on the next Start, even if an
            // earlier queued update has not yet run.
            _previewUpdatePending = 0;
            if (_isSubscribed)
            {
                _session.FrameAvailable -= OnFrameAvailable;
                _isSubscribed = false;
                SystemLogger.Info(LogEventType.APP_LOG_AREA,
                    $"Unsubscribed frames device='{_deviceName}' totalReceived={_receivedFrames}");
            }
        }
        /// <summary>
        /// フレーム到着時のUI更新
        /// </summary>
        /// <param name="bmp">受信したフレーム</param>
        private void OnFrameAvailable(System.Drawing.Bitmap bmp)
        {
            // 停止中は無視
            if (!_isStarted) return;

            // Exchange returns the old value, so only the caller that changes 0 to 1 continues.
            // For example, if three frames arrive while one update is still waiting on the
            // dispatcher, all three return here and are skipped.
            if (Interlocked.Exchange(ref _previewUpdatePending, 1) == 1)
                return;

            try
            {
                // フレーム受信回数をインクリメント（デバッグ用）
                _receivedFrames++;
                // Logged once per Start, because Start resets the counter to 0.
                if (_receivedFrames == 1)
                {
                    SystemLogger.Info(
                        LogEventType.APP_LOG_AREA,
                        $"First frame received! device='{_deviceName}'");
                }
                // The debug count is logged at most once every 10 seconds. _lastLog starts at
                // construction time, so the first such entry comes no sooner than 10 seconds
                // later.
                if ((DateTime.UtcNow - _lastLog).TotalSeconds >= 10)
                {
                    _lastLog = DateTime.UtcNow;
                    SystemLogger.Debug(
                        LogEventType.APP_LOG_AREA,
                        $"Frames received device='{_deviceName}' count={_receivedFrames}");
                }

                // The dispatcher callback works on its own copy and disposes it in its finally
                // block.
                var clone = (System.Drawing.Bitmap)bmp.Clone();

                // Queued asynchronously at Render priority, so this handler returns at once to the
                // capture side.
                Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // A stop can happen between queuing and running. The frame is then
                        // discarded, and the finally block still disposes the copy and clears the
                        // flag.
                        if (!_isStarted) return;
                        var hBitmap = clone.GetHbitmap();
                        try
                        {
                            var src = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                hBitmap,
                                IntPtr.Zero,
                                System.Windows.Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());

                            // Freezing makes the image read-only and usable from any thread once
                            // it is bound to the view.
                            src.Freeze();
                            PreviewImage = src;

                            if (IsLoading)
                            {
                                IsLoading = false;
                            }
                        }
                        finally
                        {
                            // The handle is released whether or not the conversion succeeded.
                            DeleteObject(hBitmap);
                        }
                    }
                    catch (Exception ex)
                    {
                        SystemLogger.Error(LogEventType.APP_LOG_AREA,
                            $"UI update failed device='{_deviceName}' {ex.Message}");
                    }
                    finally
                    {
                        clone.Dispose();
                        // Cleared in finally so that a failed conversion does not block all later
                        // frames.
                        Interlocked.Exchange(ref _previewUpdatePending, 0);
                    }
                }), DispatcherPriority.Render);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(
                    LogEventType.APP_LOG_AREA,
                    $"Frame process failed device='{_deviceName}' {ex.Message}");
            }
        }
    }
}
