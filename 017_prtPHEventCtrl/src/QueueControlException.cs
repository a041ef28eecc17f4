using System;

namespace prtPHEventCtrl
{
    /// <summary>
    /// キュー制御例外クラス
    /// </summary>
    public class QueueControlException : Exception
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QueueControlException()
        {
        }

    }
}
