using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Serializable class used to hold the communication statistics (i.e. how many bytes have been transferred
    /// so far).
    /// </summary>
    [Serializable]
    public class CommunicationStatistics : StateObjectBase
    {
        long _bytesSent;

        /// <summary>
        /// The total number of bytes that has been sent.
        /// </summary>
        public long BytesSent
        {
            get
            {
                return _bytesSent;
            }
            set
            {
                // Each write increments the number, so setting both counters in one round raises
                // it by 2.
                SequenceNumber++;
                _bytesSent = value;
            }
        } // BytesSent

        long _bytesReceived;
        /// <summary>
        /// The total number of bytes that has been received.
        /// </summary>
        public long BytesReceived
        {
            get
            {
                return _bytesReceived;
            }
            set
            {
                SequenceNumber++;
                _bytesReceived = value;
            }
        } // BytesReceived
    } // CommunicationStatistics
}
