/*
 * Small notice window for one stream, placed at the bottom-right of the work area and stacked
 * upward by StackIndex. SetLive and SetStoppedAndAutoClose run their work through the dispatcher,
 * so other threads can call them. Stopping starts a timer that, like the close button, raises
 * OnCloseRequested with the stream id and then closes the window. Going live again cancels that
 * pending close.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

namespace TelsaTec.Pages;

/// <summary>
/// Interaction logic for StreamingIndicatorWindow.xaml
/// </summary>
public partial class StreamingIndicatorWindow : Window, INotifyPropertyChanged
{
 private bool _isLive = true;
 public bool IsLive
 {
  get => _isLive;
  set
  {
   if (_isLive != value)
   {
    _isLive = value;
    OnPropertyChanged(nameof(IsLive));
   }
  }
 }
 
 private string _streamingId = string.Empty;
 public string StreamingId
 {
  get => _streamingId;
  // The setter raises no change notification, so bindings to StreamingId do not see later changes.
  set { _streamingId = value; }
 }
 
 private int _stackIndex = 0;
 public int StackIndex
 {
  get => _stackIndex;
  set
  {
   _stackIndex = value;
   UpdatePosition();
  }
 }
 
 public event EventHandler<string>? OnCloseRequested;
 
 private DispatcherTimer? _autoCloseTimer;
 
 public StreamingIndicatorWindow()
 {
  InitializeComponent();
  DataContext = this;
 }
 
 /// <summary>
 /// コンストラクタ（デバイスID付き）
 /// </summary>
 public StreamingIndicatorWindow(string streamingId) : this()
 {
  _streamingId = streamingId;
 }
 
 private void Window_Loaded(object sender, RoutedEventArgs e)
 {
  UpdatePosition();
 }
 
 private void UpdatePosition()
 {
  var workingArea = SystemParameters.WorkArea;
  Left = workingArea.Right - Width - 10;
  // Each index moves the window up by one window height plus a 5-pixel gap. With Height 60 and
  // StackIndex 2, the bottom edge sits 10 + 2*(60+5) = 140 pixels above the work area's bottom.
  Top = workingArea.Bottom - Height - 10 - (StackIndex * (Height + 5));
 }
 
 public void SetLive()
 {
  Dispatcher.Invoke(() =>
  {
   IsLive = true;
   StopAutoCloseTimer();
  });
 }
 
 public void SetStoppedAndAutoClose(int delaySeconds = 5)
 {
  Dispatcher.Invoke(() =>
  {
   IsLive = false;
   StartAutoCloseTimer(delaySeconds);
  });
 }
 
 private void StartAutoCloseTimer(int delaySeconds)
 {
  // Dropping any running timer first keeps at most one close pending, so a repeated stop restarts
  // the delay instead of closing twice.
  StopAutoCloseTimer();
  _autoCloseTimer = new DispatcherTimer
  {
   Interval = TimeSpan.FromSeconds(delaySeconds)
  };
  _autoCloseTimer.Tick += (s, e) =>
  {
   StopAutoCloseTimer();
   OnCloseRequested?.Invoke(this, _streamingId);
   Close();
  };
  _autoCloseTimer.Start();
 }
 
 private void StopAutoCloseTimer()
 {
  if (_autoCloseTimer != null)
  {
   _autoCloseTimer.Stop();
   _autoCloseTimer = null;
  }
 }
 
 private void CloseButton_Click(object sender, RoutedEventArgs e)
 {
  StopAutoCloseTimer();
  OnCloseRequested?.Invoke(this, _streamingId);
  Close();
 }
 
   public event PropertyChangedEventHandler? PropertyChanged;
   protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
   {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
   }
}
