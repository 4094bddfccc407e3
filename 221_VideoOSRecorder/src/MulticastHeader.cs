/*
 * Builds and keeps a 12-byte RTP-style header in a single byte array that every setter writes into
 * directly, so the array always holds the current wire bytes. The constructor fills in the version
 * byte, picks a random starting sequence number and a random SSRC. The marker bit (LastDatagram)
 * and the payload type share byte 1, and each setter rebuilds that byte from its new value and the
 * other field's stored value. A sender calls IncrementSequenceNumber, sets Timestamp and
 * LastDatagram per datagram, and sends GetBytes ahead of the payload.
 */
using System;
using System.Net;

namespace VideoOS.Recorder
{
    internal sealed class MulticastHeader
    {
        public enum PayloadTypes
        {
            Image = 110,
            Status = 111,
            ImageWithPrivacyMask = 112
        }

        /// <summary>
        /// In RTP terms 0x80 puts version 2 in the top two bits and leaves padding, extension and
        /// CSRC count at zero.
        /// </summary>
        private const byte V_P_X_CC = 0x80;
        public const ushort HEADER_SIZE = 12; //RTP Header size in bytes !!

        //Byte indexes for m_rtpHeader array
        private const byte HEADER_V_P_X_CC_INDEX = 0;
        private const byte HEADER_M_PT_INDEX = 1;
        private const byte HEADER_SEQ_NR_INDEX = 2;
        //4-byte timestamp 0 - 3
        private const byte HEADER_TIMESTAMP_INDEX = 4;
        //4-byte SSRC 0 - 3
        private const byte HEADER_SSRC_INDEX = 8;

        private const byte DATA_INDEX = 12;

        private ushort _sequenceNumber;
        private uint _timestamp;
        private uint _ssrc;
        private bool _lastFrame;
        /// <summary>
        /// Every field setter below writes through to this array, and GetBytes hands out this same
        /// instance.
        /// </summary>
        private byte[] _rtpHeader = new byte[HEADER_SIZE];
        private PayloadTypes _pt = PayloadTypes.Image;

        //---------------------------------------------------------------------
        public MulticastHeader()
        {
            // Update _V_P_X_CC_Octet header index
            _rtpHeader[0] = (byte)V_P_X_CC;

            // Init sequence number with a random value.
            Random rndNrGen = new Random((int)DateTime.Now.Ticks);
            // The upper bound is exclusive, so the start value lies between 0 and 32766 (65535 / 2
            // = 32767).
            _sequenceNumber = (ushort)rndNrGen.Next(0, (int)ushort.MaxValue/2);

            // Encode the sequence number into the header
            EncodeSequenceNumber();

            // Generate SSRC for this session
            GenerateNewSSRC();
        }

        public void StartNewSequence()
        {
            // Only the marker bit is cleared; the sequence number, timestamp and SSRC carry on
            // unchanged.
            LastDatagram = false;
        }

        //----------------------------------------------------------------------
        public bool LastDatagram
        {
            set
            {
                // The marker goes in bit 7 and the payload type in the low 7 bits; for example
                // true with Image (110 = 0x6E) gives 0x80 | 0x6E = 0xEE.
                _rtpHeader[HEADER_M_PT_INDEX] = (byte) ((Convert.ToInt32(value) << 7) | ((int) _pt & 0x7F));
                _lastFrame = value;
            }
            get
            {
                return _lastFrame;
            }
        }

        //----------------------------------------------------------------------
        public ushort SequenceNumber
        {
            get
            {
                return _sequenceNumber;
            }
        }

        //----------------------------------------------------------------------
        public void IncrementSequenceNumber()
        {
            // In the default unchecked context 65535 wraps to 0, which matches RTP's 16-bit
            // sequence arithmetic.
            _sequenceNumber++;
            EncodeSequenceNumber();
        }

        //----------------------------------------------------------------------
        private void EncodeSequenceNumber()
        {
            // HostToNetworkOrder followed by GetBytes yields big-endian bytes on any host; for
            // example 0x1234 lands as 0x12 at index 2 and 0x34 at index 3. The cast to short keeps
            // the bit pattern of values above 32767.
            Buffer.BlockCopy(
                BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short) _sequenceNumber)),
                0,
                _rtpHeader,
                HEADER_SEQ_NR_INDEX,
                2);
        }
        //----------------------------------------------------------------------
        public uint Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
                // The cast to int keeps all 32 bits, and the value is written big-endian into
                // bytes 4 to 7.
                Buffer.BlockCopy(
                    BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)_timestamp)),
                    0,
                    _rtpHeader,
                    HEADER_TIMESTAMP_INDEX,
                    4);
            }
        }

        public uint SSRC
        {
            get
            {
                return _ssrc;
            }
        }
        /// <summary>
        /// Can be called again to switch to a new source identifier; the header bytes 8 to 11 are
        /// rewritten at once.
        /// </summary>
        public void GenerateNewSSRC()
        {
            Random rndNrGen = new Random((int)DateTime.Now.Ticks);
            // Random.Next() returns a non-negative int, so the top bit of the SSRC is always 0.
            _ssrc = (uint)rndNrGen.Next();
            Buffer.BlockCopy(
                BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int) _ssrc)),
                0,
                _rtpHeader,
                HEADER_SSRC_INDEX,
                4);
        }


        //----------------------------------------------------------------------
        public ushort Size
        {
            get
            {
                return HEADER_SIZE;
            }
        }

        //----------------------------------------------------------------------
        public PayloadTypes PayloadType
        {
            set
            {
                // Keeps the current marker bit while replacing the low 7 payload-type bits.
                _rtpHeader[HEADER_M_PT_INDEX] = (byte) ((Convert.ToInt32(_lastFrame) << 7) | ((int) value & 0x7F));
                _pt = value;
            }
            get
            {
                return _pt;
            }
        }

        //----------------------------------------------------------------------
        public byte[] GetBytes()
        {
            // Returns the live array rather than a copy, so later setter calls show up in it and
            // writes by the caller change the header.
            return _rtpHeader;
        }
    }
}
