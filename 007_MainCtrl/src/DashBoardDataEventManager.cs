/*
 * Keeps a process-wide list of timed events, each paired with an owner serial string, and drives
 * them through start, on-demand runs, shutdown and wake-up. Init and CallSleepWakeupEvent both
 * build the application-log upload event, add it under an empty serial, run it once by hand and
 * then start it. ImmediateUpdateDashBoardData and CallShutdownEvent run each event's work on its
 * own pool thread and block until every task ends. Shutdown then disposes every event and empties
 * the list under the lock. Failures in Init and in wake-up are logged at Info and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace MainCtrl
{
    public class DashBoardDataEventManager
    {
        /// <summary>
        /// Returns the single instance made by the static field initializer; no lazy creation or
        /// locking takes place.
        /// </summary>
        public static DashBoardDataEventManager GetInstance() => Instance;

        /// <summary>
        /// Entries are (owner serial, event) pairs; the methods below use only the event part,
        /// Item2.
        /// </summary>
        private List<(string ownerDeviceSerial, OnTimeEvent eventObj)> Schedule = new();

        // スレッドセーフのためのロックオブジェクト
        private readonly object scheduleLock = new object();

        private static DashBoardDataEventManager Instance = new();

        public bool Init()
        {
            try
            {
                // The event is added to the list before it starts, so a later shutdown or wake-up
                // can still find and dispose it if startup throws.
                var UploadAppLogsEvent = new OntimeEventCreator().CreateUploadApplicationLogsEvent();
                Schedule.Add(("", UploadAppLogsEvent));
                EventStartup("", UploadAppLogsEvent);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure from creating or starting the event is logged and reported as false.
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// イベントを開始する（manual_exec指定時は開始前に手動で一度実行する）
        /// </summary>
        private void EventStartup(string ownerDeviceSerial, OnTimeEvent eventObj, bool manual_exec = true)
        {
            // The event's work runs once right away, before Start, instead of first waiting for
            // Start to trigger it.
            if (manual_exec)
            {
                eventObj.ManualCallEvent();
            }

            eventObj.Start();
        }

        /// <summary>
        /// DashBoardのデータを手動で更新する
        /// </summary>
        public void ImmediateUpdateDashBoardData()
        {
            List<Task<bool>> taskList = new();
            foreach (var listItem in Schedule)
            {
                // Each event runs on its own pool thread so a slow one does not hold up the
                // others; the returned true carries no result.
                var procTask = Task.Run(() => {
                    listItem.Item2.ManualCallEvent();
                    return true;
                });
                taskList.Add(procTask);
            }
            // Blocks the caller until every run finishes; with no catch here, an exception from
            // any task surfaces as an AggregateException.
            Task.WhenAll(taskList).Wait();
        }

        /// <summary>
        /// すべてのイベントに対してプログラム終了時、機器停止時の処理を行い、
        /// 自分自身にdispose処理を行わせ、一覧も削除する
        /// </summary>
        public void CallShutdownEvent()
        {
            List<Task<bool>> taskList = new();
            foreach (var listItem in Schedule)
            {
                var procTask = Task.Run(() => {
                    listItem.Item2.CallShutdownFunction();
                    return true;
                });
                taskList.Add(procTask);
            }
            Task.WhenAll(taskList).Wait();
            // Disposal starts only after every shutdown function has returned, so no event is
            // disposed while its shutdown work is still running.
            lock (scheduleLock)
            {
                foreach (var listItem in Schedule) { listItem.Item2.Dispose(); }
                Schedule.Clear();
            }
        }

        /// <summary>
        /// すべてのイベントに対してPCが復帰したときの処理を行い、リトライが無制限にできるようにリトライ回数を再初期化する。
        /// </summary>
        public void CallSleepWakeupEvent()
        {
            SystemLogger.Info(LogEventType.COMM, "CallSleepWakeupEvent");
            try
            {
                lock (scheduleLock)
                {
                    // 既存のイベントをキューリストから削除する
                    foreach (var listItem in Schedule) { listItem.Item2.Dispose(); }
                    // The old events are disposed before the list is cleared, so afterwards the
                    // new upload event is the only entry.
                    Schedule.Clear();
                    // アプリケーションログのアップロードイベントを生成し直す
                    var uploadAppLogsEvent = new OntimeEventCreator().CreateUploadApplicationLogsEvent();
                    Schedule.Add(("", uploadAppLogsEvent)); //DevSerialNoで監視するイベントがないので全端末のイベントになる。
                    EventStartup("", uploadAppLogsEvent);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
            }
        }
    }
}
