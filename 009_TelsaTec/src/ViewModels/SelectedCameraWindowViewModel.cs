/*
 * View model for a camera-assignment dialog. The constructor starts a device enumeration with a
 * 5-second timeout, which fills CameraList and reselects the camera passed in by DeviceName and
 * ContainerId. After Start sets _isStarted, each change of SelectedCamera runs
 * OnCameraChangedAsync, which gets a CameraSession from CameraManager, starts capture if needed
 * and subscribes OnFrameAvailable. Frames are cloned, handed to the UI thread, converted to frozen
 * BitmapSources and exposed as PreviewImage, with at most one update queued at a time. OK writes
 * the chosen ContainerId into the device register XML through DataStore and may start recording,
 * Cancel and Clear only stop the preview, and Stop cancels loading and unsubscribes.
 */
using MainCtrl;
using MainCtrl.Streaming;
using TelsaTec.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace TelsaTec.ViewModels
{
    /// <summary>
    /// SelectedCameraWindow の ViewModel
    /// Configuration画面で登録されているカメラを取得し、
    /// コンボボックスに表示、カメラ画面を表示
    /// </summary>
    public class SelectedCameraWindowViewModel : BaseViewModel
    {
        #region イベント

        /// <summary>
        /// Raised with true by DoOk after the register is saved and with false by CancelCommand;
        /// both paths call StopPreview before raising it.
        /// </summary>
        public event Action<bool>? RequestClose;

        #endregion

        #region プロパティ

        /// <summary>
        /// Combobox(セレクトボックス) に表示する カメラ情報リスト
        /// </summary>
        public ObservableCollection<CameraDeviceItem> CameraList 
        {
            get => _cameraList;
            // LoadCameraList and OnCameraChangedAsync clear and refill this collection in place,
            // so the setter's notification only fires if the whole collection is replaced.
            set => SetProperty(ref _cameraList, value);
        }

        CameraDeviceItem? _selectedCamera;

        /// <summary>
        /// Combobox (セレクトボックス)で選択しているカメラ
        /// </summary>
        public CameraDeviceItem? SelectedCamera
        {
            get => _selectedCamera;
            set
            {
                // The preview is switched only when SetProperty reports a real change and Start
                // has already run; assignments made before Start are stored silently, and Start
                // then begins the preview itself.
                if (SetProperty(ref _selectedCamera, value) && _isStarted)
                {
                    // Fire-and-forget; OnCameraChangedAsync catches its own exceptions and shows a
                    // message box instead of rethrowing.
                    _ = OnCameraChangedAsync();

                    // 初期値と異なれば「変更あり」をマークする
                    if (!HasPendingChange &&
                        !Equals(_initialSelectedCamera?.ContainerId, _selectedCamera?.ContainerId))
                    {
                        // Once set, the flag stays true even if the user returns to the initial
                        // camera. The comparison is by ContainerId only, so two cameras that both
                        // lack a ContainerId count as unchanged.
                        HasPendingChange = true;
                    }
                }
            }
        }

        ImageSource? _previewImage;

        /// <summary>
        /// 選択したカメラの画像表示
        /// </summary>
        public ImageSource? PreviewImage
        {
            get => _previewImage;
            set => SetProperty(ref _previewImage, value);
        }

        /// <summary>
        /// Session whose FrameAvailable event is currently subscribed; CameraManager creates and
        /// removes sessions, this class only subscribes, unsubscribes and drops its reference.
        /// </summary>
        private MainCtrl.Streaming.CameraSession? _currentSession;
        private bool _isStarted = false;
        private long _receivedFrames = 0;           // ← 受信フレーム数
        /// <summary>
        /// Each OnCameraChangedAsync run captures a new value; after its awaits a run compares it
        /// and quits if a newer run has started, so overlapping selections do not both subscribe.
        /// </summary>
        private int _cameraChangeVersion = 0;       // 最新のカメラ変更処理の識別用
        /// <summary>
        /// 0 means no UI update is queued, 1 means one is queued; set with Interlocked.Exchange on
        /// the capture thread and cleared on the UI thread after the update or by StopPreview.
        /// </summary>
        private int _previewUpdatePending = 0;      // バックプレッシャー用
        /// <summary>
        /// Its PrinterName and Serial identify the register record on save; LoadCameraList nulls
        /// its ContainerId when the linked camera is no longer present.
        /// </summary>
        private CameraDeviceItem? _initialSelectedCamera;   // 初期値のカメラ情報(変更監視用)

        /// <summary>
        /// 変更を行ったかどうかを表すフラグプロパティ
        /// </summary>
        public bool HasPendingChange
        {
            get => _hasPendingChange;
            // Set by selection changes and ClearCommand, and reset to false by LoadCameraList
            // after it has already persisted an unlink.
            private set => SetProperty(ref _hasPendingChange, value);
        }

        bool _hasPendingChange = false;

        /// <summary>
        /// カメラ一覧取得中の処理中フラグ
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        bool _isLoading = false;
        /// <summary>
        /// Cancelling stops only the 5-second delay and the checks in LoadCameraList;
        /// GetCamerasAsync is not given the token.
        /// </summary>
        CancellationTokenSource? _loadCts;

        /// <summary>
        /// カメラ選択クリアボタン
        /// </summary>
        public ICommand ClearCommand => new RelayCommand(() =>
        {
            // カメラを停止( _currentSession = null。)
            StopPreview();
            // カメラプレビュー画面をクリア
            PreviewImage = null;
            // カメラの選択を解除
            _selectedCamera = null;
            // The backing field is written directly so the setter does not start
            // OnCameraChangedAsync, and the notification is raised manually so the combobox shows
            // no selection.
            OnPropertyChanged(nameof(SelectedCamera));
            SystemLogger.Info(LogEventType.CameraManagement,
                              "Camera selection cleared");

            // フラグ反映
            if (!_hasPendingChange)
                HasPendingChange = true;
        });

        /// <summary>
        /// OKボタン
        /// </summary>
        public ICommand OkCommand => new RelayCommand(DoOk);

        /// <summary>
        /// Finds the register record by ordinal match on both PrinterName and Serial, sets its
        /// ContainerId and writes the whole register back to xmlPath. A blank path, printer name or
        /// serial returns without loading or writing, and a null containerId unlinks the camera
        /// from the record.
        /// </summary>
        public static void UpdateLocalXmlCameraInfo(
            string xmlPath,
            string printerName,
            string serial,
            string? cameraSerialNumber,
            Guid? containerId)
        {
            if (string.IsNullOrWhiteSpace(xmlPath))
                return;

            if (string.IsNullOrWhiteSpace(printerName) ||
                string.IsNullOrWhiteSpace(serial))
                return;

            // ---- ロード ----
            EnsureLoaded(xmlPath);

            var devices = DataStore.DeviceRegisterList?.Devices?.DeviceList;
            var device = devices?.FirstOrDefault(d =>
                string.Equals(d.PrinterName, printerName, StringComparison.Ordinal) &&
                string.Equals(d.Serial, serial, StringComparison.Ordinal));

            // 空文字はnullの扱い
            cameraSerialNumber = string.IsNullOrWhiteSpace(cameraSerialNumber)
                                 ? null : cameraSerialNumber;

            // Only ContainerId is written into the record; cameraSerialNumber is normalised above
            // but not stored.
            device!.ContainerId = containerId;

            // ---- 保存 ----
            Save(xmlPath, DataStore.DeviceRegisterList!);
        }

        private static void EnsureLoaded(string xmlPath)
        {
            // The cached register in DataStore is reused whenever it has a Devices element, so the
            // file is read at most once until the cache is replaced.
            if (DataStore.DeviceRegisterList != null &&
                DataStore.DeviceRegisterList.Devices != null)
                return;

            // With no file, an empty register is kept in memory and Save creates the file on the
            // first write.
            if (!File.Exists(xmlPath))
            {
                DataStore.DeviceRegisterList = new XmlDeviceRegisterList
                {
                    Devices = new Devices()
                };
                return;
            }

            var serializer = new XmlSerializer(typeof(XmlDeviceRegisterList));
            using var fs = File.OpenRead(xmlPath);
            var config = (XmlDeviceRegisterList?)serializer.Deserialize(fs);

            // A null deserialisation result becomes an empty register, but a deserialised register
            // whose Devices is null is stored as it is.
            if (config == null)
            {
                config = new XmlDeviceRegisterList();
                config.Devices = new Devices();
            }

            DataStore.DeviceRegisterList = config;
        }

        private static void Save(string xmlPath, XmlDeviceRegisterList config)
        {
            var serializer = new XmlSerializer(typeof(XmlDeviceRegisterList));

            // 名前空間も override しない
            var ns = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace stops XmlSerializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            ns.Add(string.Empty, string.Empty);

            // Indented UTF-8 without a byte-order mark, with the XML declaration kept.
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = false,
                Encoding = new UTF8Encoding(false)
            };

            // File.Create truncates an existing file, so the register is rewritten in full on
            // every save.
            using var fs = File.Create(xmlPath);
            using var xw = System.Xml.XmlWriter.Create(fs, settings);
            serializer.Serialize(xw, config, ns);
        }

        ObservableCollection<CameraDeviceItem> _cameraList = new();

        /// <summary>
        /// Frees the GDI handle returned by Bitmap.GetHbitmap in OnFrameAvailable; WPF does not
        /// release it.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Time of the last frame-count debug log, which limits that log to one line per 5 seconds.
        /// </summary>
        DateTime _lastLog = DateTime.UtcNow;

        /// <summary>
        /// Cancel ボタン
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(() =>
        {
            // Only the preview subscription is dropped; nothing is saved.
            StopPreview();

            // Configuration 画面を再表示できるようクローズ通知
            RequestClose?.Invoke(false);
        });

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 呼び出し元から渡された情報をクラス内で保持する
        /// </summary>
        /// <param name="item"></param>
        public SelectedCameraWindowViewModel(CameraDeviceItem? item) : base(pIsSubscribeEvent: false)
        {
            // Kept as the reference for change detection, for the printer identity used on save,
            // and for the session to remove when the camera changes.
            _initialSelectedCamera = item;

            // カメラの一覧取得は2～3秒かかる処理なので、非同期処理に書き換え
            _loadCts = new CancellationTokenSource();
            // Loading starts here rather than in Start because enumeration is slow. LoadCameraList
            // catches its own exceptions, so this OnlyOnFaulted continuation only logs what
            // escapes them, and inside it t.IsFaulted is always true.
            _ = LoadCameraList(item!, _loadCts.Token).ContinueWith(t =>
            {
                if (t.IsFaulted && t.Exception != null)
                    SystemLogger.Error(LogEventType.CameraManagement,
                        $"Unhandled exception in LoadCameraList: {t.Exception.Flatten().InnerException}");
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// カメラ Assignment 画面を起動時の初期化を行う
        /// </summary>
        public void Start()
        {
            SystemLogger.Info(LogEventType.CameraManagement, "Start() called");
            _isStarted = true;
            // The frame counter is reset so the first-frame log and totals refer to this run.
            _receivedFrames = 0;
            // If LoadCameraList has already chosen a camera, the setter skipped the preview
            // because _isStarted was false, so it is started here; otherwise the later assignment
            // in LoadCameraList starts it.
            if (SelectedCamera != null)
                _ = OnCameraChangedAsync(); // await必要だが、イベントハンドラが戻り値Voidなので非同期で実行する。
        }

        /// <summary>
        /// キャンセルや OKが押下されたときに呼び出す処理
        /// </summary>
        public void Stop()
        {
            SystemLogger.Info(LogEventType.CameraManagement, "Stop() called");
            _isStarted = false;
            // Cancelling completes the timeout delay at once, so a pending LoadCameraList resumes,
            // sees the cancellation and returns without filling the list.
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = null;
            // Unsubscribes from the session and clears the preview; the session itself stays with
            // CameraManager.
            StopPreview();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// IsLoading stays true for the whole run and is cleared in finally. It is also cleared
        /// before each message box so the window is usable while the box is open.
        /// </summary>
        private async Task LoadCameraList(CameraDeviceItem item, CancellationToken cancellationToken)
        {
            // LoadCameraList : この処理終了までの一連の処理では、IsLoadingフラグをtrueにして、
            // 操作を受け付けないようにする。処理が完了したら、
            // フラグをfalseの状態にして、操作を受け付けるようにする。
            IsLoading = true;
            try
            {
                SystemLogger.Debug(LogEventType.CameraManagement, "LoadCameraList() called");

                // combobox に表示する一覧を初期化する
                CameraList.Clear();

                // カメラを探すタスクと、キャンセルタスクを用意し、
                // どちらか先に終わった方を採用し、タイムアウト処理を行う。
                Task<List<CameraInfo>> cameraTask = CameraManager.Instance.GetCamerasAsync();
                // Only the delay takes the token, so Stop ends the wait through this task while
                // the enumeration keeps running.
                Task timeoutTask = Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);

                // WhenAny does not throw; a faulted enumeration surfaces at await cameraTask below
                // and is handled by the general catch.
                Task completed = await Task.WhenAny(cameraTask, timeoutTask);

                if (cancellationToken.IsCancellationRequested)
                {
                    SystemLogger.Info(LogEventType.CameraManagement,
                        "LoadCameraList cancelled by Stop()");
                    return;
                }

                // On timeout the list stays empty and nothing is selected; the enumeration task is
                // left to finish unobserved.
                if (completed == timeoutTask)
                {
                    SystemLogger.Warn(LogEventType.CameraManagement,
                        "GetCamerasAsync timed out after 5 seconds");

                    IsLoading = false;
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        MessageBox.Show(
                            "カメラの取得がタイムアウトしました。カメラを確認してください。",
                            Properties.Resources.Warning,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    });
                    return;
                }

                // カメラを探し終わった
                var cameraList = await cameraTask;

                // 探している間にキャンセルボタンが押された場合は終了
                if (cancellationToken.IsCancellationRequested)
                {
                    SystemLogger.Info(LogEventType.CameraManagement,
                        "LoadCameraList cancelled after GetCamerasAsync completed");
                    return;
                }

                // ヒットしたカメラがあったら、リストに表示する
                foreach (var camera in cameraList)
                {
                    // Every discovered camera carries the PrinterName and Serial of the edited
                    // item, so DoOk can compare and save without another lookup.
                    CameraDeviceItem addCamItem = new CameraDeviceItem
                    {
                        PrinterName = item.PrinterName,
                        Serial = item.Serial,
                        DeviceName = camera.DeviceName,
                        Index = camera.Index,
                        ContainerId = camera.ContainerId,
                    };
                    CameraList.Add(addCamItem);
                }

                SystemLogger.Info(LogEventType.CameraManagement,
                    $"Found {CameraList.Count} camera(s)");

                OnPropertyChanged(nameof(SelectedCamera));

                // 初回起動の時はカメラのリスト取得が非同期処理であるため、
                // この後SelectedCameraを更新する。
                SelectedCamera = CameraList.FirstOrDefault(c =>
                {
                    if (c.DeviceName == item.DeviceName)
                    {
                        var cid = c.ContainerId;
                        var itemid = item.ContainerId;

                        if (cid.HasValue != itemid.HasValue)
                            return false;

                        if (!cid.HasValue)
                            return true;

                        return cid.GetValueOrDefault() == itemid.GetValueOrDefault();
                    }
                    return false;
                });

                // If nothing matches and the item was linked to a ContainerId, that camera is
                // gone: its session is removed, ContainerId is cleared in the XML and in
                // _initialSelectedCamera, and the user is told. An unlinked item simply leaves the
                // selection empty.
                if (SelectedCamera == null)
                {
                    if (item.ContainerId != null)
                    {
                        StopPreview();
                        PreviewImage = null;
                        CameraManager.Instance.RemoveSession(item.ContainerId);

                        var xmlPath = SystemConfigCtrl.GetDeviceRegisterListPath();
                        UpdateLocalXmlCameraInfo(
                            xmlPath,
                            item.PrinterName!,
                            item.Serial!,
                            null,
                            null);

                        // After this, DoOk compares the selection against a null ContainerId, so
                        // choosing any camera counts as a new assignment.
                        _initialSelectedCamera!.ContainerId = null;

                        IsLoading = false;
                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            MessageBox.Show(
                                Properties.Resources.CameraNotFoundAndUnlink_Info,
                                Properties.Resources.Information,
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        });

                        // The unlink is already saved, so nothing is left pending.
                        HasPendingChange = false;
                        SystemLogger.Info(LogEventType.CameraManagement,
                            "InitializeComponent: No camera selected");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // キャンセルボタンが押された時の処理を記載する。
                SystemLogger.Info(LogEventType.CameraManagement,
                    "LoadCameraList was cancelled (OperationCanceledException)");
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.CameraManagement,
                    $"LoadCameraList failed unexpectedly: {ex}");

                IsLoading = false;
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    MessageBox.Show(
                        Properties.Resources.Camera_FailedSearchList,
                        Properties.Resources.Warning,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                });
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task OnCameraChangedAsync()
        {
            // 表示するカメラが変更されたり、カメラを初回起動したときの処理を記載する
            int version = ++_cameraChangeVersion;
            try
            {
                // The old handler is removed before any await, so frames from the previous camera
                // stop reaching PreviewImage while the new one is set up.
                StopPreview();
                PreviewImage = null;
                _receivedFrames = 0;

                if (SelectedCamera == null)
                {
                    SystemLogger.Info(LogEventType.CameraManagement,
                        "OnCameraChangedAsync: SelectedCamera is null");
                    return;
                }

                SystemLogger.Info(LogEventType.CameraManagement,
                    $"OnCameraChanged camera='{SelectedCamera.DeviceName}' index={SelectedCamera.Index}");

                // カメラセッションが存在しなかった場合は、画面描画できない。
                // そのためにセッションを再取得する必要がある
                var cameras = await CameraManager.Instance.GetCamerasAsync();
                // 新しいカメラ変更処理が開始されていれば、この処理は破棄する
                if (version != _cameraChangeVersion)
                    return;
                // The selection is checked against a fresh enumeration by ContainerId only; two
                // missing ContainerIds compare equal, so the first camera without one matches.
                var currentCam = cameras.FirstOrDefault(c => c.ContainerId == SelectedCamera.ContainerId);

                // If the selected camera is no longer connected, its session is removed, the list
                // is rebuilt from the fresh enumeration and the selection is cleared. Assigning
                // null re-enters the setter, which starts another run that ends at the null check.
                if (currentCam == null)
                {
                    SystemLogger.Warn(LogEventType.CameraManagement,
                        $"Selected camera is not connected. name='{SelectedCamera.DeviceName}' containerId={SelectedCamera.ContainerId}");

                    PreviewImage = null;

                    // プレビューストップをかける
                    StopPreview();

                    // 選択しているコンボボックスをクリアする
                    if (SelectedCamera.ContainerId != null)
                        CameraManager.Instance.RemoveSession(SelectedCamera.ContainerId);

                    CameraList.Clear();
                    foreach (var camera in cameras)
                    {
                        CameraDeviceItem addCamItem = new CameraDeviceItem
                        {
                            PrinterName = _initialSelectedCamera?.PrinterName,
                            Serial = _initialSelectedCamera?.Serial,
                            DeviceName = camera.DeviceName,
                            Index = camera.Index,
                            ContainerId = camera.ContainerId,
                        };
                        CameraList.Add(addCamItem);
                    }

                    SelectedCamera = null;

                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        MessageBox.Show(
                        Properties.Resources.CameraNotFound_Info,
                        Properties.Resources.Warning,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    });

                    return;
                }

                // 指定カメラ の VideoManager を取得(なければ作る)
                _currentSession = CameraManager.Instance.GetOrCreateSession(
                    currentCam.Index, currentCam.DeviceName, 
                    currentCam.ContainerId, SelectedCamera.Serial);

                if (!_currentSession.IsCapturing)
                {
                    var captureStartTask = _currentSession.StartCapture(
                        CameraSettingCtrl.GetWidthResolution(),
                        CameraSettingCtrl.GetLengthResolution(),
                        CameraSettingCtrl.GetFrameRate());

                    // StartCapture gets 5 seconds; on timeout the start task is not cancelled,
                    // only its session is removed.
                    var captureCompleted = await Task.WhenAny(captureStartTask, Task.Delay(TimeSpan.FromSeconds(5)));

                    // 新しいカメラ変更処理が開始されていれば、この処理は破棄する
                    if (version != _cameraChangeVersion)
                        return;

                    // A newer run is already excluded by the version check above, so this timeout
                    // path only affects the current selection.
                    if (captureCompleted != captureStartTask)
                    {
                        SystemLogger.Warn(LogEventType.CameraManagement,
                            $"StartCapture timed out. camera='{currentCam.DeviceName}' index={currentCam.Index}");

                        CameraManager.Instance.RemoveSession(currentCam.ContainerId); // セッション破棄
                        _currentSession = null;

                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            MessageBox.Show(Properties.Resources.Camera_Failed,
                                            Properties.Resources.Warning,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error); 
                        });

                        return;
                    }

                    // captureStartTask has already finished here, so awaiting it just returns its
                    // boolean result.
                    if (!await captureStartTask)
                    {
                        SystemLogger.Warn(LogEventType.CameraManagement,
                            $"StartCapture failed. Removing session index={currentCam.Index}");

                        CameraManager.Instance.RemoveSession(currentCam.ContainerId); // セッション破棄
                        _currentSession = null;

                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.Camera_Failed,
                                                           Properties.Resources.Warning,
                                                           MessageBoxButton.OK,
                                                           MessageBoxImage.Error);
                        });

                        return;
                    }
                }
                
                // 指定カメラのセッションに対してイベント登録を行う。
                _currentSession.FrameAvailable += OnFrameAvailable;
                // Subscription happens only after every check above has passed, so a failed or
                // superseded run never leaves a handler attached.
                SystemLogger.Info(LogEventType.CameraManagement,
                    $"Subscribed to camera session index={currentCam.Index}");
            }
            catch (System.Exception ex)
            {
                SystemLogger.Error(LogEventType.CameraManagement,
                    $"Failed to start preview: {ex.Message}");

                // Any unexpected error removes the selected camera's session, so the next
                // selection has to create a new one.
                if (SelectedCamera?.ContainerId != null)
                {
                    CameraManager.Instance.RemoveSession(SelectedCamera.ContainerId);
                }

                _currentSession = null;
                PreviewImage = null;

                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    System.Windows.MessageBox.Show(TelsaTec.Properties.Resources.Camera_Failed,
                                                   TelsaTec.Properties.Resources.Warning,
                                                   MessageBoxButton.OK,
                                                   MessageBoxImage.Error);
                });
            }
        }

        /// <summary>
        /// プレビュー停止を実行する。
        /// </summary>
        private void StopPreview()
        {
            // Only this view model's handler and reference are dropped; the session stays with
            // CameraManager and may keep capturing.
            if (_currentSession != null)
            {
                _currentSession.FrameAvailable -= OnFrameAvailable;
                SystemLogger.Info(LogEventType.CameraManagement,
                    $"Unsubscribed from camera session totalFrames={_receivedFrames}");
                _currentSession = null;
            }
            // Clearing the gate lets the next session's first frame through even if an update for
            // the old session is still queued.
            _previewUpdatePending = 0;
            PreviewImage = null;
        }

        /// <summary>
        /// Runs on the capture thread for each frame; all UI work is handed to the dispatcher.
        /// </summary>
        private void OnFrameAvailable(Bitmap bmp)
        {
            // プレビュー停止中の場合は、カメラから取得する画像は更新しないようにする。
            if (!_isStarted)
                return;

            // バックプレッシャー対策（前フレームのUI更新が完了していない場合はスキップ）
            if (Interlocked.Exchange(ref _previewUpdatePending, 1) == 1)
                return;   // pending

            // 受信フレーム数を数える
            _receivedFrames++;
            // The count includes only frames that passed the gate; frames skipped while an update
            // was pending are not counted.
            if (_receivedFrames == 1)
            {
                SystemLogger.Info(LogEventType.CameraManagement, "First frame received!");
            }
            if ((DateTime.UtcNow - _lastLog).TotalSeconds >= 5.0)
            {
                _lastLog = DateTime.UtcNow;
                SystemLogger.Debug(LogEventType.CameraManagement,
                    $"Frames received count={_receivedFrames}");
            }

            // 受け取ったフレーム(bitmap) をクローンする
            Bitmap? capturedFrame = null;
            try
            {
                // The clone gives the UI thread a bitmap of its own that it disposes after use,
                // independent of bmp once this handler returns.
                capturedFrame = (Bitmap)bmp.Clone();
            }
            catch (Exception ex)
            {
                // カメラ抜き差し時にキャプチャスレッドから競合して飛んでくる例外をここで止める
                SystemLogger.Warn(LogEventType.CameraManagement,
                    "Frame clone failed (camera may be disconnected): " + ex.Message);
                capturedFrame?.Dispose();
                return;
            }
            var bitmapBitBase = capturedFrame;

            // UIスレッド起動でクローンした画像を変換して、PreviewImageに入れる
            var app = Application.Current;
            // During application shutdown there is no dispatcher to post the update to.
            if (app == null)
                return;

            // Render priority puts the update ahead of normal-priority work in the queue, and the
            // finally block always frees the handle, disposes the clone and reopens the gate.
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                IntPtr hBitmap = IntPtr.Zero;
                try
                {
                    // Stop may have run between queueing and execution; the update is then
                    // skipped, but finally still cleans up.
                    if (!_isStarted)
                        return;

                    // GetHbitmap creates a GDI handle that must be freed with DeleteObject;
                    // CreateBitmapSourceFromHBitmap copies the pixels, so the handle can be freed
                    // right afterwards.
                    hBitmap = bitmapBitBase.GetHbitmap();

                    var bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());

                    // Freezing makes the BitmapSource read-only, so WPF can use it on any thread.
                    bitmapSource.Freeze();

                    PreviewImage = bitmapSource;
                }
                catch (Exception ex)
                {
                    // UIスレッド内の例外も抑止しつつログ
                    SystemLogger.Error(LogEventType.CameraManagement,
                        "UI update failed: " + ex.Message);
                }
                finally
                {
                    if (hBitmap != IntPtr.Zero)
                        DeleteObject(hBitmap);

                    // The clone made on the capture thread is disposed on every path, including
                    // the early return when stopped.
                    bitmapBitBase.Dispose();

                    // ← UI 更新完了時点で解除
                    Interlocked.Exchange(ref _previewUpdatePending, 0);
                }
            }), DispatcherPriority.Render);
        }

        /// <summary>
        /// The save is refused when the selected ContainerId is already registered to a device with
        /// a different Serial; the window then stays open. Otherwise the ContainerId is saved,
        /// sessions are updated and RequestClose(true) is raised.
        /// </summary>
        private void DoOk()
        {
            // 現在選択しているカメラと現在設定している画像に紐づくプリンタのカメラが異なる場合は警告表示
            if (_selectedCamera != null)
            {
                // DataStore.DeviceRegisterList is read directly here, so it must already be
                // loaded, for example by an earlier UpdateLocalXmlCameraInfo call.
                var currentRegisteredCamera = DataStore.DeviceRegisterList.Devices.DeviceList
                .FirstOrDefault(d => Equals(d.ContainerId, _selectedCamera.ContainerId));

                if (currentRegisteredCamera != null &&
                    currentRegisteredCamera.Serial != _selectedCamera.Serial)
                {
                    MessageBox.Show(
                        Resources.SelectedCamera,
                        Resources.Warning,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);

                    return;
                }
            }

            // カメラの情報を保存
            var xmlPath = SystemConfigCtrl.GetDeviceRegisterListPath();
            // The selection is saved under the printer of the initial item, even when it is null,
            // which unlinks the camera.
            UpdateLocalXmlCameraInfo(
                xmlPath,
                _initialSelectedCamera!.PrinterName,
                _initialSelectedCamera.Serial,
                SelectedCamera?.CameraSerialNumber,
                SelectedCamera?.ContainerId);

            // 初期値のカメラと異なる場合、新しいカメラ情報に置き換わる
            if (SelectedCamera != null && !_initialSelectedCamera!.ContainerId.Equals(SelectedCamera!.ContainerId))
            {
                // For a newly chosen camera, the initial camera's session is removed and recording
                // is started for the new ContainerId under the printer's video and image output
                // folders.
                if (_initialSelectedCamera!.ContainerId != null)
                    CameraManager.Instance.RemoveSession(_initialSelectedCamera!.ContainerId); // 初期カメラのセッションを削除
                // 取得したディレクトリを指定する。
                // プリンター稼働中かどうかのチェック必要だが、現仕様に合わせなくていいので、
                // そのままやりきる。
                // 安全策をとるなら画像をキャプチャする必要性が出てくるため
                string videoDir = CommonUtility.GetVideoOutputDir(SelectedCamera.PrinterName!);
                string imageDir = CommonUtility.GetImageOutputDir(SelectedCamera.PrinterName!);
                CameraManager.Instance.StartAllCamerasRecording(
                    SelectedCamera.Serial!,
                    SelectedCamera.ContainerId,
                    videoDir,
                    imageDir,
                    CameraSettingCtrl.GetVideoSaveTime());
            }
            else if (SelectedCamera == null)
            {
                // With no selection, the initial camera's session is removed, matching the unlink
                // saved above.
                CameraManager.Instance.RemoveSession(_initialSelectedCamera!.ContainerId);
            }

            // Runs on every successful path, after all session changes.
            StopPreview();

            // Configuration 画面を再表示できるようクローズ通知
            RequestClose?.Invoke(true);
        }

        #endregion
    }
}
