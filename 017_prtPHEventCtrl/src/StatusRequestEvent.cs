using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using prtPHPortMgr;

namespace prtPHEventCtrl
{
    /// <summary>
    /// A request received on the status port.
    /// </summary>
    public abstract class StatusRequestEvent : BaseRequestEvent
    {
        /// <summary>The hub's connection; a notify session takes it over.</summary>
        protected Mg2PortStatusAccessor _port;

        private readonly IPAddress _remoteAddress;

        protected StatusRequestEvent(TcpClient tcpClient, byte[] requestCommand)
            : base(requestCommand)
        {
            _port = new Mg2PortStatusAccessor(tcpClient);
            _remoteAddress = (tcpClient?.Client?.RemoteEndPoint as IPEndPoint)?.Address;
        }

        /// <summary>True when both requests come from the same address</summary>
        public bool IsMatchIPAddress(StatusRequestEvent reqEvent)
        {
            return _remoteAddress != null && _remoteAddress.Equals(reqEvent?._remoteAddress);
        }

        public override async Task Run()
        {
            try
            {
                await Task.Run(() => RequestEvent());
                SendReply();
            }
            finally
            {
                IsFinish = true;
            }
        }

        public override void SendDuplicationResponse()
        {
            try
            {
                SetDuplicationResponse();
                SendReply();
            }
            finally
            {
                Dispose();
            }
        }

        private void SendReply()
        {
            if (!_port.Send(sendCommand))
            {
                Common.Log.InfoLog("Failed to send response command.");
            }
        }

        public override void Dispose()
        {
            _port.Dispose();
            base.Dispose();
        }
    }
}
