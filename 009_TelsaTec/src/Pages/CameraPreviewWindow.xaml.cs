/*
 * Binds the given view model, hands it a close command, calls its Start and ties its Stop to
 * window closing. The Loaded handler strips the minimize button through Win32 style calls, and a
 * pause overlay image is read from an Images folder one level above the application base
 * directory.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using TelsaTec.ViewModels;
using MessageBox = System.Windows.MessageBox;

namespace TelsaTec.Pages
{
    /// <summary>
    /// CameraPreviewWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CameraPreviewWindow : Window
    {
        public CameraPreviewWindow(CameraPreviewWindowViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;

            // ViewModelにCloseアクションを設定
            vm.CloseCommand = new RelayCommand(() => Close());

            // カメラプレビュー開始
            vm.Start();

            // ウィンドウのロード完了時の処理
            this.Loaded += MainWindow_Loaded;
            // Stop runs from Closing, so closing through the CloseCommand set above reaches it as
            // well.
            this.Closing += (_, _) => vm.Stop();

            // 一時停止オーバーレイの画像パスを絶対パスに変換して再設定
            var pausePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Images\icon_button_pause.png");
            // When the file is missing, the overlay stays empty instead of a BitmapImage being
            // built from a path that does not exist.
            if (File.Exists(pausePath))
            {
                PauseImage.Source = new BitmapImage(new Uri(pausePath, UriKind.Absolute));
            }
            else
            {
                PauseImage.Source = null;
            }
        }

        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;  // ボタン有効化
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(nint hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(nint hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// The handle exists by Loaded, so the style can be edited here; clearing bit 0x00020000
        /// turns, for example, 0x16CF0000 into 0x16CD0000 and removes the minimize box.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // ウィンドウハンドルを取得
            var hWnd = new WindowInteropHelper(this).Handle;

            // 現在のスタイルを取得
            var style = GetWindowLong(hWnd, GWL_STYLE);

            // 最小化ボタンのスタイルを無効にする
            style &= ~WS_MINIMIZEBOX;

            // スタイルを設定
            SetWindowLong(hWnd, GWL_STYLE, style);
        }
    }
}
