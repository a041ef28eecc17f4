/*
 * Builds and parses a binary frame that wraps a UTF-8 text payload. The frame is a 16-byte header,
 * then the payload, then one checksum byte. In the header, byte 0 is the prefix, bytes 1–4 hold
 * the big-endian payload length, byte 5 is the kind, bytes 6–7 hold the big-endian ExCode, byte 8
 * is the data format and bytes 9–15 stay zero. ToEncoding writes the properties into a frame and
 * ToDecoding fills them from one. ChkReceiveComplete and GetDeleteFirstPacketData read only the
 * length field, so a receive buffer can be tested for a whole frame and then have that frame cut
 * off.
 */
using System;
using System.Linq;

namespace MainCtrl
{
    public class Message
    {
        public byte[] ToEncoding()
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(Data);
            Size = (uint)data.Length;
            // Total length is header, payload and checksum; for Data "AB" the payload is 2 bytes,
            // so the frame is 19 bytes.
            uint size = 16 + Size + 1;

            byte[] Buffer = new byte[size];
            byte[] sizeb = ToBigEndian(BitConverter.GetBytes(Size));
            // The byte values are summed as an int, and on a little-endian host the first byte
            // from BitConverter is the low byte of that sum; for "AB" (0x41 + 0x42 = 0x83) the
            // checksum is 0x83.
            byte[] checksum = BitConverter.GetBytes(data.Sum(x => x));

            Array.Copy(sizeb, 0, Buffer, 1, sizeb.Length);

            Buffer[0] = Convert.ToByte(Prefix);
            Buffer[5] = Kind;

            sizeb = ToBigEndian(BitConverter.GetBytes(ExCode));
            Array.Copy(sizeb, 0, Buffer, 6, sizeb.Length);
            Buffer[8] = DataFormat;

            Array.Copy(data, 0, Buffer, 16, data.Length);
            
            Buffer[size - 1] = checksum[0];

            return Buffer;
        }

        public bool ToDecoding(byte[] data)
        {
            // 17 bytes is the smallest frame: a header plus the checksum byte with an empty
            // payload. Only frames starting with 'S' (0x53), the default Prefix, are accepted.
            if (data == null || data.Length < 17 || data[0] != 0x53)
            {
                return false;
            }

            byte[] sizeb = new byte[4];
            Array.Copy(data, 1, sizeb, 0, sizeb.Length);
            int size = BitConverter.ToInt32(ToBigEndian(sizeb), 0);

            // Rejects a length that would run past the buffer; any bytes after the first frame are
            // ignored.
            if (size < 0 || size > data.Length - 17)
            {
                return false;
            }

            Size = (UInt32)size;
            Prefix = (char)data[0];
            Kind = data[5];
            ExCode = (ushort)((data[6] << 8) | data[7]);
            DataFormat = data[8];
            Data = String.Empty;
            Chksum = data[size + 16];

            // With an empty payload the checksum test is skipped, so any checksum byte is
            // accepted.
            if (size > 0)
            {
                sizeb = new byte[size];
                Array.Copy(data, 16, sizeb, 0, size);

                Data = System.Text.Encoding.UTF8.GetString(sizeb);

                byte[] checksum = BitConverter.GetBytes(sizeb.Sum(x => x));

                if (Chksum != checksum[0])
                {
                    return false;
                }
            }


            return true;
        }

        public static byte[] ToBigEndian(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                return bytes.Reverse().ToArray();
            }

            return bytes;
        }

        public bool ChkReceiveComplete(byte[] data)
        {
            if(data.Length< 17)
            {
                return false;
            }
            byte[] sizeb = new byte[4];
            Array.Copy(data, 1, sizeb, 0, sizeb.Length);
            int size = BitConverter.ToInt32(ToBigEndian(sizeb), 0);

            // The cast to long keeps size + 17 from overflowing int when the length is near
            // int.MaxValue.
            if (data.Length < ((long)size + 17))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the bytes that follow the first frame, or an empty array when nothing follows
        /// it; a 19-byte frame followed by 5 bytes yields those 5 bytes.
        /// </summary>
        public byte[] GetDeleteFirstPacketData(byte[] data)
        {
            byte[] sizeb = new byte[4];
            Array.Copy(data, 1, sizeb, 0, sizeb.Length);
            long size = (long)BitConverter.ToInt32(ToBigEndian(sizeb), 0) + 17;

            if (size < 0 || data.Length <= size)
            {
                return new byte[0];
            }

            byte[] newData = new byte[data.Length - size];
            Array.Copy(data, (int)size, newData, 0, newData.Length);

            return newData;
        }

        public char Prefix { get; set; } = 'S';

        public UInt32 Size { get; set; }

        public byte Kind { get; set; }

        public ushort ExCode { get; set; }

        public byte DataFormat { get; set; } = 1;

        public byte[] Reserve { get; set; } = new byte[] { 0, 0, 0, 0, 0, 0, 0 };

        public string Data { get; set; } = String.Empty;

        public byte Chksum { get; set; }
    }
}
