/*
 * Exception that DrawableImageTile raises when it is built with null tile data or null page
 * settings. It follows the usual serializable exception pattern with the standard constructors,
 * and its GetObjectData override only calls the base class without adding fields.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    [Serializable]
    public class InvalidDrawingDataException : Exception
    {
        public InvalidDrawingDataException() { }
        public InvalidDrawingDataException(string message) : base(message) { }
        public InvalidDrawingDataException(string message, Exception inner) : base(message, inner) { }
        protected InvalidDrawingDataException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
