/*
 * Dialog that shows one chosen camera: it builds its view model from the given item, starts it
 * once the window has loaded and stops it while the window is closing, and closes itself when the
 * view model raises its close request with a result.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TelsaTec.ViewModels;

namespace TelsaTec.Pages;

/// <summary>
/// Interaction logic for SelectedCameraWindow.xaml
/// </summary>
public partial class SelectedCameraWindow : Window
{
 
 public SelectedCameraWindow( CameraDeviceItem item)
 {
  InitializeComponent();
  var vm = new SelectedCameraWindowViewModel(item);
  vm.RequestClose += OnRequestClose;
  DataContext = vm;
  this.Loaded += OnLoaded;
  this.Closing += OnClosing;
 }
 
 public CameraDeviceItem SelectedCamera
  => (DataContext as SelectedCameraWindowViewModel)?.SelectedCamera;
 
 
 private void OnRequestClose(bool result)
 {
  // The view model's result becomes the dialog result that a caller of ShowDialog reads.
  DialogResult = result;
  Close();
 }
 
 private void OnLoaded(object sender, RoutedEventArgs e)
 {
   (DataContext as SelectedCameraWindowViewModel)?.Start();
 }
 
 private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
 {
  (DataContext as SelectedCameraWindowViewModel)?.Stop();
 }
}
