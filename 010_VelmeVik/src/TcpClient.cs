/*
 * Wraps a TCP socket to one fixed IPv4 endpoint and exchanges raw byte blocks through Connect,
 * Send, Receive and Dispose. The socket field being non-null is what counts as open, and Close
 * sets it back to null. A lock orders sends with each other and with the check Receive makes after
 * a read.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace VelmeVik
{
    public class TcpClient
    {
        private Socket? mySocket;
        private readonly object syncLock = new(); //定义同步锁

        public readonly IPEndPoint ipEndPoint;
        public bool IsClosed
        {
            get { return mySocket == null; }
        }

        public bool IsConnected
        {
            get { return mySocket?.Connected == true; }
        }

        private bool isOpenNoticePort;
        public bool IsOpenNoticePort
        {
            get { return isOpenNoticePort; }
            set { isOpenNoticePort = value; }
        }

        public TcpClient(IPAddress addr, int port)
        {
            ipEndPoint = new(addr, port);
        }
        
        public bool Connect()
        {
            try
            {
                // A new socket is created on every call. If connecting fails, that unconnected
                // socket stays in the field, so IsClosed is false while IsConnected is false.
                mySocket = new(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                mySocket.Connect(ipEndPoint);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int Send(byte[] bytes)
        {
            int result = -1;
            try
            {
                if (!IsClosed)
                {
                    lock (syncLock)
                    {
                        // The lock lets only one send run at a time. The result is the number of
                        // bytes the socket accepted, and it is -1 when there is no socket or an
                        // error occurs.
                        result = mySocket?.Send(bytes, bytes.Length, SocketFlags.None) ?? -1;
                    }
                }
                return result;
            }
            catch
            {
                return -1;
            }
        }

        public int Receive(out byte[] buffer)
        {
            int result = -1;
            // At most 1024 bytes are read per call, so a caller must call again to read larger
            // messages.
            buffer = new byte[1024];
            try
            {
                // The blocking read is done outside the lock so that Send is not held up.
                // Afterwards, IsClosed is checked under the lock so that a read cut short by
                // disposal reports -1 instead of a byte count. A result of 0 means the remote side
                // closed the connection.
                result = mySocket?.Receive(buffer, 0, buffer.Length, SocketFlags.None) ?? -1;
                lock (syncLock)
                {
                    if (IsClosed)
                    {
                        return -1;
                    }
                }

                return result;
            }
            catch
            {
                return -1;
            }
        }

        private void Close()
        {
            try
            {
                // Shutdown is attempted only on a connected socket, and a SocketException from it
                // is ignored. The finally block then always closes the socket and clears the
                // field.
                if (mySocket?.Connected == true)
                {
                    mySocket.Shutdown(SocketShutdown.Both);
                }
            }
            catch (SocketException)
            {
            }
            finally
            {
                mySocket?.Close();
                mySocket = null;
            }
        }

        public virtual void Dispose()
        {
            Close();
        }
    }
}
