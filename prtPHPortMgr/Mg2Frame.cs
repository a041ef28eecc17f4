using System;
using System.IO;
using System.Net.Sockets;
using Galtenex.Common;
using prtPHCommandCreator;

namespace prtPHPortMgr
{
    /// <summary>
    /// Outcome of a receive
    /// </summary>
    public enum RecvResult
    {
        /// <summary>A whole frame with a good checksum</summary>
        Success,
        /// <summary>Nothing arrived in time</summary>
        NoResponse,
        /// <summary>The frame stopped short of its length; what arrived is handed on</summary>
        TimeOut,
        /// <summary>The peer closed the connection or the socket failed</summary>
        Disconnect,
        /// <summary>The checksum did not match; the frame was answered with NAK</summary>
        InvalidData,
    }

    /// <summary>
    /// Reads and writes MG2 frames on a connection.
    /// </summary>
    internal static class Mg2Frame
    {
        /// <summary>Longest pause allowed inside one frame (ms)</summary>
        private const int InFrameTimeout = 1000;

        internal static bool Send(TcpClient client, byte[] data)
        {
            if (client == null || data == null)
            {
                return false;
            }

            try
            {
                client.GetStream().Write(data, 0, data.Length);
                return true;
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Waits up to timeout ms for a frame and reads it by its length field (16-byte header, body,
        /// checksum).
        /// </summary>
        internal static bool Receive(TcpClient client, int timeout, out byte[] data, out RecvResult result)
        {
            data = null;
            try
            {
                var socket = client.Client;
                var frame = new MemoryStream();
                var chunk = new byte[4096];
                long need = MG2CommandFormat.HeaderSize + 1;
                while (frame.Length < need)
                {
                    if (!socket.Poll((frame.Length == 0 ? timeout : InFrameTimeout) * 1000, SelectMode.SelectRead))
                    {
                        break;
                    }

                    int read = socket.Receive(chunk, (int)Math.Min(chunk.Length, need - frame.Length), SocketFlags.None);
                    if (read == 0)
                    {
                        result = RecvResult.Disconnect;
                        return false;
                    }

                    frame.Write(chunk, 0, read);
                    if (frame.Length >= 5)
                    {
                        byte[] head = frame.GetBuffer();
                        long size = ((long)head[1] << 24) | ((long)head[2] << 16) | ((long)head[3] << 8) | head[4];
                        need = MG2CommandFormat.HeaderSize + size + 1;
                    }
                }

                if (frame.Length == 0)
                {
                    result = RecvResult.NoResponse;
                    return false;
                }

                data = frame.ToArray();
                if (data.Length < need)
                {
                    result = RecvResult.TimeOut;
                    return true;
                }

                int sum = 0;
                for (int i = MG2CommandFormat.HeaderSize; i < data.Length - 1; i++)
                {
                    sum += data[i];
                }

                if ((byte)sum != data[data.Length - 1])
                {
                    Log.InfoLog("Checksum error. Send Nak.");
                    Send(client, new MG2CommandCreator().ResponseNakCommand());
                    result = RecvResult.InvalidData;
                    return false;
                }

                result = RecvResult.Success;
                return true;
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                result = RecvResult.Disconnect;
                return false;
            }
        }
    }
}
