/*
 * Handles a request to change the authentication status. The AuthConfig given at construction is
 * passed to a caller-supplied handler, and the handler's result picks the reply. A failed call
 * logs its reason and builds "E","1". A successful call builds "S","2" when the handler reports
 * NoChange and "S","0" otherwise. As in the other operation events, the reply is only stored in
 * sendCommand; the base Run sends it after RequestEvent returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using prtDBDataCreator;
using prtDBStatPortMgr.DashBoardStatus.ConvertImp;
using prtPHCommandCreator;
using prtPHEventCtrl;
using Galtenex.Common;
using prtPHPortMgr;
using prtStatusPortMgr.SearchPrinter;
using static prtPHEventCtrl.PHOperationEventManager;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Event processing for Update Authentication status information
    /// </summary>
    public class UpdateAuthStatusRequestEvent : OperationRequestEvent
    {
        /// <summary>
        /// Called once per request with _authConfig. It returns false on failure and reports an
        /// AuthChangeResult through its out parameter.
        /// </summary>
        private readonly ChangeAuthFromRALTENIAHubHandler _onRequestUpdate;
        private AuthConfig _authConfig; // Authentication status from RALTENIAHub
        // Authentication Change Event (BC communication 2-6 specifications)
        private enum AuthChangeProgress
        {
            ChangeAuthStatus = 1

        }

        private static readonly Dictionary<AuthChangeProgress, string> authChangeMessages =
            new Dictionary<AuthChangeProgress, string>
            {
                { AuthChangeProgress.ChangeAuthStatus, "Change auth status." }
            };

        /// <summary>
        ///  Processing to prevent duplicate execution of Event
        /// </summary>
        public override List<Type> DupExecPreventionList
        {
            get
            {
                return new List<Type>() { this.GetType() };
            }
        }

        /// <summary>
        /// 進捗
        /// </summary>
        protected override int m_Progress { get; } = 1;

        /// <summary>
        /// A null connection info is passed to the base, so IsMatchSerial always returns false for
        /// this event.
        /// </summary>
        public UpdateAuthStatusRequestEvent(System.Net.Sockets.TcpClient tcpClient, byte[] requestCommand, AuthConfig authConfig, ChangeAuthFromRALTENIAHubHandler onProcessed)
            : base(tcpClient, requestCommand, null)
        {
            this._onRequestUpdate = onProcessed;
            this._authConfig = authConfig;
        }

        public override void RequestEvent()
        {
            // Filled by the handler and then passed on to ProcessStatusChanges to choose between
            // the two success replies.
            AuthChangeResult authchangeResult = AuthChangeResult.Processing;

            try
            {
                // process change of auth status
                if (!RequestAuthStatus(out authchangeResult))
                {
                    return;
                }

                // ProcessStatusChanges always returns true, so this step only chooses which
                // success reply is stored.
                if (!ProcessStatusChanges(authchangeResult))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Log.InfoLog(e.ToString());
                SendFailResponse();
                return;
            }

            return;
        }
        /// <summary>
        /// Processing cancellation
        /// </summary>
        public override void Cancel()
        {
            this.tokenSource.Cancel();

        }

        #region Private Method
        /// <summary>
        /// Obtain status result from change Auth status
        /// </summary>
        /// <param name="result">Obtain status result</param>
        /// <returns>true: Success, false: Failure</returns>
        private bool RequestAuthStatus(out AuthChangeResult result)
        {
            result = AuthChangeResult.Processing;
            try
            {
                ReportProgress(AuthChangeProgress.ChangeAuthStatus, authChangeMessages);
                // A null handler throws here and ends in the catch below as Failed. A false return
                // goes through ProcessRequestAuthStatus, which stores the failure reply.
                if (!_onRequestUpdate(_authConfig,out result))
                {
                    ProcessRequestAuthStatus(result);
                    return false;
                }

                Common.Log.InfoLog("Authentication status changed successfully.");
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                result = AuthChangeResult.Failed;
                SendFailResponse();
                return false;
            }

            return true;
        }

        private bool ProcessStatusChanges(AuthChangeResult result)
        {
            // Only NoChange gets the "S","2" reply. Any other value from a successful handler
            // call, including Processing, gets "S","0".
            if (result == AuthChangeResult.NoChange)
            {
                Log.InfoLog("No change in authentication status.");
                SendNoChangeResponse();
                
            }
            else
            {
                SendSuccessResponse();
            }
            return true;
        }
        /// <summary>
        /// Acquisition result (error) processing according to Obtain status result
        /// </summary>
        /// <param name="result">Obtain status result</param>
        private void ProcessRequestAuthStatus(AuthChangeResult result)
        {
            // The switch only chooses a log line. Values it does not list log nothing, and every
            // value ends in the same "E","1" reply.
            switch (result)
            {

                case AuthChangeResult.NotExistAuthFile:
                case AuthChangeResult.FailedAccessFile:
                case AuthChangeResult.InvalidAuthFile:
                case AuthChangeResult.InvalidRequest:
                    Log.InfoLog("Failed to access or invalid authentication file.");
                    break;
                case AuthChangeResult.Failed:
                    Log.InfoLog("Authentication status change failed.");
                    break;
            }
            SendFailResponse();
        }
        /// <summary>
        /// Send a success response to the requester
        /// </summary>
        private void SendSuccessResponse()
        {
            Result result = new Result("S", "0");
            sendCommand = MG2CommandUtility.ResponseChangeAuthStatusResultCommand(recvCommand, result);
        }

        private void SendNoChangeResponse()
        {
            Result result = new Result("S", "2");
            sendCommand = MG2CommandUtility.ResponseChangeAuthStatusResultCommand(recvCommand, result);
        }

        /// <summary>
        /// Send a response indicating failure to the requester
        /// </summary>
        protected void SendFailResponse()
        {
            Result result = new Result("E", "1"); // 1：Unexpected error occurred
            sendCommand = MG2CommandUtility.ResponseChangeAuthStatusResultCommand(recvCommand, result);
        }
        /// <summary>
        /// Send a response to requestor indicating duplication detection
        /// </summary>
        protected override void SetDuplicationResponse()
        {
            // The base SendDuplicationResponse sends this reply directly and then disposes the
            // event without running RequestEvent.
            Result result = new Result("E", "8006");
            sendCommand = MG2CommandUtility.ResponseChangeAuthStatusResultCommand(recvCommand, result);
        }
        #endregion //  Private Method

    }
}
