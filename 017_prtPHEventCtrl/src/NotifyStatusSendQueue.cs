/*
 * Carries status notifications, each paired with a serial number, from the producers in
 * PHStatusEventManager to the single worker of QueueBase. ProcessQueue drops items with no serial
 * or no payload. It hands each known payload type to the action given at construction, which
 * PHStatusEventManager sets to its StatusNotify. Stop keeps the base class's leftover-items
 * exception from reaching the caller.
 */
using System;
using prtPHCommandCreator;

namespace prtPHEventCtrl
{
    /// <summary>
    /// 通知機能　送信キュー
    /// </summary>
    internal class NotifyStatusSendQueue : QueueBase<(string serialNo, object obj)>
    {
        /// <summary>
        /// Queue取得タイムアウト
        /// </summary>
        private const int GET_QUEUE_POLLING_PERIOD_MSEC = 1000 * 10;        //10 sec

        private const int RECONNECT_PERIOD_MSEC = 5000;       // 5 sec

        /// <summary>
        /// Called on the queue's worker thread, one item at a time, with the same tuple that was
        /// enqueued.
        /// </summary>
        private readonly Action<(string serialNo, object obj)> _action;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NotifyStatusSendQueue(Action<(string serialNo, object obj)> action)
        {
            _action = action;
        }

        /// <summary>
        /// キュー処理キャンセル
        /// </summary>
        public override void Stop()
        {
            try
            {
                base.Stop();
            }
            catch (QueueControlException)
            {
                Common.Log.InfoLog("Status notification canceled.");
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());
            }
        }


        /// <summary>
        /// 処理キュー (通信要求送信処理)
        /// </summary>
        /// <param name="items"></param>
        protected override void ProcessQueue((string serialNo, object obj) items)
        {
            if (string.IsNullOrEmpty(items.serialNo))
            {
                Common.Log.InfoLog("Invalid serial number information.");

                return;
            }

            if (items.obj == null)
            {
                Common.Log.InfoLog("Invalid status notify data.");
                return;
            }

            // All three accepted types reach the same action unchanged. Any other payload type is
            // logged and dropped, so the action only ever receives these three.
            if (items.obj is UpdateAuthStatusRequest updateAuthStatus)
            {
                _action(items);
            }
            else if (items.obj is MachineStatusNotify statusNotify)
            {
                _action(items);
            }
            else if (items.obj is JobInfoNotify jobInfoNotify)
            {
                _action(items);
            }
            else
            {
                Common.Log.InfoLog("Unknown status notify data type.");
            }
        }
    }
}
