/*
 * Builds the camera list screen from DataStore.DeviceRegisterList. Each registered device becomes
 * a row that shows whether a video capture device with the same ContainerId is present and whether
 * an AWS client for its serial is connected. The list is reloaded on construction, on the
 * DataStore update event, on Refresh and after LinkCamera. All reloads pass through _loadGate, so
 * they run one at a time. AWS connection changes update the matching row in place on the UI
 * thread. Output opens a modal preview on a shared CameraSession, and Dispose removes this class's
 * two subscriptions before the base class removes its own.
 */
using MainCtrl;                                 // SystemLogger
using MainCtrl.Streaming;                       // CameraManager / CameraSession
using TelsaTec.Pages;                  // CameraPreviewWindow
using TelsaTec.Properties;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows.Devices.Enumeration;

namespace TelsaTec.ViewModels
{
    /// <summary>
    /// カメラデバイス一覧画面 ViewModel
    /// - DataStore.DeviceRegisterList から機器情報を取得
    /// - カメラ登録状態を表示
    /// - プレビュー／カメラ紐付け画面を起動
    /// </summary>
    internal class MainWindowViewModel : BaseViewModel
    {
        /// <summary>ステータスアイコン ○</summary>
        private static readonly ImageSource IconOk = CreateIcon(@"..\Images\icon_stutas_link.png");

        /// <summary>ステータスアイコン ×</summary>
        private static readonly ImageSource IconNg = CreateIcon(@"..\Images\icon_stutas_linkoff.png");

        private CameraDeviceItem _selectedCameraDevice;
        private bool _isLoading;

        /// <summary>
        /// Resolves the path against the application base directory and returns null when the file
        /// is missing, so a row shows no icon rather than failing. Both icons are created once,
        /// when the type is first used.
        /// </summary>
        private static ImageSource CreateIcon(string relativePath)
        {
            string path = System.IO.Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                relativePath);

            return System.IO.File.Exists(path)
                ? new BitmapImage(new Uri(path))
                : null;
        }

        /// <summary>
        /// 環境表示用テキスト。
        /// 開発環境の場合のみ表示する。
        /// </summary>
        public string EnvironmentDisplayText
        {
            // Computed again on every read and never raises a change notification, so the view
            // sees the value from its first binding.
            get { return GetEnvironmentDisplayText(); }
        }

        /// <summary>
        /// 環境表示領域の表示状態。
        /// テキストが空の場合は非表示にする。
        /// </summary>
        public Visibility EnvironmentVisibility
        {
            get
            {
                // Visible only when one of the environment checks returned a name; an empty string
                // gives Collapsed.
                return !string.IsNullOrWhiteSpace(this.EnvironmentDisplayText)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }
        /// <summary>カメラデバイス一覧</summary>
        private ObservableCollection<CameraDeviceItem> _cameraDevices = new ObservableCollection<CameraDeviceItem>();
        public ObservableCollection<CameraDeviceItem> CameraDevices
        {
            get => _cameraDevices;
            // Replacing the collection raises a notification, but LoadCameraDevicesAsync clears
            // and refills the existing instance instead, and that instance reports its own
            // changes.
            set => SetProperty(ref _cameraDevices, value);
        }
        /// <summary>選択中カメラデバイス</summary>
        public CameraDeviceItem SelectedCameraDevice
        {
            get => _selectedCameraDevice;
            set => SetProperty(ref _selectedCameraDevice, value);
        }
        /// <summary>選択中カメラインデックス</summary>
        private int _selectedCameraIndex = -1;
        public int SelectedCameraIndex
        {
            get => _selectedCameraIndex;
            set => SetProperty(ref _selectedCameraIndex, value);
        }
        /// <summary>
        /// ローディング状態。
        /// </summary>
        public bool IsLoading
        {
            get { return this._isLoading; }
            set { SetProperty(ref this._isLoading, value); }
        }
        // =========================
        // 非同期の重複実行防止
        // =========================

        /// <summary>デバイス更新の同時実行防止</summary>
        private readonly SemaphoreSlim _loadGate = new SemaphoreSlim(1, 1);

        /// <summary>
        /// コンストラクタ
        /// - データ格納データに変更があった際のイベントハンドラ登録
        /// - AWSクライアントの接続状態変更イベントハンドラ登録
        /// - デバイス一覧を初期化
        /// </summary>
        public MainWindowViewModel()
            : base(true)
        {
            // 初期ロード
            _ = LoadCameraDevicesAsync();

            // DataStoreの更新を購読
            DataStore.DeviceRegisterListUpdated += OnDeviceRegisterListUpdated;

            // 接続状態変化も購読してUI更新
            CommandManager.AWSIoTCoreClient.OnAwsConnectionStateChanged += OnAwsConnectionStateChanged;
        }
        /// <summary>
        /// 破棄処理
        /// </summary>
        public override void Dispose()
        {
            // Removes this class's own subscriptions first. base.Dispose then removes the
            // SystemCtrl handlers, because this class passes true to the base constructor.
            DataStore.DeviceRegisterListUpdated -= OnDeviceRegisterListUpdated;
            CommandManager.AWSIoTCoreClient.OnAwsConnectionStateChanged -= OnAwsConnectionStateChanged;
            base.Dispose();
        }
        /// <summary>
        /// AWS接続状態変更処理
        /// </summary>
        /// <param name="serial">対象機器のシリアル</param>
        /// <param name="isConnected">接続状態</param>
        private void OnAwsConnectionStateChanged(string serial, bool isConnected)
        {
            // dispatcher を UI スレッドで実行
            System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
            {
                // Rows are matched by exact serial, and only the first match is updated. A serial
                // with no row changes nothing.
                var target = CameraDevices.FirstOrDefault(d => d.Serial == serial);
                if (target != null)
                {
                    // CameraDeviceItem raises PropertyChanged for this property, so the row
                    // updates without reloading the whole list.
                    target.IsAwsConnected = isConnected;
                    SystemLogger.Debug(
                        LogEventType.APP_LOG_AREA,
                        $"AWS connection state updated: Serial={serial}, IsConnected={isConnected}"
                    );
                }
            });
        }
        /// <summary>
        /// 手動リフレッシュ（一覧を再取得）
        /// </summary>
        public void Refresh() => _ = LoadCameraDevicesAsync();

        // =========================
        // 変更通知ハンドラ
        // =========================

        /// <summary>DataStore側が更新されたら再ロード</summary>
        private void OnDeviceRegisterListUpdated(XmlDeviceRegisterList list)
        {
            // 必要に応じてディスパッチャ経由で
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() => _ = LoadCameraDevicesAsync()));
        }

        /// <summary>
        /// 開発環境情報を文字列に変換
        /// </summary>
        private static string GetEnvironmentDisplayText()
        {
            // The checks run in this order and the first true one wins. For example, if both the
            // development and prd-test checks are true, the development text is shown.
            if (SettingConfigurator.IsConnectDevEnv())
            {
                return "Development Enviroment";
            }

            if (SettingConfigurator.IsConnectNewFeature())
            {
                return "New-Feature Environment";
            }

            if (SettingConfigurator.IsConnectPrdTest())
            {
                return "Prd-Test Environment";
            }

            return string.Empty;
        }
        /// <summary>
        /// マウスやスペースキーで選択
        /// </summary>
        /// <param name="item">選択された行</param>
        public void Select(CameraDeviceItem item)
        {
            // A null row leaves the current selection unchanged.
            if (item == null) return;
            SelectedCameraDevice = item;
        }
        /// <summary>
        /// カメラ出力処理
        /// 選択された行のデバイス名が有効であれば、カメラウィンドウを開く。
        /// </summary>
        /// <param name="item">選択された行</param>
        public static async Task Output(CameraDeviceItem item)
        {
            // A row has a device name only if a matching camera was found during the last load, so
            // rows without a camera get a warning instead of a preview.
            if (item == null || string.IsNullOrWhiteSpace(item.DeviceName))
            {
                MessageBox.Show(TelsaTec.Properties.Resources.Camera_Notconnected, TelsaTec.Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                // --- カメラ一覧を取得 ---
                var cameras = await CameraManager.Instance.GetCamerasAsync();
                // The camera is looked up by ContainerId, not by name. If nothing matches, the
                // camera has gone since the list was loaded, so the user is told and the list is
                // refreshed.
                var selectedCamera = cameras.FirstOrDefault(d => d.ContainerId == item.ContainerId);
                if (selectedCamera == null)
                {
                    MessageBox.Show(TelsaTec.Properties.Resources.CameraNotFound_Info + Environment.NewLine + TelsaTec.Properties.Resources.CameraIntegration_Info, TelsaTec.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    // Output is static, so it reaches the list's view model through the owner
                    // window's DataContext.
                    var vm = GetOwnerWindow()?.DataContext as MainWindowViewModel;
                    vm?.Refresh();
                    return;
                }

                // --- セッション取得または新規作成 ---
                CameraSession session = CameraManager.Instance.GetOrCreateSession(selectedCamera.Index, item.DeviceName, item.ContainerId, item.Serial);

                // セッションがまだキャプチャしていない場合は開始
                if (!session.IsCapturing)
                {
                    // Capture is started here only when the session is idle. If it does not start,
                    // an error is shown and no window opens.
                    bool started = await session.StartCapture(CameraSettingCtrl.GetWidthResolution(), CameraSettingCtrl.GetLengthResolution(), CameraSettingCtrl.GetFrameRate());
                    if (!started)
                    {
                        MessageBox.Show(TelsaTec.Properties.Resources.Camera_Failed, TelsaTec.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                // --- プレビューウィンドウを開く ---
                var previewVm = new CameraPreviewWindowViewModel(session, item.DeviceName, item.PrinterName);
                // The preview view model is built with the session that may already be capturing,
                // so its Start only subscribes to frames.
                var win = new CameraPreviewWindow(previewVm)
                {
                    Owner = GetOwnerWindow(),
                    ShowInTaskbar = false
                };
                // ShowDialog blocks until the preview window closes, and the await-based flow
                // continues only after that.
                win.ShowDialog(); // modal
            }
            catch (Exception ex)
            {
                // Any exception from listing cameras, starting capture or opening the window ends
                // up here and is shown and logged.
                MessageBox.Show(TelsaTec.Properties.Resources.Camera_Notoutput + ex.Message, TelsaTec.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                SystemLogger.Error(LogEventType.APP_LOG_AREA, "Output failed: " + ex.Message);
            }
        }
        /// <summary>
        /// カメラ紐付処理
        /// 選択された行のデバイス名が有効であれば、カメラ紐付けウィンドウを開く。
        /// </summary>
        /// <param name="item">選択された行</param>
        public void LinkCamera(CameraDeviceItem item)
        {
            // A null row is ignored silently, with no message.
            if (item == null) return;

            try
            {

                // The link window receives the row and reports its choice through SelectedCamera
                // after it closes.
                var win = new TelsaTec.Pages.SelectedCameraWindow(item)
                {
                    Owner = GetOwnerWindow(),
                    ShowInTaskbar = false
                };
                // モーダルで開く
                var result = win.ShowDialog();
                // ★ OKで閉じた時だけ処理する
                if (result == true)
                {
                    // Only an OK close shows a message: a chosen camera gives the completion text,
                    // and a null choice gives the deactivated text.
                    if (win.SelectedCamera != null)
                    {
                        var cam = win.SelectedCamera;
                        MessageBox.Show(TelsaTec.Properties.Resources.Camera_Complete, TelsaTec.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else if (win.SelectedCamera == null)
                    {
                        var cam = win.SelectedCamera;
                        MessageBox.Show(TelsaTec.Properties.Resources.Camera_Deactivated, TelsaTec.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

                // DataStore 更新を待たずに即リロードする
                Refresh();
            }
            catch (Exception ex)
            {
                // The list is not reloaded when the link window fails.
                MessageBox.Show(TelsaTec.Properties.Resources.Camera_FailedLink + "：" + ex.Message, TelsaTec.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                SystemLogger.Error(LogEventType.APP_LOG_AREA, "LinkCamera failed: " + ex.Message);
            }
        }
        /// <summary>
        /// オーナーウィンドウを取得
        /// </summary>
        /// <returns>オーナーとするウィンドウ</returns>
        private static Window GetOwnerWindow()
        {
            // 1) いま“アクティブ”（フォーカスを持っている）窓があればそれ
            var active = System.Windows.Application.Current.Windows
                                    .OfType<Window>()
                                    .FirstOrDefault(w => w.IsActive);
            // The window with focus is preferred, so dialogs opened from another dialog stack on
            // top of it.
            if (active != null) return active;

            // 2) なければ“見えている”MainWindowを優先
            var visibleMain = System.Windows.Application.Current.Windows
                                    .OfType<MainWindow>()
                                    .FirstOrDefault(w => w.IsVisible);
            // Otherwise the first visible MainWindow is used, and finally Application.MainWindow.
            if (visibleMain != null) return visibleMain;

            // 3) 最後の手段
            return System.Windows.Application.Current.MainWindow;
        }
        /// <summary>カメラデバイス一覧を非同期でロード</summary>
        private async Task LoadCameraDevicesAsync()
        {
            // Awaiting the gate queues overlapping reloads instead of running them together. For
            // example, an update event that arrives during a load clears and rebuilds the list
            // again once the first load finishes.
            await _loadGate.WaitAsync();
            IsLoading = true;
            try
            {
                // The rows are cleared before reading, so an empty or missing register list leaves
                // the screen empty.
                this.CameraDevices.Clear();

                var list = DataStore.DeviceRegisterList;
                // A null at any level, or a list with zero devices, returns early; the finally
                // block still clears IsLoading and releases the gate.
                if (list?.Devices?.DeviceList == null || list.Devices.DeviceList.Count == 0)
                {
                    SystemLogger.Info(LogEventType.APP_LOG_AREA, "DeviceRegisterList is empty.");
                    return;
                }
                // 表示順取得
                var devices = list.Devices.DeviceList
                    .Where(d => d != null)
                    .OrderBy(d => d.DisplayOrder ?? int.MaxValue)
                    .ToList();
                // The video capture devices are listed once per load and then compared against
                // every registered device.
                var cameraDevices = await DeviceInformation.FindAllAsync(DeviceClass.VideoCapture);

                foreach (var d in devices)
                {
                    // Each row starts as disconnected with the NG icon, and the camera search
                    // below upgrades it.
                    var item = new CameraDeviceItem()
                    {
                        PrinterName = d.PrinterName ?? "",
                        Serial = d.Serial ?? "",
                        ContainerId = d.ContainerId,
                        StateIcon = IconNg,
                        IsConnected = false,
                        IsAwsConnected = !string.IsNullOrEmpty(d.Serial)                              // Serialがnullまたは空ならfalse
                                && CommandManager.AWSIoTCoreClient.AwsClientPool.IsConnected(d.Serial) // Serialがあればtrueかfalse
                    };


                    // A device without a ContainerId can never be matched, so it always stays
                    // disconnected.
                    if (d.ContainerId != null)
                    {
                        foreach (DeviceInformation cam in cameraDevices)
                        {
                            // Only values stored under the container ID property key as a Guid are
                            // compared; any other value is skipped.
                            if (cam.Properties.TryGetValue(
                                    "System.Devices.ContainerId",
                                    out var value)
                                && value is Guid guid)
                            {
                                // d.ContainerId is a non-null Guid? here. It boxes to a plain
                                // Guid, so Equals is true for the same value.
                                if (guid.Equals(d.ContainerId))
                                {
                                    item.DeviceName = cam.Name;
                                    item.StateIcon = IconOk;
                                    item.IsConnected = true;
                                    // The first matching camera wins; any later device with the
                                    // same container is ignored.
                                    break;
                                }
                            }
                        }
                    }
                    // Every non-null registered device gets a row, whether or not a camera was
                    // found for it.
                    CameraDevices.Add(item);
                }

                SystemLogger.Info(LogEventType.APP_LOG_AREA, $"Loaded {CameraDevices.Count} row(s) from DataStore.DeviceRegisterList.");
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.APP_LOG_AREA, $"LoadCameraDevices failed: {ex}");
            }
            finally
            {
                // Done in finally so that an exception or the early return cannot leave the gate
                // held; otherwise every later load would wait forever.
                IsLoading = false;
                _loadGate.Release();
            }
        }
    }
    /// <summary>
    /// カメラデバイスアイテムクラス
    /// </summary>
    public class CameraDeviceItem : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>印刷装置名</summary>
        public string PrinterName { get; set; } = "";
        /// <summary>Serial</summary>
        public string Serial { get; set; } = "";

        /// <summary>カメラ名称</summary>
        public string DeviceName { get; set; } = "";
        /// <summary>カメラ状態アイコン</summary>
        public System.Windows.Media.ImageSource StateIcon { get; set; }

        /// <summary>カメラ番号</summary>
        public string CameraSerialNumber { get; set; } = "";

        /// <summary>カメラインデックス</summary>
        public int Index { get; set; }

        /// <summary>カメラコンテナID</summary>
        public Guid? ContainerId { get; set; }

        /// <summary>
        /// Only IsConnected and IsAwsConnected raise PropertyChanged. The other properties are
        /// meant to be set once when the row is built.
        /// </summary>
        private bool _isConnected;

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                // The event is raised only when the value actually changes, so setting the same
                // value again does not refresh the view.
                if (_isConnected != value)
                {
                    _isConnected = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsConnected)));
                }
            }
        }
        private bool _isAwsConnected;

        public bool IsAwsConnected
        {
            get => _isAwsConnected;
            set
            {
                if (_isAwsConnected != value)
                {
                    _isAwsConnected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsAwsConnected)));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
