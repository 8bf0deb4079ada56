using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// An ICMP message: 8 header bytes (type, code, checksum, identifier, sequence number) and a
    /// zero-filled data part.
    /// </summary>
    public class IcmpPacket
    {
        private byte _type;
        private byte _subCode;
        private UInt16 _checkSum;
        private UInt16 _identifier;
        private UInt16 _sequenceNumber;
        private byte[] _data;

        public IcmpPacket(byte type, byte subCode, UInt16 checkSum, UInt16 identifier, UInt16 sequenceNumber, int dataSize)
        {
            _type = type;
            _subCode = subCode;
            _checkSum = checkSum;
            _identifier = identifier;
            _sequenceNumber = sequenceNumber;
            _data = new byte[dataSize];
        }

        public UInt16 CheckSum
        {
            get { return _checkSum; }
            set { _checkSum = value; }
        }

        /// <summary>
        /// Writes the packet into buffer and returns the number of bytes written.
        /// </summary>
        public int ConvertToByte(byte[] buffer)
        {
            int offset = 0;
            buffer[offset++] = _type;
            buffer[offset++] = _subCode;
            Array.Copy(BitConverter.GetBytes(_checkSum), 0, buffer, offset, 2);
            offset += 2;
            Array.Copy(BitConverter.GetBytes(_identifier), 0, buffer, offset, 2);
            offset += 2;
            Array.Copy(BitConverter.GetBytes(_sequenceNumber), 0, buffer, offset, 2);
            offset += 2;
            Array.Copy(_data, 0, buffer, offset, _data.Length);
            return offset + _data.Length;
        }

        /// <summary>
        /// The Internet checksum: the ones' complement of the ones' complement sum of the words.
        /// </summary>
        public static UInt16 SumOfCheck(UInt16[] buffer)
        {
            int sum = 0;
            foreach (UInt16 word in buffer)
            {
                sum += word;
            }
            sum = (sum >> 16) + (sum & 0xffff);
            sum += (sum >> 16);
            return (UInt16)(~sum);
        }
    }
}
