using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace prtPHPortMgr
{
    /// <summary>
    /// TCP server of one hub port; it listens on the given address, on loopback when none is given.
    /// </summary>
    public abstract class Mg2PortServer : IDisposable
    {
        private readonly IPAddress _address;
        private readonly int _port;
        private TcpListener _listener;

        /// <summary>Time to wait for a request after a client connects (ms)</summary>
        public int ReceiveTimeout { get; set; } = 10000;

        protected Mg2PortServer(IPAddress address, int port)
        {
            _address = address ?? IPAddress.Loopback;
            _port = port;
        }

        public void Initialize()
        {
            _listener = new TcpListener(_address, _port);
            _listener.Start();
        }

        /// <summary>
        /// Waits for the next client; cancelling stops the listener and throws OperationCanceledException.
        /// </summary>
        public async Task<TcpClient> AcceptAsync(CancellationToken cancellationToken)
        {
            using (cancellationToken.Register(Stop))
            {
                try
                {
                    return await _listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception) when (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }
        }

        public bool Receive(TcpClient client, out byte[] data, out RecvResult result)
        {
            return Mg2Frame.Receive(client, ReceiveTimeout, out data, out result);
        }

        public bool Send(TcpClient client, byte[] data)
        {
            return Mg2Frame.Send(client, data);
        }

        public void Stop()
        {
            _listener?.Stop();
        }

        public void Close()
        {
            Stop();
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>Server of the operation port (PortSettings MG2OperationPortNo)</summary>
    public class Mg2PortOperationServer : Mg2PortServer
    {
        public Mg2PortOperationServer(IPAddress address, int port) : base(address, port)
        {
        }
    }

    /// <summary>Server of the status port (PortSettings MG2StatusPortNo)</summary>
    public class Mg2PortStatusServer : Mg2PortServer
    {
        public Mg2PortStatusServer(IPAddress address, int port) : base(address, port)
        {
        }
    }

    /// <summary>
    /// One accepted hub connection; Dispose closes it.
    /// </summary>
    public abstract class Mg2PortAccessor : IDisposable
    {
        private readonly TcpClient _client;

        /// <summary>Time to wait for the hub's answer (ms)</summary>
        public int ReceiveTimeout { get; set; } = 2000;

        protected Mg2PortAccessor(TcpClient client)
        {
            _client = client;
        }

        public bool Send(byte[] data)
        {
            return Mg2Frame.Send(_client, data);
        }

        public bool Receive(out byte[] data, out RecvResult result)
        {
            return Mg2Frame.Receive(_client, ReceiveTimeout, out data, out result);
        }

        public void Dispose()
        {
            _client?.Close();
        }
    }

    /// <summary>Connection of an operation request</summary>
    public class Mg2PortOperationAccessor : Mg2PortAccessor
    {
        public Mg2PortOperationAccessor(TcpClient client) : base(client)
        {
        }
    }

    /// <summary>Connection of a status session</summary>
    public class Mg2PortStatusAccessor : Mg2PortAccessor
    {
        public Mg2PortStatusAccessor(TcpClient client) : base(client)
        {
        }
    }
}
