using System;

namespace prtPHEventCtrl.Common
{
    /// <summary>
    /// コミュニーケーションの例外
    /// </summary>
    public class CommunicationException : Exception
    {
        /// <summary>
        /// エラーコード
        /// </summary>
        private CommunicationErrorCode errorCode;

        /// <summary>
        /// エラーコードを取得します。
        /// </summary>
        public CommunicationErrorCode ErrorCode
        {
            // Defaults to the enum's zero value when the parameterless constructor is used.
            get
            {
                return this.errorCode;
            }
        }

        /// <summary> エラーメッセージ </summary>
        private string errorMessage = "";

        /// <summary>
        /// 例外エラーメッセージを取得します
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommunicationException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="errCode">エラーコード</param>
        /// <param name="message">エラーメッセージ</param>
        public CommunicationException(CommunicationErrorCode errCode, string message)
        {
            this.errorCode = errCode;
            // A null message is stored as empty, so ErrorMessage is never null; the base
            // Exception.Message is not set by either constructor.
            this.errorMessage = message ?? "";
        }
    }
}
