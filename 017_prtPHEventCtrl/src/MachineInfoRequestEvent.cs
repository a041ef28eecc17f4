using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Galtenex.Data.Settings;
using prtDBDataCreator;
using prtDBStatPortMgr.DashBoardStatus.ConvertImp;
using prtPHCommandCreator;
using prtPHEventCtrl;
using prtPHPortMgr;
using prtStatusPortMgr.SearchPrinter;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Event processing for device information new and update registration
    /// </summary>
    public class MachineInfoRequestEvent : OperationRequestEvent
    {
        /// <summary>
        /// Values are the step indexes for ReportProgress and must stay within m_Progress, which is
        /// 2.
        /// </summary>
        private enum AcquisitionProgress
        {
            SearchPrinter = 1,
            GetDashBoardStatus = 2
        }

        private static readonly Dictionary<AcquisitionProgress, string> AcquisitionMessages =
            new Dictionary<AcquisitionProgress, string>()
            {
                {AcquisitionProgress.SearchPrinter, "Searching for printers." },
                { AcquisitionProgress.GetDashBoardStatus,  "Retrieving status."}
            };

        /// <summary>
        ///  Obtaining device information of new and update registration
        /// </summary>
        public override List<Type> DupExecPreventionList
        {
            get
            {
                return new List<Type>() { GetType() };
            }
        }

        /// <summary>
        /// 進捗
        /// </summary>
        protected override int m_Progress { get; } = 2;
       // BG communication event(M2 specification)
        #region constructor
        /// <summary>
        /// Constructor ,Add machine number and connection information
        /// </summary>
        /// <param name="tcpClient">TCP/IP client</param>
        /// <param name="requestCommand">request command</param>
        public MachineInfoRequestEvent(System.Net.Sockets.TcpClient tcpClient, byte[] requestCommand, SearchPrinter.ConnectionInfo cInfo)
            : base(tcpClient, requestCommand, cInfo)
        {
        }
        #endregion
        /// <summary>
        /// Start of event processing
        /// </summary>
        public override void RequestEvent()
        {
            AcquisitionResult acquisitionResult = AcquisitionResult.Processing;
            JsonStatusData jsonStatusData;

            try
            {
                // Search for the device
                if (!SerachMachine(out acquisitionResult ))
                {
                    return;
                }

                // Retrieve device status information
                if (!AcquisitionMachineStatusInfo(out acquisitionResult, out jsonStatusData))
                {
                    return;
                }

                // Processing according to the result of capturing dashboard information
                SendSuccessResponse(jsonStatusData);
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                SendFailResponse();
                return;
            }
        }
        /// <summary>
        /// cancel
        /// </summary>
        public override void Cancel()
        {
            tokenSource.Cancel();
        }

        #region Private Method
        /// <summary>
        /// Search for the device
        /// </summary>
        /// <param name="result">acquisition result</param>
        /// <returns>true: Success, false: Failure</returns>
        private bool SerachMachine(out AcquisitionResult result )
        {
            result = AcquisitionResult.Processing;

            try
            {
                // report progress
                ReportProgress(AcquisitionProgress.SearchPrinter, AcquisitionMessages);


                // check registered model
                if (!RegdDeviceInfo.Instance.IsExistModel(_cInfo.modelName, _cInfo.serialNo))
                {
                    result = AcquisitionResult.NotExistPrinter;
                    Result result2 = new Result("E", "8005");   // No registered machine exists
                    sendCommand = MG2CommandUtility.ResponseMachineInfoResultCommand(recvCommand, result2, null);
                    return false;
                }

                SearchPrinter.SearchResult spResult;
                SearchPrinter sPrinter = new SearchPrinter();

                // The search is run only to validate the connection info; its result object is not
                // used beyond the failure code.
                if (!sPrinter.TrySearch(_cInfo.ipAddress, _cInfo, out spResult))
                {
                    switch (spResult)
                    {
                        case SearchPrinter.SearchResult.NotExistPrinter:
                            result = AcquisitionResult.NotExistPrinter;
                            break;
                        case SearchPrinter.SearchResult.InvalidIpAddress:
                            result = AcquisitionResult.InvalidIpAddress;
                            break;
                        case SearchPrinter.SearchResult.NotExistSerialNo:
                            result = AcquisitionResult.NotExistSerialNo;
                            break;
                        case SearchPrinter.SearchResult.NotExistModelName:
                            result = AcquisitionResult.NotExistModelName;
                            break;
                        case SearchPrinter.SearchResult.NoMachineInfo:
                            result = AcquisitionResult.NoMachineInfo;
                            break;
                        case SearchPrinter.SearchResult.Error:
                            result = AcquisitionResult.Failed;
                            break;
                        default:
                            // Any unknown search result maps to None, which ends up in the 8001
                            // connection error reply.
                            result = AcquisitionResult.None;
                            break;
                    }

                    // Processing according to the dashboard retrieval result (error)
                    ProcessingErrorAcquisitionResult(result);
                    return false;
                }

            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());
                result = AcquisitionResult.Failed;
                SendFailResponse();
                return false;
            }

            return true;
        }
        /// <summary>
        /// Processing according to the dashboard retrieval result (error)
        /// </summary>
        /// <param name="result">Dashboard retrieval result</param>
        private void ProcessingErrorAcquisitionResult(AcquisitionResult result)
        {
            switch (result)
            {
                // These inputs count as a malformed request, so an undefined-command reply is sent
                // in place of a result-coded one.
                case AcquisitionResult.InvalidIpAddress:
                case AcquisitionResult.InvalidAcquisitionInfo:
                case AcquisitionResult.NoMachineInfo:
                    sendCommand = MG2CommandUtility.ResponseUndefinedCommand();
                    break;
                case AcquisitionResult.NotSupportDashBoard:
                    NotSupportDashBoard();
                    break;
                default:
                    // Not-found model, serial or printer and general failures are all reported as
                    // 8001, no connection with the machine.
                    Appendconnctnerr();
                    break;
            }
        }

        /// <summary>
        /// Retrieve device status information
        /// </summary>
        /// <param name="result">acquisition result</param>
        /// <param name="realStatus">Status information to get</param>
        /// <returns>true: Success, false: Failure</returns>
        private bool AcquisitionMachineStatusInfo(out AcquisitionResult result, out JsonStatusData realStatus)
        {
            result = AcquisitionResult.Processing;
            realStatus = null;

            try
            {
                ReportProgress(AcquisitionProgress.GetDashBoardStatus, AcquisitionMessages);

                // Check IP address
                IPAddress ipaddr;
                // The address is parsed again here even though the search already used it, because
                // the dashboard call needs an IPAddress.
                if (!IPAddress.TryParse(_cInfo.ipAddress, out ipaddr))
                {
                    Common.Log.InfoLog("Invalid IP address.【" + _cInfo.serialNo + "】");
                    sendCommand = MG2CommandUtility.ResponseUndefinedCommand();
                    result = AcquisitionResult.InvalidIpAddress;
                    return false;
                }

                // Retrieve device status information

                if (!DashBoardStatusUtility.AcquitionStatusData(ipaddr, _cInfo.modelName, out realStatus))
                {
                    Common.Log.InfoLog("Not Support DashBoard." + "【" + _cInfo.serialNo + "】");
                    NotSupportDashBoard();
                    result = AcquisitionResult.NotSupportDashBoard;
                    return false;
                }

                Common.Log.InfoLog("Acquisition Status from RALTENIAHub:【" + _cInfo.serialNo + "】");
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                SendFailResponse();
                result = AcquisitionResult.Failed;

                return false;
            }

            return true;
        }


        /// <summary>
        /// Send a success response to the requester
        /// </summary>
        private void SendSuccessResponse(JsonStatusData realStatus)
        {
            Result result = new Result("S", "0");
            sendCommand = MG2CommandUtility.ResponseMachineInfoResultCommand(recvCommand, result, realStatus);
        }

        /// <summary>
        /// Send a response indicating failure to the requester
        /// </summary>
        protected void SendFailResponse()
        {
            Result result = new Result("E", "1"); // 1：Unexpected error occurred
            sendCommand = MG2CommandUtility.ResponseMachineInfoResultCommand(recvCommand, result, null);
        }

        /// <summary>
        /// Returns an "8001" error response
        /// </summary>
        protected void Appendconnctnerr()
        {
            Result result = new Result("E", "8001"); // 8001：No connection with machine
            sendCommand = MG2CommandUtility.ResponseMachineInfoResultCommand(recvCommand, result, null);
        }
        /// <summary>
        /// Returns a “8003” error response
        /// </summary>
        protected void NotSupportDashBoard()
        {
            Result result = new Result("E", "8003"); // 8003: DashBoard not supported by the model
            sendCommand = MG2CommandUtility.ResponseMachineInfoResultCommand(recvCommand, result, null);
        }
        /// <summary>
        /// Send a response to requestor indicating duplication detection
        /// </summary>
        protected override void SetDuplicationResponse()
        {
            Result result = new Result("E", "8006");
            sendCommand = MG2CommandUtility.ResponseMachineInfoResultCommand(recvCommand, result, null);
        }

        #endregion //  Private Method
    }
}
