/*
 * Handles a request to show a screen on a target machine. The data part of the received command is
 * decoded as ASCII JSON into a ShowScreenRequest, and its screen type, serial number and model
 * name are passed to a handler given at construction. RequestEvent runs inside the base class's
 * Run task, and every path through it leaves a reply in sendCommand. Run sends that reply once
 * RequestEvent returns, and sends processing replies every 5 seconds while it is still running.
 * Success builds "S","0", and every failure path here builds "E","1".
 */
using System;
using System.Collections.Generic;
using prtPHCommandCreator;
using prtPHEventCtrl;
using prtPHPortMgr;
using prtStatusPortMgr.SearchPrinter;
using static prtPHEventCtrl.PHOperationEventManager;
using System.Text;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Event processing for screen transition (Copy adjustment notification)
    /// </summary>
    public class ShowScreenRequestEvent : OperationRequestEvent
    {
        /// <summary>
        /// 画面遷移進捗
        /// </summary>
        private enum ShowScreenProgress
        {
            ShowScreen = 1
        }

        /// <summary>
        /// Message for the single progress step, passed with that step to ReportProgress at the
        /// start of ProcessShowScreen.
        /// </summary>
        private static readonly Dictionary<ShowScreenProgress, string> ShowScreenMessages =
            new Dictionary<ShowScreenProgress, string>
            {
                { ShowScreenProgress.ShowScreen, "Show screen." }
            };

        /// <summary>
        /// Handler that carries out the screen change. It returns false on failure and reports a
        /// ShowScreenResult through its out parameter. It may be null, in which case
        /// ProcessShowScreen replies with a failure instead of calling it.
        /// </summary>
        private readonly ShowScreenFromRALTENIAHubHandler _onShowScreen;

        /// <summary>
        /// Processing to prevent duplicate execution of Event
        /// </summary>
        public override List<Type> DupExecPreventionList
        {
            get
            {
                // A new list holding only this instance's runtime type, so only events of the same
                // type are named for duplicate prevention.
                return new List<Type>() { GetType() };
            }
        }

        /// <summary>
        /// Progress
        /// </summary>
        protected override int m_Progress { get; } = 3;

        /// <summary>
        /// Constructor
        /// </summary>
        public ShowScreenRequestEvent(
            System.Net.Sockets.TcpClient tcpClient,
            byte[] requestCommand,
            SearchPrinter.ConnectionInfo cInfo,
            ShowScreenFromRALTENIAHubHandler onProcessed)
            : base(tcpClient, requestCommand, cInfo)
        {
            // Stored without a null check; the check happens on every request inside
            // ProcessShowScreen.
            _onShowScreen = onProcessed;
        }

        public override void RequestEvent()
        {
            // ProcessShowScreen fills this, but only its bool return decides what happens next
            // here.
            ShowScreenResult result = ShowScreenResult.Processing;

            try
            {
                // 1) Show screen based on request
                if (!ProcessShowScreen(out result))
                {
                    // ProcessShowScreen has already put a failure reply in sendCommand; returning
                    // here keeps the success reply from overwriting it.
                    return;
                }

                // 2) Success
                SendSuccessResponse();
                return;
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                // Catches exceptions raised outside ProcessShowScreen's own try, so Run still has
                // a reply to send.
                SendFailResponse();
                return;
            }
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
        /// Runs the steps in order: decode the request, read the screen type, read the target
        /// machine, check the handler, call the handler. It stops at the first failure and sets a
        /// failure reply before returning false, so the caller only has to add the success reply.
        /// </summary>
        private bool ProcessShowScreen(out ShowScreenResult result)
        {
            result = ShowScreenResult.Processing;

            try
            {
                ReportProgress(ShowScreenProgress.ShowScreen, ShowScreenMessages);

                ShowScreenRequest request;
                // TryGetShowScreenRequest only logs. The failure reply for a bad payload is set
                // here.
                if (!TryGetShowScreenRequest(out request))
                {
                    Common.Log.InfoLog("Invalid show screen request.");
                    result = ShowScreenResult.InvalidParameter;
                    SendFailResponse();
                    return false;
                }

                // デリゲートから取る場合のため、処理・校正以外も共通で取得
                string screenType, serialNo, modelName;
                // A missing screen type is reported as InvalidParameter, the same as an
                // undecodable request.
                if (!request.GetScreenType(out screenType))
                {
                    Common.Log.InfoLog("Screen type is empty.");
                    result = ShowScreenResult.InvalidParameter;
                    SendFailResponse();
                    return false;
                }

                if (!request.GetTargetMachine(out serialNo, out modelName))
                {
                    Common.Log.InfoLog("Target machine is empty.");
                    result = ShowScreenResult.InvalidParameter;
                    SendFailResponse();
                    return false;
                }

                // Call delegate to Retrieve from branch or update the copy screen
                if (_onShowScreen == null)
                {
                    Common.Log.InfoLog("ShowScreen handler is null.");
                    result = ShowScreenResult.Failed;
                    SendFailResponse(result);
                    return false;
                }

                // The handler's out value replaces result. On false it selects the failure reply;
                // on true RequestEvent sends "S","0" whatever value the handler reported.
                if (!_onShowScreen(screenType, serialNo, modelName, out result))
                {
                    Common.Log.InfoLog("Failed to show screen. ScreenType=" + screenType + ", Serial=" + serialNo);
                    SendFailResponse(result);
                    return false;
                }
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                result = ShowScreenResult.Failed;
                SendFailResponse();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false with request left null on every failure path. It sets no reply, and any
        /// exception is logged and turned into false.
        /// </summary>
        private bool TryGetShowScreenRequest(out ShowScreenRequest request)
        {
            request = null;

            try
            {
                byte[] sectorBytes;
                // Takes the payload out of the received command; without it there is nothing to
                // deserialize.
                if (!MG2CommandUtility.ExtractDataPart(recvCommand, out sectorBytes))
                {
                    Common.Log.InfoLog("ShowScreen ExtractDataPart failed.");
                    return false;
                }

                // Decoded as ASCII, so bytes outside ASCII come out as '?' characters before
                // deserialization.
                string json = Encoding.ASCII.GetString(sectorBytes);
                Common.Log.InfoLog("ShowScreen request json = " + json);

                ShowScreenRequest deserialized;
                if (!JsonData<prtPHCommandCreator.ShowScreenReqParam>
                        .Deserialize<ShowScreenRequest>(json, out deserialized))
                {
                    Common.Log.InfoLog("ShowScreenRequest deserialize failed.");
                    return false;
                }

                // Deserialize can report success and still yield null, for example for a JSON
                // literal null, so this is checked separately.
                if (deserialized == null)
                {
                    Common.Log.InfoLog("ShowScreenRequest is null.");
                    return false;
                }

                // Even a well-formed body is refused if its header does not pass IsHeaderValid.
                // The header fields are logged with null-conditional access because HEADER itself
                // may be null.
                if (!deserialized.IsHeaderValid())
                {
                    Common.Log.InfoLog(
                        "ShowScreenRequest header invalid. Id=" + deserialized.HEADER?.Id +
                        ", Cmd=" + deserialized.HEADER?.Cmd +
                        ", Seq=" + deserialized.HEADER?.Seq +
                        ", Res=" + deserialized.HEADER?.Res);
                    return false;
                }

                request = deserialized;
                return true;
            }
            catch (Exception e)
            {
                Common.Log.InfoLog("TryGetShowScreenRequest exception: " + e.ToString());
                return false;
            }
        }

        private void SendSuccessResponse()
        {
            Result result = new Result("S", "0");
            sendCommand = MG2CommandUtility
                .ResponseShowScreenResultCommand(recvCommand, result);
        }

        private void SendFailResponse()
        {
            Result result = new Result("E", "1");
            sendCommand = MG2CommandUtility
                .ResponseShowScreenResultCommand(recvCommand, result);
        }

        /// <summary>
        /// Each branch builds the same "E","1" result, so the requester sees one error code
        /// whatever the ShowScreenResult is.
        /// </summary>
        private void SendFailResponse(ShowScreenResult screenResult)
        {
            Result result;
            switch (screenResult)
            {
                case ShowScreenResult.InvalidParameter:
                    result = new Result("E", "1");
                    break;
                case ShowScreenResult.UnsupportedScreen:
                    result = new Result("E", "1");
                    break;
                default:
                    result = new Result("E", "1");
                    break;
            }

            sendCommand = MG2CommandUtility
                .ResponseShowScreenResultCommand(recvCommand, result);
        }

        /// <summary>
        /// Send a response to requestor indicating duplication detection
        /// </summary>
        protected override void SetDuplicationResponse()
        {
            // The base SendDuplicationResponse calls this, sends sendCommand and then disposes the
            // event, so RequestEvent is not involved.
            Result result = new Result("E", "8006");
            sendCommand = MG2CommandUtility.ResponseShowScreenResultCommand(recvCommand, result);
        }

        /// <summary>
        /// Returns an error response
        /// </summary>
        protected void Appendconnctnerr()
        {
            Result result = new Result("E", "1");
            sendCommand = MG2CommandUtility
                .ResponseShowScreenResultCommand(recvCommand, result);
        }
        #endregion
        
    }
}
