using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using prtDBDataCreator;
using prtPHCommandCreator;
using prtStatusPortMgr.SearchPrinter;
using static prtPHEventCtrl.PHOperationEventManager;

namespace prtPHEventCtrl
{
    /// <summary>
    /// ACT_machine_register: RALTENIA Up's window registers or deletes the printer; one of these
    /// runs at a time for a serial.
    /// </summary>
    public abstract class PrinterRegistrationRequestEvent : OperationRequestEvent
    {
        private enum RegistrationProgress
        {
            Request = 1
        }

        private static readonly Dictionary<RegistrationProgress, string> RegistrationMessages =
            new Dictionary<RegistrationProgress, string> { { RegistrationProgress.Request, "Updating registered printers." } };

        public override List<Type> DupExecPreventionList => new List<Type> { typeof(PrinterRegisterRequestEvent), typeof(PrinterUnregisterRequestEvent) };

        protected override int m_Progress { get; } = 1;

        protected PrinterRegistrationRequestEvent(TcpClient tcpClient, byte[] requestCommand, SearchPrinter.ConnectionInfo cInfo)
            : base(tcpClient, requestCommand, cInfo)
        {
        }

        public override void RequestEvent()
        {
            try
            {
                ReportProgress(RegistrationProgress.Request, RegistrationMessages);
                sendCommand = Process();
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                sendCommand = Reply(new Result("E", ResultCodes.Failed), null);
            }
        }

        /// <summary>Calls the window's handler and returns the reply frame.</summary>
        protected abstract byte[] Process();

        protected abstract byte[] Reply(Result result, JsonStatusData status);

        public override void Cancel()
        {
            tokenSource.Cancel();
        }

        protected override void SetDuplicationResponse()
        {
            sendCommand = Reply(new Result("E", ResultCodes.DuplicateRequest), null);
        }
    }

    /// <summary>
    /// Register.On: the reply carries the printer's status once it is registered.
    /// </summary>
    public class PrinterRegisterRequestEvent : PrinterRegistrationRequestEvent
    {
        private readonly AddPrinterFromRALTENIAHubHandler _onRegister;

        public PrinterRegisterRequestEvent(TcpClient tcpClient, byte[] requestCommand, SearchPrinter.ConnectionInfo cInfo, AddPrinterFromRALTENIAHubHandler onProcessed)
            : base(tcpClient, requestCommand, cInfo)
        {
            _onRegister = onProcessed;
        }

        protected override byte[] Process()
        {
            _onRegister(_cInfo, out RegisterResult result);
            switch (result)
            {
                case RegisterResult.NoError:
                    JsonStatusData status = null;
                    if (IPAddress.TryParse(_cInfo.ipAddress, out IPAddress address))
                    {
                        DashBoardStatusUtility.AcquitionStatusData(address, _cInfo.modelName, out status);
                    }
                    return Reply(new Result("S", ResultCodes.Completed), status);
                case RegisterResult.ExceedMaxPrinterCount:
                    return Reply(new Result("E", ResultCodes.RegistrationLimitExceeded), null);
                case RegisterResult.UnsupportModel:
                    return Reply(new Result("E", ResultCodes.UnsupportedMachine), null);
                case RegisterResult.DuplicatePrinter:
                    return Reply(new Result("E", ResultCodes.AlreadyRegistered), null);
                default:
                    return Reply(new Result("E", ResultCodes.Failed), null);
            }
        }

        protected override byte[] Reply(Result result, JsonStatusData status)
        {
            return MG2CommandUtility.ResponseMachineRegisterResultCommand(recvCommand, result, status);
        }
    }

    /// <summary>
    /// Register.On false: the printer is deleted.
    /// </summary>
    public class PrinterUnregisterRequestEvent : PrinterRegistrationRequestEvent
    {
        private readonly DeletePrinterFromRALTENIAHubHandler _onUnregister;

        public PrinterUnregisterRequestEvent(TcpClient tcpClient, byte[] requestCommand, SearchPrinter.ConnectionInfo cInfo, DeletePrinterFromRALTENIAHubHandler onProcessed)
            : base(tcpClient, requestCommand, cInfo)
        {
            _onUnregister = onProcessed;
        }

        protected override byte[] Process()
        {
            _onUnregister(_cInfo, out UnregisterResult result);
            switch (result)
            {
                case UnregisterResult.NoError:
                    return Reply(new Result("S", ResultCodes.Completed), null);
                case UnregisterResult.TargetNotExist:
                    return Reply(new Result("E", ResultCodes.NotRegistered), null);
                default:
                    return Reply(new Result("E", ResultCodes.Failed), null);
            }
        }

        protected override byte[] Reply(Result result, JsonStatusData status)
        {
            return MG2CommandUtility.ResponseMachineUnregisterResultCommand(recvCommand, result, status);
        }
    }
}
