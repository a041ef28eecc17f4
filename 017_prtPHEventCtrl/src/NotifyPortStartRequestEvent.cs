using System;
using System.Collections.Generic;
using prtPHCommandCreator;
using prtPHEventCtrl;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Event processing for starting status notification information port
    /// </summary>
    public class NotifyPortStartRequestEvent : StatusRequestEvent
    {
        /// <summary>
        /// May be null; NotifyStatusEvent then falls back to each command's default enablement.
        /// </summary>
        private readonly Commands _commandSettings;
        private enum NotifyPortStartProgress
        {
            SetStatusNotification = 1
        }

        private static readonly Dictionary<NotifyPortStartProgress, string> NotifyPortStartMessages =
            new Dictionary<NotifyPortStartProgress, string>
            {
                { NotifyPortStartProgress.SetStatusNotification , "Setting status notification." }
            };

        /// <summary>
        ///  Start status notification information port
        /// </summary>
        public override List<Type> DupExecPreventionList
        {
            get
            {
                // Only one notify-port start may run at a time; a second one gets the 8006 reply.
                return new List<Type>() { this.GetType() };
            }
        }

        /// <summary>
        /// 進捗
        /// </summary>
        protected override int m_Progress { get; } = 1;

        /// <summary>
        /// Constructor, add TCP/IP client and select M2 status information
        /// </summary>
        /// <param name="tcpClient">TCP/IP client</param>
        /// <param name="requestCommand">request command</param>
        public NotifyPortStartRequestEvent(System.Net.Sockets.TcpClient tcpClient, byte[] requestCommand, Commands commands = null)
            : base(tcpClient, requestCommand)
        {
            _commandSettings = commands;
        }
        /// <summary>
        /// Event Start
        /// </summary>
        public override void RequestEvent()
        {
            NotifyPortResult notifyPortResult = NotifyPortResult.Processing;

            try
            {
                // Create status notification event
                if (!CreateNotifyStatusEvent(out notifyPortResult))
                {
                    return;
                }

                // Report success to requestor                
                SendSuccessResponse();

            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                SendErrorResponse();
                return;
            }

            return;
        }

        /// <summary>
        /// Processing cancellation
        /// </summary>
        public override void Cancel()
        {
            tokenSource.Cancel();
        }

        /// <summary>
        /// Create status notification request event
        /// </summary>
        /// <param name="result">status notification result</param>
        /// <returns>true: success, false: failure</returns>
        private bool CreateNotifyStatusEvent(out NotifyPortResult result)
        {
            result = NotifyPortResult.Processing;

            try
            {
                // report progress
                ReportProgress(NotifyPortStartProgress.SetStatusNotification, NotifyPortStartMessages);

                // ステータス通知開始
                NotifyStatusEvent notify = new NotifyStatusEvent(_port, _commandSettings);
                // After this the session owns the port and lives on past this request; it removes
                // itself from the manager on a communication fault.
                PHStatusEventManager.GetInstance().AddSession(notify);
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                result = NotifyPortResult.Failed;
                // The error reply is set here, so RequestEvent returns without overwriting it.
                SendErrorResponse();
                return false;
            }

            return true;
        }
        /// <summary>
        /// Send a success response to the requester
        /// </summary>
        private void SendSuccessResponse()
        {
            Result result = new Result("S", "0");
            sendCommand = MG2CommandUtility.ResponseNotifyPortStartResultCommand(recvCommand, result);
        }

        /// <summary>
        /// Respond to requestor instead of failure response
        /// </summary>
        protected void SendErrorResponse()
        {
            Result result = new Result("E", "1"); // 1:An unexpected error occurred
            sendCommand = MG2CommandUtility.ResponseNotifyPortStartResultCommand(recvCommand, result);
        }

        /// <summary>
        /// Return to requestor instead of "8001" error response
        /// </summary>
        protected void SendNoMachineError()
        {
            // This 8001 reply has no caller in this class.
            Result result = new Result("E", "8001"); // 8001:No connection with machine
            sendCommand = MG2CommandUtility.ResponseNotifyPortStartResultCommand(recvCommand, result);
        }
        /// <summary>
        /// Send a response to requestor indicating duplication detection
        /// </summary>
        protected override void SetDuplicationResponse()
        {
            Result result = new Result("E", "8006");
            sendCommand = MG2CommandUtility.ResponseNotifyPortStartResultCommand(recvCommand, result);
        }
    }
}
