/*
 * Gives subclasses a single-consumer work queue. Enqueue adds to an unbounded BlockingCollection,
 * and Start launches one background task that takes the items in order and passes each to the
 * subclass's ProcessQueue. Stop cancels that task through the token source and throws
 * QueueControlException when items are still waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;


namespace prtPHEventCtrl
{
    public abstract class QueueBase<T>
    {
        /// <summary>
        /// キュー取得タイムアウト（仮登録）
        /// </summary>
        protected int _timeout;

        protected BlockingCollection<T> _Queue;

        protected CancellationTokenSource _cancellationTokenSource;


        /// <summary>
        /// Queueスレッド実行メソッド
        /// </summary>
        /// <param name="ct"></param>
        protected void Dequeue(CancellationToken ct)
        {
            try
            {
                // Blocks until an item arrives or the token is cancelled, and processes items one
                // at a time in the order they were added. An exception from ProcessQueue other
                // than cancellation ends the worker task.
                foreach (var item in _Queue.GetConsumingEnumerable(ct))
                {
                    ProcessQueue(item);
                }
            }
            catch (OperationCanceledException)
            {
                Common.Log.InfoLog("Queue processing canceled.");
            }
        }


        /// <summary>
        /// キュー処理開始
        /// </summary>
        public virtual void Start()
        {
            // A fresh source for each Start, so the queue can be started again after Stop; items
            // enqueued while it was stopped are processed then.
            _cancellationTokenSource = new CancellationTokenSource();

            Task.Run(() => Dequeue(_cancellationTokenSource.Token), _cancellationTokenSource.Token);
        }

        /// <summary>
        /// キュー処理キャンセル
        /// </summary>
        public virtual void Stop()
        {
            _cancellationTokenSource.Cancel();

            // Items left unprocessed are reported to the caller.
            if (_Queue.Count > 0)
            {
                // The token is already cancelled when this is thrown, so the worker stops either
                // way.
                throw new QueueControlException();
            }
        }


        /// <summary>
        /// インキュー
        /// </summary>
        /// <param name="item"></param>
        public void Enqueue(T item)
        {
            _Queue.Add(item);
        }


        /// <summary>
        /// 処理キュー呼び出し
        /// </summary>
        /// <param name="item"></param>
        protected abstract void ProcessQueue(T item);



        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected QueueBase()
        {
            _timeout = 5000;          // 5 sec

            _Queue = new BlockingCollection<T>();

            _cancellationTokenSource = new CancellationTokenSource();
        }
    }
}
