using System;
using System.Threading.Tasks;
using prtPHCommandCreator;
using prtPHEventCtrl;
using prtPHPortMgr;
using prtStatusPortMgr.SearchPrinter;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Event processing related to operation society
    /// </summary>
    public abstract class OperationRequestEvent : BaseRequestEvent
    {
        /// <summary>
        /// Created from the hub's TcpClient and disposed along with the event.
        /// </summary>
        protected Mg2PortOperationAccessor _port;
        protected SearchPrinter.ConnectionInfo _cInfo;
        #region constructor
        /// <summary>
        /// Constructor, add client and data to be sent by event
        /// </summary>
        /// <param name="tcpClient">TCP/IP client</param>
        /// <param name="requestCommand">request command</param>
        protected OperationRequestEvent(System.Net.Sockets.TcpClient tcpClient, byte[] requestCommand, SearchPrinter.ConnectionInfo cInfo)
            : base(requestCommand)
        {
            _port = new Mg2PortOperationAccessor(tcpClient);
            _cInfo = cInfo;
        }
        #endregion

        #region Dispose processing

        /// <summary>
        /// Release processing
        /// </summary>
        public override void Dispose()
        {
            // Disconnect from the client
            _port.Dispose();
           
            base.Dispose();
        }

        #endregion
        /// <summary>
        /// Start of event operation process
        /// </summary>
        public override async Task Run()
        {
            // RequestEvent updates response through ReportProgress, and its Contents is echoed in
            // each processing reply.
            response = new Status();
            try
            {
                // Processing event
                Task processEvent = Task.Run(() => { RequestEvent(); });

                // Check if the processing is complete
                while (!processEvent.IsCompleted)
                {
                    // Wait until the task completes or the timeout elapses
                    if ((await Task.WhenAny(processEvent, Task.Delay(5000))) == processEvent)
                    {
                        break;
                    }

                    // If it takes more than a certain amount of time, make an inquiry
                    Common.Log.InfoLog("Send Processing command: " + response.Contents);

                    // Send processing reception response
                    byte[] recv = MG2CommandUtility.ResponseProcessingCommand(recvCommand, response);
                    _port.Send(recv);
                }

                // Surface any exception raised by the event processing
                await processEvent;

                Common.Log.InfoLog("Send Operation Server Response command.");

                // Send the set event response.
                if (!_port.Send(sendCommand))
                {
                    Common.Log.InfoLog("Failed to send response command.");
                }
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
            }
            finally
            {
                // Notify event end
                IsFinish = true;
            }
        }

        /// <summary>
        /// Send a response to requestor indicating duplication detection
        /// </summary>
        public override void SendDuplicationResponse()
        {
            try
            {
                SetDuplicationResponse();

                // Send the set event response.
                if (!_port.Send(this.sendCommand))
                {
                    Common.Log.InfoLog("Failed to send response command.");
                }
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
            }
            finally
            {
                // A rejected duplicate is disposed straight away, because Run is never called for
                // it.
                Dispose();
            }
        }

        #region Check-in/out related
        /// <summary>
        /// Compare the request event with the current event, if same serial no event is in progress
        /// </summary>
        /// <param name="Event">request event</param>
        /// <returns>true: event occurring 、false: no event occurring</returns>
        public bool IsMatchSerial(OperationRequestEvent Event)
        {
            if (Event?._cInfo == null || _cInfo == null)
            {
                return false;
            }

            // Two events match only when both carry connection info and the serial numbers are
            // equal as strings.
            return Event._cInfo.serialNo == _cInfo.serialNo;
        }

        #endregion
    }
}
