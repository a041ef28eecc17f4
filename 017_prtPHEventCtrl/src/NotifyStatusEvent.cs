using System;
using prtPHCommandCreator;
using prtPHPortMgr;
using System.Threading;
namespace prtPHEventCtrl
{
    /// <summary>
    /// Status notification event processing
    /// </summary>
    public class NotifyStatusEvent : IDisposable
    {
        /// <summary>
        /// Keep-alives go out every 5000 ms; a failed send, a failed receive or a NAK/TIMEOUT reply
        /// on any of them ends the session.
        /// </summary>
        private const int KEEP_ALIVE_INTERVAL = 5 * 1000; // millisecond

        /// <summary>
        /// status notification communication class
        /// </summary>
        private Mg2PortStatusAccessor _mg2PortStatusAccessor;
        /// <summary>
        /// Keep-alive periodic execution class (periodic monitoring of active response)
        /// </summary>
        private KeepAliveTimerManager _keepAliveTimerMgr;

        /// <summary>
        /// Wait for the response of active confirmation and status notification on the print side
        /// </summary>
        private Thread _notifyAliveRecvThread;

        /// <summary>
        /// Whether reception continues
        /// </summary>
        private bool _isRecv = true;
        /// <summary>
        /// Locking object
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Command settings
        /// </summary>
        private readonly Commands _commandSettings;

        /// <summary>
        /// Both the timer and the receive thread start here, so the object is live as soon as
        /// construction returns.
        /// </summary>
        public NotifyStatusEvent(Mg2PortStatusAccessor mg2PortStatusAccessor, Commands commands = null)
        {
            // Save client information
            this._mg2PortStatusAccessor = mg2PortStatusAccessor;
            _commandSettings = commands;

            // Start status monitoring (periodic execution of activity check)
            _keepAliveTimerMgr = new KeepAliveTimerManager(KEEP_ALIVE_INTERVAL, SendKeepAlive);
            _keepAliveTimerMgr.Start();

            // Start the event status notification reception and activity check response reception loop
            _notifyAliveRecvThread = new Thread(StartRecvLoop);
            // As a background thread it never keeps the process alive at shutdown.
            _notifyAliveRecvThread.IsBackground = true;
            _notifyAliveRecvThread.Start();
        }

        /// <summary>
        /// target machine event
        /// </summary>
        /// <param name="notify">notification name</param>
        /// <param name="notifyStatusCommand">status notification command</param>
        public void SendStatusNotify(string notify, byte[] notifyStatusCommand)
        {
            // Once the session has faulted, notifications are dropped without logging.
            if (!_isRecv)
            {
                return;
            }

            try
            {
                Common.Log.InfoLog("Send Status Notify command.【" + notify + "】");

                // send
                lock (_lockObject)
                {
                    if (!_mg2PortStatusAccessor.Send(notifyStatusCommand))
                    {
                        throw new StatusNotificationException("Failed to send Status Notify command.");
                    }

                    // receive
                    byte[] buf;
                    RecvResult recvResult;

                    if (!_mg2PortStatusAccessor.Receive(out buf, out recvResult))
                    {
                        throw new StatusNotificationException("Failed to receive Status Notify response.");
                    }

                    // Only NAK and TIMEOUT count as failures; any other reply type is accepted.
                    switch (MG2CommandUtility.GetDataType(buf))
                    {
                        // NAK or TIMEOUT
                        case MG2CommandFormat.DataType.NAK:
                        case MG2CommandFormat.DataType.TIMEOUT:
                            throw new StatusNotificationException("Received Nak in response to Status Notify.");
                    }
                }
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                // Any failure tears down the whole session, not just this notification.
                FaultConReturnPro();
            }
        }

        /// <summary>
        /// Send and receive confirmation command to confirm the status notification of the printing (no response is returned within the prescribed time interval）
        /// </summary>
        /// <param name="e"></param>
        private void SendKeepAlive(byte[] e)
        {
            if (!_isRecv)
            {
                return;
            }

            try
            {
                // Shares the lock with status notifications so this reply cannot be taken as a
                // notification reply.
                lock (_lockObject)
                {
                    // send
                    if (!_mg2PortStatusAccessor.Send(e))
                    {
                        throw new StatusNotificationException("Failed to send Keep Alive command.");
                    }

                    // receive
                    byte[] buf;
                    RecvResult recvResult;

                    if (!_mg2PortStatusAccessor.Receive(out buf, out recvResult))
                    {
                        throw new StatusNotificationException("Failed to receive Keep Alive response.");
                    }

                    switch (MG2CommandUtility.GetDataType(buf))
                    {
                        // NAK or TIMEOUT
                        case MG2CommandFormat.DataType.NAK:
                        case MG2CommandFormat.DataType.TIMEOUT:
                            throw new StatusNotificationException("Received Nak in response to Keep Alive.");
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());
                FaultConReturnPro();
            }
        }

        /// <summary>
        /// Keep Alive command timer stop processing
        /// After stopping the timer, a periodic command for checking event occurrence confirmation will not be issued.
        /// </summary>
        /// <returns>true: Stop success, false: Stop failure</returns>
        public bool StopSendKeepAliveTimer()
        {
            try
            {
                _keepAliveTimerMgr.Stop();
                return true;
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());

                return false;
            }
        }

        /// <summary>
        /// Reception status notification thread message reception end <br />
        /// If an error occurs during communication with the printing agency, it will be called inside this class after sending the error response.
        /// </summary>
        /// <returns>true: Stop success, false: Stop failure</returns>
        public bool StoptSendStatusNotify()
        {
            try
            {
                Common.Log.InfoLog("Stop send status notify.");
                // Only clears the flag; the receive loop notices it on its next pass, which takes
                // up to about 100 ms.
                _isRecv = false;

                return true;
            }
            catch (Exception e)
            {
                Common.Log.InfoLog(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// The join waits at most 1000 ms, so Dispose can return while the thread is still running.
        /// </summary>
        public void Dispose()
        {
            // Stop the Keep Alive timer
            _keepAliveTimerMgr.Dispose();

            // Stop status notification port
            _mg2PortStatusAccessor.Dispose();

            // Status notification receive thread termination
            _notifyAliveRecvThread?.Join(1000);
        }
        /// <summary>
        /// Wait for the response of event / Keep Alive, and issue input processing according to the presence and content of the response
        /// </summary>
        private void StartRecvLoop()
        {
            // The lock is held only for a single receive, so senders can get in between passes.
            while (_isRecv)
            {
                try
                {
                    // Receive the message event / response
                    lock (_lockObject)
                    {
                        byte[] buf;
                        RecvResult recvResult;

                        if (!_mg2PortStatusAccessor.Receive(out buf, out recvResult))
                        {
                            // No response (no command with event notification periodically executed within the specified time） 
                            // At this point, the cause may be that some processing is in progress on the printer side, so no response will be returned for a while.
                            // The loop then pauses 100 ms below with the lock released, so that
                            // keep-alives and notifications get their turn.
                            if (recvResult != RecvResult.NoResponse)
                            {
                                throw new StatusNotificationException("Receive failed.");
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Common.Log.InfoLog(e.ToString());
                    FaultConReturnPro();
                    break;
                }

                // Delay the next check
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Stop flags and the timer first so no new traffic starts while the port is being
        /// disposed, then remove from the manager. This can be reached twice (from a sender and
        /// from the loop), calling Dispose and DeleteSession again.
        /// </summary>
        private void FaultConReturnPro()
        {
            StoptSendStatusNotify();
            StopSendKeepAliveTimer();
            Dispose();
            PHStatusEventManager.GetInstance().DeleteSession(this);
        }

        /// <summary>
        /// Obtain status notification status from the status notification request command (IPC communication parameter acquisition )
        /// </summary>
        /// <param name="type">notification command type</param>
        /// <returns>true: Notification request, false: No notification request</returns>
        public bool IsNotifyEnabled(NotifyCommandType type)
        {
            // An unknown command type is always treated as disabled, even without command
            // settings.
            if (!NotifyCommandName.TryGetEntry(type, out string key, out bool defaultValue))
            {
                return false;
            }

            // If the command settings are empty, use the default value.
            if (_commandSettings == null)
            {
                return defaultValue;
            }

            // Once settings are given, the defaults no longer apply; the result depends only on
            // IsEnabled.
            return _commandSettings.IsEnabled(key);
        }
    }

    /// <summary>
    /// Exception class for event notification processing
    /// </summary>
    public class StatusNotificationException : Exception
    {
        public StatusNotificationException(string message)
            : base(message)
        {
        }
    }
}
