/*
 * Pairs a JPEG frame's bytes with its timestamp, and only the constructor sets them.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.ImageServer
{
    internal class JPEGData
    {
        public DateTime Time { get; private set; }
        public byte[] Data { get; private set; }

        public JPEGData(DateTime time, byte[] data)
        {
            Time = time;
            Data = data;
        }
    }
}
