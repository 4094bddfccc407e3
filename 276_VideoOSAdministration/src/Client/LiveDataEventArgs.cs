using System;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Data that arrived for one device on a live feed: a decodable frame from the live device
    /// driver, or the raw bytes of a message from the recorder's live stream, with their kind.
    /// </summary>
    public class LiveDataEventArgs : EventArgs
    {
        /// <summary>
        /// The kind of a raw live stream message, from its content type.
        /// </summary>
        public enum TypeOfData
        {
            ByteData,
            TextXml
        }

        public LiveDataEventArgs(Guid deviceID, GenericFrame frame)
        {
            DeviceID = deviceID;
            Frame = frame;
        }

        public LiveDataEventArgs(Guid deviceID, TypeOfData dataType, byte[] data)
        {
            DeviceID = deviceID;
            DataType = dataType;
            Data = data;
        }

        public Guid DeviceID { get; }

        /// <summary>
        /// The frame; null when the feed is about to reconnect.
        /// </summary>
        public GenericFrame Frame { get; }

        public bool HasFrame => Frame != null;

        public TypeOfData DataType { get; }

        public byte[] Data { get; }
    }
}
