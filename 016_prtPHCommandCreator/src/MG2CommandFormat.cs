using System;

namespace prtPHCommandCreator
{
    /// <summary>
    /// MG2 frame templates: byte 0 'S', bytes 1-4 body length (big-endian), byte 5 data type,
    /// bytes 6-7 ExCode, byte 8 format (1), bytes 9-15 zero, then the body and one checksum byte.
    /// </summary>
    public class MG2CommandFormat : AbMG2CommandFormatBase
    {
        /// <summary>Byte 5 of a frame</summary>
        public enum DataType : byte
        {
            Request = 0x00,
            KeepAlive = 0x01,
            ACK = 0x06,
            NAK = 0x15,
            TIMEOUT = 0x18,
        }

        public const int HeaderSize = 16;

        /// <summary>A header with an empty body and a zero checksum.</summary>
        private static byte[] Frame(DataType type)
        {
            var frame = new byte[HeaderSize + 1];
            frame[0] = (byte)'S';
            frame[5] = (byte)type;
            frame[8] = 1;
            return frame;
        }

        public override byte[] FormatKeepAliveRequest => Frame(DataType.KeepAlive);
        public override byte[] FormatOperationResponse => Frame(DataType.Request);
        public override byte[] FormatStatusResponse => Frame(DataType.Request);
        public override byte[] FormatNotifyStatus => Frame(DataType.Request);
        public override byte[] FormatNotifyAuth => Frame(DataType.Request);
        public override byte[] FormatAckResponse => Frame(DataType.ACK);
        public override byte[] FormatNakResponse => Frame(DataType.NAK);

        /// <summary>
        /// Replaces source with a new frame of the template's header, the length of sendData and
        /// sendData as the body; the checksum byte is left to the caller.
        /// </summary>
        public override bool OverrideSendData(ref byte[] source, byte[] sendData)
        {
            if (source == null || source.Length < HeaderSize || sendData == null)
            {
                return false;
            }

            var frame = new byte[HeaderSize + sendData.Length + 1];
            Array.Copy(source, frame, HeaderSize);
            frame[1] = (byte)(sendData.Length >> 24);
            frame[2] = (byte)(sendData.Length >> 16);
            frame[3] = (byte)(sendData.Length >> 8);
            frame[4] = (byte)sendData.Length;
            Array.Copy(sendData, 0, frame, HeaderSize, sendData.Length);
            source = frame;
            return true;
        }
    }
}
