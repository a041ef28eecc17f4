/*
 * Carries communication failures as an exception holding one CommunicationErrorCode value and a
 * separate message string; the parameterless constructor leaves the code at UnknownError (0) and
 * ErrorMessage empty.
 */
using System;


namespace prtPHCommandCreator.Common
{
    public enum CommunicationErrorCode
    {
        /// <summary>
        /// 予期しないエラー
        /// </summary>
        UnknownError = 0,

        /// <summary>
        /// 切断
        /// </summary>
        DisConnect,

        /// <summary>
        /// ヘッダエラー
        /// </summary>
        HeaderError,

        /// <summary>
        /// パラメータが不正
        /// </summary>
        CommandError
    }

    public class CommunicationException : Exception
    {
        private CommunicationErrorCode errCode;

        public CommunicationErrorCode ErrorCode
        {
            get { return errCode; }
        }

        public string ErrorMessage { get => message; }

        private string message = "";

        public CommunicationException()
        {
        }

        /// <summary>
        /// The message text is stored only for ErrorMessage; base() receives none, so the inherited
        /// Exception.Message keeps its default text.
        /// </summary>
        public CommunicationException(CommunicationErrorCode errCode, string message) : base()
        {
            this.errCode = errCode;
            this.message = message;
        }
    }
}
