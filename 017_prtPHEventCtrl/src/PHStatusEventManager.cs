/*
 * Coordinates status request events and outgoing status notifications through one shared instance.
 * AddEvent puts requests in a queue that Execute polls on a background task. StartEvent takes one
 * request at a time and rejects it when a running event conflicts with it; otherwise it runs the
 * event on its own task and tracks it in _runQueue by EventID. AddQueue, AddOfflineStatusToQueue,
 * AddNotifyAuthToQueue and AddNotifyJobInfoToQueue put notifications into a NotifyStatusSendQueue,
 * whose worker calls StatusNotify to turn each one into a command and send it to every registered
 * session that enables its type. Initialize must run before any notification is queued.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;

using System.Threading;
using System.Threading.Tasks;


using prtDBDataCreator;
using prtDBStatPortMgr;
using prtPHCommandCreator;

using Galtenex.Data.Settings;

namespace prtPHEventCtrl
{
    public class PHStatusEventManager
    {
        /// <summary>
        /// The queue used to implement the PH status event queue.
        /// </summary>
        readonly ConcurrentQueue<StatusRequestEvent> _queue = new ConcurrentQueue<StatusRequestEvent>();
        /// <summary>
        /// Events that have been started and not yet removed, keyed by EventID. It is the source
        /// for the duplicate check, CancelEvent, IsRunning and AreAnyEventsRunning. An event whose
        /// ID is already present replaces the earlier entry.
        /// </summary>
        readonly ConcurrentDictionary<int, StatusRequestEvent> _runQueue = new ConcurrentDictionary<int, StatusRequestEvent>();
        /// <summary>
        /// Cancelled by Finish; it ends the Execute loop and the waits in RemoveRunEvent.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Created when the class is first used; GetInstance always returns this object.
        /// </summary>
        static PHStatusEventManager _Instance = new PHStatusEventManager();

        /// <summary>
        /// Registered notification sessions; every access goes through _lockObject.
        /// </summary>
        List<NotifyStatusEvent> _lstNotifyStatusSession = new List<NotifyStatusEvent>();

        /// <summary>
        /// オブジェクトの同期を確保するためのオブジェクト
        /// </summary>
        private readonly object _lockObject = new object();

        public static PHStatusEventManager GetInstance()
        {
            return _Instance;
        }

        /// <summary>
        /// Set by the first Initialize; while it is non-null, later calls return false.
        /// </summary>
        Task _ExecuteTask;


        /// <summary>
        /// Created in Initialize, so the queueing methods and the start and stop of notification
        /// need Initialize to have run first.
        /// </summary>
        NotifyStatusSendQueue _SendStatusNotifyQueue;



        /// <summary>
        /// Creates a new instance of the PHStatusEventManager class.
        /// </summary>
        public PHStatusEventManager()
        {
        }

        /// <summary>
        /// Initializes the PHStatusEventManager instance.
        /// </summary>
        /// <returns>True if the initialization is successful; otherwise, false.</returns>
        public bool Initialize()
        {
            if (_ExecuteTask != null)
            {
                return false;
            }

            // The event loop starts before the send queue is created; it does not use that queue.
            _ExecuteTask = Task.Run(() => Execute());

            _SendStatusNotifyQueue = new NotifyStatusSendQueue(StatusNotify);

            // start status notification
            if (!StartSendStatusNotify())
            {
                return false;
            }

            return true;
        }


        public void Finish()
        {
            // Stops the Execute loop within about a second and ends any RemoveRunEvent wait.
            // Events still waiting in _queue are left there, and the notification queue is stopped
            // separately by StoptSendStatusNotify.
            _cancellationTokenSource.Cancel();

            foreach (var item in _runQueue)
            {
                // Cancel is called on every started event, including ones that have finished but
                // are not yet removed.
                item.Value.Cancel();
            }
        }


        /// <summary>
        /// Executes the PH status event manager.
        /// </summary>
        void Execute()
        {
            try
            {
                // A cancellation thrown at the top of the loop is rethrown by the inner catch and
                // swallowed by the outer one, so the task ends without a fault when Finish
                // cancels.
                try
                {
                    while (true)
                    {
                        // Check for the cancel request.
                        _cancellationTokenSource.Token.ThrowIfCancellationRequested();

                        if (_queue.Count == 0)
                        {
                            // With an empty queue the loop sleeps for one second, so a new event
                            // can wait up to about a second before it starts.
                            Task.Delay(1000).Wait();
                            continue;
                        }

                        try
                        {
                            // Starts at most one event per pass; when several are queued, the loop
                            // calls this back to back without sleeping, and an exception from one
                            // start does not stop the loop.
                            StartEvent();
                        }
                        catch (Exception)
                        {
                            // Unknown exception; keep polling.
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Received a request to cancel this task.
                    throw e;
                }
                catch (Exception)
                {
                    // Unknown exception.
                }
            }
            catch (Exception)
            {
            }
        }


        void StartEvent()
        {
            // Dequeue.
            if (_queue.TryDequeue(out StatusRequestEvent reqEvent))
            {
                // A conflicting event is answered with a duplication response and dropped, not put
                // back in the queue.
                if (IsExistRunningEvent(reqEvent))
                {
                    Common.Log.InfoLog("Already running. Skip this event.");

                    reqEvent.SendDuplicationResponse();

                    return;
                }

                // Registered before Task.Run, so the worker's removal always finds it. The
                // duplicate check for the next dequeue sees it from this line on.
                _runQueue.AddOrUpdate(reqEvent.EventID, reqEvent, (key, oldValue) => reqEvent);

                // Each event runs on its own task. After Run returns, RemoveRunEvent keeps the
                // entry until the event reports IsFinish, so conflicting requests stay blocked
                // until then.
                Task.Run(() => {
                    reqEvent.Run();

                    RemoveRunEvent(reqEvent);
                });
            }
        }



        /// <summary>
        /// 処理終了したイベントを削除する
        /// </summary>
        /// <param name="reqEvent"></param>
        /// <returns></returns>
        bool RemoveRunEvent(StatusRequestEvent reqEvent)
        {
            // Polls once a second; if Finish cancels first, it returns false and the entry stays
            // in _runQueue.
            while (!reqEvent.IsFinish)
            {
                Task.Delay(1000).Wait();

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    return false;
                }
            }

            // Removes whatever entry holds this EventID at that moment, which is a later event if
            // one with the same ID replaced this one.
            return _runQueue.TryRemove(reqEvent.EventID, out reqEvent);
        }


        /// <summary>
        /// Adds an event to the queue.
        /// </summary>
        /// <param name="reqEvent">The event to add.</param>
        /// <returns>True if the event is successfully added; otherwise, false.</returns>
        public bool AddEvent(StatusRequestEvent reqEvent)
        {
            if (reqEvent == null)
            {
                return false;
            }

            try
            {
                // ConcurrentQueue has no bound, so this succeeds for any non-null event.
                _queue.Enqueue(reqEvent);

                return true;
            }
            catch (Exception) { }

            return false;
        }


        /// <summary>
        /// Cancels the specified event.
        /// </summary>
        /// <param name="reqEventId">The ID of the event to cancel.</param>
        /// <returns>True if the event is successfully cancelled; otherwise, false.</returns>
        public bool CancelEvent(int reqEventId)
        {
            // Only started events are found; an event still waiting in _queue gives false and will
            // still run.
            if (_runQueue.TryGetValue(reqEventId, out var runtEvent))
            {
                runtEvent.Cancel();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Is the task executing?
        /// </summary>
        /// <param name="reqEventID"></param>
        /// <returns>True: Running, False: Not running</returns>
        public bool IsRunning(int reqEventID)
        {
            // Also true for an event that has finished but whose entry RemoveRunEvent has not yet
            // taken out, which can last up to about a second.
            return _runQueue.ContainsKey(reqEventID);
        }

        /// <summary>
        /// 実行中のタスクがあるか（未完了タスクIDリスト取得）
        /// </summary>
        /// <returns></returns>
        public bool AreAnyEventsRunning(out List<int> incompleteTaskIDs)
        {
            // Unlike IsRunning, this leaves out entries whose event already reports IsFinish.
            incompleteTaskIDs = _runQueue
                .Where(e => e.Value.IsFinish == false)
                .Select(e => e.Key)
                .ToList();

            return incompleteTaskIDs.Any();
        }
        /// <summary>
        /// Check whether a running event excludes the execution of the requested event.
        /// </summary>
        /// <param name="reqEvent"></param>
        /// <returns>True: a conflicting event is running / False: no conflicting event is running</returns>
        public bool  IsExistRunningEvent(StatusRequestEvent reqEvent)
        {
            // Only the running event's DupExecPreventionList is consulted, checked against the
            // requested event's runtime type, and the two events must also match on address. For
            // example, if a running event lists type B, a new B for the same printer is rejected,
            // while a B for another address runs.
            return _runQueue.Any(e =>
                e.Value is StatusRequestEvent runeEvent && runeEvent.DupExecPreventionList.Contains(reqEvent.GetType())
                    && runeEvent.IsMatchIPAddress(reqEvent));            
        }


        public bool AddSession(NotifyStatusEvent notifyStatusEvent)
        {
            lock (_lockObject)
            {
                // Always succeeds and allows the same session twice; DeleteSession removes one
                // entry per call, so such a session receives each notification twice until it is
                // removed twice.
                _lstNotifyStatusSession.Add(notifyStatusEvent);
            }

            return true;
        }
        public bool DeleteSession(NotifyStatusEvent notifyStatusEvent)
        {
            lock (_lockObject)
            {
                return _lstNotifyStatusSession.Remove(notifyStatusEvent);
            }
        }

        /// <summary>
        /// 通知セッション情報のリストが存在するか否かを判定
        /// </summary>
        /// <returns>true:  存在する / false:  存在しない</returns>
        public bool IsNotifyStatus()
        {
            lock (_lockObject)
            {
                return _lstNotifyStatusSession.Count > 0;
            }
        }

        /// <summary>
        /// Add notify request to queue.
        /// </summary>
        /// <returns></returns>
        public bool AddQueue(DashBoardStatus dashBoardStatus, Device device)
        {
            // Status and lock stay null when no dashboard status is given, and either can also be
            // null when its conversion fails. The notification is queued in every case, and the
            // method always returns true.
            var config = new MachineConfig(
                                    device.Serial,
                                    device.Address,
                                    device.Model,
                                    device.ModelFullName);

            JsonStatusData jsonStatusData = null;
            PrintLockV2 printLock = null;

            if (dashBoardStatus != null)
            {
                jsonStatusData = DashBoardStatusUtility.GetStatusInfo(dashBoardStatus, device.Model);
                printLock = DashBoardStatusUtility.GetPrintLockV2Info(dashBoardStatus);
            }

            var param = new MachineStatusNotifyParam(
                                    config,
                                    jsonStatusData,
                                    printLock);

            var notify = new MachineStatusNotify(param);

            _SendStatusNotifyQueue.Enqueue((device.Serial, notify));

            return true;
        }


        /// <summary>
        /// Add offline notify request to queue.
        /// </summary>
        /// <returns></returns>
        public bool AddOfflineStatusToQueue(DashBoardStatus dashBoardStatus, Device device)
        {
            var config = new MachineConfig(
                                    device.Serial,
                                    device.Address,
                                    device.Model,
                                    device.ModelFullName);

            JsonStatusData jsonStatusData = null;
            PrintLockV2 printLock = null;

            if (dashBoardStatus != null)
            {
                // The offline flag makes GetStatusInfo set MachineState to "6"; otherwise this
                // matches AddQueue.
                jsonStatusData = DashBoardStatusUtility.GetStatusInfo(dashBoardStatus, device.Model, true);
                printLock = DashBoardStatusUtility.GetPrintLockV2Info(dashBoardStatus);
            }

            var param = new MachineStatusNotifyParam(
                                    config,
                                    jsonStatusData,
                                    printLock);

            var notify = new MachineStatusNotify(param);

            _SendStatusNotifyQueue.Enqueue((device.Serial, notify));

            return true;
        }


        public bool AddNotifyAuthToQueue(AuthConfig.RequestType requestType)
        {
            try
            {
                // None is the only value rejected before the request is built.
                if (requestType == AuthConfig.RequestType.None)
                {
                    Common.Log.InfoLog("Invalid request type for authentication status notification.");

                    return false;
                }

                var commandCreator = new MG2CommandCreator();

                // The enum name fills both the serial slot of the queue tuple and Request_type, so
                // ProcessQueue's non-empty serial check passes.
                var serialNo = requestType.ToString();

                // Updated_at_uts carries the current time in Unix seconds, as text.
                var authStatus = new UpdateAuthStatusRequest(
                                        new NotifyAuthStatusReqParam(
                                                new AuthConfig()
                                                {
                                                    Request_type = serialNo,
                                                    Updated_at_uts = DateTimeOffset.Now.ToUnixTimeSeconds().ToString()
                                                }));

                _SendStatusNotifyQueue.Enqueue((serialNo, authStatus));

                return true;
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());

                return false;
            }
        }



        /// <summary>
        /// Acquisition of ink Job statusinformation and Add notify request to queue.
        /// </summary>
        /// <returns></returns>
        public bool AddNotifyJobInfoToQueue(JsonJobData dashboardJobData, Device device)
        {
            var config = new MachineConfig(
                                    device.Serial,
                                    device.Address,
                                    device.Model,
                                    device.ModelFullName);

            JsonJobData jsonjobData = null;

            // The job data is passed through unchanged; null stays null and is still queued.
            if (dashboardJobData != null)
            {
                jsonjobData = dashboardJobData;
            }


            var param = new JobInfoNotifyParam(
                                    config,
                                    jsonjobData);

            var notify = new JobInfoNotify(param);

            _SendStatusNotifyQueue.Enqueue((device.Serial, notify));

            return true;
        }

        /// <summary>
        /// Start Status Notification
        /// </summary>
        /// <returns>True: Success / False: Failed</returns>
        public bool StartSendStatusNotify()
        {
            try
            {
                // Each Start creates a new token source and worker task in QueueBase.
                _SendStatusNotifyQueue.Start();

                Common.Log.InfoLog($"Start Status Notify.");

                return true;
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Stop Status Notification
        /// </summary>
        /// <returns>True: Success / False: Failed</returns>
        public bool StoptSendStatusNotify()
        {
            try
            {
                // The base Stop throws QueueControlException when items were left unsent, which the
                // override logs, so this returns true.
                _SendStatusNotifyQueue.Stop();

                Common.Log.InfoLog($"Stop Status Notify.");

                return true;
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());
                return false;
            }
        }


        /// <summary>
        /// Status Notification  
        /// </summary>
        public void StatusNotify((string serialNo, object obj) items)
        {
            // Runs on the send queue's worker thread for each item that ProcessQueue accepts.
            try
            {
                NotifyStatusEvent[] queues;
                lock (_lockObject)
                {
                    // Copied under the lock, so sessions can be added or removed while this pass
                    // sends, and the lock is not held during the sends.
                    queues = _lstNotifyStatusSession.ToArray();
                }

                var creator = new MG2CommandCreator();

                byte[] notifyCommand = null;

                var stateType = NotifyCommandType.MachineStatus;

                string inSerialNo = items.serialNo;

                if (items.obj is UpdateAuthStatusRequest updateAuthStatus)
                {
                    stateType = NotifyCommandType.AuthStatus;

                    var jObj = updateAuthStatus.SerializeJsonObject(false);

                    // Auth and machine status JSON are encoded as ASCII; job info below is encoded
                    // as UTF-8.
                    var jsonBinary = Encoding.ASCII.GetBytes(jObj);

                    notifyCommand = creator.NotifyAuthCommnad(jsonBinary);
                }
                else if (items.obj is MachineStatusNotify statusNotify)
                {
                    stateType = NotifyCommandType.MachineStatus;

                    var jObj = statusNotify.SerializeJsonObject(false);

                    var jsonBinary = Encoding.ASCII.GetBytes(jObj);

                    notifyCommand = creator.NotifyStatusCommand(jsonBinary);
                }
                else if (items.obj is JobInfoNotify jobInfoNotify)
                {
                    stateType = NotifyCommandType.JobInfo;

                    var jObj = jobInfoNotify.SerializeJsonObject(false);

                    var jsonBinary = Encoding.UTF8.GetBytes(jObj);

                    // Job info is framed with the status notify command but is filtered under its
                    // own JobInfo type.
                    notifyCommand = creator.NotifyStatusCommand(jsonBinary);
                }
                else
                {
                    // Payloads that arrive through NotifyStatusSendQueue are already limited to
                    // the three types above.
                    Common.Log.InfoLog("This command is not supported. " + items.obj.GetType().Name);

                    return;
                }


                foreach (var queue in queues)
                {

                    // Each session filters by type, so one command can go to some sessions and not
                    // to others.
                    if (!queue.IsNotifyEnabled(stateType))
                    {
                        Common.Log.InfoLog($"Notification [{stateType}] is disabled for this session. Skip.");

                        continue;
                    }


                    // Every enabled session gets the same command bytes. An exception from one
                    // send leaves the loop, so sessions after it in the snapshot miss this
                    // notification.
                    queue.SendStatusNotify(inSerialNo, notifyCommand);

                }
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());

                return;
            }
        }

    }
}
