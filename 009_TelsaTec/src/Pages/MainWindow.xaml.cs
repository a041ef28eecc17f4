/*
 * Creates its own MainWindowViewModel as DataContext and disposes it once the window has closed.
 * Button clicks pass the list's selected CameraDeviceItem to LinkCamera or to the static Output,
 * and refresh clicks go to Refresh. The selection handler enables those buttons from the same
 * selection, and a reload icon is read from an Images folder one level above the base directory.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TelsaTec.ViewModels;
using MessageBox = System.Windows.MessageBox;

namespace TelsaTec.Pages
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// ViewModel取得
        /// </summary>
        private MainWindowViewModel Vm => (MainWindowViewModel)DataContext;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
            Closed += MainWindow_Closed;

            // リフレッシュボタン画像パスを絶対パスに変換して再設定
           var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Images\icon_button_reload.png");
           if (System.IO.File.Exists(path))
            {
               ReloadImage.Source = new BitmapImage(new Uri(path, UriKind.Absolute));
           }
           else
           {
               ReloadImage.Source = null;
           }
        }

        private void Window_Hidding(object sender, CancelEventArgs e)
        {
            // Leaves the close uncancelled, so the window goes on to close and the Closed handler
            // then disposes the view model.
            e.Cancel = false;
        }

        private void MainWindow_Closed(object? sender, EventArgs e)
        {
            // The pattern test skips disposal when DataContext is not IDisposable.
            if (DataContext is IDisposable d)
                d.Dispose();
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            Vm.Refresh();
        }

        private void VideoOutputButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, or with a selected item that is not a CameraDeviceItem, the
            // click does nothing.
            if (listView.SelectedItem is CameraDeviceItem selectedCameraDevice)
            {
                // Output is static, so it is called on the type rather than through Vm.
                MainWindowViewModel.Output(selectedCameraDevice);
            }
        }

        private void CameraLinkButton_Click(object sender, RoutedEventArgs e)
        {
            if (listView.SelectedItem is CameraDeviceItem selectedCameraDevice)
            {
                Vm.LinkCamera(selectedCameraDevice);
            }
        }

        /// <summary>
        /// The resulting states are as follows. No selection disables both buttons. A selection
        /// with an empty DeviceName enables only CameraLinkButton, and a selection with a non-empty
        /// DeviceName enables both.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 選択状態によって、ボタンの状態を変更する
            var selectedCameraDevice = listView.SelectedItem as CameraDeviceItem;

            // 未選択であればボタンを無効化
            if (selectedCameraDevice == null)
            {
                VideoOutputButton.IsEnabled = false;
                CameraLinkButton.IsEnabled = false;
            }

            // カメラ接続済みであればボタンを有効化
            if (selectedCameraDevice != null && !string.IsNullOrEmpty(selectedCameraDevice.DeviceName))
            {
                VideoOutputButton.IsEnabled = true;
            }
            else if (selectedCameraDevice != null && string.IsNullOrEmpty(selectedCameraDevice.DeviceName))
            {
                // カメラ未接続であればボタンを無効化
                VideoOutputButton.IsEnabled = false;
            }

            // 選択済みであれば活性にする
            if (selectedCameraDevice != null)
            {
                CameraLinkButton.IsEnabled = true;
            }
        }
    }
}
