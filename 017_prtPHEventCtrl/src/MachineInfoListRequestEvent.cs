using System;
using System.Collections.Generic;
using Galtenex.Data.Settings;
using prtPHCommandCreator;
using prtPHEventCtrl;
using prtPHPortMgr;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Event processing for a list of device information acquired registration
    /// </summary>
    public class MachineInfoListRequestEvent : OperationRequestEvent
    {
        /// <summary>
        /// The numeric value is the step index passed to ReportProgress; m_Progress is the total
        /// step count, so adding a step means raising m_Progress too.
        /// </summary>
        private enum AcquisitionProgress
        {
            GetRegisteredMachine = 1
        }

        private static readonly Dictionary<AcquisitionProgress, string> AcquisitionMessages =
            new Dictionary<AcquisitionProgress, string>()
            {
                { AcquisitionProgress.GetRegisteredMachine , "Retrieving registered machine information." }
            };

        /// <summary>
        ///  Getting a list of device information acquired registration
        /// </summary>
        public override List<Type> DupExecPreventionList
        {
            get
            {
                // Only another event of this same type counts as a duplicate, so this request may
                // run alongside other request kinds.
                return new List<Type>() { GetType() };
            }
        }

        /// <summary>
        /// 進捗
        /// </summary>
        protected override int m_Progress { get; } = 1;

        /// <summary>
        /// No connection info is passed, so _cInfo stays null and IsMatchSerial always returns
        /// false for this event.
        /// </summary>
        public MachineInfoListRequestEvent(System.Net.Sockets.TcpClient tcpClient, byte[] requestCommand)
            : base(tcpClient, requestCommand, null)
        {
        }
        /// <summary>
        /// Event Handling Process Start
        /// </summary>
        public override void RequestEvent()
        {
            GetRegisteredMachineResult getResult = GetRegisteredMachineResult.Processing;
            DeviceRegisterList deviceRegisterList;

            // Every path must leave sendCommand set, because the base Run sends it once
            // RequestEvent returns.
            try
            {
                // Obtain registered machine information
                if (!GetRegisteredMachine(out getResult, out deviceRegisterList))
                {
                    // GetRegisteredMachine has already set the failure response before returning
                    // false.
                    return;
                }

                // Process response according to the result of retrieving machine information
                HandleAcquisitionResult(getResult, deviceRegisterList);
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                SendFailResponse();
                return;
            }
        }

        /// <summary>
        /// Processing cancellation
        /// </summary>
        public override void Cancel()
        {
            tokenSource.Cancel();
        }
        #region Private Method

        /// <summary>
        /// Obtain registered machine information
        /// </summary>
        /// <param name="result">Result of obtaining registered device information</param>
        /// <param name="deviceRegisterList">Registered device information</param>
        /// <returns>true: Success, false: Failure</returns>
        private bool GetRegisteredMachine(out GetRegisteredMachineResult result, out DeviceRegisterList deviceRegisterList)
        {
            result = GetRegisteredMachineResult.Processing;
            deviceRegisterList = new DeviceRegisterList();

            try
            {
                ReportProgress(AcquisitionProgress.GetRegisteredMachine, AcquisitionMessages);

                // A null list is accepted here and reported as "no registered machine", not as an
                // error.
                deviceRegisterList = RegdDeviceInfo.Instance.GetDeviceRegisterList();


                Common.Log.InfoLog("Completed to get registered machine information.");
                // A null list or an empty device list both give the "S"/"1" reply, which is a
                // success code, not an error.
                if (deviceRegisterList == null || deviceRegisterList.Devices.Count == 0)
                {
                    result = GetRegisteredMachineResult.NoRegisteredMachine;
                }
                else
                {
                    result = GetRegisteredMachineResult.Success;
                }
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                // The response is set here, so the caller just returns without sending anything
                // more.
                SendFailResponse();
                result = GetRegisteredMachineResult.Failed;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Process response according to the result of retrieving machine information
        /// </summary>
        /// <param name="getResult">registration machine information acquisition result</param>
        /// <param name="deviceRegisterList">registered machine information</param>
        private void HandleAcquisitionResult(GetRegisteredMachineResult getResult, DeviceRegisterList deviceRegisterList)
        {
            switch (getResult)
            {
                case GetRegisteredMachineResult.Success:
                    SendSuccessResponse(deviceRegisterList);
                    break;
                case GetRegisteredMachineResult.NoRegisteredMachine:
                    SendNoMachineResponse(deviceRegisterList);
                    break;
                // Processing and Failed both fall through to the generic error reply.
                default:
                    SendFailResponse();
                    break;
            }
        }
        /// <summary>
        /// Send a success response to the requester
        /// </summary>
        private void SendSuccessResponse(DeviceRegisterList deviceRegisterList)
        {
            Result result = new Result("S", "0");
            sendCommand = MG2CommandUtility.ResponseMachineInfoListResultCommand(recvCommand, result, deviceRegisterList);
        }

        /// <summary>
        /// Send a response to the requester indicating that there is no machine
        /// </summary>
        private void SendNoMachineResponse(DeviceRegisterList deviceRegisterList)
        {
            // An empty registry is answered as success with code "1", so the requester can tell it
            // apart from a failure.
            Result result = new Result("S", "1"); // No matching machine is regularly exist
            sendCommand = MG2CommandUtility.ResponseMachineInfoListResultCommand(recvCommand, result, deviceRegisterList);
        }

        /// <summary>
        /// Send a response indicating failure to the requester
        /// </summary>
        protected void SendFailResponse()
        {
            Result result = new Result("E", "1"); // 1：Unexpected error occurred
            // The failure reply carries no device list, so the command builder is given null.
            sendCommand = MG2CommandUtility.ResponseMachineInfoListResultCommand(recvCommand, result, null);
        }
        /// <summary>
        /// Send a response to requestor indicating duplication detection
        /// </summary>
        protected override void SetDuplicationResponse()
        {
            // 8006 is the code shared by every request type for a duplicate running request.
            Result result = new Result("E", "8006");
            sendCommand = MG2CommandUtility.ResponseMachineInfoListResultCommand(recvCommand, result, null);
        }
        #endregion //  Private Method

    }
}
