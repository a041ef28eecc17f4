/*
 * Starts the application as a single instance. A named mutex decides whether this process carries
 * on or asks the running instance over a named pipe to show its window and then quits. The first
 * instance initializes settings, loggers, the running-data database and the cloud connection,
 * subscribes to power, session and network events, starts the status-port setup in the background
 * and creates the tray icon wrapper that hosts the pipe server. Resume, unlock and
 * network-available events start AWS and camera recovery on thread-pool tasks, each kept to one
 * run at a time by its own one-slot semaphore, and AWS recovery is also debounced. Exit stops the
 * pipe server, camera sessions and health check, removes the event handlers and releases the mutex
 * only if this instance created it.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Net.NetworkInformation;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using CommandManager;
using MainCtrl;
using TelsaTec.Pages;

namespace TelsaTec
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// True when the Mutex constructor created the named mutex rather than opening an existing
        /// one; Exit uses it to decide whether to release and close the mutex.
        /// </summary>
        bool _isCreateNewMutex;
        /// <summary>
        /// Held for the whole run by the first instance; a second instance closes it at once.
        /// </summary>
        Mutex _mutex;
        /// <summary>
        /// Created once in Startup and reused by the show-interface callback; its constructor also
        /// starts the pipe server that a second instance talks to.
        /// </summary>
        NotifyIconWrapper _notifyIconWrapper;
        /// <summary>
        /// These flags record which handlers were added, so Exit removes only those; an instance
        /// that shuts down early never sets them.
        /// </summary>
        bool _isPowerModeChangedSubscribed;
        bool _isSessionSwitchSubscribed;
        bool _isNetworkAvailabilityChangedSubscribed;
        /// <summary>
        /// Environment.TickCount64 value taken when the last AWS recovery started, with 0 meaning
        /// none yet; read and written through Interlocked because recoveries run on thread-pool
        /// threads.
        /// </summary>
        long _lastAwsRecoveryTick;
        /// <summary>
        /// One-slot gates: WaitAsync(0) takes the slot without waiting, so a trigger that arrives
        /// while a recovery is running is skipped rather than queued.
        /// </summary>
        private readonly SemaphoreSlim _awsRecoveryGate = new(1, 1);
        private readonly SemaphoreSlim _cameraRecoveryGate = new(1, 1);
        /// <summary>
        /// Minimum gap between AWS recoveries; a resume followed 2000 ms later by a
        /// network-available event skips the second, because 2000 &lt; 5000.
        /// </summary>
        private const int AwsRecoveryDebounceMilliseconds = 5000;
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // initiallyOwned is false, so this instance takes ownership through the WaitOne(0)
            // call below, not in the constructor.
            _mutex = new Mutex(false, "TelsaTec", out _isCreateNewMutex);

            // WaitOne(0) returns at once; if another process already owns the "TelsaTec" mutex, this
            // instance asks that process over the pipe to show its window and then exits without
            // initializing anything.
            if (!_mutex.WaitOne(0, false))
            {
                //すでに起動している場合
                ActivateWindow();
                // In this case the mutex already existed, so _isCreateNewMutex is false and Exit,
                // which still runs, will not release the mutex closed here; the return keeps the
                // rest of Startup from initializing anything.
                _mutex.Close();
                Shutdown();
                return;
            }

            #region 設定
            // 初期化
            SystemConfigCtrl.Initialize();

            // KVSCamera用 カメラ設定初期化
            CameraSettingCtrl.Initialize();

            // ロガーの初期化
            AWSIoTCoreSettingCtrl.Initialize();
            // Each logger writes its start marker straight after its own Initialize call.
            MG2Logger.Initialize();
            MG2Logger.Info(LogEventType.Start, "=== RALTENIAMgCommand Start ===");
            MQTTLogger.Initialize();
            MQTTLogger.Info(LogEventType.Start, "=== RALTENIACloudCommand Start ===");
            SystemLogger.Initialize();
            SystemLogger.Info(LogEventType.Start, "=== RALTENIAExternalUnit Start ===");
            PerformanceMonitorLogger.Initialize();
            PerformanceMonitorLogger.Info(LogEventType.Start, "=== RALTENIAPerformanceMonitor Start ===");
            PerformanceMonitor.MonitorScheduleManager.GetInstance().Initialize();

            // ランニングデータのDBを生成する。
            DashBoardDBOperator.CreateInstance(CommonConst.RunningDataDBPath);

            // AWSへの接続を行う
            SettingConfigurator.InitializeConnectionToCloud();

            #endregion

            #region 電源やセッションイベント, ネットワークのイベント追加

            // SystemEvents (Sleep/Resume) の購読
            SystemEvents.PowerModeChanged += OnPowerModeChanged;
            _isPowerModeChangedSubscribed = true;
            SystemEvents.SessionSwitch += OnSessionSwitch;
            _isSessionSwitchSubscribed = true;
            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
            _isNetworkAvailabilityChangedSubscribed = true;

            // Started after the event subscriptions; Exit stops it before it removes them.
            AWSIoTCoreClient.AwsClientPool.StartHealthCheck();

            #endregion

            // 環境情報ログ
            SystemCtrl.LogOutEnvironmentInfo();

            #region 初期表示終えるまでに行う内容

            //DashBoardHistoryファイルのクリアイベント設定
            DashBoardDataEventManager.GetInstance().Init();

            // ストリーミングインジケーターを設定
            KVSManager.KvsStreamingService.SetIndicator(ViewModel.StreamingIndicatorManager.Instance);

            #endregion

            #region 初期表示確立後に行う内容(非同期処理)

            // バックグラウンド通信開始（AWS初期接続、状態ポート初期化など）
            _ = Task.Run(async () =>
            {
                // The task is not awaited, so Startup goes on to create the tray icon while the
                // status-port request runs; a failure is only logged.
                try
                {
                    // カウンター記録前準備処理
                    await CommandManager.CommandCtrl.InitStatusPortRequest();
                    SystemLogger.Info(LogEventType.Start, "$Background communication started.");
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(LogEventType.Start,
                        "Failed to start background communication: " + ex.Message);
                }
            });

            #endregion

            // Runs synchronously on the UI thread, possibly while InitStatusPortRequest is still
            // running on the background task.
            CommandManager.CommandCtrl.getCmdInfMachineList();

            // 通知アイコンをセットアップ
            if (_notifyIconWrapper == null)
            {
                // Creating the wrapper shows the tray icon and starts the pipe server, so from
                // here on a second instance's ActivateWindow can reach this process.
                _notifyIconWrapper = new NotifyIconWrapper();
            }

            // Mainメソッド以外でユーザーインターフェイスを呼ぶイベントが発生した場合
            SystemCtrl.OnRequestShowUserInterface += (_) => Dispatcher.BeginInvoke(() =>
            {
                // 通知アイコンをセットアップ
                if (_notifyIconWrapper == null)
                {
                    _notifyIconWrapper = new NotifyIconWrapper();
                }
                // The event can be raised off the UI thread, so the handler goes through
                // Dispatcher.BeginInvoke before it touches the wrapper and its windows.
                _notifyIconWrapper.RequestShowWindow();
            });
        }
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Cancelling the pipe server first stops new requests during teardown; the null check
            // covers an instance that exited before creating the wrapper.
            _notifyIconWrapper?.StopPipeServer();

            #region 終了時共通処理（Main メソッド終了後に呼び出されます）

            // ロガー終了
            MG2Logger.Info(LogEventType.End, "=== RALTENIAMgCommand Exit ===");
            MQTTLogger.Info(LogEventType.End, "=== RALTENIACloudCommand Exit ===");
            SystemLogger.Info(LogEventType.End, "=== RALTENIAExternalUnit Exit ===");
            PerformanceMonitorLogger.Info(LogEventType.End, "=== RALTENIAPerformanceMonitor Exit ===");

            // キーエリアカメラのストリーミングセッションを全停止
            try
            {
                // Wrapped in try so that a camera failure does not skip the health-check stop,
                // handler removal and mutex release that follow.
                MainCtrl.Streaming.CameraManager.Instance.ClearAllSessions();
                SystemLogger.Info(LogEventType.End, "All camera sessions stopped");
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.End, "Failed to stop camera sessions: " + ex.Message);
            }

            AWSIoTCoreClient.AwsClientPool.StopHealthCheck();

            // SystemEvents 購読解除
            if (_isPowerModeChangedSubscribed)
            {
                SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                _isPowerModeChangedSubscribed = false;
            }
            if (_isSessionSwitchSubscribed)
            {
                SystemEvents.SessionSwitch -= OnSessionSwitch;
                _isSessionSwitchSubscribed = false;
            }
            if (_isNetworkAvailabilityChangedSubscribed)
            {
                NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
                _isNetworkAvailabilityChangedSubscribed = false;
            }

            // Releases only when this instance created the mutex; ReleaseMutex must be called from
            // the acquiring thread, and both Startup and Exit run on the UI thread.
            if (_mutex != null && _isCreateNewMutex)
            {
                _mutex.ReleaseMutex();
                _mutex.Close();
            }

            #endregion
        }

        /// <summary>
        /// Client side of the pipe protocol: it connects to the running instance within 1 second,
        /// sends one ACTIVATE_WINDOW line and expects COMPLETED back. Any failure, including a
        /// timeout or a different reply, is only logged, and the caller shuts down either way.
        /// </summary>
        private void ActivateWindow()
        {
            try
            {
                using var clientStream = new NamedPipeClientStream(
                    ".", "PLSAPipe", PipeDirection.InOut);
                clientStream.Connect(1_000);

                // leaveOpen lets the writer and the reader share the one stream, which the outer
                // using disposes; AutoFlush is off, so the explicit Flush below is what sends the
                // request.
                using var writer = new StreamWriter(clientStream, Encoding.UTF8, 1024, leaveOpen: true)
                {
                    NewLine = "\n",
                    AutoFlush = false,
                };
                using var reader = new StreamReader(clientStream, Encoding.UTF8, false, 1024, leaveOpen: true);

                writer.WriteLine("ACTIVATE_WINDOW");
                writer.Flush();

                // ReadLine blocks until the server writes its reply after showing the window; null
                // means the server closed the pipe without replying.
                var response = reader.ReadLine();
                if (!string.Equals(response, "COMPLETED", StringComparison.Ordinal))
                {
                    throw new IOException("Named pipe request failed: " + (response ?? "empty response"));
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.Start,
                    "ActivateWindow failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Only Resume is handled. The sleep-wakeup event runs synchronously, then both recoveries
        /// start in the background without being awaited.
        /// </summary>
        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                SystemLogger.Info(LogEventType.ExecutionLog, "Power resume detected. Executing sleep wakeup handling.");
                DashBoardDataEventManager.GetInstance().CallSleepWakeupEvent();
                StartCameraRecovery("PowerResume");
                StartAwsRecovery("PowerResume");
            }
        }

        /// <summary>
        /// Unlock restarts camera sessions and AWS connections; other session changes, such as
        /// lock, are ignored.
        /// </summary>
        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                SystemLogger.Info(LogEventType.ExecutionLog, "Session unlock detected. Checking MQTT connections.");
                StartCameraRecovery("SessionUnlock");
                StartAwsRecovery("SessionUnlock");
            }
        }

        /// <summary>
        /// Losing the network only logs; AWS recovery waits for the next available event, and
        /// cameras are not restarted from here.
        /// </summary>
        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (!e.IsAvailable)
            {
                SystemLogger.Info(LogEventType.ExecutionLog, "Network unavailable detected.");
                return;
            }

            SystemLogger.Info(LogEventType.ExecutionLog, "Network available detected. Checking MQTT connections.");
            StartAwsRecovery("NetworkAvailable");
        }

        /// <summary>
        /// Fire-and-forget AWS reconnect. A trigger is dropped when another AWS recovery holds the
        /// gate or when the last one started less than 5000 ms earlier. For example, a resume at
        /// tick 100000 runs and stores 100000, an unlock at 103000 gives 3000 and is skipped, and a
        /// network event at 106000 gives 6000 and runs.
        /// </summary>
        private void StartAwsRecovery(string trigger)
        {
            _ = Task.Run(async () =>
            {
                if (!await _awsRecoveryGate.WaitAsync(0))
                {
                    SystemLogger.Info(
                        LogEventType.ExecutionLog,
                        $"AWS recovery skipped because another recovery is running. Trigger={trigger}");
                    return;
                }

                try
                {
                    // TickCount64 counts milliseconds since system start as a 64-bit value, so now
                    // - last stays valid over long uptimes.
                    long now = Environment.TickCount64;
                    long last = Interlocked.Read(ref _lastAwsRecoveryTick);
                    if (last != 0 && now - last < AwsRecoveryDebounceMilliseconds)
                    {
                        SystemLogger.Info(
                            LogEventType.ExecutionLog,
                            $"AWS recovery skipped by debounce. Trigger={trigger}");
                        return;
                    }

                    // The timestamp is stored before reconnecting, so the debounce window counts
                    // from the start of a recovery, and a failed recovery still holds off retries
                    // for 5000 ms.
                    Interlocked.Exchange(ref _lastAwsRecoveryTick, now);
                    SystemLogger.Info(LogEventType.ExecutionLog, $"AWS recovery started. Trigger={trigger}");
                    await AWSIoTCoreClient.AwsClientPool.ResetSubscriptionsAndReconnectAllAsync();
                    SystemLogger.Info(LogEventType.ExecutionLog, $"AWS recovery completed. Trigger={trigger}");
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(
                        LogEventType.ExecutionLog,
                        $"AWS recovery failed. Trigger={trigger}, Error={ex.Message}");
                }
                finally
                {
                    // Released in finally, so neither an exception nor the early debounce return
                    // leaves the gate taken.
                    _awsRecoveryGate.Release();
                }
            });
        }

        /// <summary>
        /// Same gate pattern as StartAwsRecovery but with no debounce: every trigger that finds the
        /// gate free restarts all camera sessions.
        /// </summary>
        private void StartCameraRecovery(string trigger)
        {
            _ = Task.Run(async () =>
            {
                if (!await _cameraRecoveryGate.WaitAsync(0))
                {
                    SystemLogger.Info(
                        LogEventType.ExecutionLog,
                        $"Media recovery skipped because another recovery is running. Trigger={trigger}");
                    return;
                }

                try
                {
                    SystemLogger.Info(LogEventType.ExecutionLog, $"Camera recovery started. Trigger={trigger}");
                    await MainCtrl.Streaming.CameraManager.Instance.RestartAllSessionsAsync();
                    SystemLogger.Info(LogEventType.ExecutionLog, $"Camera recovery completed. Trigger={trigger}");
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(
                        LogEventType.ExecutionLog,
                        $"Camera recovery failed. Trigger={trigger}, Error={ex.Message}");
                }
                finally
                {
                    _cameraRecoveryGate.Release();
                }
            });
        }
    }
}
