/*
 * Owns the tray icon and the named-pipe server through which other processes control this running
 * instance. The constructor builds the icon with an open/exit menu and starts a background loop
 * that accepts one client at a time, reads a single line, acts on it and writes a single-line
 * reply. ACTIVATE_WINDOW and the open menu item both end in ShowOrActivateMainWindow followed by a
 * view-model refresh on the UI thread. PRIORITY_PRINTER_CHANGED starts a background AWS reconnect,
 * and SHUTDOWN replies first and then takes the same Shutdown path as the exit menu item. One
 * CancellationTokenSource stops the loop, whether from Shutdown or from the application's exit
 * handler.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Drawing;
using System.Windows.Resources;
using System.Windows.Forms;
using MainCtrl;
using TelsaTec.Pages;
using System.Linq;
using TelsaTec.Properties;
using System.Text;
using Application = System.Windows.Application;

namespace TelsaTec
{
    public class NotifyIconWrapper : Component
    {
        private NotifyIcon? notifyIcon;
        private ContextMenuStrip? menu;
        /// <summary>
        /// Only Dispose uses this; the icon and the menu are not added to it and are disposed in
        /// Shutdown instead.
        /// </summary>
        private IContainer? components;

        private readonly MainWindow mainWindow = new MainWindow();
        /// <summary>
        /// Cancelled by StopPipeServer; the accept loop checks it, and the connection wait and the
        /// line read receive its token, so a pending wait ends with OperationCanceledException.
        /// </summary>
        private readonly CancellationTokenSource pipeServerCancellation = new();

        /// <summary>
        /// Constructing the wrapper makes the icon visible and starts the pipe server at once; it
        /// also constructs a WPF window, so it belongs on the UI thread.
        /// </summary>
        public NotifyIconWrapper()
        {
            InitializeComponent();
            InitializeTrayIcon();
        }

        /// <summary>
        /// ウィンドウを表示（タスクバー復帰時）
        /// </summary>
        private void ShowWindow()
        {
            // ★★★ 最小化されている場合は復元
            if (mainWindow.WindowState == WindowState.Minimized)
                mainWindow.WindowState = WindowState.Normal;
            
            mainWindow.Show();
            mainWindow.Activate();
            mainWindow.ShowInTaskbar = true;
        }

        /// <summary>
        /// Callable from any thread: off the UI thread it re-enters itself through a blocking
        /// Dispatcher.Invoke, so the caller waits until the window is shown. If Application.Current
        /// is null the check yields null rather than false, and the method carries on in the
        /// current thread.
        /// </summary>
        public void RequestShowWindow()
        {
            if (Application.Current?.Dispatcher?.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(RequestShowWindow);
                return;
            }
            
            MainWindow? targetWindow = ShowOrActivateMainWindow();
            RefreshMainWindow(targetWindow);
        }

        /// <summary>
        /// Reuses the first visible MainWindow, restoring it from minimized; otherwise it creates
        /// and shows a new one. Hidden MainWindow instances are not matched, so a hidden window
        /// leads to a new one being created rather than the hidden one being shown again.
        /// </summary>
        private MainWindow ShowOrActivateMainWindow()
        {
            MainWindow? visibleWindow = Application.Current.Windows
                .OfType<MainWindow>()
                .FirstOrDefault(w => w.IsVisible);

            if (visibleWindow is not null)
            {
                if (visibleWindow.WindowState == WindowState.Minimized)
                    visibleWindow.WindowState = WindowState.Normal;

                visibleWindow.Activate();
                visibleWindow.Focus();
                return visibleWindow;
            }

            MainWindow window = new MainWindow { ShowInTaskbar = true };
            window.Show();
            window.Activate();
            window.Focus();
            return window;
        }

        /// <summary>
        /// Refresh runs only when the window's DataContext is a MainWindowViewModel; a null window
        /// or any other context is ignored.
        /// </summary>
        private static void RefreshMainWindow(MainWindow? window)
        {
            if (window?.DataContext is TelsaTec.ViewModels.MainWindowViewModel viewModel)
            {
                viewModel.Refresh();
            }
        }

        private void InitializeTrayIcon()
        {
            menu = new ContextMenuStrip();
            menu.Items.Add(Properties.Resources.Open_Window, null, (_, _) => RequestShowWindow());
            menu.Items.Add(Properties.Resources.Exit, null, (_, _) => Shutdown());

            Icon? iconObj;
            // Falls back to the stock application icon when the resource is missing or cannot be
            // read as an icon.
            try
            {
                StreamResourceInfo? streamResourceInfo =
                    Application.GetResourceStream(new Uri("pack://application:,,,/Icon.ico"));
                if (streamResourceInfo is not null)
                {
                    using Stream stream = streamResourceInfo.Stream;
                    iconObj = new Icon(stream);
                }
                else
                {
                    iconObj = SystemIcons.Application;
                }
            }
            catch
            {
                iconObj = SystemIcons.Application;
            }
            notifyIcon = new NotifyIcon
            {
                Icon = iconObj,
                Text = "unitTelsaTec",
                ContextMenuStrip = menu,
                Visible = true
            };

            // ★★★★★ 名前付きパイプサーバーを開始 ★★★★★
            StartPipeServer();

            SystemLogger.Info(LogEventType.ExecutionLog, "Tray icon initialized.");
        }

        /// <summary>
        /// Order: stop accepting pipe requests, hide and dispose the icon, then shut down WPF,
        /// which raises the application's Exit handler. Disposal errors are swallowed so that
        /// shutdown still happens.
        /// </summary>
        private void Shutdown()
        {
            // ★★★★★ パイプサーバーを停止 ★★★★★
            StopPipeServer();

            try
            {
                // NotifyIcon を明示的に非表示にしてからDispose
                if (notifyIcon != null)
                {
                    notifyIcon.Visible = false;
                }
                notifyIcon?.Dispose();
                menu?.Dispose();
            }
            catch
            {
                // 無視
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Repeat calls do nothing: after the exit menu item the application's Exit handler calls
        /// this again and finds the token already cancelled.
        /// </summary>
        public void StopPipeServer()
        {
            if (!pipeServerCancellation.IsCancellationRequested)
            {
                pipeServerCancellation.Cancel();
            }
        }

        /// <summary>
        /// 名前付きパイプサーバーを開始
        /// </summary>
        public void StartPipeServer()
        {
            // One server instance at a time, fully handled and disposed before the next is
            // created; a client that arrives in between waits in its own Connect until the next
            // instance exists or its timeout runs out.
            _ = Task.Run(async () =>
            {
                while (!pipeServerCancellation.IsCancellationRequested)
                {
                    // Tells a client that disconnects after getting its reply, logged as normal,
                    // apart from an I/O error before the reply, logged as an error.
                    NamedPipeServerStream? server = null;
                    var responseSent = false;
                    try
                    {
                        // 新しい接続を受け付ける
                        server = new NamedPipeServerStream(
                            "PLSAPipe",
                            PipeDirection.InOut,
                            1, // 最大1クライアント
                            PipeTransmissionMode.Byte,
                            PipeOptions.Asynchronous);

                        await server.WaitForConnectionAsync(pipeServerCancellation.Token);

                        using var reader = new StreamReader(server, Encoding.UTF8, false, 1024, leaveOpen: true);
                        using var writer = new StreamWriter(server, Encoding.UTF8, 1024, leaveOpen: true)
                        {
                            NewLine = "\n",
                            AutoFlush = false,
                        };

                        // クライアントからのリクエスト受信
                        string? requestLine = await reader.ReadLineAsync(pipeServerCancellation.Token);
                        // A null line from a client that closed without sending falls to the
                        // default case; writing the reply then fails with an IOException, which is
                        // logged as a normal disconnect.
                        string? request = requestLine?.TrimEnd('\r');
                        string response;

                        try
                        {
                            switch (request)
                            {
                                case "ACTIVATE_WINDOW":
                                    SystemLogger.Info(LogEventType.ExecutionLog, "Received ActivateWindowMessage.");
                                    // Awaited, so COMPLETED is sent only after the window has been
                                    // shown and refreshed on the UI thread; the client's blocking
                                    // ReadLine waits for this.
                                    await Application.Current.Dispatcher.InvokeAsync(() =>
                                    {
                                        RefreshMainWindow(ShowOrActivateMainWindow());
                                    });

                                    response = "COMPLETED";
                                    break;

                                case "PRIORITY_PRINTER_CHANGED":
                                    SystemLogger.Info(LogEventType.ExecutionLog, "Received PriorityPrinterChangedMessage.");
                                    
                                    // Not awaited: COMPLETED only confirms receipt, and reconnect
                                    // failures are logged but never reach the client.
                                    _ = Task.Run(async () =>
                                    {
                                        try
                                        {
                                            await CommandManager.AWSIoTCoreClient.AwsClientPool.ReconnectAllAsync();
                                        }
                                        catch (Exception ex)
                                        {
                                            SystemLogger.Error(LogEventType.ExecutionLog,
                                                "Priority printer reconnect failed: " + ex.Message);
                                        }
                                    });

                                    response = "COMPLETED";
                                    break;

                                case "SHUTDOWN":
                                    SystemLogger.Info(LogEventType.ExecutionLog, "Received ShutdownMessage.");

                                    response = "COMPLETED";
                                    break;

                                default:
                                    SystemLogger.Warn(LogEventType.ExecutionLog,
                                        "Received unknown message: " + requestLine);
                                    response = "ERROR:UNKNOWN_REQUEST";
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemLogger.Error(LogEventType.ExecutionLog,
                                "Pipe request processing failed: " + ex.Message);
                            // Only errors inside the handlers become PROCESSING_FAILED; errors
                            // while waiting, reading or writing go to the outer catch blocks.
                            response = "ERROR:PROCESSING_FAILED";
                        }

                        SystemLogger.Info(LogEventType.ExecutionLog, "Sending pipe response: [" + response + "]");
                        // Set before writing, so an IOException from a client that has already
                        // gone is logged as a normal disconnect.
                        responseSent = true;
                        await writer.WriteLineAsync(response);
                        await writer.FlushAsync();
                        SystemLogger.Info(LogEventType.ExecutionLog, "Pipe response sent.");

                        // ★★★ SHUTDOWNの場合はアプリケーションを終了 ★★★
                        if (request == "SHUTDOWN" && response == "COMPLETED")
                        {
                            // Shutdown runs only after the reply is flushed, so the requester sees
                            // COMPLETED before the server is cancelled; the loop then stops at its
                            // next cancellation check.
                            await Application.Current.Dispatcher.InvokeAsync(() => { Shutdown(); });
                        }
                    }
                    catch (OperationCanceledException) when (pipeServerCancellation.IsCancellationRequested)
                    {
                        // Only cancellation requested through StopPipeServer ends the loop; any
                        // other exception is logged and a fresh server instance is created.
                        break;
                    }
                    catch (IOException) when (responseSent)
                    {
                        SystemLogger.Info(LogEventType.ExecutionLog,
                            "Pipe client disconnected normally after response.");
                    }
                    catch (Exception ex)
                    {
                        SystemLogger.Error(LogEventType.ExecutionLog,
                            "StartPipeServer() " + ex.Message);
                    }
                    finally
                    {
                        // Disposing every pass frees the single allowed pipe instance, so the next
                        // NamedPipeServerStream with the same name can be created.
                        server?.Dispose();
                    }
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
